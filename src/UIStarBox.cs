/*
 * Runs the star rating box. Each star reports its index, and DisplayStar lights stars 0 through
 * that index and enables OK. OK opens the store only for a rating of four or higher, then hides
 * the comment panel. Enabling the box disables OK until a star is picked; disabling it resets
 * every star sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarBox : MonoBehaviour
{
    public Button[] StarBtns;
    public Sprite NormalSprite;
    public Sprite HighlightSprite;

    public Button OKCommentBtn;
    public int highlightedStar;
    public GameObject CommentPanel;
    

    void OnEnable()
    {
        OKCommentBtn.interactable = false;
    }

    void OnDisable()
    {
        for (int i=0;i<StarBtns.Length;i++)
        {
            StarBtns[i].GetComponent<Image>().sprite = NormalSprite;
        }
    }

    public void DisplayStar(int index)
    {
        if (!OKCommentBtn.interactable)
        {
            OKCommentBtn.interactable = true;
        }

        // The index is zero-based, so the third star (index 2) gives a rating of 3, which OK
        // treats as too low to open the store.
        highlightedStar = index + 1;

        for (int i = 0; i < StarBtns.Length; i++)
        {
            if (i <= index)
            {
                StarBtns[i].GetComponent<Image>().sprite = HighlightSprite;
            }
            else
            {
                StarBtns[i].GetComponent<Image>().sprite = NormalSprite;
            }
        }
    }

    public void OnOKCommentBtnClick()
    {
        if (highlightedStar > 3)
        {
            OpenMarket();
        }

        if (CommentPanel != null)
        {
            CommentPanel.SetActive(false);
        }
    }

    public void OnLeaveCommentBtnClick()
    {
        OpenMarket();

        if (CommentPanel != null)
        {
            CommentPanel.SetActive(false);
        }
    }

    void OpenMarket()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            JcManager.Instance.JcUtils.CallStatic("openGooglePlay", JcManager.Instance.U3dActivity);
        }
    }
}
