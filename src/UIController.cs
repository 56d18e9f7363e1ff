/*
 * Coordinates the dress-up screen through a static Instance. It holds the first and second menu
 * indices and the selected item identity that ThirMenu reads. It plays the DOTween animations that
 * slide the menus and bottom buttons. Start records the character bodies, shows the guide or
 * sign-in panel and hooks the collection toggle. ResetBody replaces the current body with a fresh
 * prefab copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIController : MonoBehaviour
{
  public static UIController Instance;

  public GameObject GuidePanel;
  public GameObject SignPanel;
  public DOTweenAnimation CollectionMenuTween;
  public DOTweenAnimation ThirMenuTween;
  public DOTweenAnimation SecMenuTween;
  public DOTweenAnimation LeftDownBtnsTween;
  public DOTweenAnimation RightDownBtnsTween;
  public FirMenu FirMenu;
  public SecMenu SecMenu;
  public int FirIndex;
  public int SecIndex;
  public Identity PropIdentity;
  public GameObject BodyPrefab;
  public Transform Character;
  public bool SecThirdMenuIsExpanding;
  public bool IsFullScreenMode;
  public int InteractorId;
  public GameObject IOSLoadShadow;
  public Transform ThirContentDup;
  public RectTransform Menus;
  public RectTransform DeleteTrigger;
  public RectTransform GachaReturnBtn;
  public RectTransform GachaCoinBox;

  public List<Transform> BodyList = new List<Transform>();

  void Awake() {
    Instance = this;
  }

  void Start() {
    // --- 換裝角色部分 ---
    for (int i = 0; i < Character.childCount; i++) {
        BodyList.Add(Character.GetChild(i));
    }
    // --- 教學及登入部分 ---
    if (Singleton<GameManager>.Instance.IsFirstRun) {
      GuidePanel.SetActive(true);
    }
    // The sign panel appears only after the first run, and only while the player has neither
    // signed today nor completed signing.
    if (!Singleton<GameManager>.Instance.IsFirstRun &&
        !Singleton<GameManager>.Instance.HasSigned &&
        !Singleton<GameManager>.Instance.IsCompleteSign) {
      SignPanel.SetActive(true);
    }
    PlayerPrefs.SetInt("NextRun", 1);

    FirMenu.transform.Find("Collect").GetComponent<Toggle>().onValueChanged.AddListener(OnCollectBtnClick);
  }

  public void OnCollectBtnClick(bool isOn) {
    if (isOn == false)
      return;
    // From the collapsed state, only the bottom buttons slide out. Otherwise the current first and
    // second selections are cleared and the menus shrink back.
    if (UIArrow.Instance.IsUp) {
      UIArrow.Instance.IsUp = false;
      UIArrow.Instance.ChangeSpriteTo("down");
      RightDownBtnsTween.DOPlayForward();
      LeftDownBtnsTween.DOPlayForward();
    } else {
      // A toggle group that forbids switch-off forces its active toggle back on. Switch-off is
      // therefore allowed while the toggles are cleared and forbidden again afterwards.
      FirMenu.Group.allowSwitchOff = true;
      SecMenu.Group.allowSwitchOff = true;
      FirMenu.Toggles[FirIndex].isOn = false;
      SecMenu.Toggles[SecIndex].isOn = false;
      FirMenu.Group.allowSwitchOff = false;
      SecMenu.Group.allowSwitchOff = false;
      // 切回進入展收區前的類別與選擇
      SecThirdStretch("shrink", false);
    }
    // 不管切換成什麼樣子自動伸入底部他該待的位置
    CollectionMenuTween.DOPlayForward();
  }

  public void OnArrowBtnClick() {
    if (UIArrow.Instance.IsUp) {
      FirMenu.Group.allowSwitchOff = false;
      SecMenu.Group.allowSwitchOff = false;
      UIArrow.Instance.IsUp = false;
      SecThirdStretch("extend", true);
      // After expanding, the first entries are selected when nothing is on, so the menus never
      // open empty.
      if (!FirMenu.Group.AnyTogglesOn()) {
        FirMenu.Toggles[0].isOn = true;
      }
      if (!SecMenu.Group.AnyTogglesOn()) {
        SecMenu.Toggles[0].isOn = true;
      }
      UIArrow.Instance.ChangeSpriteTo("down");
    } else {
      FirMenu.Group.allowSwitchOff = true;
      SecMenu.Group.allowSwitchOff = true;
      UIArrow.Instance.IsUp = true;
      // Collapsing also hides the collection menu and clears both menu selections before the arrow
      // flips to "up".
      SecThirdStretch("shrink", true);
      CollectionMenuTween.DOPlayBackwards();
      FirMenu.GetComponent<ToggleGroup>().SetAllTogglesOff();
      SecMenu.Toggles[SecIndex].isOn = false;
      FirMenu.Group.allowSwitchOff = false;
      SecMenu.Group.allowSwitchOff = false;
      UIArrow.Instance.ChangeSpriteTo("up");
      AudioManager.Instance.PlayAudioEffect("effect_button");
    }
  }

  /// <summary>
  /// Only "shrink" and "extend" do anything. Any other value leaves the tweens and
  /// SecThirdMenuIsExpanding unchanged.
  /// </summary>
  public void SecThirdStretch(string dir, bool withDownBtns) {
    if (dir == "shrink") {
      ThirMenuTween.DOPlayBackwards();
      SecMenuTween.DOPlayBackwards();
      if (withDownBtns) {
        RightDownBtnsTween.DOPlayBackwards();
        LeftDownBtnsTween.DOPlayBackwards();
      }
      SecThirdMenuIsExpanding = false;
    } else if (dir == "extend") {
      ThirMenuTween.DOPlayForward();
      SecMenuTween.DOPlayForward();
      if (withDownBtns) {
        RightDownBtnsTween.DOPlayForward();
        LeftDownBtnsTween.DOPlayForward();
      }
      SecThirdMenuIsExpanding = true;
    }
  }

  /// <summary>
  /// The new body copies the old body's local position and sorting order before the old one is
  /// destroyed. BodyList then drops the old transform and gains the new one.
  /// </summary>
  public void ResetBody() {
    Transform oldBody = BodyController.Instance.Body;
    GameObject newBody = Instantiate(BodyPrefab, Character, false);
    newBody.transform.localPosition = oldBody.transform.localPosition;
    newBody.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder =
        BodyController.Instance.Body.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder;
    BodyList.Add(newBody.transform);
    BodyList.Remove(oldBody);
    Destroy(BodyController.Instance.Body.gameObject);
    BodyController.Instance.Body = newBody.transform;
  }

  /// <summary>
  /// This only runs when passed to StartCoroutine. It activates the object after span seconds.
  /// </summary>
  public IEnumerator DelayShow(float span, GameObject gameObj) {
    yield return new WaitForSeconds(span);
    gameObj.SetActive(true);
  }

  private void FitNotchScreen() {
    DeleteTrigger.sizeDelta += Vector2.up * 60;
    GachaReturnBtn.anchoredPosition += Vector2.down * 60;
    GachaCoinBox.anchoredPosition += Vector2.down * 60;
    Menus.anchoredPosition += Vector2.up * 60;
    (Menus.Find("FirMenu") as RectTransform).sizeDelta += Vector2.up * 60;
  }
}
