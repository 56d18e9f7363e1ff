/// <summary>
/// 基础模型
/// </summary>
public abstract class BaseModel
{
    /// <summary>
    /// id
    /// </summary>
    public string Id;

    /// <summary>
    /// 显示名
    /// </summary>
    public string Name;

    /// <summary>
    /// 商品顺序
    /// </summary>
    public int Index;

    /// <summary>
    /// 种类
    /// </summary>
    public string Category;

    /// <summary>
    /// 图标资源路径
    /// </summary>
    public string IconPath;

    /// <summary>
    /// 资源类型
    /// </summary>
    public string ResType;

    /// <summary>
    /// 解锁方式
    /// </summary>
    public EUnlockType UnlockType;

    /// <summary>
    /// 解锁价值
    /// </summary>
    public int UnlockValue;
}
