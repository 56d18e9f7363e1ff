/*
 * Drives the second-level menu and rebuilds the third-level menu under ChildMenu whenever a
 * second-level toggle is turned on. SecItemRespond stores the chosen sibling index in
 * UIController.SecIndex, decides from the item's sprite path whether the child ToggleGroup may be
 * left empty, and then starts a coroutine that waits one frame before building new items. Items
 * come from the user's local data first, then from the prop array for the category; they are
 * buttons when the first prop is a RepeatableModel and toggles otherwise. Coin-locked props that
 * are not yet unlocked get a mask that opens a payment or insufficient-balance popup. Initialize
 * must run before any toggle fires, since it caches the data and the group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 第二级
/// </summary>
public class SecMenu : MonoBehaviour
{
    /// <summary>
    /// Each toggle gets SecItemRespond as a listener, but the selected entry is chosen by the
    /// active toggle's sibling index, not by its position in this array.
    /// </summary>
    public Toggle[] Toggles;
    /// <summary>
    /// Must carry both a ToggleGroup and a ThirMenu component, because both are fetched from it
    /// with GetComponent.
    /// </summary>
    public Transform ChildMenu;
    /// <summary>
    /// The button prefab needs children named "Button" and "LockedMask".
    /// </summary>
    public GameObject ThirItemBtn;
    /// <summary>
    /// The toggle prefab needs "Toggle", "Toggle/Background" and "LockedMask" children.
    /// </summary>
    public GameObject ThirItemToggle;
    public bool IsSimulative; // 是否开启模拟模式
    
    /// <summary>
    /// Hidden in the inspector because Initialize always reads it from this GameObject.
    /// </summary>
    [HideInInspector]
    public ToggleGroup Group;
    Items dataItems;
    /// <summary>
    /// Lockable props for the current category. Element 0 decides the item type and the data
    /// category.
    /// </summary>
    BaseModel[] propArray;
    int index;

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// With allowSwitchOff false, one toggle always stays on, so GetActiveToggleFromGroup has a
    /// toggle to return. Each call adds the listeners again, so a second call would run
    /// SecItemRespond twice per change.
    /// </summary>
    public void Initialize()
    {
        dataItems = DataManager.Instance.DataItem;
        Group = GetComponent<ToggleGroup>();
        Group.allowSwitchOff = false;

        for (int i = 0; i < Toggles.Length; i++)
        {
            Toggles[i].onValueChanged.AddListener(SecItemRespond);
        }
    }

    public void SecItemRespond(bool isOn)
    {
        // Switching toggles fires an off event for the old one and an on event for the new one.
        // Only the on event rebuilds the menu.
        if (!isOn) { return; }

        Toggle toggle = Misc.GetActiveToggleFromGroup(Group);
        // The sibling order under the parent must match the order of SecItems. For example, the
        // third child selects SecItems[2].
        index = toggle.transform.GetSiblingIndex();

        string path = dataItems.FirItems[UIController.Instance.FirIndex].SecItems[index].NormalSprite;
        // 更新 UIController 二级索引
        UIController.Instance.SecIndex = index;
        // 切换子菜单的选择规则
        if (path.Contains("skin") || path.Contains("eye") || path.Contains("mouth") ||
            path.Contains("brow") || path.Contains("bangs") || path.Contains("background"))
        {
            // For example, a NormalSprite path containing "mouth" forces one third-level item to
            // stay selected. A path with none of the six keywords lets the player clear the
            // selection. The match is case-sensitive.
            ChildMenu.GetComponent<ToggleGroup>().allowSwitchOff = false;
        }
        else
        {
            ChildMenu.GetComponent<ToggleGroup>().allowSwitchOff = true;
        }

        SpawnChildMenu();

        // 关闭模拟模式
        if (IsSimulative) { IsSimulative = false; }

        // 选中提示音效
        if (!AudioManager.Instance.EffectSource.isPlaying)
        {
            AudioManager.Instance.PlayAudioEffect("effect_button");
        }
    }

    /// <summary>
    /// 生成第三级菜单，分为两大类，一种由按钮组合，一种由Toggle组合
    /// </summary>
    public void SpawnChildMenu()
    {
        Resources.UnloadUnusedAssets();

        // Destroy is deferred to the end of the frame, so childCount does not shrink during this
        // loop.
        for (int i = 0; i < ChildMenu.childCount; i++)
        {
            Destroy(ChildMenu.GetChild(i).gameObject);
        }

        StartCoroutine(SpawnLingeringly());
    }

    IEnumerator SpawnLingeringly()
    {
        // Waits one frame so the destroyed children are gone before new ones are added and before
        // ThirMenu reads its children.
        yield return null;
        ThirMenu thirMenu = ChildMenu.GetComponent<ThirMenu>();
        // 当次道具子菜单索引字符串
        string category = UIController.Instance.FirIndex + "" + UIController.Instance.SecIndex;

        // propArray[0] is read below, so the array returned must not be empty.
        propArray = Streategy.SelectPropArray(category);

        // 获取装扮本地数据
        PropData[] data = DataHandler.HandleUserData(propArray[0].Category);

        if (propArray[0] is RepeatableModel)
        {
            for (int j = 0; j < data.Length; j++)
            {
                // Passing false keeps the prefab's local layout under ChildMenu.
                var thirItem = Instantiate(ThirItemBtn, ChildMenu, false);
                var view = thirItem.transform.Find("Button");
                view.GetComponent<Image>().sprite = Resources.Load<Sprite>(data[j].IconPath);
                // thirItem is declared inside the loop body, so each closure sends its own item.
                view.GetComponent<Button>().onClick.AddListener(() => { thirMenu.ThirItemBtnRespond(thirItem); });
                // Index is the position within its own loop, so data items and prop items each
                // number from 0.
                view.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity()
                {
                    Id = data[j].Id,
                    Category = data[j].Category,
                    Index = j,
                    UnlockType = data[j].UnlockType
                };


                // 如果PlayerPrefs存在 相应的Key 那么为其生成红点
                if (PlayerPrefs.HasKey("late_" + data[j].Id))
                {
                    // Renamed so the child is called "RedDot" instead of the default "(Clone)"
                    // name.
                    Instantiate(ResourcesManager.Instance.RedDotPrefab, thirItem.transform, false).name = "RedDot";
                }
            }

            // 生成新增的自定义道具按钮
            for (int j = 0; j < propArray.Length; j++)
            {
                var thirItem = Instantiate(ThirItemBtn, ChildMenu, false);
                var lockedMask = thirItem.transform.Find("LockedMask");
                var view = thirItem.transform.Find("Button");
                if (propArray[j].UnlockType == EUnlockType.Coin) // 判断此道具锁定方式
                {
                    // A coin prop counts as unlocked if either its Id or its Name is in
                    // UnlockedVideoItemList. Otherwise the mask is shown with its price.
                    if (!(DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[j].Id) ||
                    DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[j].Name)))
                    {
                        // Copied into a per-iteration local because the shared loop variable j
                        // would hold its final value when the click runs.
                        var temp = propArray[j];
                        lockedMask.gameObject.SetActive(true);
                        lockedMask.Find("ValueText").GetComponent<Text>().text = temp.UnlockValue.ToString();
                        lockedMask.GetComponent<Button>().onClick.AddListener(() => { OnCoinBtnClick(thirItem, temp); });
                    }
                }

                view.GetComponent<Image>().sprite = Resources.Load<Sprite>(propArray[j].IconPath);
                view.GetComponent<Button>().onClick.AddListener(() => { thirMenu.ThirItemBtnRespond(thirItem); });
                view.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity()
                {
                    Id = propArray[j].Id,
                    Category = propArray[j].Category,
                    Index = j,
                    UnlockType = propArray[j].UnlockType
                };
            }
        }
        else
        {
            for (int j = 0; j < data.Length; j++)
            {
                var thirItem = Instantiate(ThirItemToggle, ChildMenu, false);
                var view = thirItem.transform.Find("Toggle");
                thirItem.transform.Find("Toggle/Background").GetComponent<Image>().sprite = Resources.Load<Sprite>(data[j].IconPath);
                // Joining ChildMenu's group makes the allowSwitchOff rule set in SecItemRespond
                // apply to these toggles.
                view.GetComponent<Toggle>().group = ChildMenu.GetComponent<ToggleGroup>();
                view.GetComponent<Toggle>().onValueChanged.AddListener(thirMenu.ThirItemToggleRespond);
                view.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity()
                {
                    Id = data[j].Id,
                    Category = data[j].Category,
                    Index = j,
                    UnlockType = data[j].UnlockType
                };


                // 如果PlayerPrefs存在 相应的Key 那么为其生成红点
                if (PlayerPrefs.HasKey("late_" + data[j].Id))
                {
                    Instantiate(ResourcesManager.Instance.RedDotPrefab, thirItem.transform, false).name = "RedDot";
                }
            }

            // 生成需要解锁的道具
            for (int j = 0; j < propArray.Length; j++)
            {
                var thirItem = Instantiate(ThirItemToggle, ChildMenu, false);
                var lockedMask = thirItem.transform.Find("LockedMask");
                var view = thirItem.transform.Find("Toggle");
                if (propArray[j].UnlockType == EUnlockType.Coin) // 判断此道具锁定方式
                {
                    if(!(DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[j].Id) ||
                    DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(propArray[j].Name)))
                    {
                        var temp = propArray[j];
                        lockedMask.gameObject.SetActive(true);
                        lockedMask.Find("ValueText").GetComponent<Text>().text = temp.UnlockValue.ToString();
                        lockedMask.GetComponent<Button>().onClick.AddListener(() => { OnCoinBtnClick(thirItem, temp); });
                    }
                }
                
                thirItem.transform.Find("Toggle/Background").GetComponent<Image>().sprite = Resources.Load<Sprite>(propArray[j].IconPath);
                view.GetComponent<Toggle>().group = ChildMenu.GetComponent<ToggleGroup>();
                view.GetComponent<Toggle>().onValueChanged.AddListener(thirMenu.ThirItemToggleRespond);
                view.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity()
                {
                    Id = propArray[j].Id,
                    Category = propArray[j].Category,
                    Index = j,
                    UnlockType = propArray[j].UnlockType
                };
            }

            // Called only after all toggles exist, and only in the toggle branch.
            thirMenu.Initialize();
        }
        // 响应 record 数据 
        if(BodyController.Instance.Body.GetComponent<Recorder>().TryGetRecord(category, out int value))
        {
            // 获取当前选择的道具列表
            List<Toggle> list = ChildMenu.GetComponent<ThirMenu>().ToggleList;
            // onValueChanged fires during the isOn assignment, so the ThirMenu handler runs while
            // this flag is true.
            ChildMenu.GetComponent<ThirMenu>().IsSimulative = true;
            // value must be a valid index into ToggleList.
            list[value].isOn = true;
            // 更新道具
            UIController.Instance.PropIdentity = list[value].GetComponent<IdentityTag>().IdentityInfo;
        }

        // Cleared whether or not a record was found.
        ChildMenu.GetComponent<ThirMenu>().IsSimulative = false;
    }

    // 解锁方式
    void OnAdBtnClick(GameObject beUnlockedObj, string str)
    {
        // str names the child that carries the IdentityTag, such as "Button" or "Toggle". When the
        // ad is loaded, the mask and the id are handed to AdManager together with a callback that
        // unlocks the item and hides the mask.
        GoogleMobileAds.Api.RewardedAd rewardedAd = AdManager.Instance.RewardedAd;

        if (rewardedAd.IsLoaded())
        {
            AdManager.Instance.BeDisabledObj = beUnlockedObj.transform.Find("LockedMask").gameObject;
            AdManager.Instance.BeUnlockedId = beUnlockedObj.transform.Find(str).GetComponent<IdentityTag>().IdentityInfo.Id;
            AdManager.Instance.UnlockItemCallback = (beUnlockedId, gameObj) =>
            {
                // A null id or a null object skips the unlock.
                if (beUnlockedId != null && (gameObj != null))
                {
                    DataManager.Instance.UnlockItem(beUnlockedId, () => 
                    {
                        gameObj.SetActive(false);
                    });
                }
                
            };

            rewardedAd.Show();
        }
        else
        {
            // The toast goes through the Java helper, so it is shown only on Android.
            if (Application.platform == RuntimePlatform.Android)
            {
                // 小贴士
                JcManager.Instance.JcUtils.CallStatic("showToast", JcManager.Instance.U3dActivity, "Loading . . .", 0);
            }
            // 加载广告资源
            if (!AdManager.Instance.IsRequesting)
            {
                AdManager.Instance.RequestRewardAd();
            }

        }
    }

    void OnCoinBtnClick(GameObject beUnlockedObj, BaseModel baseProp)
    {
        
        // The balance only has to reach the price. For example, 50 coins against an UnlockValue of
        // 50 opens the confirmation popup, while 49 opens the insufficient-balance popup.
        if (DataManager.Instance.DataUser.GachaCoin >= baseProp.UnlockValue)
        {
            GameObject paymentConfirmPopupBox = Instantiate(ResourcesManager.Instance.PaymentConfirmPopupBoxPrefab, transform.root, false);
            paymentConfirmPopupBox.GetComponent<UIPaymentConfirmPopupBox>().LockedMaskObj = beUnlockedObj.transform.Find("LockedMask").gameObject;
            paymentConfirmPopupBox.GetComponent<UIPaymentConfirmPopupBox>().BaseProp = baseProp;
            paymentConfirmPopupBox.GetComponent<UIPaymentConfirmPopupBox>().ShowData(baseProp);
        }
        else
        {
            // 余额不足弹窗提示
            Instantiate(ResourcesManager.Instance.InsufficientHintPopupBoxPrefab, transform.root, false);
        }
    }

}
