/*
 * Each time the popup is enabled, its trigger button is made non-interactable for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBox : MonoBehaviour
{
    public Button TriggerBtn;

    private void OnEnable()
    {
        TriggerBtn.interactable = false;
        StartCoroutine(DelayInteraction());
    }

    private IEnumerator DelayInteraction()
    {
        yield return new WaitForSeconds(1);
        TriggerBtn.interactable = true;
    }
}
