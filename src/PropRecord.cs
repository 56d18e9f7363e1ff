/// <summary>
/// Record of one owned item: its id and unlock type, plus a count that the two-argument constructor
/// sets to 1.
/// </summary>
public class PropRecord
{
    public string Id;

    public int Count;

    public EUnlockType UnlockType;

    public PropRecord() { }

    public PropRecord(string id, EUnlockType unlockType)
    {
        Id = id;
        UnlockType = unlockType;
        Count = 1;
    }
}
