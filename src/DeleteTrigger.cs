/*
 * Trash target for drags. While the registered pointer is over it, the trash icon grows to 1.2
 * times its size. When that pointer leaves, the icon resets and the target is deleted unless its
 * controller is still Locked. A body goes through BodyController.RemoveBody with a delete sound;
 * any other object is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class DeleteTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static DeleteTrigger Instance;

    public GameObject TargetObject;

    public GraphicRaycaster CanvasUI;

    public int BodyPointerId;

    private RectTransform trashImage;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        trashImage = transform.Find("TrashImage") as RectTransform;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Events from other pointers are ignored, so only the pointer that pressed the target
        // affects the trash.
        if (eventData.pointerId != BodyPointerId)
        {
            return;
        }

        trashImage.localScale = Vector3.one * 1.2f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerId != BodyPointerId)
        {
            return;
        }

        trashImage.localScale = Vector3.one;

        if (TargetObject == null)
        {
            return;
        }

        var interactionController = TargetObject.GetComponent<InteractionController>();

        // A target still marked Locked is kept, so an exit during an active press deletes nothing.
        if (interactionController != null && interactionController.Locked)
        {
            return;
        }

        var decorationInteractionController = TargetObject.GetComponent<DecorationInteractionController>();

        if (decorationInteractionController != null && decorationInteractionController.Locked)
        {
            return;
        }

        if (TargetObject.name.Contains("Body"))
        {
            AudioManager.Instance.PlayAudioEffect("effect_delete");
            BodyController.Instance.RemoveBody();
        }
        else
        {
            Destroy(TargetObject);
        }
    }
}
