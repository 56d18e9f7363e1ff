/*
 * A dress replaces separate clothing. Adding it clears Upper, Lower and Pants in the template, and
 * loading it blanks those sprites on the body. Removing it restores the initial top and bottom.
 */
using UnityEngine;

public class DressModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Upper = null;
        template.Lower = null;
        template.Pants = null;

        template.Dress = Clone() as DressModel;
    }

    public override void Load(Transform body)
    {
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite = null;

        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Upper = BodyController.Instance.InitialTemplate.Upper;
        template.Lower = BodyController.Instance.InitialTemplate.Lower;
        template.Dress = null;
    }

    public override void Unload(Transform body)
    {
        body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
        // The initial lower sprite comes back only when no pants sprite is showing.
        if (body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite == null)
        {
            body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalLower;
        }

        body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;
    }
}
