/*
 * Puts an outer garment on the character and switches the pose to match. Loading sets the garment
 * sprite and loads a Pose asset whose base, line and subline sprites replace those under the
 * garment's Pose child. The pose path decides the sorting layer. Unloading restores the
 * Pose/Normal sprites on the Skin layer. Pose colours come from the skin ColorLump in a body's
 * template, falling back to ColorLumps/Skin/a.
 */
using UnityEngine;

public class OuterModel : UnitModel
{
    public string PosePath;

    public override void AddToTemplate(Template template)
    {
        // The template gets the result of Clone rather than this instance.
        template.Outer = Clone() as OuterModel;
    }

    public override void Load(Transform body)
    {
        // Category is used as the child path under the body.
        var outer = body.Find(Category);
        Pose pose = Resources.Load<Pose>(PosePath);
        Sprite sp = Resources.Load<Sprite>(ResPath);
        BodyController.Instance.ChangeSprite(sp, outer);

        var basePose = outer.Find("Pose/Base").GetComponent<SpriteRenderer>();
        var linePose = outer.Find("Pose/Line").GetComponent<SpriteRenderer>();
        var sublinePose = outer.Find("Pose/Subline").GetComponent<SpriteRenderer>();
        // Layers are reset to Skin first, so a pose without Outer in its path never keeps the Arm
        // layer from an earlier garment.
        basePose.sortingLayerName = "Skin";
        linePose.sortingLayerName = "Skin";
        sublinePose.sortingLayerName = "Skin";
        if (PosePath != null && PosePath.Contains("Outer"))
        {
            basePose.sortingLayerName = "Arm";
            linePose.sortingLayerName = "Arm";
            sublinePose.sortingLayerName = "Arm";
        }
        basePose.sprite = pose.Base;
        linePose.sprite = pose.Line;
        sublinePose.sprite = pose.Subline;

        // Only base and subline take the skin colours, Basic and Line; the line renderer keeps its
        // own colour. The template is read from BodyController's body, not from the body argument.
        var skin = GetCurrentSkin(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
        basePose.color = skin.Basic;
        sublinePose.color = skin.Line;
    }

    /// <summary>
    /// Works like Load but leaves the pose renderers' colours as they already are.
    /// </summary>
    public void LoadWithoutSkin(Transform body)
    {
        var outer = body.Find(Category);
        Pose pose = Resources.Load<Pose>(PosePath);
        Sprite sp = Resources.Load<Sprite>(ResPath);
        BodyController.Instance.ChangeSprite(sp, outer);

        var basePose = outer.Find("Pose/Base").GetComponent<SpriteRenderer>();
        var linePose = outer.Find("Pose/Line").GetComponent<SpriteRenderer>();
        var sublinePose = outer.Find("Pose/Subline").GetComponent<SpriteRenderer>();
        basePose.sortingLayerName = "Skin";
        linePose.sortingLayerName = "Skin";
        sublinePose.sortingLayerName = "Skin";
        if (PosePath != null && PosePath.Contains("Outer"))
        {
            basePose.sortingLayerName = "Arm";
            linePose.sortingLayerName = "Arm";
            sublinePose.sortingLayerName = "Arm";
        }
        basePose.sprite = pose.Base;
        linePose.sprite = pose.Line;
        sublinePose.sprite = pose.Subline;
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Outer = null;
    }

    public override void Unload(Transform body)
    {
        base.Unload(body);

        // Always resets Clothes/Outer to Pose/Normal on the Skin layer, whatever Category the
        // garment had.
        Pose normalPose = Resources.Load<Pose>("Pose/Normal");
        var outer = body.Find("Clothes/Outer");
        var basePose = outer.Find("Pose/Base").GetComponent<SpriteRenderer>();
        var linePose = outer.Find("Pose/Line").GetComponent<SpriteRenderer>();
        var sublinePose = outer.Find("Pose/Subline").GetComponent<SpriteRenderer>();
        basePose.sortingLayerName = "Skin";
        linePose.sortingLayerName = "Skin";
        sublinePose.sortingLayerName = "Skin";
        basePose.sprite = normalPose.Base;
        linePose.sprite = normalPose.Line;
        sublinePose.sprite = normalPose.Subline;

        // Unlike Load, this reads the skin from the body argument's BodyDecorator.
        var skin = GetCurrentSkin(body.GetComponent<BodyDecorator>().BodyTemplate);
        basePose.color = skin.Basic;
        sublinePose.color = skin.Line;
    }

    /// <summary>
    /// Clears the garment sprite directly instead of calling base.Unload, then resets the pose to
    /// Pose/Normal without recolouring it.
    /// </summary>
    public void UnloadFromTemplate(Transform body)
    {
        var outer = body.Find("Clothes/Outer");
        outer.GetComponent<SpriteRenderer>().sprite = null;
        Pose normalPose = Resources.Load<Pose>("Pose/Normal");
        var basePose = outer.Find("Pose/Base").GetComponent<SpriteRenderer>();
        var linePose = outer.Find("Pose/Line").GetComponent<SpriteRenderer>();
        var sublinePose = outer.Find("Pose/Subline").GetComponent<SpriteRenderer>();
        basePose.sortingLayerName = "Skin";
        linePose.sortingLayerName = "Skin";
        sublinePose.sortingLayerName = "Skin";
        basePose.sprite = normalPose.Base;
        linePose.sprite = normalPose.Line;
        sublinePose.sprite = normalPose.Subline;
    }

    private ColorLump GetCurrentSkin(Template template)
    {
        // With no template or no chosen skin, this falls back to ColorLumps/Skin/a, the same lump
        // Recorder starts with.
        if (template != null && template.Skin != null)
        {
            return Resources.Load<ColorLump>(template.Skin.ResPath);
        }
        else
        {
            return Resources.Load<ColorLump>("ColorLumps/Skin/a");
        }
    }
}
