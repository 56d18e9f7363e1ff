/*
 * Drives the gacha screen. The touch button gives either a free timed draw or a paid draw that
 * costs 3 coins. When coins fall short, it opens the purchase popup instead. The ad button gives a
 * free draw once the ad callback runs. DrawOptonally picks RandomProp, sets IsAniming, starts the
 * animations and charges the bar. IsAniming blocks the return, coin and touch handlers until
 * UIGachaItemPopupBox clears it. TouchTimer writes IsTimerFree.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGacha : MonoBehaviour, IRefreshCoin
{
  public Text RepeateRate;
  public Text GachaCoin;
  public Button TouchButton;
  public Button TouchAdButton;
  public Button ReturnBtn;
  public TouchTimer TouchTimerCom;
  public ChargeBar ChargeBar;
  public Animator KnobAnimator;
  public Animator GachaPoolAnimator;
  public Animator GachaAnimator;
  
  [HideInInspector]
  public PropRecord RandomProp;
  [HideInInspector]
  public bool IsAniming;
  [HideInInspector]
  public bool IsTimerFree;

  private GachaLibrary gachaLibrary;

  void Awake() {
    // Registration happens in Awake, so each instance is added to CoinServers only once, however
    // often the screen is toggled.
    EconomyManager.CoinServers.Add(this);
    gachaLibrary = new GachaLibrary();
  }

  void OnEnable() {
    IsAniming = false;
    // Multi-touch stays off while this screen is active and is turned back on in OnDisable.
    Input.multiTouchEnabled = false;
    RefreshData();
    // The first gacha session is free, so the free sprite is shown and TouchTimer hides itself.
    if (Singleton<GameManager>.Instance.IsFirstGachaTime) {
      IsTimerFree = true;
      TouchButton.GetComponent<Image>().sprite = TouchTimerCom.FreeTouchSpr;
    }
  }

  void OnDisable() {
    Input.multiTouchEnabled = true;
  }

  public void OnReturnBtnClick() {
    if (IsAniming) {
      return;
    }
    AudioManager.Instance.PlayAudioEffect("effect_add");
    if (DataManager.Instance.DataUser.TransactionHistory.Contains("00000")) {
      gameObject.SetActive(false);
      return;
    }
    // On mobile the panel closes with all three buttons left interactable. On other platforms it
    // closes only inside the Editor.
    if (Application.isMobilePlatform) {
      ReturnBtn.interactable = false;
      TouchButton.interactable = false;
      TouchAdButton.interactable = false;
      ReturnBtn.interactable = true;
      TouchButton.interactable = true;
      TouchAdButton.interactable = true;
      gameObject.SetActive(false);
    } else {
      if (Application.isEditor) {
        gameObject.SetActive(false);
      }
    }
  }

  public void OnGachaCoinBtnClick() {
    if (IsAniming) {
      return;
    }
    AudioManager.Instance.PlayAudioEffect("audio_coin");
    // The listener moves the coin item to the last sibling when the popup initialises.
    Singleton<ResourcesManager>.Instance.IapPopupBox.GetComponent<UIIAPPopupBox>().OnInitialize.AddListener((Transform tran) => {
      tran.Find("ItemCoin").SetAsLastSibling();
    });
    Singleton<ResourcesManager>.Instance.IapPopupBox.SetActive(true);
  }

  public void OnTouchBtnClick() {
    if (IsAniming) {
      return;
    }

    // The ad is requested on every accepted touch, before the draw type is decided.
    myAdController._AdController.ShowAD();

    if (Singleton<GameManager>.Instance.IsFirstGachaTime) {
      PlayerPrefs.SetInt("NextGachaTime", 1);
    }
    // 是否為計時抽
    if (IsTimerFree) {
      IsTimerFree = false;
      DrawOptonally(EDrawOption.TimerFree);
      PlayerPrefs.SetString("TouchTimerSpawnTime", System.DateTime.UtcNow.ToString());
      TouchTimerCom.gameObject.SetActive(true);
    } else {
      // The 3-coin threshold matches the deduction in DrawOptonally. Example: 5 coins draw and
      // leave 2, while 2 coins open the purchase popup.
      if (DataManager.Instance.DataUser.GachaCoin >= 3) {
        DrawOptonally(EDrawOption.Consumption);
      } else if (DataManager.Instance.DataUser.GachaCoin < 3) {
        Singleton<ResourcesManager>.Instance.IapPopupBox.GetComponent<UIIAPPopupBox>().OnInitialize.AddListener((Transform tran) => {
          tran.Find("ItemCoin").SetAsLastSibling();
        });
        Singleton<ResourcesManager>.Instance.IapPopupBox.SetActive(true);
      }
    }
  }

  public void OnTouchAdBtnClick() {
    Misc.RequestAd(() => {
      DrawOptonally(EDrawOption.TimerFree);
    });
  }

  /// <summary>
  /// RandomProp is picked before any animation, and the item popup later reads it from here. Paid
  /// and timed-free draws both add 0.1 to the charge bar, and only a paid draw costs 3 coins.
  /// ExtraReward only picks a prop and plays the animations.
  /// </summary>
  public void DrawOptonally(EDrawOption option) {
    RandomProp = gachaLibrary.GetRandomly();
    IsAniming = true;
    GachaPoolAnimator.SetBool("Anim", true);
    if (AudioManager.Instance.EffectEnabled)
      GachaPoolAnimator.GetComponent<AudioSource>().Play();
    KnobAnimator.SetBool("Anim", true);
    if (AudioManager.Instance.EffectEnabled)
      KnobAnimator.GetComponent<AudioSource>().Play();
    if (option == EDrawOption.Consumption) {
      ChargeBar.Charging(0.1f);
      DataManager.Instance.DataUser.GachaCoin -= 3;
      AudioManager.Instance.PlayAudioEffect("audio_coin");
    } else if (option == EDrawOption.TimerFree) {
      ChargeBar.Charging(0.1f);
    }
  }

  public void RefreshData() {
    // The rate text comes from the library, then every registered coin display is refreshed.
    RepeateRate.text = gachaLibrary.CalculateRepateRate();
    EconomyManager.RefreshAllCoin();
  }

  public void RefreshCoin() {
    GachaCoin.text = DataManager.Instance.DataUser.GachaCoin.ToString();
  }

  System.Collections.IEnumerator WaitInterstitialAdLoaded() {
    int timer = 0;
    print("Start waiting");
    while (!AdManager.Instance.HighInterstitialAd.IsLoaded()) {
      yield return null;
      timer++;
      if (timer > 80) {
        timer = 0;
        if (AdManager.Instance.LowInterstitialAd.IsLoaded()) {
          print("Low Interstitial ad loaded");
          AdManager.Instance.LowInterstitialAd.Show();
        } else {
          ReturnBtn.interactable = true;
          TouchButton.interactable = true;
          TouchAdButton.interactable = true;
          gameObject.SetActive(false);
          print("Stop waiting compulsively.");
        }
        if (!AdManager.Instance.IsRequestingHighInterstitialAd)
          AdManager.Instance.RequestHighInterstitial();
      }
    }
    print("High Interstitial ad loaded");
    AdManager.Instance.HighInterstitialAd.Show();
  }

  void InterstitialClosedCallback() {
    ReturnBtn.interactable = true;
    TouchButton.interactable = true;
    TouchAdButton.interactable = true;
    gameObject.SetActive(false);
  }
}
