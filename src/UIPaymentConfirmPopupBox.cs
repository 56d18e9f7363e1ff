/*
 * Asks the player to confirm a coin unlock. The caller sets LockedMaskObj and either BaseProp or
 * ColorLump, then ShowData shows that item's icon and price. Confirm takes the price in coins,
 * unlocks the item by its id (hiding the locked mask), saves the user, refreshes the coin displays
 * and closes; cancel just closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPaymentConfirmPopupBox : MonoBehaviour
{
    public Image IconImage;
    public Text PriceText;

    [HideInInspector]
    public GameObject LockedMaskObj;
    [HideInInspector]
    public BaseModel BaseProp;
    [HideInInspector]
    public ColorRes ColorLump;

    public void ShowData(BaseModel prop)
    {
        IconImage.sprite = Resources.Load<Sprite>(prop.IconPath);
        PriceText.text = prop.UnlockValue.ToString();
    }

    public void ShowData(ColorRes lump)
    {
        IconImage.sprite = Resources.Load<Sprite>(lump.IconPath);
        PriceText.text = lump.UnlockValue.ToString();
    }

    public void OnConfirmBtnClick()
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");

        // Only one of BaseProp and ColorLump is set for a popup.
        string id = BaseProp != null ? BaseProp.Id : ColorLump.Id;
        int price = BaseProp != null ? BaseProp.UnlockValue : ColorLump.UnlockValue;

        DataManager.Instance.DataUser.GachaCoin -= price;
        DataManager.Instance.UnlockItem(id, () =>
        {
            LockedMaskObj.SetActive(false);
        });
        DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);
        EconomyManager.RefreshAllCoin();

        Destroy(gameObject);
    }

    public void OnCancelBtnClick()
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");
        Destroy(gameObject);
    }
}
