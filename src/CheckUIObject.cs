/*
 * Lives on the Canvas and is enabled while TargetObj is open. A tap whose selected object is not
 * TargetObj or inside it hides TargetObj; a tap on nothing hides it too.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CheckUIObject : MonoBehaviour
{
    public GameObject TargetObj;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject tapped = EventSystem.current.currentSelectedGameObject;
            if (tapped == null || !tapped.transform.IsChildOf(TargetObj.transform))
            {
                TargetObj.SetActive(false);
            }
        }
    }
}
