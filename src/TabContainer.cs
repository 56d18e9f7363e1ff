/*
 * Hooks each child's TabBtn to bring its tab to the front, skipping Other and destroying children
 * whose names contain iOS.
 */
using UnityEngine;

public class TabContainer : MonoBehaviour {

	private void Start() {
		foreach (Transform tran in transform) {
			if (tran.name == "Other") {
				continue;
			}

			if (tran.name.Contains("iOS")) {
				Destroy(tran.gameObject);
			}
			EventTriggerListener.Get(tran.Find("TabBtn").gameObject).onClick = OnTabBtnClick;
		}
	}
	public void OnTabBtnClick(GameObject go) {
		AudioManager.Instance.PlayAudioEffect("effect_choose");

		go.transform.parent.SetAsLastSibling();
	}
}
