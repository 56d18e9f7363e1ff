/*
 * Runs the daily sign-in calendar. Each time the panel is enabled, it pops the box in and paints
 * every slot under the container as signed, signable or upcoming, based on the saved sign-day
 * count; only today's slot gets a Button. Tapping that slot spawns a coin or item reward popup and
 * removes the button. SignIn advances and saves the count, stores today's date and marks the slot.
 * Slot sprites are looked up by name in StatusDic, which Awake fills.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISigninPanel : ScalablePanel
{
    public GameObject GetItemPopupBoxPrefab;
    public GameObject GetCoinPopupBoxPrefab;
    public Transform SigninItemsContainer;

    // var status sprites
    public Sprite[] StatusSprs;
    /// <summary>
    /// Keyed by sprite name. Add throws if two sprites share a name, and the lookups of has_signed,
    /// be_signing and will_be_signed throw if those sprites are absent.
    /// </summary>
    public Dictionary<string, Sprite> StatusDic = new Dictionary<string, Sprite>();

    // var tapBtn for disable it before its OnClick method coroutine completed
    private Button tapBtn;

    protected override void Awake()
    {
        base.Awake();

        foreach (Sprite spr in StatusSprs)
        {
            StatusDic.Add(spr.name, spr);
        }
    }

    protected override void OnEnable()
    {
        // animation
        box.localScale = Vector3.one * 0.5f;
        box.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);

        // refresh signin items status
        RefreshSigninItemsStatus(SigninItemsContainer, Singleton<GameManager>.Instance.HasSigned, Singleton<GameManager>.Instance.IsCompleteSign);
    }

    void OnDisable()
    {
        // destroy tapBtn
        if (tapBtn != null)
        {
            Destroy(tapBtn);
        }
    }

    public void SignIn(int day)
    {
        DataManager.Instance.DataUser.SignDays++;
        // The count wraps at 15: the fifteenth sign-in resets it to 0 and starts a new round.
        if (DataManager.Instance.DataUser.SignDays >= 15)
        {
            DataManager.Instance.DataUser.SignDays = 0;
            DataManager.Instance.DataUser.SignRound++;
        }
        DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);
        // ToShortDateString formats the date in the current culture.
        PlayerPrefs.SetString("SignDate", DateTime.Now.ToShortDateString());

        // day is a child index of the container, so it must be below the child count.
        Transform status = SigninItemsContainer.GetChild(day).Find("Status");
        status.GetComponent<Image>().sprite = StatusDic["has_signed"];
        Destroy(status.GetComponent<Button>());
    }

    public void RefreshSigninItemsStatus(Transform container, bool hasSigned, bool isCompleteSign)
    {
        int i = 0;
        // Once today is signed, SignDays already includes today, so subtracting one keeps index
        // signDays on today's slot. For example, SignDays 3 and signed gives 2: slots 0 and 1 are
        // painted signed and slot 2 stays marked as signed.
        int signDays = hasSigned ? DataManager.Instance.DataUser.SignDays - 1 : DataManager.Instance.DataUser.SignDays;
        // A completed cycle paints every slot signed and attaches no button.
        if (isCompleteSign)
        {
            foreach (Transform child in container)
            {
                child.Find("Status").GetComponent<Image>().sprite = StatusDic["has_signed"];
            }
            return;
        }

        foreach (Transform child in container)
        {
            Transform status = child.Find("Status");

            if (i < signDays)
            {
                status.GetComponent<Image>().sprite = StatusDic["has_signed"];
            }
            else if (i == signDays)
            {
                if (hasSigned)
                {
                    status.GetComponent<Image>().sprite = StatusDic["has_signed"];
                }
                else
                {
                    status.GetComponent<Image>().sprite = StatusDic["be_signing"];
                    // The lambda captures signDays, which is fixed for this call, so the tap
                    // rewards SignItemList at the same index as today's slot.
                    status.gameObject.AddComponent<Button>().onClick.AddListener(() => TapHandler(DataManager.Instance.DataSignItems.SignItemList[signDays], status));
                    tapBtn = status.GetComponent<Button>();
                }
            }
            else if (i > signDays)
            {
                status.GetComponent<Image>().sprite = StatusDic["will_be_signed"];
            }
            i++;
        }
    }

    public void TapHandler(SignItem signItem, Transform status)
    {
        // Only the Money and Prop categories spawn a popup, parented to this panel; any other
        // category just loses the button, which blocks further taps.
        if (signItem.Category == ESignItemCategory.Money)
        {
            Instantiate(GetCoinPopupBoxPrefab, this.transform, false).GetComponent<UIGetCoinPopupBox>().SignItem = signItem;
        }
        else if (signItem.Category == ESignItemCategory.Prop)
        {
            Instantiate(GetItemPopupBoxPrefab, this.transform, false).GetComponent<UIGetItemPopupBox>().SignItem = signItem;
        }
        Destroy(status.GetComponent<Button>());
    }

    public void OnCloseBtnClick()
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");
        Hide();
    }
}
