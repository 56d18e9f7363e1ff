/*
 * Owns the Unity IAP store connection. Awake builds the configuration from the default product
 * catalog and starts initialization, and this object receives the store callbacks. Purchase
 * results go to every registered IAPItem whose productId matches, and then to the IAPRestorer on
 * the same GameObject. Other scripts check IAPInitialized before they ask for products or start a
 * purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

using System.Collections.Generic;

public class IAPManager : Singleton<IAPManager>, IStoreListener {
    
    public bool IAPInitialized = false;
    public bool ItemPackSoldout = false;
    /// <summary>
    /// Items receive purchase results only if they are in this list. Matching is by productId, so
    /// several items with the same id all get called.
    /// </summary>
    public List<IAPItem> IAPItemList = new List<IAPItem>();

    public IAppleExtensions AppleExtensions;

    IStoreController controller;

    void Awake()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        IAPConfigurationHelper.PopulateConfigurationBuilder(ref builder, ProductCatalog.LoadDefaultCatalog());
        UnityPurchasing.Initialize(this, builder);
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        IAPInitialized = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        IAPInitialized = false;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // A duplicate transaction on a consumable is confirmed here, so Unity IAP stops holding it
        // as a pending purchase.
        if (product.definition.type == ProductType.Consumable && reason == PurchaseFailureReason.DuplicateTransaction)
        {
            print(product.transactionID);
            controller.ConfirmPendingPurchase(product);
        }

        foreach (var item in IAPItemList)
        {
            if (item.productId == product.definition.id)
            {
                item.OnPurchaseFailed(product, reason);
            }
        }
        print($"Process product { product.definition.id } failly for {reason}");
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        PurchaseProcessingResult result;
        foreach (var item in IAPItemList)
        {
            if (item.productId == e.purchasedProduct.definition.id)
            {
                item.ProcessPurchase(e);
            }
        }
        // Requires an IAPRestorer on this GameObject; non-consumable purchases are recorded there.
        GetComponent<IAPRestorer>().OnRestore(e.purchasedProduct);
        // Consumables complete at once. Other types return Pending, which tells Unity IAP to keep
        // the transaction open until ConfirmPendingPurchase is called for it.
        if (e.purchasedProduct.definition.type == ProductType.Consumable)
        {
            result = PurchaseProcessingResult.Complete;
        }
        else
        {
            result = PurchaseProcessingResult.Pending;
        }
        return result;

    }
    public void InitiatePurchase(string productId)
    {
        if (IAPInitialized)
        {
            controller.InitiatePurchase(productId);
        }
        else
        {
            Debug.Log("IAP was not initialized correctly.");
        }
    }
    /// <summary>
    /// Returns null before initialization, so callers must null-check the result.
    /// </summary>
    public Product GetProductBy(string id)
    {
        if (IAPInitialized)
        {
            return controller.products.WithID(id);
        }
        return null;
    }
    void OnDeferred(Product product)
    {
    }


}
