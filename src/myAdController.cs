/*
 * Keeps one persistent ad controller and passes calls to the Android side. Awake keeps the first
 * instance alive across scene loads and removes later copies, Update turns the Escape key into an
 * exit request, and ShowAD, ShowVideo and exit each fetch the current Unity activity and call its
 * Java method of the same name.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class myAdController : MonoBehaviour
{
    public static myAdController _AdController;

    private void Awake()
    {
        // A later copy is destroyed immediately, so the first instance stays the one held in
        // _AdController.
        if (_AdController)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            _AdController = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the back button arrives as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exit();
        }
    }

    public void ShowAD()
    {
        print("ShowAD");
        // The using blocks release the Java class and activity references after every call.
        using (AndroidJavaClass up= new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity=up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowAD");
            }
        }
    }
    //showADVideo
    public void ShowVideo(string type)
    {
        print("ShowVideo:"+type);
        using (AndroidJavaClass up= new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity=up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowVideo",type);
            }
        }
    }
    public void exit()
    {
        print("exit");
        using (AndroidJavaClass up= new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity=up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("exit");
            }
        }
    }
}
