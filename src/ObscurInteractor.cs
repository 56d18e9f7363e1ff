/*
 * Ignores clicks for DelayInteractSpan seconds after each enable. After that, the first click
 * hides or destroys the object according to FadeType. That click clears the flag, so further
 * clicks do nothing until the object is enabled again and the delay restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class ObscurInteractor : MonoBehaviour, IPointerClickHandler
{
    public float DelayInteractSpan;

    public EFadeType FadeType;

    private bool canInteract;

    private void OnEnable()
    {
        canInteract = false;
        StartCoroutine(InteractLingeringly());
    }

    private IEnumerator InteractLingeringly()
    {
        yield return new WaitForSeconds(DelayInteractSpan);
        canInteract = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!canInteract)
        {
            return;
        }

        canInteract = false;
        if (FadeType == EFadeType.Inactive)
        {
            gameObject.SetActive(false);
        }
        else if (FadeType == EFadeType.Destory)
        {
            Destroy(gameObject);
        }
    }
}
