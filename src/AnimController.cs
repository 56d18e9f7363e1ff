/*
 * Receives animation events from the capsule machine's Knob and Gacha objects and chains their
 * animations. When the Knob animation ends, it activates the gacha animator, plays its sound and
 * starts it through the UIGacha found two levels up. The Gacha animation's ending event opens the
 * item popup box, and its end event hides the Gacha object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimController : MonoBehaviour
{

    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// 结束时回调
    /// </summary>
    public void OnAnimEnding()
    {
        // Depends on the object's exact name and on GachaItemPopupBox being a child of the
        // grandparent.
        if (gameObject.name == "Gacha")
        {
            transform.parent.parent.Find("GachaItemPopupBox").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 结束后回调
    /// </summary>
    public void OnAnimEnd()
    {
        // Resetting the bool lets the same animation be started again by setting "Anim" to true.
        animator.SetBool("Anim", false);
        if (gameObject.name == "Knob")
        {
            transform.parent.parent.GetComponent<UIGacha>().GachaAnimator.gameObject.SetActive(true);
            transform.parent.parent.GetComponent<UIGacha>().GachaAnimator.GetComponent<AudioSource>().Play();
            transform.parent.parent.GetComponent<UIGacha>().GachaAnimator.SetBool("Anim", true);
            return;
        }
        if (gameObject.name == "Gacha")
        {
            gameObject.SetActive(false);
        }
    }

    private IEnumerator DelayPopup()
    {
        yield return new WaitForSeconds(0.1f);
        transform.parent.parent.Find("GachaItemPopupBox").gameObject.SetActive(true);
    }
}
