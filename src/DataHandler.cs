/*
 * Static queries over DataManager: the owned props of one category, and the prop packs sold under
 * an in-app purchase Id.
 */
using System;
using System.Linq;

public class DataHandler
{
    /// <summary>
    /// The join keeps summary order, so Reverse puts the last matching summary entry first.
    /// </summary>
    public static PropData[] HandleUserData(string category) =>

        (from p in DataManager.Instance.jsonPropData.PropDataList
         join op in DataManager.Instance.DataUser.OwnedPropList on p.Id equals op.Id
         where p.Category == category
         select p).Reverse().ToArray();

    public static PropPack[] HandlePropPack(string iapId) =>
        DataManager.Instance.DataPropPacks.PropPackList.Where(p => p.IapId == iapId).ToArray();
}
