/*
 * Sets this object's Text or Image from a LocialManager key, on Start and each time
 * LocialManager.Locialize runs while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Locializer : MonoBehaviour {

	public string LangKey;

	Text locialText;
	Image locialImg;

	void OnEnable()
	{
		Singleton<LocialManager>.Instance.RegisterLocializer(OnLocialize);
	}
	void Start()
	{
		OnLocialize();
	}
	void OnDisable()
	{
		Singleton<LocialManager>.Instance.UnregisterLocializer(OnLocialize);
	}

	void OnLocialize()
	{
		// For keys containing img_, the looked-up value is a Resources sprite path, not display
		// text.
		if (LangKey.Contains("img_"))
		{
			locialImg = GetComponent<Image>();
			locialImg.sprite = Resources.Load<Sprite>(Singleton<LocialManager>.Instance.GetLocialLang(LangKey));
			return;
		}

		locialText = GetComponent<Text>();
		locialText.text = Singleton<LocialManager>.Instance.GetLocialLang(LangKey);
	}
}
