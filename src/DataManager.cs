/*
 * Singleton that loads the bundled game tables from JSON text assets and the player's saved state
 * from persistent storage, then offers save and update helpers. Awake sets Instance and the file
 * paths, parses the bundled tables, then runs InitializeData, which loads each saved file or seeds
 * it from its bundled default. CreateDic then maps two-digit category keys to prop lists. User
 * data is stored as AES cipher text via Misc, while unlocks, templates and the template library
 * are plain JSON. Readers of Instance, such as ColorBox, need this Awake to have run first.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using LitJson;

using UnityEngine;
using UnityEngine.Events;

public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    public TemplateLibrary DataTemplateLibrary;

    public Template InitialTemplate;

    public Template LateTemplate;

    public User DataUser;

    public JsonPropData jsonPropData;

    public Items DataItem;

    public Props DataProps;

    public Lumps DataLumps;

    public SignItems DataSignItems;

    public PropPacks DataPropPacks;

    public Unlocked DataUnlocked;

    /// <summary>
    /// Filled by CreateDic; keys have the same form as the category strings ColorBox builds from
    /// the two indices.
    /// </summary>
    public Dictionary<string, List<UnitModel>> Category_ListDic = new Dictionary<string, List<UnitModel>>();

    [HideInInspector]
    public string UnlockedPath;

    [HideInInspector]
    public string LateTemplatePath;

    [HideInInspector]
    public string TemplateLibraryPath;

    [HideInInspector]
    public string PicDir;

    [HideInInspector]
    public string DataDir;

    [HideInInspector]
    public string UserDataPath;

    public const string FbClientUri = "fb://group/100000000000000";
    public const string FbBrowserUri = "https://www.facebook.com/groups/100000000000000";

    public const string TwitterClientUri = "twitter://user?screen_name=ExampleStudio";
    public const string TwitterBrowserUri = "https://twitter.com/ExampleStudio";

    /// <summary>
    /// Raw initial-template JSON, kept so LateTemplate can be seeded from the same text.
    /// </summary>
    private string templateStr;

    private void Awake()
    {
        Instance = this;
        DataDir = Application.persistentDataPath + "/Data";
        PicDir = Application.persistentDataPath + "/TemplatePics";
        UnlockedPath = Application.persistentDataPath + "/Unlocked.json";
        LateTemplatePath = Application.persistentDataPath + "/LateTemplate.json";
        TemplateLibraryPath = Application.persistentDataPath + "/TemplateLibrary.json";
        UserDataPath = Application.persistentDataPath + "/Data/vbtufbse.aj";

        // Bundled tables are read from Resources on every launch and are never written back.
        templateStr = Resources.Load<TextAsset>("Data/InitialTemplate").text;
        InitialTemplate = JsonMapper.ToObject<Template>(templateStr);
        jsonPropData = JsonMapper.ToObject<JsonPropData>(Resources.Load<TextAsset>("Data/Summary").text);
        DataItem = JsonMapper.ToObject<Items>(Resources.Load<TextAsset>("Data/Items").text);
        DataProps = JsonMapper.ToObject<Props>(Resources.Load<TextAsset>("Data/Props").text);
        DataLumps = JsonMapper.ToObject<Lumps>(Resources.Load<TextAsset>("Data/Lumps").text);
        DataSignItems = JsonMapper.ToObject<SignItems>(Resources.Load<TextAsset>("Data/SignItems").text);
        DataPropPacks = JsonMapper.ToObject<PropPacks>(Resources.Load<TextAsset>("Data/PropPacks").text);

        // InitializeData needs the paths set above, and CreateDic needs DataProps already parsed.
        InitializeData();
        CreateDic();
    }

    private void InitializeData()
    {
        // 解锁数据
        if (File.Exists(UnlockedPath))
        {
            DataUnlocked = JsonMapper.ToObject<Unlocked>(File.ReadAllText(UnlockedPath));
        }
        else
        {
            // On first run the bundled default is parsed and also written out, so later launches
            // read the saved copy.
            string jsonUnlocked = Resources.Load<TextAsset>("Data/Unlocked").text;
            DataUnlocked = JsonMapper.ToObject<Unlocked>(jsonUnlocked);
            File.WriteAllText(UnlockedPath, jsonUnlocked);
        }

        // 换装追踪模板
        if (File.Exists(LateTemplatePath))
        {
            LateTemplate = JsonMapper.ToObject<Template>(File.ReadAllText(LateTemplatePath));
        }
        else
        {
            // With no saved copy, the late template starts as the initial template.
            LateTemplate = JsonMapper.ToObject<Template>(templateStr);
            File.WriteAllText(LateTemplatePath, templateStr);
        }

        // 模板库
        if (File.Exists(TemplateLibraryPath))
        {
            DataTemplateLibrary = JsonMapper.ToObject<TemplateLibrary>(File.ReadAllText(TemplateLibraryPath));
        }
        else
        {
            // 模板库
            string jsonTemplateLibrary = Resources.Load<TextAsset>("Data/TemplateLibrary").text;
            DataTemplateLibrary = JsonMapper.ToObject<TemplateLibrary>(jsonTemplateLibrary);
            File.WriteAllText(TemplateLibraryPath, jsonTemplateLibrary);
        }

        // 用户数据
        if (File.Exists(UserDataPath))
        {
            string cipherText = File.ReadAllText(UserDataPath);
            // The saved user file is decrypted with Misc.AesDecrypt before it is parsed.
            DataUser = JsonMapper.ToObject<User>(Misc.AesDecrypt(cipherText));
        }
        else
        {
            // The Data directory is created here, since the user file is the one saved file kept
            // inside it.
            Directory.CreateDirectory(DataDir);
            string jsonUser = Resources.Load<TextAsset>("Data/User").text;
            DataUser = JsonMapper.ToObject<User>(jsonUser);
            File.WriteAllText(UserDataPath, Misc.AesEncrypt(jsonUser));
        }

        if (!Directory.Exists(PicDir))
        {
            Directory.CreateDirectory(PicDir);
            // On first run the placeholder picture from streaming assets is copied into ten slots,
            // TemplatePic0.png through TemplatePic9.png.
            using (WWW www = new WWW(Application.streamingAssetsPath + "/TemplatePic.png"))
            {
                // Blocks the calling thread until the load finishes, so the bytes are complete
                // before they are written.
                do { } while (!www.isDone);
                for (int i = 0; i < 10; i++)
                {
                    File.WriteAllBytes(PicDir + "/TemplatePic" + i + ".png", www.bytes);
                }
            }
        }
    }

    /// <summary>
    /// Keys are two-digit category strings; Dictionary.Add throws on a repeated key, so this must
    /// run only once per instance.
    /// </summary>
    private void CreateDic()
    {
        Category_ListDic.Add("01", DataProps.BrowList);
        Category_ListDic.Add("03", DataProps.MouthList);
        Category_ListDic.Add("04", DataProps.FDecorationList);
        Category_ListDic.Add("05", DataProps.CheekList);
        Category_ListDic.Add("06", DataProps.GlassesList);
        Category_ListDic.Add("25", DataProps.SocksList);
        Category_ListDic.Add("26", DataProps.ShoesList);
        Category_ListDic.Add("30", DataProps.EarList);
        Category_ListDic.Add("31", DataProps.HeadList);
        Category_ListDic.Add("32", DataProps.NeckList);
        Category_ListDic.Add("33", DataProps.HandList);
        Category_ListDic.Add("34", DataProps.MonsterList);
        Category_ListDic.Add("35", DataProps.TailList);
    }

    /// <summary>
    /// Ids longer than six characters are lumps whose first six characters name the parent prop:
    /// the lump is added or its Count raised, and the parent prop is added or counted too. Returns
    /// true only when a prop becomes newly owned, which also sets the PlayerPrefs flag "late_" plus
    /// that prop Id. E.g. "123456ab" records lump "123456ab" and, if absent, prop "123456".
    /// </summary>
    public bool AddUserProp(PropRecord pr)
    {
        if (pr.Id.Length > 6)
        {
            var propId = pr.Id.Substring(0, 6);
            PropRecord lump = DataUser.OwnedLumpList.Where(l => l.Id == pr.Id).SingleOrDefault();
            if (lump == null)
            {
                DataUser.OwnedLumpList.Add(pr);
            }
            else
            {
                lump.Count += 1;
            }

            PropRecord prop = DataUser.OwnedPropList.Where(p => p.Id == propId).SingleOrDefault();
            if (prop == null)
            {
                DataUser.OwnedPropList.Add(new PropRecord(propId, EUnlockType.Gacha));
                PlayerPrefs.SetInt("late_" + propId, 1);

                return true;
            }
            else
            {
                prop.Count += 1;
                return false;
            }
        }
        else
        {
            PropRecord prop = DataUser.OwnedPropList.Where(p => p.Id == pr.Id).SingleOrDefault();
            if (prop == null)
            {
                DataUser.OwnedPropList.Add(pr);
                PlayerPrefs.SetInt("late_" + pr.Id, 1);

                return true;
            }
            else
            {
                prop.Count += 1;
                return false;
            }
        }
    }

    public void AddPurchasedItem(string id)
    {
        // Transaction Ids are kept without duplicates.
        if (DataUser.TransactionHistory.Contains(id))
        {
            return;
        }

        DataUser.TransactionHistory.Add(id);
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void SaveObjectToCipherText(object obj, string savePath)
    {
        // Serializes obj with LitJson and overwrites savePath with its AES cipher text, the same
        // form InitializeData reads for the user file.
        string jsonString = JsonMapper.ToJson(obj);

        File.WriteAllText(savePath, Misc.AesEncrypt(jsonString));
    }

    public void SaveTemplateLibrary()
    {
        File.WriteAllText(TemplateLibraryPath, JsonMapper.ToJson(DataTemplateLibrary));
    }

    public void SaveLateTemplate(Template template)
    {
        print("Save late template.");

        // The late template is saved as plain JSON, overwriting the previous file.
        File.WriteAllText(LateTemplatePath, JsonMapper.ToJson(template));
    }

    public void UnlockItem(string id, UnityAction action)
    {
        // The callback runs before the Id is recorded; the whole unlocked list is then rewritten
        // to disk.
        action?.Invoke();

        DataUnlocked.UnlockedVideoItemList.Add(id);
        File.WriteAllText(UnlockedPath, JsonMapper.ToJson(DataUnlocked));
    }
}
