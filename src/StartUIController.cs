/*
 * Start screen. The start button shows the loading panel while the "Main" scene loads
 * asynchronously. The two social buttons pass an app URI and a browser URI to native helpers, only
 * on Android or iOS.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartUIController : MonoBehaviour
{
    public GameObject LoadingPanel;

    public const string FbClientUri = "fb://group/100000000000001";
    public const string FbBrowserUri = "https://www.facebook.com/groups/100000000000001";

    public const string TwitterClientUri = "twitter://user?screen_name=ExampleStudioPage";
    public const string TwitterBrowserUri = "https://twitter.com/ExampleStudioPage";

    public void OnStartBtnClick()
    {
        // The panel is shown right after the load begins, and it stays visible until the new scene
        // replaces this one.
        StartCoroutine(LoadSceneAsync());
        LoadingPanel.SetActive(true);
    }

    private System.Collections.IEnumerator LoadSceneAsync()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Main");
        yield return async;
    }

    /// <summary>
    /// 此处是为了招揽FB粉丝从而编写的FB跳转入口
    /// </summary>
    public void OnFbBtnClick()
    {
        // On other platforms, including the editor, the click does nothing. Android sends both
        // URIs to the Java helper. iOS sends a scheme prefix, an app URI and the browser URI.
        if (Application.platform == RuntimePlatform.Android)
        {
            JcManager.Instance.JcUtils.CallStatic("openThirdApp", JcManager.Instance.U3dActivity, FbClientUri, FbBrowserUri);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Singleton<OcManager>.Instance.OpenOtherApp("fb://", "fb://profile/100000000000001", FbBrowserUri);
        }
    }

    /// <summary>
    /// 此处是为了招揽Twitter粉丝从而编写的Twitter跳转入口
    /// </summary>
    public void OnTwitterBtnClick()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            JcManager.Instance.JcUtils.CallStatic("openThirdApp", JcManager.Instance.U3dActivity, TwitterClientUri, TwitterBrowserUri);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Singleton<OcManager>.Instance.OpenOtherApp("twitter://", TwitterClientUri, TwitterBrowserUri);
        }
    }
}
