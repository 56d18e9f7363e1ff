/// <summary>
/// Catalogue entry for one item: identity, category, icon, unlock rule and resource path.
/// </summary>
public class PropData
{
    public string Id;

    public string Name;

    public int Index;

    public string Category;

    public string IconPath;

    public string ResType;

    public EUnlockType UnlockType;

    public int UnlockValue;

    public string ResPath;
}
