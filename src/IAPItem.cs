/*
 * Button that buys one store product through IAPManager. OnEnable and OnDisable add the item to
 * IAPManager's list and remove it again. A click calls InitiatePurchase with productId.
 * ProcessPurchase and OnPurchaseFailed raise the inspector events. LocalizePriceText shows the
 * store's localized price.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

[RequireComponent(typeof(Button))]
public class IAPItem : MonoBehaviour
{
	public string productId; 	// The product ID as defined in the IAP Catalog and with each store

	[Serializable]
	public class OnPurchaseCompletedEvent : UnityEvent<Product> {}
	[Serializable]
	public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> {}

	public OnPurchaseCompletedEvent onPurchaseComplete;
	public OnPurchaseFailedEvent onPurchaseFailed;

    // When can we re-purchase this item again?
    bool hasPurchased = false;

    // Designates whether this IAP item should be consumed when purchased and ready to be repurchased immediately
    public bool consumePurchase = true;

    void OnEnable()
    {
        Singleton<IAPManager>.Instance.IAPItemList.Add(this);
    }

	// Use this for initialization
	void Start ()
	{
		GetComponent<Button> ().onClick.AddListener (PurchaseProduct);
	}

    void OnDisable()
    {
        Singleton<IAPManager>.Instance.IAPItemList.Remove(this);
    }

    /// <summary>
    /// Call OnPurchase method in IAP Manager.
    /// Explicitly call PurchaseProductBy id of this IAP Item. 
    /// </summary>
    void PurchaseProduct ()
	{
        // The guard blocks a click only while hasPurchased is true; this class only ever sets it
        // to false.
        if (hasPurchased) return;

        Debug.Log ("Start purchase product ID: " + productId);
		Singleton<IAPManager>.Instance.InitiatePurchase (productId);
	}

    /// <summary>
    /// Consume this purchase of the product if it is consumaable.
    /// 
    /// </summary>
    /// <param name="e">purchased event object.</param>
    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
    { 
        // Clears the flag so the button can start another purchase.
        hasPurchased = false;

        Debug.Log (string.Format ("ProcessPurchase {0}", e.purchasedProduct.definition.id));
        onPurchaseComplete.Invoke (e.purchasedProduct);

        // Pending tells Unity IAP the purchase is not yet confirmed, so the store keeps it
        // unfinished; Complete confirms it so a consumable can be bought again.
        if (!consumePurchase)
        {
            return PurchaseProcessingResult.Pending;
        }

        return PurchaseProcessingResult.Complete;
    }

	public void OnPurchaseFailed (Product product, PurchaseFailureReason reason)
	{
        hasPurchased = false;

        onPurchaseFailed.Invoke (product, reason);
	}

	public void LocalizePriceText ()
	{
		var priceText = transform.Find ("PriceLabel/PriceText").GetComponent<Text> ();
		// The Text's implicit bool is false when the component is missing, and the update is then
		// skipped.
		if (priceText) {
			var product = Singleton<IAPManager>.Instance.GetProductBy (productId);
			// If IAPManager returns no product for this id, the current text is kept.
			if (product != null) {
				priceText.text = product.metadata.localizedPriceString;
			}
		}
	}
}
