/*
 * Pants exclude dress and lower garments. Choosing pants clears both from the template and the
 * body, and removing pants puts back the initial lower garment.
 */
using UnityEngine;

public class PantsModel : UnitModel
{
    public override void AddToTemplate(Template template)
    {
        template.Dress = null;
        template.Lower = null;
        template.Pants = Clone() as PantsModel;
    }

    public override void Load(Transform body)
    {
        // An empty top is filled with BodyController's initial upper before the pants appear.
        if (body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite == null)
        {
            body.Find("Clothes/Upper").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalUpper;
        }
        body.Find("Clothes/Dress").GetComponent<SpriteRenderer>().sprite = null;
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = null;
        base.Load(body);
    }

    public override void RemoveFromTemplate(Template template)
    {
        template.Lower = BodyController.Instance.InitialTemplate.Lower;
        template.Pants = null;
    }

    public override void Unload(Transform body)
    {
        // Restores the initial lower sprite and clears the pants without calling base.Unload.
        body.Find("Clothes/Lower").GetComponent<SpriteRenderer>().sprite = BodyController.Instance.InitalLower;
        body.Find("Clothes/Pants").GetComponent<SpriteRenderer>().sprite = null;
    }
}
