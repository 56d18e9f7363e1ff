/*
 * The coin store popup. Each time it is enabled it hands its tab container to the OnInitialize
 * listeners, so a caller can choose the tab shown first (e.g. bring ItemCoin to the front).
 */
using UnityEngine;
using UnityEngine.Events;

public class UIIAPPopupBox : MonoBehaviour
{
    [System.Serializable]
    public class OnInitializeEvent : UnityEvent<Transform> {}

    public OnInitializeEvent OnInitialize = new OnInitializeEvent();

    public TabContainer TabContainer;

    private void OnEnable()
    {
        OnInitialize.Invoke(TabContainer.transform);
    }
}
