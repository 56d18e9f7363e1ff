/*
 * Lists purchasable item packs, removes the ones already bought, and shows a sold-out marker when
 * none remain. Purchases are only logged to analytics here. Granting the pack contents happens in
 * IAPRestorer, which IAPManager.ProcessPurchase calls.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPItemPackContainer : MonoBehaviour {

    private void OnEnable()
    {
        if (Singleton<IAPManager>.Instance.IAPInitialized)
        {
            LocalizeItemsPrice();
        }
    }

    void Start ()
    {
        foreach (Transform child in transform)
        {
            IAPItem item = child.GetComponent<IAPItem>();
            if (item)
            {
                if (DataManager.Instance.DataUser.TransactionHistory.Contains(item.productId))
                {
                    // DestroyImmediate makes childCount below already leave out the removed packs;
                    // Destroy would wait until the end of the frame, and the count would still
                    // include them.
                    DestroyImmediate(child.gameObject);
                    continue;
                }
                else
                {
                    item.onPurchaseComplete.AddListener(OnPurchaseComplete);
                    continue;
                }
            }
        }
        // Child 0 is the sold-out overlay that SetSoldout turns on, so a count of 1 means every
        // pack has been removed.
        if (transform.childCount == 1)
        {
            SetSoldout();
        }
    }
    public void SetSoldout()
    {
        Singleton<IAPManager>.Instance.ItemPackSoldout = true;
        // Turns on the overlay at child 0 and records the sold-out state on IAPManager for other
        // scripts.
        transform.GetChild(0).gameObject.SetActive(true);
    }
    public void LocalizeItemsPrice()
    {
        foreach (Transform child in transform)
        {
            IAPItem item = child.GetComponent<IAPItem>();
            if (item)
            {
                item.LocalizePriceText();
            }
        }
    }
    void OnPurchaseComplete(Product product)
    {
        if (product.definition.payout.type == PayoutType.Resource)
        {
            print("Get pack: " + product.definition.id);
            Umeng.GA.Pay((double)product.metadata.localizedPrice, Umeng.GA.PaySource.GooglePay, product.definition.payout.quantity);
        }
    }
}
