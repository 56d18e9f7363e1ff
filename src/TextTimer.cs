/*
 * Shows a 59-minute mm:ss countdown measured from a UTC spawn time saved in PlayerPrefs, and
 * recomputes it from the wall clock on enable and on regaining focus. InitTimer raises OnStartTime
 * and starts ticking, or raises OnTimeOut at once if the window is over. Countdown then lowers the
 * shared minute and second fields once per second and raises OnTimeOut after 00:00.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class TextTimer : MonoBehaviour
{
  private Text timerText;
  private DateTime spawnTime;
  private DateTime nowTime;
  private TimeSpan surviveSpan;
  private TimeSpan endSpan;
  private string timerMinStr;
  private string timerSecStr;
  private int timerMin;
  private int timerSec;
  private bool isTiming;

  void Awake() {
    timerText = GetComponent<Text>();
    endSpan = new TimeSpan(0, 59, 0);
  }

  void OnEnable() {
    InitTimer();
  }

  void OnDisable() {
    isTiming = false;
  }

  void OnApplicationFocus(bool focus) {
    if (focus) {
      InitTimer();
    }
  }

  private void InitTimer() {
    nowTime = DateTime.UtcNow;
    // With no saved time the default is now minus 59 minutes, so the remaining span is 0: the text
    // shows 00:00 and OnTimeOut follows about one second later.
    spawnTime = DateTime.Parse(PlayerPrefs.GetString("CoinGiftTimerSpawnTime", nowTime.AddMinutes(-59).ToString()));
    // Example: a spawn time 10 minutes ago leaves 59 − 10 = 49:00.
    surviveSpan = endSpan - (nowTime - spawnTime);
    if (surviveSpan.TotalMinutes >= 0 && surviveSpan.TotalMinutes <= 59) { // 時間還沒到
      timerMin = surviveSpan.Minutes;
      timerSec = surviveSpan.Seconds;
      timerMinStr = surviveSpan.Minutes.ToString("00");
      timerSecStr = surviveSpan.Seconds.ToString("00");
      timerText.text = string.Format("{0}:{1}", timerMinStr, timerSecStr);
      // 判斷是否已經在 Countdown coroutine 裡
      if (!isTiming) {
        isTiming = true;
        StartCoroutine(Countdown());
      }
      OnTimerStartTime();
    } else { // 時間已經到了
      OnTimerTimeOut();
    }
  }

  private System.Collections.IEnumerator Countdown() {
    while (timerSec != 0 || timerMin != 0) {
      yield return new WaitForSeconds(1);
      timerSec--;
      if (timerSec < 0) {
        timerMin--;
        timerSec = 59;
      }
      timerMinStr = timerMin.ToString("00");
      timerSecStr = timerSec.ToString("00");
      timerText.text = string.Format("{0}:{1}", timerMinStr, timerSecStr);
    }
    yield return new WaitForSeconds(1);
    OnTimerTimeOut();
  }

  [System.Serializable]
  public class OnStartTimeEvent : UnityEvent {}

  public OnStartTimeEvent OnStartTime;
  private void OnTimerStartTime() {
    if (OnStartTime != null)
      OnStartTime.Invoke();
  }

  [System.Serializable]
  public class OnTimeOutEvent : UnityEvent {}

  public OnTimeOutEvent OnTimeOut;
  private void OnTimerTimeOut() {
    isTiming = false;
    if (OnTimeOut != null)
      OnTimeOut.Invoke();
  }
}
