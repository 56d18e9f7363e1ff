/*
 * Background entry for a character template. Load puts the sprite at ResPath on the given
 * renderer. Unload does nothing, because a new background simply replaces the sprite. The model
 * can be stored in one template or copied into the template of every body under BodyController.
 */
using UnityEngine;

/// <summary>
/// 背景模型
/// </summary>
public class BackgroundModel : UnitModel
{
    /// <summary>
    /// 加载背景
    /// </summary>
    /// <param name="backgrounTran"> 背景对象 </param>
    public override void Load(Transform backgrounTran)
    {
        // Resources.Load returns null when nothing exists at ResPath, which leaves the renderer
        // with no sprite.
        backgrounTran.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(ResPath);
    }

    /// <summary>
    /// 卸载背景实际上是被替换掉
    /// </summary>
    /// <param name="body"> 角色对象 </param>
    public override void Unload(Transform body)
    {

    }

    /// <summary>
    /// 添加到单个角色模板
    /// </summary>
    /// <param name="template"> 角色模板 </param>
    public override void AddToTemplate(Template template)
    {
        template.Background = this.Clone() as BackgroundModel;
    }

    /// <summary>
    /// 添加到场景中所有角色的模板
    /// </summary>
    public void AddToAllTemplate()
    {
        Transform bodyList = BodyController.Instance.transform;
        for (int i = 0; i < bodyList.childCount; i++)
        {
            // Each template gets its own result of Clone. Every child of BodyController's
            // transform must carry a BodyDecorator, or GetComponent returns null and this line
            // throws.
            bodyList.GetChild(i).GetComponent<BodyDecorator>().BodyTemplate.Background = this.Clone() as BackgroundModel;
        }
    }
}
