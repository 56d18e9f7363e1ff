/*
 * Handles the screenshot share popup. Share takes the file name that UIGame produced and, on iOS
 * only, hands UIGame's encoded image to OcManager's share sheet. Cancel closes the popup and
 * advances a saved counter. That counter opens the rating panel on every sixth cancel, and the
 * panel also opens on the first screenshot.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UIShare : MonoBehaviour
{
    public GameObject CommentPanel;
    public UIGame uiGame;

    private int commentPanelCounter;    // to avoid comment popping up every time after taking screenshot
    private string imageFileName;
    
    void Start()
    {
        // The counter survives restarts through PlayerPrefs; with no saved key it starts at 0.
        if (PlayerPrefs.HasKey("CommentPanelCounter"))
        {
            commentPanelCounter = PlayerPrefs.GetInt("CommentPanelCounter");
        }
    }

    public void OnShareBtnClick ()
    {
        imageFileName = uiGame.SharedImagFileName;
        ShareScreenshot();
        AudioManager.Instance.PlayAudioEffect("effect_button");
    }

    public void OnCancelBtnClick ()
    {
        this.gameObject.SetActive(false);

        // pop up comment panel at the first screenshot
        if (Singleton<GameManager>.Instance.IsFirstScreenshot)
        {
            CommentPanel.SetActive(true);
            PlayerPrefs.SetInt("NextScreenshot", 1);
        }

        // set the counter
        commentPanelCounter ++;
        if (commentPanelCounter > 5)
        {
            commentPanelCounter = 0;
        }
        PlayerPrefs.SetInt("CommentPanelCounter", commentPanelCounter);

        // pop up comment panel
        if (commentPanelCounter == 0)
        {
            CommentPanel.SetActive (true);
        }

        AudioManager.Instance.PlayAudioEffect("effect_button");
    }

    void ShareScreenshot()
    {
        string imagePath = Path.Combine(Application.persistentDataPath, imageFileName);
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (uiGame.EncodedImg != null)
            {
                Singleton<OcManager>.Instance.ShareAction("Share", uiGame.EncodedImg);
            }
        }
    }
}
