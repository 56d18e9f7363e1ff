/*
 * Runs the 30-minute cooldown between free gacha draws. It reads the UTC time that UIGacha saves
 * as "TouchTimerSpawnTime". While time remains, it shows the same countdown in two texts, sets
 * UIGacha.IsTimerFree to false and gives the touch button its price sprite. On timeout it sets the
 * flag back, shows the free sprite and deactivates itself. The UIGacha it writes to must sit on
 * this object's grandparent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TouchTimer : MonoBehaviour
{
  public Text TimerText;
  public Text TimerDupText;
  public Button TouchBtn;
  public Sprite FreeTouchSpr;
  public Sprite PriceTouchSpr;
  private DateTime spawnTime;
  private DateTime nowTime;
  private TimeSpan surviveSpan;
  private TimeSpan endSpan = new TimeSpan(0, 30, 0);
  private string timerMinStr;
  private string timerSecStr;
  private int timerMin;
  private int timerSec;
  private bool isTiming;

  void OnEnable() {
    // During the first gacha session the draw is already free, so the timer hides itself.
    if (Singleton<GameManager>.Instance.IsFirstGachaTime) {
      gameObject.SetActive(false);
    } else  {
      InitTimer();
    }
  }

  void OnDisable() {
    isTiming = false;
  }

  public void InitTimer() {
    nowTime = DateTime.UtcNow;
    spawnTime = DateTime.Parse(PlayerPrefs.GetString("TouchTimerSpawnTime"));
    surviveSpan = endSpan - (nowTime - spawnTime);
    // Example: saved at 12:00:00 and now 12:05:30 leaves 24:30, shown with a zero hour field as
    // "00:24:30".
    if (surviveSpan.TotalMinutes >= 0 && surviveSpan.TotalMinutes <= 30) { // 時間還沒到
      timerMin = surviveSpan.Minutes;
      timerSec = surviveSpan.Seconds;
      timerMinStr = surviveSpan.Minutes.ToString("00");
      timerSecStr = surviveSpan.Seconds.ToString("00");
      TimerText.text = string.Format("00:{0}:{1} 免费", timerMinStr, timerSecStr);
      TimerDupText.text = string.Format("00:{0}:{1} 免费", timerMinStr, timerSecStr);
      // 判斷是否已經在 Countdown coroutine 裡
      if (!isTiming) {
        isTiming = true;
        StartCoroutine(Countdown());
      }
      transform.parent.parent.GetComponent<UIGacha>().IsTimerFree = false;
      TouchBtn.GetComponent<Image>().sprite = PriceTouchSpr;
      gameObject.SetActive(true);
    } else { // 時間已經到了
      OnTimeOut();
    }
  }

  public System.Collections.IEnumerator Countdown() {
    // Each second the seconds drop by one, borrowing a minute below zero, so 01:00 becomes 00:59.
    // The loop ends at 00:00 and times out one second later.
    while (timerSec != 0 || timerMin != 0) {
      yield return new WaitForSeconds(1);
      timerSec--;
      if (timerSec < 0) {
        timerMin--;
        timerSec = 59;
      }
      timerMinStr = timerMin.ToString("00");
      timerSecStr = timerSec.ToString("00");
      TimerText.text = string.Format("00:{0}:{1} 免费", timerMinStr, timerSecStr);
      TimerDupText.text = string.Format("00:{0}:{1} 免费", timerMinStr, timerSecStr);
    }
    yield return new WaitForSeconds(1);
    OnTimeOut();
  }

  private void OnTimeOut() {
    isTiming = false;
    transform.parent.parent.GetComponent<UIGacha>().IsTimerFree = true;
    TouchBtn.GetComponent<Image>().sprite = FreeTouchSpr;
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Recomputing on focus keeps the display matched to the wall clock after time spent away from
  /// the app.
  /// </summary>
  void OnApplicationFocus(bool focus) {
    if (focus)
      InitTimer();
  }
}
