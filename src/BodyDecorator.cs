/*
 * Holds one character's template. The initial body loads the last saved template. Any other body
 * starts from a copy of the initial template with the current background and loads it onto
 * BodyController's current Body, so that body must already be selected.
 */
using UnityEngine;

public class BodyDecorator : MonoBehaviour
{
    public Transform Body;

    public Template BodyTemplate;

    public bool IsInitial;

    private void Start()
    {
        Body = transform;
        if (IsInitial)
        {
            LoadTemplate(DataManager.Instance.LateTemplate);
            return;
        }

        BodyTemplate = DataManager.Instance.InitialTemplate.Clone();
        BodyTemplate.Background = BodyController.Instance.CurrentBackground;
        BodyTemplate.Load(BodyController.Instance.Body);
    }

    /// <summary>
    /// 加载某个模板
    /// </summary>
    /// <param name="template"> 模板 </param>
    public void LoadTemplate(Template template)
    {
        template.Load(BodyController.Instance.Body, BodyController.Instance.BackgroundTran);
        // The template is applied to the current Body and the background first, then the result of
        // Clone is kept as this body's template.
        BodyTemplate = template.Clone();
    }
}
