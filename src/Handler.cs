/*
 * Handles a video-ad unlock button. If the rewarded ad is loaded, it records on AdManager the
 * object and id to unlock, shows the ad, and sets a callback that unlocks the item and hides the
 * object. Otherwise it shows a loading toast on Android and requests an ad, unless a request is
 * already in flight.
 */
using GoogleMobileAds.Api;
using System.Timers;
using UnityEngine;

public class Handler
{
    public void HandleVideoAdBtnClick(GameObject beUnlockedObj, string beUnlockedName)
    {
        RewardedAd rewardedAd = AdManager.Instance.RewardedAd;
        if (rewardedAd.IsLoaded())
        {
            AdManager.Instance.BeDisabledObj = beUnlockedObj;
            AdManager.Instance.BeUnlockedId = beUnlockedName;
            rewardedAd.Show();
            // The callback is assigned after Show and ignores calls where the name or the object
            // is null.
            AdManager.Instance.UnlockItemCallback = delegate (string name, GameObject gameObj)
            {
                if (name != null && gameObj != null)
                {
                    DataManager.Instance.UnlockItem(name, delegate () { gameObj.SetActive(false); });
                }
            };
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                JcManager.Instance.JcUtils.CallStatic("showToast", JcManager.Instance.U3dActivity, "Loading . . .", 0);
            }
            if (!AdManager.Instance.IsRequesting) AdManager.Instance.RequestRewardAd();
        }
        
    }
}
