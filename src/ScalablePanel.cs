/*
 * Scales its first child in and out. On enable it grows from half size to full over 0.2 seconds
 * with an overshoot. Hide plays effect_choose, shrinks the child back to half and then deactivates
 * the panel.
 */
using DG.Tweening;
using UnityEngine;

public class ScalablePanel : MonoBehaviour
{
    protected Transform box;

    protected virtual void Awake()
    {
        // Needs at least one child; Awake runs before the first OnEnable, so box is set in time.
        box = transform.GetChild(0);
    }

    protected virtual void OnEnable()
    {
        box.localScale = Vector3.one * 0.5f;
        box.DOScale(1, 0.2f).SetEase(Ease.OutBack);
    }

    protected virtual void Hide()
    {
        AudioManager.Instance.PlayAudioEffect("effect_choose");
        box.DOScale(0.5f, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
