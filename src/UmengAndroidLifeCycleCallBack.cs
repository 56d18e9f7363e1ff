/*
 * Keeps its object alive across scenes and forwards app pause, resume and quit to the analytics
 * session calls.
 */
using UnityEngine;
using Umeng;

public class UmengAndroidLifeCycleCallBack : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad(gameObject);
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
