/// <summary>
/// Same fields as PropData, plus PosePath, which names the Pose asset that OuterModel loads for the
/// garment.
/// </summary>
public class OuterData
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

    public string PosePath;
}
