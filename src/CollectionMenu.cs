/*
 * The outfit collection. Content holds one TemplateMask{i}/TemplateBody image per slot of the
 * template library. Start shows each slot's saved picture. Saving slot i stores a copy of the
 * current character's template in the library, saves it, draws it on the template body and lets
 * TemplateController capture the slot picture. Applying slot i loads its template onto the
 * current character.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CollectionMenu : MonoBehaviour
{
    public Transform Content;

    private void Start()
    {
        for (int i = 0; i < DataManager.Instance.DataTemplateLibrary.TemplateList.Count; i++)
        {
            Texture2D pic = new Texture2D(2, 2, TextureFormat.RGB24, false);
            pic.LoadImage(File.ReadAllBytes(DataManager.Instance.PicDir + "/TemplatePic" + i + ".png"));
            string path = string.Format("TemplateMask{0}/TemplateBody", i);
            Content.Find(path).GetComponent<Image>().sprite = Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), new Vector2(0.5f, 0.5f), 100);
        }
    }

    public void OnSaveBtnClick(int index)
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");

        Template template = BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate.Clone();
        DataManager.Instance.DataTemplateLibrary.TemplateList[index] = template;
        DataManager.Instance.SaveTemplateLibrary();

        template.Load(TemplateController.Instance.Body, TemplateController.Instance.BackgroundTran);
        TemplateController.Instance.ShowTemplate(index);
    }

    public void OnApplyBtnClick(int index)
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");

        BodyController.Instance.Body.GetComponent<BodyDecorator>().LoadTemplate(DataManager.Instance.DataTemplateLibrary.TemplateList[index]);
    }
}
