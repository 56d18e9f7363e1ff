/*
 * Loads popup prefabs from Resources lazily. Each getter loads its prefab on first use and caches
 * it in a private field. If loading returns null, the field stays null and the next get tries
 * again.
 */
using UnityEngine;

public class ResourcesManager : Singleton<ResourcesManager>
{
    public GameObject PaymentConfirmPopupBoxPrefab
    {
        get
        {
            paymentConfirmPopupBox = paymentConfirmPopupBox ?? Resources.Load<GameObject>("Prefabs/PaymentConfirmPopupBox");
            return paymentConfirmPopupBox;
        }
    }

    public GameObject InsufficientHintPopupBoxPrefab
    {
        get
        {
            insufficientHintPopupBox = insufficientHintPopupBox ?? Resources.Load<GameObject>("Prefabs/InsufficientHintPopupBox");
            return insufficientHintPopupBox;
        }
    }
    public GameObject AdPopupBoxPrefab
    {
        get
        {
            adPopupBox = adPopupBox ?? Resources.Load<GameObject>("Prefabs/AdPopupBox");
            return adPopupBox;
        }
    }

    public GameObject IAPPopupBoxPrefab
    {
        get
        {
            iapPopupBox = iapPopupBox ?? Resources.Load<GameObject>("Prefabs/IAPPopupBox");
            return iapPopupBox;
        }
    }

    /// <summary>
    /// IapPopupBox, RedDotPrefab and IapItemPackContainer are plain fields set from outside, not
    /// loaded here.
    /// </summary>
    public GameObject IapPopupBox;

    public GameObject GetCoinPopupBoxPrefab
    {
        get
        {
            getcoinPopupBox = getcoinPopupBox ?? Resources.Load<GameObject>("Prefabs/GetCoinPopupBox");
            return getcoinPopupBox;
        }
    }

    public GameObject RedDotPrefab;

    public Transform IapItemPackContainer;

    private GameObject paymentConfirmPopupBox;

    private GameObject insufficientHintPopupBox;

    private GameObject getcoinPopupBox;

    private GameObject adPopupBox;

    private GameObject iapPopupBox;
}
