/// <summary>
/// One palette swatch: icon, resource path, unlock method and unlock cost.
/// </summary>
public class ColorRes
{
    public string Id;

    public string Name;

    public string IconPath;

    public string ResPath;

    public EUnlockType UnlockType;

    public int UnlockValue;
}
