/*
 * Drives the settings panel. The two toggles pass their state to AudioManager. The social buttons
 * hand a native app link and a web fallback to a platform bridge: a static Java call on Android,
 * OcManager on iOS. Restore asks the Apple store extension to replay purchases, and the privacy
 * button opens a web page. On other platforms the social buttons do nothing.
 */
using UnityEngine;

public class UISetting : ScalablePanel
{
    public UnityEngine.UI.Toggle BgmToggle;
    public UnityEngine.UI.Toggle EffectToggle;
    DG.Tweening.DOTweenAnimation anim;

    /// <summary>
    /// The toggles are wired in code, not the inspector, and each change passes the new isOn value
    /// straight through: music goes through SwitchBgm, while effects only set a flag.
    /// </summary>
    void Start()
    {
        BgmToggle.onValueChanged.AddListener(OnBgmToggleValueChange);
        EffectToggle.onValueChanged.AddListener(OnEffectToggleValueChange);
    }

    public void OnBgmToggleValueChange(bool isOn)
    {
        AudioManager.Instance.SwitchBgm(isOn);
    }

    public void OnEffectToggleValueChange(bool isOn)
    {
        AudioManager.Instance.EffectEnabled = isOn;
    }

    public void OnFbBtnClick()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android gets the current activity, an app URI and a web URL; iOS gets a scheme to
            // probe first, then the app URI and the web URL.
            JcManager.Instance.JcUtils.CallStatic("openThirdApp", JcManager.Instance.U3dActivity, "fb://group/100000000000001", "https://www.facebook.com/groups/100000000000001");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Singleton<OcManager>.Instance.OpenOtherApp("fb://", "fb://profile/100000000000001", "https://www.facebook.com/groups/100000000000001");
        }
    }

    public void OnTwitterBtnClick ()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            JcManager.Instance.JcUtils.CallStatic("openThirdApp", JcManager.Instance.U3dActivity, "twitter://user?screen_name=SampleGameStudio", "https://twitter.com/SampleGameStudio");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Singleton<OcManager>.Instance.OpenOtherApp("twitter://", "twitter://user?screen_name=SampleGameStudio", "https://twitter.com/SampleGameStudio");
        }
    }

    public void OnIAPRecoverBtnClick()
    {
        // Restore runs only once IAPManager reports it is initialized; otherwise the tap does
        // nothing, and the callback only logs whether the restore succeeded.
        if (Singleton<IAPManager>.Instance.IAPInitialized)
        {
            print("Start restored.");
            
            Singleton<IAPManager>.Instance.AppleExtensions.RestoreTransactions((success) =>
            {
                print("Transaction restored: " + success);
            });
        }
    }

    public void OnCloseBtnClick()
    {
        Hide();
    }

    public void OnPrivacyPolicyBtnClick()
    {
        Singleton<OcManager>.Instance.OpenUri("http://www.sample-studio.example/PrivacypolicyEN.htm");
    }
}
