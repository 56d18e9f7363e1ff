/*
 * Lists unlocked content: video and activity unlocks as id strings, and gacha and activity items
 * as UnlockedProp records.
 */
using System.Collections.Generic;

public class Unlocked
{
    public List<string> UnlockedVideoItemList = new List<string>();

    public List<UnlockedProp> UnlockedGachaItemList = new List<UnlockedProp>();


    public List<string> UnlockedActivityList = new List<string>();

    public List<UnlockedProp> UnlockedActivityItemList = new List<UnlockedProp>();
}
