/*
 * Drives the first-level menu tabs. Initialize caches the item data, gets the ToggleGroup and
 * subscribes ItemRespond to every toggle. When a toggle turns on, its sibling index selects a
 * FirItem, and SpawnChildMenuFrom fills and shows the second-level buttons for it. The second menu
 * is then forced onto its first toggle. Finally the second/third menu panel is extended unless it
 * is already expanding, and a button sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FirMenu : MonoBehaviour
{

    public Transform ChildMenu;
    public Toggle[] Toggles;
    [HideInInspector]
    public ToggleGroup Group;

    Items dataItems;
    int index;

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        dataItems = DataManager.Instance.DataItem;
        Group = GetComponent<ToggleGroup>();
        // With switch-off disallowed one tab always stays on, so ItemRespond can always find an
        // active toggle.
        Group.allowSwitchOff = false;

        for (int i = 0; i < Toggles.Length; i++)
        {
            Toggles[i].onValueChanged.AddListener(ItemRespond);
        }
    }

    /// <summary>
    /// Runs for both on and off changes; only the toggle turning on does any work, so a tab switch
    /// is handled once.
    /// </summary>
    public void ItemRespond(bool isOn)
    {
        if (isOn)
        {
            var activeToggle = Misc.GetActiveToggleFromGroup(Group);
            // The tab's sibling index is used as the FirItems index, so the toggle order under
            // this object must match the data order.
            index = activeToggle.transform.GetSiblingIndex();


            SecMenu secMenu = ChildMenu.GetComponent<SecMenu>();

            var uiCtrl = UIController.Instance;
            uiCtrl.FirIndex = index;

            {
                // SpawnChildMenuFrom中检查是否需要显示广告
                SpawnChildMenuFrom(index);

                secMenu.IsSimulative = true;
                // Clearing all toggles first makes Toggles[0] go from off to on, so its listener
                // fires even if it was already selected.
                secMenu.GetComponent<ToggleGroup>().SetAllTogglesOff();
                secMenu.GetComponent<ToggleGroup>().allowSwitchOff = false;
                secMenu.Toggles[0].isOn = true;
            }

            if(!uiCtrl.SecThirdMenuIsExpanding)
            {
                // With the arrow up, the arrow flips to down and the panel extends with true;
                // otherwise the collection menu tween plays backwards and the panel extends with
                // false.
                if (UIArrow.Instance.IsUp)
                {
                    UIArrow.Instance.IsUp = false;
                    UIArrow.Instance.ChangeSpriteTo("down");
                    uiCtrl.SecThirdStretch("extend", true);
                } else {
                    uiCtrl.CollectionMenuTween.DOPlayBackwards();
                    uiCtrl.SecThirdStretch("extend", false);
                }
            }

            // Skips the click sound while another effect is still playing, so quick tab switches
            // don't stack sounds.
            if (!AudioManager.Instance.EffectSource.isPlaying)
            {
                AudioManager.Instance.PlayAudioEffect("effect_button");
            }
        }
    }

    public void SpawnChildMenuFrom(int index)
    {
        print("index:" + index);
        // Only tabs 1, 2 and 3 trigger an ad; tab 0 and tabs 4 and above do not.
        if(index >0 && index <4)
        {
            myAdController._AdController.ShowAD();
        }
        // Child slot i shows SecItems[i], and slots past the item count are hidden; with 6 slots
        // and 4 SecItems, slots 4 and 5 are deactivated.
        for (int i = 0; i < ChildMenu.childCount; i++)
        {
            var secMenu = ChildMenu.GetChild(i);
            var firItem = dataItems.FirItems[index];
            if (i < firItem.SecItems.Length)
            {
                var normalSprite = Resources.Load<Sprite>(firItem.SecItems[i].NormalSprite);
                var pressSprite = Resources.Load<Sprite>(firItem.SecItems[i].PressSprite);
                secMenu.Find("Background").GetComponent<Image>().sprite = normalSprite;
                secMenu.Find("Background/Checkmark").GetComponent<Image>().sprite = pressSprite;
                secMenu.gameObject.SetActive(true);
            }
            else
            {
                secMenu.gameObject.SetActive(false);
            }
        }
    }

}
