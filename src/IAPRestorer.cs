/*
 * Records non-consumable purchases, new or restored, into the user's saved data and removes the
 * matching offer from the shop UI. Consumables and products with no payout are ignored. For
 * Resource payouts, each prop in the pack is also granted, and the pack entry is removed from the
 * pack container, which may then switch to sold out.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Linq;

public class IAPRestorer : MonoBehaviour {

    public void OnRestore(Product product)
    {
        print(product.definition.id + " enter restorer");
        if(product.definition.type == ProductType.Consumable)
        {
            return;
        }

        if(product.definition.payout == null)
        {
            return;
        }

        print("restoring :" + product.definition.id);
        // The purchase and any granted props are saved before the UI is touched, so the data is
        // kept even when no shop panel is open.
        DataManager.Instance.AddPurchasedItem(product.definition.id);

        if (product.definition.payout.type == PayoutType.Resource)
        {
            PropPack[] packs = DataHandler.HandlePropPack(product.definition.id);
            foreach (var pack in packs)
            {
                // Props already owned are skipped, so restoring twice adds no duplicates. New
                // props start with Count 1.
                int count = DataManager.Instance.DataUser.OwnedPropList.Where(l => l.Id == pack.Id).Count();
                if (count <= 0)
                {
                    print("Add prop of pack: " + pack.Id);
                    DataManager.Instance.DataUser.OwnedPropList.Add(new PropRecord
                    {
                        Id = pack.Id,
                        UnlockType = EUnlockType.IAP,
                        Count = 1 // in default
                    });
                }
            }
        }

        // save user data
        DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);

        // Other payouts are removed from the coin shop and Resource payouts from the pack
        // container; any other payout type is only saved.
        if (product.definition.payout.type == PayoutType.Other)
        {
            DestoryPurchasedNonconsumeItem(product.definition.id);
            return;
        }
        if(product.definition.payout.type == PayoutType.Resource)
        {
            print("enter destory");
            DestoryPurchasedPackItem(product.definition.id);
            return;
        }
    }
    void DestoryPurchasedNonconsumeItem(string id)
    {
        // FindObjectOfType returns only an active container, so nothing is removed while the coin
        // shop is closed.
        IAPItemContainer iapContainer = FindObjectOfType<IAPItemContainer>();
        if (iapContainer)
        {
            foreach(Transform child in iapContainer.transform)
            {
                IAPItem iapItem = child.GetComponent<IAPItem>();
                if (iapItem && iapItem.productId == id)
                {
                    Destroy(child.gameObject);
                    break;
                }
            }
        }
    }
    void DestoryPurchasedPackItem(string id)
    {
        IAPItemPackContainer iapContainer = Singleton<ResourcesManager>.Instance.IapItemPackContainer.GetComponent<IAPItemPackContainer>();
        print("iapcontainer:" + iapContainer);
        if (iapContainer)
        {
            foreach (Transform child in iapContainer.transform)
            {
                IAPItem iapItem = child.GetComponent<IAPItem>();
                print("iapitem:" + iapItem);
                if (iapItem && iapItem.productId == id)
                {
                    print("Destroy:" + id + "pack");
                    // An immediate destroy keeps childCount accurate for the sold-out check just
                    // below.
                    DestroyImmediate(child.gameObject);
                    break;
                }
            }
            // The one remaining child is the sold-out overlay, so every pack is gone.
            if(iapContainer.transform.childCount == 1)
            {
                print("restore sold out");
                iapContainer.SetSoldout();
            }
        }
    }
}
