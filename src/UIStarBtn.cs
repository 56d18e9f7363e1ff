/*
 * Sends this star's sibling index to DisplayStar on a parent, so the star's order in the hierarchy
 * sets its rating value.
 */
using UnityEngine;

public class UIStarBtn : MonoBehaviour
{
    void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnStarBtnClick);
    }
    public void OnStarBtnClick ()
    {
        SendMessageUpwards("DisplayStar", transform.GetSiblingIndex());
    }
}
