/*
 * Shows the prop that UIGacha just drew, each time this popup is enabled. It adds the prop to the
 * user's data and saves that data, then sizes the image to the prop's sprite. After two seconds
 * any key closes the popup. On close it clears UIGacha.IsAniming. If the charge bar is full, it
 * resets the bar and starts an extra-reward draw.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIGachaItemPopupBox : MonoBehaviour
{
  public Image PropImage;
  public Image NewPropImage;
  public GameObject ExtraBox;

  private UIGacha uiGacha;
  private Coroutine coroutine;

  void Awake() {
    uiGacha = transform.parent.GetComponent<UIGacha>();
  }

  void OnEnable() {
    PropRecord ranProp = uiGacha.RandomProp;
    ExtraBox.SetActive(false);
    DataManager.Instance.AddUserProp(ranProp);
    DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);
    string resPath;
    // Ids longer than six characters are looked up in the lump list, and shorter ones in the prop
    // data. Single throws unless exactly one entry matches.
    if (ranProp.Id.Length > 6) {
      resPath = DataManager.Instance.DataLumps.LumpList.Where(l => l.Id == ranProp.Id).Single().ResPath;
    } else {
      resPath = DataManager.Instance.jsonPropData.PropDataList.Where(p => p.Id == ranProp.Id).Single().ResPath;
    }
    Sprite sprite = Resources.Load<Sprite>(resPath);
    // The image is resized to the sprite's pixel rectangle so the sprite is not stretched.
    PropImage.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    PropImage.sprite = sprite;

    if (AudioManager.Instance.EffectEnabled) {
      transform.Find("Background/Kira").GetComponent<AudioSource>().Play();
    }
    uiGacha.RefreshData();
    coroutine = StartCoroutine(DelayInteraction());
  }

  void OnDisable() {
    uiGacha.IsAniming = false;
    PropImage.sprite = null;
    var chargeBar = uiGacha.ChargeBar;
    // The extra draw sets IsAniming again right after it was cleared, so the next popup shows the
    // new RandomProp.
    if (chargeBar.ChargeFull) {
      ExtraBox.SetActive(true);
      ExtraBox.GetComponent<AudioSource>().Play();
      chargeBar.ResetChargeBar();
      chargeBar.ChargeFull = false;
      uiGacha.DrawOptonally(EDrawOption.ExtraReward);
    }
    if (NewPropImage.gameObject.activeSelf) {
      NewPropImage.gameObject.SetActive(false);
    }
  }

  IEnumerator DelayInteraction() {
    // Input is ignored for two seconds. After that, any held key closes the popup and ends this
    // loop.
    yield return new WaitForSeconds(2f);
    while (true) {
      if (Input.anyKey) {
        gameObject.SetActive(false);
        StopCoroutine(coroutine);
      }
      yield return null;
    }
  }
}
