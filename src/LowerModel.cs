/*
 * Lower-body clothing model that excludes dress and pants. Adding it to a template clears those
 * slots, and loading it clears the dress and pants sprites and fills an empty upper slot. Removing
 * or unloading it falls back to the initial lower.
 */
using UnityEngine;

public class LowerModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Dress = null;
        template.Pants = null;

        // A clone is stored, so later changes to this model do not alter the template.
        template.Lower = Clone() as LowerModel;
    }

    public override void Load(Transform body)
    {
        // An empty upper slot gets the initial upper before the dress sprite is cleared.
        if(body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite == null)
        {
            body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
        }
        body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;

        new PantsModel().Unload(body);

        // load avatar
        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Lower = BodyController.Instance.InitialTemplate.Lower;
    }

    public override void Unload(Transform body)
    {
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalLower;
    }
}
