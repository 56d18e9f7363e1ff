/*
 * Builds a scrollable palette of color swatches for the currently selected prop and applies the
 * chosen swatch to the character. On enable it reads the category and prop from UIController,
 * resolves the UnitModel, and Initialize spawns a toggle for each visible ColorRes from two
 * sources: sprite swaps (colorPath) and dye lumps (colorLump). Every toggle joins this object's
 * ToggleGroup and calls LumpRespond or, for eyes, EyeLumpRespond. These handlers pick ChangeColor,
 * DyeColor or DyeEyeColor by the toggle's IdentityTag Id. Each of those updates the live body
 * through BodyController and records the choice in the body template.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ColorBox : MonoBehaviour
{
    public Toggle[] Toggles;

    public GameObject LumpPrefab;

    /// <summary>
    /// Chooses which eye DyeEyeColor paints: "LeftEye" sets the left color, and any other value
    /// sets the right.
    /// </summary>
    public string dir;

    private Transform lumpContent;

    private Items dataItems;

    private ToggleGroup group;

    /// <summary>
    /// Swatches that swap the prop's sprite; LumpRespond also checks a selected Id against this
    /// array to tell a sprite swap from a dye.
    /// </summary>
    private ColorRes[] colorPath;

    /// <summary>
    /// Swatches that recolor through a ColorLump asset, read from the item tree at the current
    /// first and second index.
    /// </summary>
    private ColorRes[] colorLump;

    private int offset;

    private string category;

    private UnitModel unit;

    private void OnEnable()
    {
        // Multi-touch stays off while the palette is open and is restored in OnDisable.
        Input.multiTouchEnabled = false;
        // The category key joins the two indices as text, e.g. FirIndex 0 and SecIndex 3 give
        // "03".
        category = UIController.Instance.FirIndex + UIController.Instance.SecIndex.ToString();
        unit = Streategy.SelectProp(category, UIController.Instance.PropIdentity.Id) as UnitModel;
        dataItems = DataManager.Instance.DataItem;

        // The group has to be set before Initialize, because every spawned toggle is assigned to
        // it.
        group = GetComponent<ToggleGroup>();

        Initialize();
    }

    private void OnDisable()
    {
        Input.multiTouchEnabled = true;
        // Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
        // and every swatch is removed before the next OnEnable spawns a fresh set.
        for (int i = 0; i < lumpContent.childCount; i++)
        {
            Destroy(lumpContent.GetChild(i).gameObject);
        }
    }

    public void Initialize()
    {
        // lumpContent is set here, and OnDisable depends on it when it clears the swatches.
        lumpContent = transform.Find("Scroll View/Viewport/Content");

        colorPath = Streategy.SelectLumps(unit.Id);
        colorLump = dataItems.FirItems[UIController.Instance.FirIndex].SecItems[UIController.Instance.SecIndex].ColorLump;

        // Sprite swatches are spawned first and dye swatches after them; with both present, offset
        // records colorPath.Length, e.g. 4 sprite entries give offset 4.
        if (colorLump != null && colorPath != null)
        {
            offset = colorPath.Length;
            SpawnLumps(colorPath);
            SpawnLumps(colorLump, offset);
        }
        else if (colorPath != null)
        {
            SpawnLumps(colorPath);
        }
        else if (colorLump != null)
        {
            offset = 0;
            SpawnLumps(colorLump);
        }
    }

    /// <summary>
    /// Instantiates one swatch per entry in array order under lumpContent, wiring its lock mask,
    /// icon, toggle handler and IdentityTag.
    /// </summary>
    public void SpawnLumps(ColorRes[] colors, int offset = 0)
    {
        for (int i = 0; i < colors.Length; i++)
        {
            //筛选
            if (colors[i].UnlockType == EUnlockType.Gacha && DataManager.Instance.DataUser.OwnedLumpList.Where(p => p.Id == colors[i].Id).Count() <= 0)
            {
                // Gacha swatches are left out entirely unless OwnedLumpList has a record with the
                // same Id.
                continue;
            }

            GameObject lump = Instantiate(LumpPrefab, lumpContent, false);
            // Video swatches stay masked unless the unlocked list holds either their Id or their
            // Name; the mask's button starts the rewarded-ad flow for this swatch.
            if (colors[i].UnlockType == EUnlockType.Video && (!DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(colors[i].Id) && !DataManager.Instance.DataUnlocked.UnlockedVideoItemList.Contains(colors[i].Name)))
            {
                lump.transform.Find("LockedMask").gameObject.SetActive(true);
                lump.transform.Find("LockedMask").GetComponent<Button>().onClick.AddListener(() => OnAdBtnClick(lump));
            }

            Toggle toggle = lump.transform.Find("Toggle").GetComponent<Toggle>();
            toggle.group = group;
            toggle.transform.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>(colors[i].IconPath);
            // Eye props use the eye handler so the color goes to the side named by dir.
            if (unit is EyeModel)
            {
                toggle.onValueChanged.AddListener(EyeLumpRespond);
            }
            else
            {
                toggle.onValueChanged.AddListener(LumpRespond);
            }
            // The tag carries the Id that the respond handlers use to find the matching ColorRes.
            toggle.gameObject.AddComponent<IdentityTag>().IdentityInfo = new Identity() { Id = colors[i].Id, UnlockType = colors[i].UnlockType };
        }
    }

    public void LumpRespond(bool isOn)
    {
        // A ToggleGroup also fires for the toggle turning off; only the turn-on event acts.
        if (!isOn)
            return;
        Toggle toggle = Misc.GetActiveToggleFromGroup(group);
        if (colorLump != null && colorPath != null)
        {
            // When both sources exist, an Id found in colorPath means a sprite swap, and any other
            // Id is treated as a dye lump.
            if (colorPath.Any(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id))
            {
                ChangeColor(toggle);
            }
            else
            {
                DyeColor(toggle);
            }
        }
        else if (colorLump != null)
        {
            DyeColor(toggle);
        }
        else if (colorPath != null)
        {
            ChangeColor(toggle);
        }
        AudioManager.Instance.PlayAudioEffect("effect_button");
    }

    public void EyeLumpRespond(bool isOn)
    {
        if (!isOn)
        {
            return;
        }
        Toggle toggle = Misc.GetActiveToggleFromGroup(group);
        // Only dye lumps are handled for eyes; a selection with no colorLump just plays the click
        // sound.
        if (colorLump != null)
        {
            DyeEyeColor(toggle);
        }
        AudioManager.Instance.PlayAudioEffect("effect_button");
    }

    private void ChangeColor(Toggle toggle)
    {
        // Clears any dye before swapping the sprite, then stores a clone tagged "Sprite" so the
        // template records the path without changing unit itself.
        BodyController.Instance.ResetColor(null);

        string resPath = colorPath.Where(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id).SingleOrDefault().ResPath;
        Sprite sprite = Resources.Load<Sprite>(resPath);

        BodyController.Instance.ChangeSprite(sprite, null);

        UnitModel temp = unit.Clone() as UnitModel;
        temp.Color = resPath;
        temp.ColorType = "Sprite";
        temp.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
    }

    private void DyeColor(Toggle toggle)
    {
        string resPath = colorLump.Where(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id).SingleOrDefault().ResPath;

        ColorLump lump = Resources.Load<ColorLump>(resPath);

        BodyController.Instance.Dye(lump, null);

        // The clone carries the lump path with ColorType "ColorLump", and AddToTemplate writes it
        // into the body's current template.
        UnitModel temp = unit.Clone() as UnitModel;
        temp.Color = resPath;
        temp.ColorType = "ColorLump";
        temp.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
    }

    private void DyeEyeColor(Toggle toggle)
    {
        string resPath = colorLump.Where(l => l.Id == toggle.GetComponent<IdentityTag>().IdentityInfo.Id).SingleOrDefault().ResPath;

        EyeColorLump lump = Resources.Load<EyeColorLump>(resPath);

        BodyController.Instance.DyeEye(lump, dir, null);

        EyeModel eye = unit as EyeModel;
        // If this eye is already the Recorder's LastEye, only the chosen side is updated in place
        // so the other side keeps its color; otherwise a clone of unit with only this side set
        // becomes the new LastEye.
        if (eye.Id == BodyController.Instance.Body.GetComponent<Recorder>().LastEye.Id)
        {
            if (dir == "LeftEye")
            {
                BodyController.Instance.Body.GetComponent<Recorder>().LastEye.LeftColor = resPath;
            }
            else
            {
                BodyController.Instance.Body.GetComponent<Recorder>().LastEye.RightColor = resPath;
            }

            BodyController.Instance.Body.GetComponent<Recorder>().LastEye.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
        }
        else
        {
            EyeModel eyeModel = eye.Clone() as EyeModel;
            if (dir == "LeftEye")
            {
                eyeModel.LeftColor = resPath;
            }
            else
            {
                eyeModel.RightColor = resPath;
            }

            eyeModel.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
            BodyController.Instance.Body.GetComponent<Recorder>().LastEye = eyeModel;
        }
    }

    private void OnAdBtnClick(GameObject beUnlockedObj)
    {
        var ad = AdManager.Instance.RewardedAd;
        if (ad.IsLoaded())
        {
            // AdManager keeps the mask to hide and the Id to unlock until the reward arrives.
            AdManager.Instance.BeDisabledObj = beUnlockedObj.transform.Find("LockedMask").gameObject;
            AdManager.Instance.BeUnlockedId = beUnlockedObj.transform.Find("Toggle").GetComponent<IdentityTag>().IdentityInfo.Id;

            ad.Show();
            // Assigned after Show; when called with a name and an object, UnlockItem hides the
            // object and stores the name in the unlocked list.
            AdManager.Instance.UnlockItemCallback = (string beUnlockedName, GameObject gameObj) =>
            {
                // 解锁数据
                if (beUnlockedName != null && gameObj != null)
                {
                    DataManager.Instance.UnlockItem(beUnlockedName, () =>
                    {
                        gameObj.SetActive(false);
                    });
                }
            };
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // With no ad loaded, Android shows a native "Loading" toast, and a new ad request
                // starts only if none is pending.
                JcManager.Instance.JcUtils.CallStatic("showToast", JcManager.Instance.U3dActivity, "Loading . . .", 0);
            }

            if (!AdManager.Instance.IsRequesting)
            {
                AdManager.Instance.RequestRewardAd();
            }
        }
    }

    /// <summary>
    /// Opens the payment confirmation popup when the gacha coin balance covers UnlockValue,
    /// otherwise the insufficient-funds popup, both parented under the hierarchy root.
    /// </summary>
    private void OnCoinBtnClick(GameObject beUnlockedObj, ColorRes colorLump)
    {
        if (DataManager.Instance.DataUser.GachaCoin >= colorLump.UnlockValue)
        {
            GameObject paymentConfirmPopupBox = Instantiate(Singleton<ResourcesManager>.Instance.PaymentConfirmPopupBoxPrefab, transform.root, false);
            paymentConfirmPopupBox.GetComponent<UIPaymentConfirmPopupBox>().LockedMaskObj = beUnlockedObj.transform.Find("LockedMask").gameObject;
            paymentConfirmPopupBox.GetComponent<UIPaymentConfirmPopupBox>().ColorLump = colorLump;
            paymentConfirmPopupBox.GetComponent<UIPaymentConfirmPopupBox>().ShowData(colorLump);
        }
        else
        {
            Instantiate(Singleton<ResourcesManager>.Instance.InsufficientHintPopupBoxPrefab, transform.root, false);
        }
    }
}
