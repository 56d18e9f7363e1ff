/*
 * Answers game-state questions from user data and PlayerPrefs. The sign-in properties read
 * SignDays, SignRound and a stored SignDate. The first-time checks read PlayerPrefs flags that
 * default to 0 or are absent. CanDisplayGift reads the UI controller's panel state. Reading
 * IsCompleteSign can also roll the sign counters over.
 */
using System;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public bool HasSigned
    {
        get
        {
            if (DataManager.Instance.DataUser.SignDays == 0 && DataManager.Instance.DataUser.SignRound == 0)
            {
                return false;
            }
            // A missing SignDate defaults to now, giving 0 days and so true. SignDate holds the
            // date alone, so days count from its midnight and the next calendar day gives 1.
            return (DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("SignDate", DateTime.Now.ToString()))).Days <= 0;
        }
    }

    public bool IsCompleteSign
    {
        get
        {
            // Reading this changes data: at 15 or more days SignDays resets to 0 and SignRound
            // rises by one, and any round above 0 reports complete.
            if (DataManager.Instance.DataUser.SignDays >= 15)
            {
                DataManager.Instance.DataUser.SignDays = 0;
                DataManager.Instance.DataUser.SignRound++;    // 现在改为单轮次
            }
            return DataManager.Instance.DataUser.SignRound > 0;
        }
    }

    public bool IsFirstScreenshot
    {
        get { return PlayerPrefs.GetInt("NextScreenshot", 0) == 0; }

    }

    public bool IsFirstGachaTime
    {
        get { return PlayerPrefs.GetInt("NextGachaTime", 0) == 0; }
    }

    public bool IsFirstRun
    {
        get
        {
            // Checks for the key's presence, not its value, unlike the other first-time checks.
            return !PlayerPrefs.HasKey("NextRun");
        }
    }

    public bool IsFirstUIGameCoinGift
    {
        get { return PlayerPrefs.GetInt("NextUIGameCoinGift", 0) == 0; }
    }

    public bool CanDisplayGift
    {
        get
        {
            return !UIController.Instance.IsFullScreenMode
                && !UIController.Instance.SignPanel.activeSelf
                && !UIController.Instance.GuidePanel.activeSelf;
        }
    }
}
