/*
 * Loads a key=value language table from Resources at startup and serves lookups by key. Components
 * register callbacks here. Locialize invokes every registered callback so they can reread their
 * text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LocialManager : Singleton<LocialManager>
{
	Dictionary<string, string> langDic = new Dictionary<string, string>();
    List<UnityAction> locialActions = new List<UnityAction>();
    public SystemLanguage Language;

    void Awake()
    {
        print(Application.systemLanguage.ToString());
        // Simplified Chinese and Japanese load their own file; any other system language falls
        // back to the Simplified Chinese table.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                ReadLangFile(Application.systemLanguage.ToString());
                break;
            case SystemLanguage.Japanese:
                ReadLangFile(Application.systemLanguage.ToString());
                break;
            default:
                ReadLangFile("ChineseSimplified");
                break;
        }
    }

    public void Locialize()
    {
        foreach (var item in locialActions)
        {
            item.Invoke();
        }
    }

    public void RegisterLocializer(UnityAction action)
    {
        locialActions.Add(action);
    }
    public void UnregisterLocializer(UnityAction action)
    {
        locialActions.Remove(action);
    }

    /// <summary>
    /// Returns null for an unknown key, because TryGetValue sets the out value to its default.
    /// </summary>
    public string GetLocialLang(string key)
    {
		string value;
		langDic.TryGetValue(key, out value);
        return value;
    }

    public void ReadLangFile(string lang)
    {
        string data = null;

        print ("MultiLang/" + lang);
        TextAsset ta = Resources.Load<TextAsset>("MultiLang/" + lang);
        if (ta)
        {
            data = ta.text;
        }

        if (!string.IsNullOrEmpty(data))
        {
            // Lines starting with # are comments, and lines without '=' are skipped. For a line
            // such as a=b=c, only b is kept as the value.
            string[] contents = data.Split('\n');

            foreach (var content in contents)
            {
                if (content == null || content.StartsWith("#"))
                {
                    continue;
                }
                string[] keyvalue = content.Split('=');
                if (keyvalue.Length < 2)
                {
                    continue;
                }
                // Dictionary.Add throws on a repeated key, so each key may appear only once, and
                // loading a second file that shares keys throws.
                langDic.Add(keyvalue[0], keyvalue[1]);
            }
        }
    }

}
