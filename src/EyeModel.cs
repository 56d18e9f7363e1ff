/*
 * Eye item that copies itself into a Template and draws itself on the body's eye slot. Load finds
 * the body child named by Category and branches on ResType. For "Composition" it first installs an
 * empty two-sprite composition. It then loads the left and right eye compositions and color lumps
 * from Resources and applies each to the LeftEye and RightEye children. Any other ResType resets
 * the slot and sets plain sprites on those two children.
 */
using UnityEngine;

public class EyeModel : UnitModel
{
    public string LeftEyePath;
    public string RightEyePath;
    public string LeftColor;
    public string RightColor;
    public bool SingleColor;

    public override void AddToTemplate(Template template)
    {
        template.Eye = Clone() as EyeModel;
    }

    public override void Load(Transform body)
    {
        Transform Eye = body.Find(Category);

        if (ResType == "Composition")
        {
            Composition eyeComposition = ScriptableObject.CreateInstance<Composition>();
            eyeComposition.Sprites = new Sprite[2];
            BodyController.Instance.ChangeComposition(eyeComposition, Eye);

            Composition leftEyeComposition = Resources.Load<Composition>(LeftEyePath);
            Composition rightEyeComposition = Resources.Load<Composition>(RightEyePath);
            EyeColorLump leftColor = Resources.Load<EyeColorLump>(LeftColor);
            EyeColorLump rightColor = Resources.Load<EyeColorLump>(RightColor);
            BodyController.Instance.ChangeEyeComposition(leftEyeComposition, "LeftEye", Eye);
            BodyController.Instance.ChangeEyeComposition(rightEyeComposition, "RightEye", Eye);
            BodyController.Instance.DyeEye(leftColor, "LeftEye", Eye);
            BodyController.Instance.DyeEye(rightColor, "RightEye", Eye);
        }
        else
        {
            BodyController.Instance.ResetSlot(Eye);
            Sprite leftEyeSprite = Resources.Load<Sprite>(LeftEyePath);
            Sprite rightEyeSprite = Resources.Load<Sprite>(RightEyePath);
            BodyController.Instance.ChangeSprite(leftEyeSprite, Eye.Find("LeftEye"));
            BodyController.Instance.ChangeSprite(rightEyeSprite, Eye.Find("RightEye"));
        }

    }

    public override void RemoveFromTemplate(Template template)
    {
        // Removal leaves a blank EyeModel rather than null, unlike HairModel, so this method never
        // leaves template.Eye null.
        template.Eye = new EyeModel();
    }

    /// <summary>
    /// Does nothing; the eye slot only changes when Load runs.
    /// </summary>
    public override void Unload(Transform body)
    {
    }
}
