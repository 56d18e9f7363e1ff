/*
 * Sign-in reward popup for coins, spawned as a child of the sign-in panel, which sets SignItem.
 * Confirm adds the item's Value to the coins, refreshes the coin displays, signs in today's slot
 * (SignDays before SignIn raises it) and closes.
 */
using UnityEngine;

public class UIGetCoinPopupBox : MonoBehaviour
{
    [HideInInspector]
    public SignItem SignItem;

    private UISigninPanel signinPanel;

    private void Awake()
    {
        signinPanel = transform.parent.GetComponent<UISigninPanel>();
    }

    public void OnConfirmBtnClick()
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");

        DataManager.Instance.DataUser.GachaCoin += SignItem.Value;
        EconomyManager.RefreshAllCoin();
        signinPanel.SignIn(DataManager.Instance.DataUser.SignDays);

        Destroy(gameObject);
    }
}
