/*
 * Keeps a persistent handle to the Android activity and to a Java utility class, so other scripts
 * can call into Java, as Misc does to show a toast. The handles are created only on Android and
 * stay null on other platforms.
 */
using UnityEngine;

public class JcManager : MonoBehaviour {

    public static JcManager Instance;
    
    public AndroidJavaObject U3dActivity;
    public AndroidJavaClass JcUtils;

    AndroidJavaClass jcUnityPlayer;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start ()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            U3dActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            JcUtils = new AndroidJavaClass("cn.calviria.galdenex.avatarmaker.utilitylibrary.Utils");
        }
    }
}
