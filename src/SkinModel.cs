/*
 * A skin slot on a template: adding stores a clone, and removing stores an empty SkinModel. Load
 * dyes the body child named Category with the ColorLump at ResPath, and Unload does nothing.
 */
using UnityEngine;

public class SkinModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Skin = this.Clone() as SkinModel;
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Skin = new SkinModel();
    }

    public override void Load(Transform body)
    {
        Transform skin = body.Find(Category);
        ColorLump lump = Resources.Load<ColorLump>(ResPath);
        BodyController.Instance.Dye(lump, skin);
    }

    public override void Unload(Transform body)
    {
        // 皮肤不具备负载卸载的条件
    }
}
