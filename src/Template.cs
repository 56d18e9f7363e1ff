/*
 * Describes one outfit as a set of slot models plus a list of extra units, and applies it to a
 * character body. Load blanks fixed sprites, lets each unit and model draw itself, and clears
 * empty optional slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class Template {
    public List<UnitModel> UnitList = new List<UnitModel>();
    public SkinModel Skin;
    public EyeModel Eye;
    public HairModel Bang;
    public HairModel Back;
    public HairModel Other;
    public UpperModel Upper;
    public LowerModel Lower;
    public PantsModel Pants;
    public DressModel Dress;
    public OuterModel Outer;
    public BackgroundModel Background;

    public Template Clone() {
        // MemberwiseClone is shallow: the clone shares every model reference, and only the list
        // object is replaced below, so the clone's UnitList can gain or lose items without
        // touching the original while the UnitModel items stay shared.
        Template result = MemberwiseClone() as Template;
        result.UnitList = new List<UnitModel>(UnitList);
        return result;
    }
    public void Load(Transform body, Transform backgroundTran = null) {
        // Clearing these first means any of these slots not set again by a unit below stays empty
        // instead of showing what the previous outfit left there.
        body.Find("Faces/Decoration").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Faces/Cheek").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Faces/Glasses").GetComponent<SpriteRenderer>().sprite = null;

        body.Find("Clothes/Socks").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Shoes").GetComponent<SpriteRenderer>().sprite = null;

        body.Find("Ornaments/Ear").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Head").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Neck").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Hand").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Monster").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Ornaments/Tail").GetComponent<SpriteRenderer>().sprite = null;

        foreach (UnitModel unit in UnitList) {
            unit.Load(body);
        }

        // Skin, Eye and Bang are loaded without a null check, so a template must set all three or
        // Load throws.
        Skin.Load(body);
        Eye.Load(body);
        Bang.Load(body);

        // Background is applied only when a background transform is passed, and then it must be
        // set.
        if (backgroundTran != null) {
            Background.Load(backgroundTran);
        }

        if (Back != null) {
            Back.Load(body);
        } else {
            BodyController.Instance.ResetSlot(body.Find("Hair/Back"));
        }

        if (Other != null) {
            Other.Load(body);
        } else {
            BodyController.Instance.ResetSlot(body.Find("Hair/Other"));
        }

        if (Upper != null) {
            Upper.Load(body);
        } else {
            body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (Lower != null) {
            Lower.Load(body);
        } else {
            body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (Pants != null) {
            Pants.Load(body);
        } else {
            body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (Dress != null) {
            Dress.Load(body);
        } else {
            body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (Outer != null) {
            Outer.LoadWithoutSkin(body);
        } else {
            OuterModel outer = new OuterModel();
            outer.UnloadFromTemplate(body);
        }
    }
}
