/*
 * Press handling for placed decorations: a press claims the shared InteractorId, locks this object
 * and plays the delete-trigger animation toward it; release frees the claim, unlocks it and plays
 * the animation back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DecorationInteractionController : InteractionController
{
    private void Start()
    {
        ColorBoxParent = UIController.Instance.ThirContentDup;
        DeleteTriggerAnim = UIController.Instance.DeleteTrigger.GetComponent<DG.Tweening.DOTweenAnimation>();

        gameObject.AddComponent<BoxCollider2D>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // InteractorId 0 means no object holds the pointer; if another object's Id is stored, this
        // press is ignored, so only one object works the delete trigger at a time.
        if (UIController.Instance.InteractorId == 0)
        {
            UIController.Instance.InteractorId = GetInstanceID();
        }
        else if (UIController.Instance.InteractorId != GetInstanceID())
        {
            return;
        }

        // Presses do nothing while a color box is open.
        if (AnyColorBoxEnabled())
        {
            return;
        }

        Locked = true;
        DeleteTrigger.Instance.BodyPointerId = eventData.pointerId;
        DeleteTrigger.Instance.TargetObject = gameObject;
        DeleteTriggerAnim.DOPlayForward();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (UIController.Instance.InteractorId == GetInstanceID())
        {
            UIController.Instance.InteractorId = 0;
        }
        else
        {
            return;
        }

        Locked = false;
        DeleteTriggerAnim.DOPlayBackwards();
    }
}
