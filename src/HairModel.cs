/*
 * Hair item that fills one of three template slots and draws hair on the body. The slot is chosen
 * by whether IconPath contains "bangs", "back" or "other", checked in that order. If none matches,
 * the template is left unchanged. Load applies the composition from ResPath, then dyes it or
 * replaces its sprite.
 */
using UnityEngine;

public class HairModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        if (IconPath.Contains("bangs"))
        {
            template.Bang = Clone() as HairModel;
        }
        else if (IconPath.Contains("back"))
        {
            template.Back = Clone() as HairModel;
        }
        else if (IconPath.Contains("other"))
        {
            template.Other = Clone() as HairModel;
        }
    }

    public override void Load(Transform body)
    {
        Transform hair = body.Find(Category);
        // Id's first and second characters are read as single digits; Id "23..." gives
        // FirItems[2].SecItems[3], so each index is limited to 0-9.
        var secitem = DataManager.Instance.DataItem.FirItems[int.Parse(Id[0].ToString())].SecItems[int.Parse(Id[1].ToString())];
        var defaultColorRes = secitem.ColorLump;
        Composition comp = Resources.Load<Composition>(ResPath);
        BodyController.Instance.ChangeComposition(comp, hair);
        // With no Color chosen, the SecItem's first default color lump is used; otherwise
        // ColorType chooses between a color lump and a plain sprite.
        if (Color == null)
        {
            BodyController.Instance.Dye(Resources.Load<ColorLump>(defaultColorRes[0].ResPath), hair);
        }
        else
        {
            if (ColorType == "ColorLump")
            {
                BodyController.Instance.Dye(Resources.Load<ColorLump>(Color), hair);
            }
            else
            {
                BodyController.Instance.ChangeSprite(Resources.Load<Sprite>(Color), hair);
            }
        }
    }

    public override void RemoveFromTemplate(Template template)
    {
        if (IconPath.Contains("bangs"))
        {
            // Unlike EyeModel, removal leaves the slot null.
            template.Bang = null;
        }
        else if (IconPath.Contains("back"))
        {
            template.Back = null;
        }
        else if (IconPath.Contains("other"))
        {
            template.Other = null;
        }
    }

    public override void Unload(Transform body)
    {
        BodyController.Instance.ResetSlot(body.Find(Category));
    }
}
