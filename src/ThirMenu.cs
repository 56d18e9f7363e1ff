/*
 * Handles the third-level item menu, which has two kinds of entries. For a toggle entry, it builds
 * a category key from UIController's first and second menu indices. It then resolves the chosen
 * item through Streategy.SelectProp and applies it. A background is loaded into BackgroundTran.
 * Any other item is added to the body template, loaded onto the current body and recorded, and a
 * colour box opens next to it. When a toggle turns off, the item stored in PropIdentity is undone.
 * Button entries spawn a decoration instead. Both paths clear an item's "late_" PlayerPrefs flag
 * and its RedDot marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThirMenu : MonoBehaviour
{
  public GameObject[] ColorBoxes;
  public bool IsSimulative;
  public Transform BackgroundTran;
  public List<Toggle> ToggleList;

  private RectTransform itemRect;
  private RectTransform boxRect;
  private ToggleGroup group;
  private int index;
  private string category;

  void Start() {
    group = GetComponent<ToggleGroup>();
  }

  public void Initialize() {
    ToggleList.Clear();
    ToggleList.AddRange(transform.GetComponentsInChildren<Toggle>());
  }

  public void ThirItemToggleRespond(bool isOn) {
    // In simulative mode, toggle changes have no effect at all.
    if (IsSimulative) {
      return;
    }
    // 對應到 StaticResources 中相應的的 category
    category = UIController.Instance.FirIndex.ToString() + UIController.Instance.SecIndex.ToString();
    if (isOn) {
      print("thir respond");
      // The sound is skipped while another effect is still playing, so rapid selections don't
      // stack clips.
      if (!AudioManager.Instance.EffectSource.isPlaying) {
        AudioManager.Instance.PlayAudioEffect("effect_choose");
      }
      // 取得當前選取的圖示
      Toggle activeToggle = Misc.GetActiveToggleFromGroup(group);
      Identity thirItemIdentity = activeToggle.GetComponent<IdentityTag>().IdentityInfo;
      // The parent's sibling index is kept for SetColorBoxPivot, and the parent's RectTransform is
      // kept for placing the colour box.
      index = activeToggle.transform.parent.GetSiblingIndex(); // 需要知道位置用來顯示 colorBox
      itemRect = activeToggle.transform.parent.GetComponent<RectTransform>();
      // 拿取 Prop 相應的格式並顯示出來
      UIController.Instance.PropIdentity = thirItemIdentity;
      BodyController.Instance.Body.GetComponent<Recorder>().RecordSelected(category, index);
      // 這裡的 model 可能是 UnitModel, BackgroundModel
      UniqueModel model = Streategy.SelectProp(category, thirItemIdentity.Id) as UniqueModel;
      if (model is BackgroundModel) {
        BackgroundModel background = model as BackgroundModel;
        background.Load(BackgroundTran);
        background.AddToAllTemplate();
        BodyController.Instance.CurrentBackground = background;
      } else {
        UnitModel unit = model as UnitModel;
        // The item is added to the template before it is loaded onto the body.
        unit.AddToTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
        unit.Load(BodyController.Instance.Body);
        PopupColorBox(unit);
        if (PlayerPrefs.HasKey("late_" + thirItemIdentity.Id)) {
          Transform redDot = activeToggle.transform.parent.Find("RedDot");
          if (redDot) {
            Destroy(redDot.gameObject);
          }
          PlayerPrefs.DeleteKey("late_" + thirItemIdentity.Id);
        }
      }
    } else {

      // PropIdentity still holds the item from the last selection, so this branch undoes that
      // item, and it does nothing if nothing was ever selected.
      if (UIController.Instance.PropIdentity == null)
        return;

      UnitModel unit = Streategy.SelectProp(category, UIController.Instance.PropIdentity.Id) as UnitModel;
      // Background items are left in place when their toggle turns off.
      if (unit is BackgroundModel) {
        return;
      }
      unit.Unload(BodyController.Instance.Body);
      unit.RemoveFromTemplate(BodyController.Instance.Body.GetComponent<BodyDecorator>().BodyTemplate);
      BodyController.Instance.Body.GetComponent<Recorder>().DeleteSelected(category);
    }
  }

  public void ThirItemBtnRespond(GameObject obj) {
    category = UIController.Instance.FirIndex.ToString() + UIController.Instance.SecIndex.ToString();
    Identity identiy = obj.transform.Find("Button").GetComponent<IdentityTag>().IdentityInfo;
    BaseModel model = Streategy.SelectProp(category, identiy.Id);
    (model as DecorationModel).Spawn();
    if (PlayerPrefs.HasKey("late_" + model.Id)) {
      Transform redDot = obj.transform.Find("RedDot");
      if (redDot) {
        Destroy(redDot.gameObject);
      }
      PlayerPrefs.DeleteKey("late_" + model.Id);
    }
    AudioManager.Instance.PlayAudioEffect("effect_choose");
  }

  /// <summary>
  /// Single-colour eyes get no box. Eyes use ColorBoxes[2] and hair uses ColorBoxes[1]. Other items
  /// use ColorBoxes[0], but only when SelectLumps returns at least one entry for them.
  /// </summary>
  private void PopupColorBox(UnitModel unit) {
    if (unit is EyeModel && (unit as EyeModel).SingleColor) {
      return;
    }
    if (unit is EyeModel) {
      boxRect = ColorBoxes[2].GetComponent<RectTransform>();
      ColorBoxes[2].SetActive(true);
    } else if (unit is HairModel) {
      boxRect = ColorBoxes[1].GetComponent<RectTransform>();
      ColorBoxes[1].SetActive(true);
    } else {
      if (Streategy.SelectLumps(unit.Id).Length == 0) {
        return;
      }
      boxRect = ColorBoxes[0].GetComponent<RectTransform>();
      ColorBoxes[0].SetActive(true);
    }
    // 根據當前選中 Element 的位置決定 box 放置的區域
    SetColorBoxPivot(index);
    // 統一調整 box 到同一高度
    boxRect.anchoredPosition = itemRect.anchoredPosition;
  }

  /// <summary>
  /// The position modulo 5 sets the pivot. Example: index 8 gives 3, a top-right pivot, so the box
  /// extends left and down from the item. Index 7 gives 2, which centres the box.
  /// </summary>
  private void SetColorBoxPivot(int index) {
    switch (index % 5) {
      case 0:
      case 1:
        boxRect.pivot = new Vector2(0, 1);
        break;
      case 2:
        boxRect.pivot = new Vector2(0.5f, 1);
        break;
      case 3:
      case 4:
        boxRect.pivot = new Vector2(1, 1);
        break;
      default:
        break;
    }
  }
}
