/*
 * Popup that grants free coins for a rewarded video. The reward button asks the ad controller for
 * the "free" video. FreeCoinReward grants 10 coins, refreshes the coin displays, stamps the gift
 * time, restarts the game panel timer and saves user data.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class FreeCoinPopupBox : MonoBehaviour {
    void Start()
    {
        
    }

    public void CloseBtnClick()
    {
        Destroy(gameObject);
    }

    public void OnFreeCoinRewardBtnClick()
    {

        myAdController._AdController.ShowVideo("free");
        print("name:" + gameObject.name);
    }

    public void FreeCoinReward()
    {
        // Destroy takes effect at the end of the frame, so transform.parent is still usable below.
        Destroy(gameObject);
        DataManager.Instance.DataUser.GachaCoin += 10;
        EconomyManager.RefreshAllCoin();
        // Saved as UTC text so the game panel timer can restart from it.
        PlayerPrefs.SetString("CoinGiftTimerSpawnTime", DateTime.UtcNow.ToString());
        transform.parent.Find("GamePanel").GetComponent<UIGame>().RecoverOrStartTextTimer();
        DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);
    }

}
