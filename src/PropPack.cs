/// <summary>
/// One purchasable pack: its id, its IAP product id and an index.
/// </summary>
public class PropPack
{
    public string Id;

    public string IapId;

    public int Index;
}
