/*
 * Draws random gacha rewards and reports collection progress. The constructor keeps every prop
 * whose unlock type is Gacha. GetRandomly picks one of these uniformly. If any color lumps have
 * ids containing that prop's id, it returns one of those lumps instead, otherwise the prop itself.
 * CalculateRepateRate builds an "owned/total" string from the user's gacha-unlocked props and
 * lumps.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GachaLibrary {
    public List<BaseModel> GachaProps = new List<BaseModel>(); 
    public PropData[] PropDataArray;
    public int PropsTotal;

    public GachaLibrary()
    {
        var filterSet = from p in DataManager.Instance.jsonPropData.PropDataList
                        where p.UnlockType == EUnlockType.Gacha
                        select p;
        PropDataArray = filterSet.ToArray();
        // Fixed here, not counted from PropDataArray.
        PropsTotal = 292;
    }

    public PropRecord GetRandomly()
    {
        // The int overload of Random.Range excludes its maximum, so no runs from 0 to Length-1.
        var no = Random.Range(0, PropDataArray.Length);

        PropData prop = PropDataArray[no];
        var filterSet = from lump in DataManager.Instance.DataLumps.LumpList
                        where lump.Id.Contains(prop.Id)
                        select lump;
        // Each matching lump is equally likely; a prop with three lumps returns each with one
        // third of that prop's chance.
        if (filterSet.Count() > 0)
        {
            var colorIndex = Random.Range(0, filterSet.Count());
            ColorRes[] resultSet = filterSet.ToArray();
            return new PropRecord(resultSet[colorIndex].Id, resultSet[colorIndex].UnlockType);
        }
        else
        {
            return new PropRecord(prop.Id, prop.UnlockType);
        }
    }

    public string CalculateRepateRate()
    {
        var propCount = (
            from p in DataManager.Instance.DataUser.OwnedPropList
            where p.UnlockType == EUnlockType.Gacha
            select p
        ).Count();
        var lumpCount = (
            from p in DataManager.Instance.DataUser.OwnedLumpList
            where p.UnlockType == EUnlockType.Gacha
            select p
        ).Count();

        // Counts distinct prop ids among owned gacha lumps, taking the first 6 characters of a
        // lump id as its prop id.
        var propIdCount = 
            (
                from l in DataManager.Instance.DataUser.OwnedLumpList
                where l.UnlockType == EUnlockType.Gacha
                group l by l.Id.Substring(0, 6) into g
                select new HandyTuple<string, int>(g.Key, g.Count())
            ).Count();
        // With 10 owned gacha props and 4 owned gacha lumps spread over 2 prop ids, the count is
        // 10 - 2 + 4 = 12, shown as "12/292".
        return (propCount - propIdCount + lumpCount) + "/" + PropsTotal;
    }
}
