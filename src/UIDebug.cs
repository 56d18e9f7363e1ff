/*
 * Debug buttons add or remove 100 gacha coins, clamping the total at zero, then refresh the coin
 * displays.
 */
using UnityEngine;

public class UIDebug : MonoBehaviour
{
  public void OnAddCoinBtnClick() {
    DataManager.Instance.DataUser.GachaCoin += 100;
    EconomyManager.RefreshAllCoin();
  }

  public void OnMinusCoinBtnClick() {
    DataManager.Instance.DataUser.GachaCoin -= 100;
    if (DataManager.Instance.DataUser.GachaCoin < 0) {
      DataManager.Instance.DataUser.GachaCoin = 0;
    }
    EconomyManager.RefreshAllCoin();
  }
}
