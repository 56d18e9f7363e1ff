/*
 * Keeps the upper garment exclusive with the dress: adding it clears the template's Dress, and
 * loading it first unloads a visible dress. Removing or unloading restores the initial upper
 * instead of emptying the slot.
 */
using UnityEngine;

public class UpperModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Dress = null;
        template.Upper = this.Clone() as UpperModel;
    }

    public override void Load(Transform body)
    {
        if (body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite != null)
        {
            new DressModel().Unload(body);
        }
        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Upper = BodyController.Instance.InitialTemplate.Upper;
    }

    public override void Unload(Transform body)
    {
        body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
    }
}
