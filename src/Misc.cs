/*
 * Static helpers that pick the active toggle in a group, AES-encrypt strings to Base64 and back
 * with a fixed key and IV, and start rewarded ads. Each RequestAd overload stores its callback and
 * reward data on AdManager only when an ad is loaded. Otherwise it shows a loading toast on
 * Android and requests an ad, and the caller's callback is not kept.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Linq;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class Misc {
    
    /// <summary>
    /// The UTF-8 bytes of key must be 16, 24 or 32 long, and those of iv must be 16, because AES
    /// takes a 128-, 192- or 256-bit key and a 16-byte IV.
    /// </summary>
    static string key = "YOUR_AES_KEY_16B";
    static string iv = "YOUR_AES_IV_16BY";

    /// <summary>
    /// Returns the first active toggle, or null when none is on.
    /// </summary>
    public static Toggle GetActiveToggleFromGroup(ToggleGroup group)
    {
        foreach (var toggle in group.ActiveToggles())
        {
            return toggle;
        }
        return null;
    }

    public static string AesEncrypt(string plainText)
    {
        byte[] encrypted;

        using (AesManaged aes = new AesManaged())
        {
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = Encoding.UTF8.GetBytes(iv);

            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    // Disposing the writer also closes the CryptoStream, which writes the final
                    // padded block, so ToArray must come after this using. For example, 5
                    // plaintext bytes become one 16-byte block with PKCS7 padding, which is 24
                    // Base64 characters.
                    using (StreamWriter sw = new StreamWriter(cs))
                    {
                        sw.Write(plainText);
                    }

                    encrypted = ms.ToArray();
                }
            }
        }

        Debug.Log("aes encrypt");
        return Convert.ToBase64String(encrypted);
    }

    public static string AesDecrypt(string cipherText)
    {
        string plaintext = null;

        using (AesManaged aes = new AesManaged())
        {
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = Encoding.UTF8.GetBytes(iv);
            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            // FromBase64String throws on invalid Base64, and data encrypted with a different key
            // usually fails the padding check with a CryptographicException while it is read.
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(cipherText)))
            {
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader sr = new StreamReader(cs))
                    {
                        plaintext = sr.ReadToEnd();
                    }
                }
            }
        }
        Debug.Log("aes decrypt");
        return plaintext;
    }

    public static void RequestAd(UnityAction action)
    {
        RewardedAd ad = AdManager.Instance.RewardedAd;

        if (ad.IsLoaded())
        {
            AdManager.Instance.ActionCallback = action;
            ad.Show();
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
                JcManager.Instance.JcUtils.CallStatic("showToast",
                    JcManager.Instance.U3dActivity, "Loading . . .", 0);
            // Only one ad load runs at a time. This request is not queued, so the user has to tap
            // again once the ad has loaded.
            if (!AdManager.Instance.IsRequesting)
            {
                AdManager.Instance.RequestRewardAd();
            }
        }
    }
    public static void RequestAd(UnityAction<int> action, int value)
    {
        RewardedAd ad = AdManager.Instance.RewardedAd;

        if (ad.IsLoaded())
        {
            AdManager.Instance.RewardValue = value;
            AdManager.Instance.GachaCoinCallback = action;
            ad.Show();
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
                JcManager.Instance.JcUtils.CallStatic("showToast", 
                    JcManager.Instance.U3dActivity, "Loading . . .", 0);
            if (!AdManager.Instance.IsRequesting)
            {
                AdManager.Instance.RequestRewardAd();
            }
        }
    }

    /// <summary>
    /// Also hands AdManager a list of objects to keep with the reward value. As with the other
    /// overloads, nothing is stored when no ad is ready.
    /// </summary>
    public static void RequestAd(UnityAction<int, List<GameObject>> action,int value, List<GameObject> goList)
    {
        RewardedAd ad = AdManager.Instance.RewardedAd;

        if (ad.IsLoaded())
        {
            AdManager.Instance.RewardValue = value;
            AdManager.Instance.BeDisabledObjList = goList;
            AdManager.Instance.CoinGiftCallback = action;
            ad.Show();
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
                JcManager.Instance.JcUtils.CallStatic("showToast",
                    JcManager.Instance.U3dActivity, "Loading . . .", 0);
            if (!AdManager.Instance.IsRequesting)
            {
                AdManager.Instance.RequestRewardAd();
            }
        }
    }
}
