/*
 * Drives the coin shop panel. It refreshes localized prices when the store is ready, removes items
 * already bought, and turns purchases or watched rewarded ads into gacha coins. Coins are credited
 * only when the root CoinGroup's flying-coin animation finishes, through its OnGetAllCoin
 * callback. That callback then refreshes the coin displays and writes the user data encrypted.
 * Start wires the listeners once, while OnEnable re-localizes prices each time the panel is shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[DefaultExecutionOrder(1)]
public class IAPItemContainer : MonoBehaviour {

    private void OnEnable()
    {
        // Prices are left as they are until the store reports it is initialized; the next time the
        // panel is enabled, it tries again.
        if (Singleton<IAPManager>.Instance.IAPInitialized)
        {
            LocalizeOriginalPrice();
            LocalizeItemsPrice();
        }
    }

    private void Start()
    { 
        // Item0 sits beside this container rather than under it, so the loop below never reaches
        // it and its listener is added here.
        transform.parent.Find("Item0").GetComponent<IAPItem>().onPurchaseComplete.AddListener(OnPurchaseComplete);

        foreach (Transform child in transform)
        {
            IAPItem item = child.GetComponent<IAPItem>();
            if (item)
            {
                // Items whose product id is in the transaction history are removed from the panel,
                // so a bought item is not offered again.
                if (DataManager.Instance.DataUser.TransactionHistory.Contains(item.productId))
                {
                    Destroy(child.gameObject);
                    continue;
                }
                else
                {
                    item.onPurchaseComplete.AddListener(OnPurchaseComplete);
                    continue;
                }
            }

            // Any child without an IAPItem is treated as the watch-ad-for-coins button.
            child.GetComponent<Button>().onClick.AddListener(OnClickAdExchangeCoin);
        }
    }
    void OnPurchaseComplete(Product product)
    {
        // Only currency payouts grant coins. For example, a payout quantity of 1000 adds 1000 to
        // GachaCoin once the coin animation ends.
        if (product.definition.payout.type == PayoutType.Currency)
        {
            print("Get coin: " + product.definition.payout.quantity);
            Umeng.GA.Pay((double)product.metadata.localizedPrice, Umeng.GA.PaySource.GooglePay, product.definition.payout.quantity);

            CoinGroup cg = transform.root.GetComponent<CoinGroup>();
            // The callback is assigned rather than added, so a newer reward replaces one still
            // waiting on the same CoinGroup.
            cg.OnGetAllCoin = () =>
            {
                DataManager.Instance.DataUser.GachaCoin += (int)product.definition.payout.quantity;
                EconomyManager.RefreshAllCoin();

                // save user data
                DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);
            };
            cg.SpawnFlyingCoin();
        }
    }
    public void OnClickAdExchangeCoin()
    {
        // Misc.RequestAd stores 3 as the reward value together with this callback only when an ad
        // is loaded; otherwise nothing is stored and this click grants nothing.
        Misc.RequestAd((int value) =>
        {
            CoinGroup cg = transform.root.GetComponent<CoinGroup>();
            cg.OnGetAllCoin = () =>
            {
                DataManager.Instance.DataUser.GachaCoin += value;
                EconomyManager.RefreshAllCoin();

                // save user data
                DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);

                Umeng.GA.Bonus(value, Umeng.GA.BonusSource.GameReward);
            };
            cg.SpawnFlyingCoin();
        }, 3);
    }
    public void OnCloseBtnClick()
    {
        // Closes the whole panel, which sits two levels above the container.
        Destroy(transform.parent.parent.gameObject);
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
    void LocalizeOriginalPrice()
    {
        // Item0 shows an original price and a current price, and each one comes from its own store
        // product.
        Transform bestItem = transform.parent.Find("Item0");
        Text originalText = bestItem.Find("PriceLabel/OriginalText").GetComponent<Text>();
        Text priceText = bestItem.Find("PriceLabel/PriceText").GetComponent<Text>();
        if (originalText)
        {
            // If a product is not found, or the store is not initialized, the label keeps its
            // existing text.
            Product originalProduct = Singleton<IAPManager>.Instance.GetProductBy("01000_original");
            if (originalProduct != null)
            {
                originalText.text = originalProduct.metadata.localizedPriceString;
            }
        }
        if (priceText)
        {
            Product priceProduct = Singleton<IAPManager>.Instance.GetProductBy("01000");
            if (priceProduct != null)
            {
                priceText.text = priceProduct.metadata.localizedPriceString;
            }
        }
    }
}
