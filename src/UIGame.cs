/*
 * The game panel. The screenshot button captures the screen at the end of the frame, writes it as
 * a PNG named SharedImagFileName under persistentDataPath, keeps the PNG as base64 in EncodedImg
 * for UIShare and opens the share panel. RecoverOrStartTextTimer restarts the coin-gift timer,
 * which reads its start time again when it is enabled.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class UIGame : MonoBehaviour
{
    public GameObject SharePanel;
    public TextTimer CoinTimer;
    public string SharedImagFileName = "Screenshot.png";

    [HideInInspector]
    public string EncodedImg;

    public void OnScreenshotBtnClick()
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");
        StartCoroutine(CaptureScreenshot());
    }

    public void RecoverOrStartTextTimer()
    {
        CoinTimer.gameObject.SetActive(false);
        CoinTimer.gameObject.SetActive(true);
    }

    private IEnumerator CaptureScreenshot()
    {
        // The screen can only be read once the frame has been drawn.
        yield return new WaitForEndOfFrame();

        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();
        byte[] bytes = screenshot.EncodeToPNG();
        Destroy(screenshot);

        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, SharedImagFileName), bytes);
        EncodedImg = Convert.ToBase64String(bytes);

        SharePanel.SetActive(true);
    }
}
