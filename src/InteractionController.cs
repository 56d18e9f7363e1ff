/*
 * Lets the player select, reorder and drag a body on screen. Only one instance interacts at a
 * time: the first pointer down claims UIController.InteractorId, and pointer and drag events on
 * other instances are ignored until that pointer goes up. Selecting a body moves it to the top of
 * the sorting order and hands it to BodyController. It also arms the delete trigger when more than
 * one body exists.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class InteractionController : MonoBehaviour, 
    IPointerDownHandler, IPointerUpHandler, IDragHandler {

    public Transform ColorBoxParent;
    public DOTweenAnimation DeleteTriggerAnim;
    public bool Locked = false;

    void Start()
    {
        // Values set in the Inspector are overwritten here from UIController.
        ColorBoxParent = UIController.Instance.ThirContentDup;
        DeleteTriggerAnim = UIController.Instance.DeleteTrigger.GetComponent<DOTweenAnimation>();
    }
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // Zero means no body is held. The instance id claims the lock, and OnPointerUp clears it.
        if (UIController.Instance.InteractorId == 0)
        {
            UIController.Instance.InteractorId = GetInstanceID();
        }
        else if(UIController.Instance.InteractorId != GetInstanceID())
        {
            return;
        }
        // While any color box is open the press is ignored, but the lock taken above stays until
        // pointer up.
        if (AnyColorBoxEnabled())
        {
            return;
        }

        List<Transform> bodyList = UIController.Instance.BodyList;


        DeleteTrigger.Instance.BodyPointerId = eventData.pointerId;
        Locked = true;

        BodyController.Instance.SubscribeFingerEvent();

        transform.Find("SelectedBox").gameObject.SetActive(true);

        // Moves this body to the end of the list and the top of the sort. For example, with four
        // bodies at orders 0 to 3 and this one at index 1, the two after it drop to 1 and 2, the
        // list shrinks to three, and this body gets order 3 and is appended last.
        int index = bodyList.IndexOf(transform);
        if (index != bodyList.Count - 1)
        {
            bodyList.Remove(transform);
            for (int i = index; i < bodyList.Count; i++)
            {
                bodyList[i].GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder--;
            }
            transform.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = bodyList.Count;
            bodyList.Add(transform);
        }

        BodyController.Instance.Body = transform;

        // With a single body, the delete trigger gets no target and its animation does not play.
        if(UIController.Instance.BodyList.Count <= 1)
        {
            return;
        }

        DeleteTrigger.Instance.TargetObject = gameObject;
        DeleteTriggerAnim.DOPlayForward();
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if(UIController.Instance.InteractorId == GetInstanceID())
        {
            UIController.Instance.InteractorId = 0;
        }
        else
        {
            return;
        }

        Locked = false;

        BodyController.Instance.UnsubscribeFingerEvent();

        transform.Find("SelectedBox").gameObject.SetActive(false);

        // Runs only for the instance that holds the lock.
        DeleteTriggerAnim.DOPlayBackwards();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(UIController.Instance.InteractorId != GetInstanceID())
        {
            return;
        }

        // The body moves by the world-space difference between the current and previous pointer
        // positions, so it tracks the finger at any camera zoom.
        Vector3 loc1 = Camera.main.ScreenToWorldPoint(eventData.position);
        Vector3 loc0 = Camera.main.ScreenToWorldPoint(eventData.position - eventData.delta);
        Vector3 tran = loc1 - loc0;

        transform.position += tran;
    }

    public bool AnyColorBoxEnabled()
    {
        for (int i = 0; i < ColorBoxParent.childCount; i++)
        {
            if (ColorBoxParent.GetChild(i).gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Eases toward the target until it is within 0.2 world units on x, then snaps to the target; y
    /// and z are set only by that final snap.
    /// </summary>
    IEnumerator FollowFinger(Vector3 target)
    {
        while (Mathf.Abs(transform.position.x - target.x) > 0.2f)
        {
            transform.position = Vector3.Lerp(transform.position, target, 3 * Time.deltaTime);
            print("following");
            yield return null;
        }
        transform.position = target;
    }
}
