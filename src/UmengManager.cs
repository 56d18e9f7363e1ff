/*
 * Starts the analytics session once, in Start. It passes an app key and a channel label chosen
 * from the installing package's name, and turns logging off. Pause, resume and quit are forwarded
 * the same way as in the lifecycle callback. The instance is published through a static field in
 * Awake and persists across scenes. AnalysisDataDic maps two-digit codes to part-category names.
 */
using System.Collections.Generic;
using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake and overwritten by any later instance, so the last one awakened wins.
    /// </summary>
    public static UmengManager Instance;
    public Dictionary<string, string> AnalysisDataDic = new Dictionary<string, string>();

    private string appKey;
    private string channelId;


	void Awake()
	{
        Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {

        // Must run before StartWithAppKeyAndChannelId, since both values passed there are filled
        // here.
        InitKeyId();
        Analytics.StartWithAppKeyAndChannelId(appKey, channelId);
        Analytics.SetLogEnabled(false);
	}

    void InitKeyId()
	{
        appKey = "YOUR_UMENG_APP_KEY";

        // installerName is the package that installed the app; an unrecognized or absent installer
        // falls back to the default store channel.
        string installer = Application.installerName;

        if (installer == "com.wandoujia.phoenix2")
        {
            channelId = "WanDouJia";
        }
        else if (installer == "com.miui.packageinstaller")
        {
            channelId = "XiaoMi";
        }
        else if (installer == "com.pp.assistant")
        {
            channelId = "PPAssistant";
        }
        else if (installer == "com.mobile.indiapp")
        {
            channelId = "9App";
        }
        else if (installer == "com.qooapp.qoohelper")
        {
            channelId = "QooApp";
        }
        else if (installer == "com.byfen.market")
        {
            channelId = "ByFen";
        }
		else
		{
	        channelId = "Google Play";
		}
	}

    void CreateAnalysisDataDic()
    {
        // Codes are a category digit followed by a slot digit. Categories are 0 face, 1 hair, 2
        // clothes, 3 ornament and 4 decoration, so 22 is the third clothes slot, pants.
        AnalysisDataDic["00"] = "face_skin";
        AnalysisDataDic["01"] = "face_brow";
        AnalysisDataDic["02"] = "face_eye";
        AnalysisDataDic["03"] = "face_mouth";
        AnalysisDataDic["04"] = "face_fdecoration";
        AnalysisDataDic["05"] = "face_cheek";
        AnalysisDataDic["06"] = "face_glasses";

        AnalysisDataDic["10"] = "hair_bangs";
        AnalysisDataDic["11"] = "hair_back";
        AnalysisDataDic["12"] = "hair_other";

        AnalysisDataDic["20"] = "clothes_upper";
        AnalysisDataDic["21"] = "clothes_lower";
        AnalysisDataDic["22"] = "clothes_pants";
        AnalysisDataDic["23"] = "clothes_dress";
        AnalysisDataDic["24"] = "clothes_outer";
        AnalysisDataDic["25"] = "clothes_socks";
        AnalysisDataDic["26"] = "clothes_shoes";

        AnalysisDataDic["30"] = "ornament_ear";
        AnalysisDataDic["31"] = "ornament_head";
        AnalysisDataDic["32"] = "ornament_neck";
        AnalysisDataDic["33"] = "ornament_hand";
        AnalysisDataDic["34"] = "ornament_monster";
        AnalysisDataDic["35"] = "ornament_tail";

        AnalysisDataDic["40"] = "decoration_animal";
        AnalysisDataDic["41"] = "decoration_goods";
        AnalysisDataDic["42"] = "decoration_foods";
        AnalysisDataDic["43"] = "decoration_box";
        AnalysisDataDic["44"] = "decoration_letter";
        AnalysisDataDic["45"] = "decoration_background";
    }

	void OnApplicationPause(bool isPause) {
		if (isPause) {
			Analytics.onPause();
		} else {
			Analytics.onResume();
		}
	}

	void OnApplicationQuit () {
		Analytics.onKillProcess();
	}
}
