/*
 * Holds the currently selected character (Body) and edits it: sprites, multi-part compositions,
 * colours, scale and rotation. Slot lookups re-find their child by path on every access, so they
 * follow Body when the selection moves to another character. Edit methods that get no slot act on
 * the part picked by UIController's FirIndex and SecIndex. Pinch and twist gestures scale and
 * rotate Body only after SubscribeFingerEvent is called. The current body's template is saved to
 * DataManager whenever the app loses focus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BodyController : MonoBehaviour
{
    public static BodyController Instance;

    public Transform BackgroundTran;

    public Template InitialTemplate;
    public BackgroundModel CurrentBackground;

    #region Body
    /// <summary>
    /// 角色的主对象
    /// </summary>
    public Transform Body;

    public Sprite InitalLower;

    public Sprite InitalUpper;

    /// <summary>
    /// 衣服相关的对象
    /// </summary>
    private Transform[] garment = new Transform[4];
    /// <summary>
    /// Every getter searches Body again, so it follows Body after a switch. The private field only
    /// keeps the last result.
    /// </summary>
    public Transform UpperTran {
        get {
            upperTran = Body.Find("Clothes/Upper");
            return upperTran;
        }
    }
    public Transform LowerTran {
        get {
            lowerTran = Body.Find("Clothes/Lower");
            return lowerTran;
        }
    }
    public Transform PantsTran {
        get {
            pantsTran = Body.Find("Clothes/Pants");
            return pantsTran;
        }
    }
    public Transform DressTran {
        get {
            dressTran = Body.Find("Clothes/Dress");
            return dressTran;
        }
    }
    /// <summary>
    /// Fills and returns the same shared array on every call, so a reference kept from an earlier
    /// call is overwritten by the next one. Order: Dress, Upper, Lower, Pants.
    /// </summary>
    public Transform[] Garment {
        get {
            garment[0] = Body.Find("Clothes/Dress");
            garment[1] = Body.Find("Clothes/Upper");
            garment[2] = Body.Find("Clothes/Lower");
            garment[3] = Body.Find("Clothes/Pants");
            return garment;
        }
    }

    /// <summary>
    /// 当前Outer装饰的对象
    /// </summary>
    public Transform OuterTran {
        get {
            outerTran = Body.Find("Clothes/Outer");
            return outerTran;
        }
    }

    /// <summary>
    /// 脸部的眼睛
    /// </summary>
    public Transform EyeTran {
        get {
            eyeTran = Body.Find("Faces/Eye");
            return eyeTran;
        }
    }

    /// <summary>
    /// 当前的素体颜色
    /// </summary>
    public ColorLump CurrentLump {
        get {
            // Read from the Recorder on Body; Dye writes it there when the skin is dyed.
            currentLump = Body.GetComponent<Recorder>().CurrentLump;
            return currentLump;
        }
    }
    #endregion

    private Transform upperTran;

    private Transform lowerTran;

    private Transform pantsTran;

    private Transform dressTran;

    private Transform outerTran;

    private Transform eyeTran;

    private ColorLump currentLump;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // DataManager.Instance must already be assigned when this Awake runs, so DataManager has
        // to initialise first.
        InitialTemplate = DataManager.Instance.InitialTemplate;
        CurrentBackground = InitialTemplate.Background;
    }

    private void OnApplicationFocus(bool focus)
    {
        // Saves when focus is lost, for example when the app goes to the background, so the look
        // in progress can be restored later.
        if (!focus)
        {
            Template template = Body.GetComponent<BodyDecorator>().BodyTemplate;
            DataManager.Instance.SaveLateTemplate(template);
        }
    }
    #region Fingers
    /// <summary>
    /// 结合角色，订阅手势事件
    /// </summary>
    public void SubscribeFingerEvent()
    {
        // Delegates add up, so subscribing twice doubles every gesture step. Each subscribe call
        // needs a matching UnsubscribeFingerEvent.
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_Twist += On_Twist;
    }

    /// <summary>
    /// 解绑角色，取消订阅手势事件
    /// </summary>
    public void UnsubscribeFingerEvent()
    {
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_Twist -= On_Twist;
    }

    /// <summary>
    /// 双指捏合时触发，缩小
    /// </summary>
    /// <param name="gesture"> 手指操作的数据封装 </param>
    private void On_PinchIn(Gesture gesture)
    {
        // The step scales with frame time and pinch distance. Example: deltaTime 0.02 and
        // deltaPinch 50 give 0.02 × 50 / 25 = 0.04, so a scale of 0.5 becomes 0.46.
        float delta = Time.deltaTime * gesture.deltaPinch / 25;
        Vector3 buffer = Body.localScale;
        // Only x is checked. A shrink that would reach 0.3 or less is skipped entirely rather than
        // clamped, and z stays 1.
        if ((buffer.x - delta) > 0.3f)
        {
            Body.localScale = new Vector3((buffer.x - delta), (buffer.y - delta), 1);
        }
    }

    /// <summary>
    /// 双指拉伸时触发，放大
    /// </summary>
    /// <param name="gesture"> 手指操作的数据封装 </param>
    private void On_PinchOut(Gesture gesture)
    {
        float delta = Time.deltaTime * gesture.deltaPinch / 25;
        Vector3 buffer = Body.localScale;
        // Upper bound 1. Example: scale 0.98 with a delta of 0.04 would reach 1.02, so the step is
        // skipped and the scale stays 0.98.
        if ((buffer.x + delta) < 1f)
        {
            Body.localScale = new Vector3((buffer.x + delta), (buffer.y + delta), 1);
        }
    }

    /// <summary>
    /// 双指旋转时触发
    /// </summary>
    /// <param name="gesture"> 手指操作的数据封装 </param>
    private void On_Twist(Gesture gesture)
    {
        // Rotates about z by half the finger twist angle, so the character turns more slowly than
        // the fingers.
        Body.Rotate(new Vector3(0, 0, gesture.twistAngle * 0.5f));
    }
    #endregion

    public void RemoveBody()
    {
        List<Transform> bodyList = UIController.Instance.BodyList;

        // IndexOf returns -1 when Body is not in the list; that case also returns early below.
        int currentIndex = bodyList.IndexOf(Body);

        //删除的若为头部，则不删除
        if (currentIndex <= 0)
        {
            return;
        }
        bodyList.Remove(Body);

        //改变层级
        for (int i = currentIndex; i < bodyList.Count; i++)
        {
            bodyList[i].GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder--;
        }

        // Destroy takes effect at the end of the frame. Selection then moves to the last body in
        // the list.
        Destroy(Body.gameObject);
        Body = bodyList[bodyList.Count - 1];
    }

    /// <summary>
    /// 改变贴图
    /// </summary>
    /// <param name="spr"> 更换的贴图 </param>
    /// <param name="slot"> 贴图对应的对象 </param>
    public void ChangeSprite(Sprite spr, Transform slot = null)
    {
        if (slot == null)
        {
            // With no slot given, the part currently selected in the UI is edited.
            slot = FindPropsSlot();
        }

        slot.GetComponent<SpriteRenderer>().sprite = spr;
    }

    /// <summary>
    /// 改变值（Basic或Line）
    /// </summary>
    /// <param name="composition"></param>
    /// <param name="slot"></param>
    public void ChangeComposition(Composition composition, Transform slot = null)
    {
        if (slot == null)
        {
            slot = FindPropsSlot();
        }

        // Children are filled in order from Sprites, and children beyond its length are cleared.
        // Example: 3 children and 2 sprites leave the third child with no sprite.
        for (int i = 0; i < slot.childCount; i++)
        {
            if (i < composition.Sprites.Length)
            {
                slot.GetChild(i).GetComponent<SpriteRenderer>().sprite = composition.Sprites[i];
            }
            else
            {
                slot.GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
            }

        }
    }

    public void ChangeEyeComposition(Composition composition, string dir, Transform slot = null)
    {
        if (slot == null)
        {
            slot = FindPropsSlot();
        }
        Transform subSlot = slot.Find(dir);

        // There is no bounds check, so Sprites must have at least as many entries as subSlot has
        // children.
        for (int i = 0; i < subSlot.childCount; i++)
        {
            subSlot.GetChild(i).GetComponent<SpriteRenderer>().sprite = composition.Sprites[i];
        }
    }

    /// <summary>
    /// 清空某个位置的对象
    /// </summary>
    /// <param name="slot"> 对象 </param>
    public void ClearSlot(Transform slot = null)
    {
        if (slot == null)
        {
            slot = FindPropsSlot();
        }

        // Clears only the slot's own renderer; its children are left alone, unlike ResetSlot.
        slot.GetComponent<SpriteRenderer>().sprite = null;
    }

    /// <summary>
    /// 卸下，并清空装饰对象
    /// </summary>
    /// <param name="slot"></param>
    public void ResetSlot(Transform slot = null)
    {
        if (slot == null)
        {
            slot = FindPropsSlot();
        }

        // Picks up the slot and its active children. Name rules run in this order: Base and
        // Subline become white, Line under an Eye parent becomes white, and any other Line becomes
        // black. Other renderers keep their colour. Contains is case-sensitive.
        SpriteRenderer[] sprs = slot.GetComponentsInChildren<SpriteRenderer>();
        if (sprs != null)
        {
            foreach (var spr in sprs)
            {
                spr.sprite = null;
                if (spr.gameObject.name.Contains("Base") || spr.gameObject.name.Contains("Subline"))
                {
                    spr.color = new Color32(255, 255, 255, 255);
                }
                else if (spr.gameObject.name.Contains("Line") && spr.transform.parent.name.Contains("Eye"))
                {
                    spr.color = new Color32(255, 255, 255, 255);
                }
                else if (spr.gameObject.name.Contains("Line"))
                {
                    spr.color = new Color32(0, 0, 0, 255);
                }
            }
        }
    }

    /// <summary>
    /// 重置颜色
    /// </summary>
    /// <param name="slot"></param>
    public void ResetColor(Transform slot = null)
    {
        if (slot == null)
        {
            slot = FindPropsSlot();
        }
        // The ColorLump only carries two fully transparent colours (alpha 0) for Base and Subline.
        ColorLump transparency = ScriptableObject.CreateInstance<ColorLump>();
        transparency.Basic = new Color32(0, 0, 0, 0);
        transparency.Line = new Color32(0, 0, 0, 0);
        // The Find checks let slots without a Base or Subline child pass without error.
        if(slot.Find("Base"))
            slot.Find("Base").GetComponent<SpriteRenderer>().color = transparency.Basic;
        if(slot.Find("Subline"))
            slot.Find("Subline").GetComponent<SpriteRenderer>().color = transparency.Line;
        Destroy(transparency);
    }

    /// <summary>
    /// 染色
    /// </summary>
    /// <param name="lump"> 颜色色团 </param>
    /// <param name="slot"> 对应的对象 </param>
    public void Dye(ColorLump lump, Transform slot = null)
    {
        if (slot == null)
        {
            slot = FindPropsSlot();
        }

        if (slot.name == "Skin")
        {
            // Recording the skin lump here is what makes CurrentLump return it.
            Body.GetComponent<Recorder>().CurrentLump = lump;
        }

        // Both Base and Subline children must exist, or this throws.
        slot.Find("Base").GetComponent<SpriteRenderer>().color = lump.Basic;
        slot.Find("Subline").GetComponent<SpriteRenderer>().color = lump.Line;

        if (slot.name == "Skin")
        {
            // The skin colour is copied to Clothes/Outer/Pose, found two levels above the Skin
            // slot, so the pose part matches the body.
            Transform pose = slot.parent.parent.Find("Clothes/Outer/Pose");
            pose.Find("Base").GetComponent<SpriteRenderer>().color = lump.Basic;
            pose.Find("Subline").GetComponent<SpriteRenderer>().color = lump.Line;
        }
        else if (slot.name == "Bangs" || slot.name == "Other")
        {
            // Dyeing Bangs or Other removes that slot's own sprite; the coloured Base and Subline
            // children stay.
            slot.GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public void DyeEye(EyeColorLump lump, string dir, Transform slot = null)
    {
        if (slot == null)
        {
            slot = FindPropsSlot();
        }

        // Each of dir's four parts must exist under the slot, or the colour assignment throws.
        slot.Find(dir + "/Base1").GetComponent<SpriteRenderer>().color = lump.Base1;
        slot.Find(dir + "/Base2").GetComponent<SpriteRenderer>().color = lump.Base2;
        slot.Find(dir + "/Subline1").GetComponent<SpriteRenderer>().color = lump.Subline1;
        slot.Find(dir + "/Subline2").GetComponent<SpriteRenderer>().color = lump.Subline2;
    }

    /// <summary>
    /// 寻找卸下/替换/染色物件
    /// </summary>
    /// <returns></returns>
    private Transform FindPropsSlot()
    {
        // FirIndex picks a child of Body and SecIndex a child of that one. The child order in the
        // hierarchy must therefore match the UI indices.
        return this.Body.GetChild(UIController.Instance.FirIndex).GetChild(UIController.Instance.SecIndex);
    }

    public void MoveBody(int dir)
    {
        foreach (var bodyTran in UIController.Instance.BodyList)
        {
            // Moves every body at once, by 1.3 units per step, with no animation. Example: dir -1
            // moves a body at y 2.6 to y 1.3.
            bodyTran.localPosition += dir * Vector3.up * 1.3f;
        }
    }

    private IEnumerator BodyMoveCoroutine(Transform body, int dir)
    {
        Vector3 targetPos = body.localPosition + dir * Vector3.up * 1.3f;

        while (Mathf.Abs(targetPos.y - body.localPosition.y) > 0.4f)
        {
            body.localPosition = Vector3.Lerp(body.localPosition, targetPos, Time.deltaTime * 7.5f);
            yield return null;
        }
        body.localPosition = targetPos;
    }
}
