/*
 * Loads the game's bundled JSON tables from the Resources folder Json/ into public lists and
 * objects, and loads the interface text for the chosen language. Init settles the language
 * synchronously first, then starts a coroutine that reads one named file per frame, hands its text
 * to Deserialize to fill the matching field, and updates the load progress. The cue table is
 * sorted by ID as it loads so findCueByID can binary-search it, and a server flag can then
 * overwrite the prices and unlock levels of chosen cues. Top-level JSON arrays go through
 * getJsonArray, which wraps them so JsonUtility can read them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
public class JsonManager : MonoBehaviour {

    #region Singleton
    /// <summary>
    /// Set by the first instance to wake; other code reaches the loaded tables through it.
    /// </summary>
    public static JsonManager Instance = null;

    /// <summary>
    /// Resource folder prefix joined to each file name, so "Json/" + "CuesList" loads
    /// Json/CuesList.
    /// </summary>
    private string JsonPath;
    /// <summary>
    /// Fraction of filesName already loaded, from 0 to 1, written by initCoroutine after each file.
    /// </summary>
    private float initProgress;

    void Awake()
    {
        // Only the first instance registers itself and sets the path and progress; any later one
        // returns before doing either.
        if( Instance != null )
        {
            return;
        }
        else
        {
            Instance = this;
        }
        JsonPath = "Json/";
        initProgress = 0;
    }

    public void Init()
    {
        // The language table loads synchronously here, so interface text is in place before any
        // configuration table is read.
        SetDefaultLanguage();
        // Started by name, so this string must match the coroutine method's name exactly.
        StartCoroutine( "initCoroutine" );
    }
    /// <summary>
    /// Each name is both a TextAsset under Json/ and a case label in Deserialize. A name with no
    /// matching case is loaded and then ignored. A name with no resource makes the .text access
    /// throw, which stops the coroutine.
    /// </summary>
    private string[] filesName = { "DemoJson","DemoJsonList", "CuesList", "CuesShopConfigure", "CashShopConfigure", "CoinsShopConfigure", "VIPConfigure", "SingleRoomUIInfoConfigure8Ball", "SingleRoomUIInfoConfigure9Ball", "SingleRoomUIInfoConfigureSnooker", "RankConfigure", "RingConfigure" , "TechnologyConfigure" , "AchievementConfigure" ,"ShopTreasureConfigure" , "Main2DMenuConfigure" ,"SlotsConfigure"};
    IEnumerator initCoroutine()
    {
        for (int i = 0; i < filesName.Length; i++)
        {
            string dataAsJson = (Resources.Load(JsonPath + filesName[i]) as TextAsset).text;
            // Yielding a plain value makes Unity resume on the next frame, so the 17 files are
            // parsed over 17 frames rather than in one long stall.
            yield return dataAsJson;
            Deserialize(filesName[i], dataAsJson);
            // Counts finished files: after the first of 17 the value is 1/17, about 0.06, and
            // after the last it is exactly 1.
            initProgress = (float)(i + 1) / filesName.Length;
        }
        // Frees the loaded TextAssets; only their parsed contents are kept in the fields.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Routes a file's text to the field named for that file. Files holding one JSON object go
    /// straight to JsonUtility, and array files go through getJsonArray.
    /// </summary>
    void Deserialize(string fileName , string data)
    {
        switch (fileName)
        {
            case "DemoJson":
                demoJson = JsonUtility.FromJson<DemoJson>(data);
                break;
            case "DemoJsonList":
                demoJsonList = getJsonArray<DemoJson>(data);
                break;
			case "CuesList":
				cueConfigureList = getJsonArray<CueConfigure> (data);
                // Sorts ascending by ID. findCueByID depends on this order, so the overrides below
                // must come after the sort.
                cueConfigureList.Sort(delegate (CueConfigure left , CueConfigure right) {
                    if (left.ID > right.ID)
                    {
                        return 1;
                    }
                    else if (left.ID == right.ID)
                    {
                        return 0;
                    }
                    return -1;
                });
                // With the server's cue price switch on, these assignments replace the file's
                // prices, and for some cues stats and unlock levels, for the listed cue IDs. Each
                // lookup relies on findCueByID finding that exact ID.
                if (DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.CUE_PRICE_SWITCH))
                {
                    CueConfigure tempConf = findCueByID(13);
                    tempConf.ChargeCost = 300;
                    tempConf.CostCoins = 3000;
                    tempConf = findCueByID(16);
                    tempConf.ChargeCost = 800;
                    tempConf.CostCoins = 8000;
                    tempConf = findCueByID(17);
                    tempConf.ChargeCost = 1500;
                    tempConf.CostCoins = 12000;
                    tempConf = findCueByID(18);
                    tempConf.ChargeCost = 1200;
                    tempConf.CostCoins = 20000;
                    tempConf = findCueByID(20);
                    tempConf.ChargeCost = 3000;
                    tempConf.CostCoins = 30000;
                    tempConf = findCueByID(22);
                    tempConf.ChargeCost = 5000;
                    tempConf.CostCoins = 50000;
                    tempConf = findCueByID(23);
                    tempConf.ChargeCost = 15000;
                    tempConf.CostCoins = 100000;
                    tempConf = findCueByID(24);
                    tempConf.ChargeCost = 12000;
                    tempConf.CostCoins = 150000;
                    tempConf = findCueByID(25);
                    tempConf.ChargeCost = 50000;
                    tempConf.CostCoins = 300000;
                    tempConf = findCueByID(26);
                    tempConf.ChargeCost = 40000;
                    tempConf.CostCoins = 400000;
                    tempConf = findCueByID(28);
                    tempConf.ChargeCost = 150000;
                    tempConf.CostCoins = 1000000;
                    tempConf = findCueByID(30);
                    tempConf.ChargeCost = 120000;
                    tempConf.CostCoins = 1500000;
                    tempConf = findCueByID(31);
                    tempConf.ChargeCost = 180000;
                    tempConf.CostCoins = 2000000;
                    tempConf = findCueByID(37);
                    tempConf.ChargeCost = 25;
                    tempConf.CostCash = 15;
                    tempConf.Force = 0;
                    tempConf.Aim = 0;
                    tempConf.Spin = 3;
                    tempConf.Time = 0;
                    tempConf.Trace = 4;
                    tempConf.OpenLevel = 3;
                    // From here on the listed cues get cash prices and unlock levels rising by one
                    // per cue, from 4 up to 20.
                    tempConf = findCueByID(32);
                    tempConf.OpenLevel = 4;
                    tempConf = findCueByID(34);
                    tempConf.ChargeCost = 120;
                    tempConf.CostCash = 50;
                    tempConf.OpenLevel = 5;
                    tempConf = findCueByID(35);
                    tempConf.ChargeCost = 175;
                    tempConf.CostCash = 75;
                    tempConf.OpenLevel = 6;
                    tempConf = findCueByID(36);
                    tempConf.ChargeCost = 300;
                    tempConf.CostCash = 100;
                    tempConf.OpenLevel = 7;
                    tempConf = findCueByID(38);
                    tempConf.ChargeCost = 375;
                    tempConf.CostCash = 150;
                    tempConf.OpenLevel = 8;
                    tempConf = findCueByID(39);
                    tempConf.ChargeCost = 500;
                    tempConf.CostCash = 200;
                    tempConf.OpenLevel = 9;
                    tempConf = findCueByID(40);
                    tempConf.ChargeCost = 750;
                    tempConf.CostCash = 300;
                    tempConf.OpenLevel = 10;
                    tempConf = findCueByID(46);
                    tempConf.ChargeCost = 1000;
                    tempConf.CostCash = 400;
                    tempConf.OpenLevel = 11;
                    tempConf = findCueByID(49);
                    tempConf.ChargeCost = 1200;
                    tempConf.CostCash = 500;
                    tempConf.OpenLevel = 12;
                    tempConf = findCueByID(50);
                    tempConf.ChargeCost = 1600;
                    tempConf.CostCash = 600;
                    tempConf.OpenLevel = 13;
                    tempConf = findCueByID(51);
                    tempConf.ChargeCost = 1700;
                    tempConf.CostCash = 700;
                    tempConf.OpenLevel = 14;
                    tempConf = findCueByID(52);
                    tempConf.ChargeCost = 2000;
                    tempConf.CostCash = 800;
                    tempConf.OpenLevel = 15;
                    tempConf = findCueByID(54);
                    tempConf.ChargeCost = 2400;
                    tempConf.CostCash = 1000;
                    tempConf.OpenLevel = 16;
                    tempConf = findCueByID(56);
                    tempConf.ChargeCost = 2800;
                    tempConf.CostCash = 1200;
                    tempConf.OpenLevel = 17;
                    tempConf = findCueByID(57);
                    tempConf.ChargeCost = 3800;
                    tempConf.CostCash = 1600;
                    tempConf.OpenLevel = 18;
                    tempConf = findCueByID(58);
                    tempConf.ChargeCost = 4500;
                    tempConf.CostCash = 2000;
                    tempConf.OpenLevel = 19;
                    tempConf = findCueByID(59);
                    tempConf.ChargeCost = 6000;
                    tempConf.CostCash = 2500;
                    tempConf.OpenLevel = 20;
                }
				break;
			case "CuesShopConfigure":
				cuesShopConfigure = JsonUtility.FromJson<CuesShopConfigure> (data);
				break;
			case "CashShopConfigure":
				cashShopConfigure = getJsonArray<CashShopConfigure> (data);
				break;
			case "CoinsShopConfigure":
				coinsShopConfigure = getJsonArray<CoinsShopConfigure> (data);
				break;
			case "VIPConfigure":
				vipConfigure = getJsonArray<VIPConfigure> (data);
				break;
			case "SingleRoomUIInfoConfigure8Ball":
				singleRoomConfigure8Ball = getJsonArray<SingleRoomUIInfoConfigure> (data);
				break;
			case "SingleRoomUIInfoConfigureSnooker":
				singleRoomConfigureSnooker = getJsonArray<SingleRoomUIInfoConfigure> (data);
				break;
			case "SingleRoomUIInfoConfigure9Ball":
				singleRoomConfigure9Ball = getJsonArray<SingleRoomUIInfoConfigure> (data);
				break;
			case "RankConfigure":
				rankConfigure = getJsonArray<RankConfigure> (data);
				break;
            case "RingConfigure":
                ringConfigure = getJsonArray<RingConfigure>(data);
                break;
            case "TechnologyConfigure":
                technologyConfigure = getJsonArray<TechnologyConfigure>(data);
                break;
            case "AchievementConfigure":
                achievementConfigure = getJsonArray<AchievementConfigure>(data);
                break;
            case "ShopTreasureConfigure":
                shopTreasureConfigure = getJsonArray<ShopTreasureConfigure>(data);
                break;
			case "Main2DMenuConfigure":
				main2DMenuConfigure = getJsonArray<Main2DMenuConfigure>(data);
				break;
            case "SlotsConfigure":
                slotsConfigure = getJsonArray<SlotsConfigure>(data);
                break;
        }
    }

    [Serializable]
    private class Wrapper<T>
    {
        /// <summary>
        /// The field name must stay array, because it matches the key that getJsonArray wraps
        /// around the input.
        /// </summary>
        public List<T> array;
    }
    /// <summary>
    /// Unity's JsonUtility cannot parse a top-level JSON array, so the text is first made into an
    /// object's field: [1,2] becomes { "array": [1,2]}, and the list read from that field is
    /// returned.
    /// </summary>
    public List<T> getJsonArray<T>(string json)
    {
        string jsonArray = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(jsonArray);
        return wrapper.array;
    }

    /// <summary>
    /// These table fields are left out of Unity serialization and stay null until initCoroutine
    /// reaches their file. languageConfigure is filled by ChangeLanguage instead.
    /// </summary>
    [NonSerialized]
    public DemoJson demoJson;
    [NonSerialized]
    public List<DemoJson> demoJsonList;
    [NonSerialized]
    public List<CueConfigure> cueConfigureList;
    [NonSerialized]
    public CuesShopConfigure cuesShopConfigure;
    [NonSerialized]
    public List<CashShopConfigure> cashShopConfigure;
    [NonSerialized]
    public List<CoinsShopConfigure> coinsShopConfigure;
    [NonSerialized]
    public List<VIPConfigure> vipConfigure;
    [NonSerialized]
    public List<SingleRoomUIInfoConfigure> singleRoomConfigure8Ball;
    [NonSerialized]
    public List<SingleRoomUIInfoConfigure> singleRoomConfigureSnooker;
    [NonSerialized]
    public List<SingleRoomUIInfoConfigure> singleRoomConfigure9Ball;
    [NonSerialized]
    public List<RankConfigure> rankConfigure;
    [NonSerialized]
    public List<RingConfigure> ringConfigure;
    [NonSerialized]
    public List<string> languageConfigure;
    [NonSerialized]
    public List<TechnologyConfigure> technologyConfigure;
    [NonSerialized]
    public List<AchievementConfigure> achievementConfigure;
    [NonSerialized]
    public List<ShopTreasureConfigure> shopTreasureConfigure;
    [NonSerialized]
    public List<Main2DMenuConfigure> main2DMenuConfigure;
    [NonSerialized]
    public List<SlotsConfigure> slotsConfigure;
    /// <summary>
    /// Binary search over the ID-sorted cue list that narrows to the first cue whose ID is at least
    /// id. With IDs 13, 16, 17 and id 16: mid 1 holds 16, so right becomes 1; mid 0 holds 13, so
    /// left becomes 1, and 16 is returned. If no cue has the ID, the next larger one is returned,
    /// or the last cue if none is larger.
    /// </summary>
    public CueConfigure findCueByID(int id)
    {
        int left = 0;
        int right = cueConfigureList.Count - 1;
        while (left != right)
        {
            // Computed this way, the midpoint cannot overflow the way (left + right) / 2 can.
            int mid = left + (right - left) / 2;
            if (cueConfigureList[mid].ID < id)
            {
                left = mid + 1;
            }
            else
            {
                right = mid;
            }
        }
        return cueConfigureList[left];
    }

    /// <summary>
    /// Builds a ten-character bar of 1s followed by 0s for a stat value clamped to 0..10. For
    /// example, 3 gives 1110000000 and 12 gives ten 1s.
    /// </summary>
    public string GetAttributeStr(int x)
    {
        if (x > 10)
        {
            x = 10;
        }
        if (x < 0)
        {
            x = 0;
        }
        StringBuilder strB = new StringBuilder("0000000000");
        for (int i = 0; i < x; i++)
        {
            strB[i] = '1';
        }
        return strB.ToString();
    }
    #endregion

    #region ChangeLanguage

    /// <summary>
    /// Maps a native language name from the menu to its file prefix and loads
    /// Json/&lt;prefix&gt;Configure as the list of interface strings. Names not listed, such as the
    /// English names that SetLanguage passes, go through unchanged, so both "Français" and "French"
    /// load FrenchConfigure.
    /// </summary>
    public void ChangeLanguage(string languageType)
    {
        switch (languageType)
        {
            case "English":
                languageType = "English";
                break;
            case "Français":
                languageType = "French";
                break;
            case "中文":
                languageType = "中文";
                break;
            case "عربية\u200E لغة":
                languageType = "Arabic";
                break;
            case "Italiano":
                languageType = "Italian";
                break;
            case "Español":
                languageType = "Spanish";
                break;
            case "Português":
                languageType = "Portuguese";
                break;
            case "Indonesia":
                languageType = "Indonesian";
                break;
            case "Deutsch":
                languageType = "German";
                break;
            case "Türkçe":
                languageType = "Turkey";
                break;
            case "ภาษาไทย":
                languageType = "Thailand";
                break;
        }
        TextAsset configureTextAsset = Resources.Load(JsonPath + languageType + "Configure") as TextAsset;
        // A name with no table of its own falls back to the English table.
        if(configureTextAsset == null)
        {
            configureTextAsset = Resources.Load(JsonPath + "EnglishConfigure") as TextAsset;
        }
        string data = configureTextAsset.text;
        languageConfigure = getJsonArray<string>(data);
        // The asset is released right after parsing, and languageConfigure keeps the parsed
        // strings.
        Resources.UnloadAsset(configureTextAsset);
    }

    /// <summary>
    /// A saved choice is reapplied. Without one, the device language code is requested from the
    /// store SDK, and any exception there falls back to English.
    /// </summary>
    private void SetDefaultLanguage()
    {
        if (PlayerPrefs.GetString("Languages") == string.Empty)
        {
            try
            {
                SetLanguage(GoogleAndAppStroeSDKBinding.GetCurrentLanguage());
            }
            catch (Exception)
            {
                SaveChangeLanguage("English");
            }
        }
        else
        {
            SaveChangeLanguage(PlayerPrefs.GetString("Languages"));
        }
    }

    /// <summary>
    /// Turns a two-letter language code into the name saved in preferences; unknown codes give
    /// English.
    /// </summary>
    public void SetLanguage(string data)
    {
        switch (data)
        {
            case "zh":
                SaveChangeLanguage("中文");
                break;
            case "es":
                SaveChangeLanguage("Spanish");
                break;
            case "fr":
                SaveChangeLanguage("French");
                break;
            case "pt":
                SaveChangeLanguage("Portuguese");
                break;
            case "it":
                SaveChangeLanguage("Italian");
                break;
            case "ar":
                SaveChangeLanguage("Arabic");
                break;
            case "id":
                SaveChangeLanguage("Indonesian");
                break;
            case "en":
                SaveChangeLanguage("English");
                break;
            case "de":
                SaveChangeLanguage("German");
                break;
            case "tr":
                SaveChangeLanguage("Turkey");
                break;
            case "th":
                SaveChangeLanguage("Thailand");
                break;
            default:
                SaveChangeLanguage("English");
                break;
        }
    }

    /// <summary>
    /// Saves the choice under Languages before loading it, so the next start takes the saved branch
    /// of SetDefaultLanguage.
    /// </summary>
    private void SaveChangeLanguage(string languageName)
    {
        PlayerPrefs.SetString("Languages", languageName);
        ChangeLanguage(PlayerPrefs.GetString("Languages"));
    }
    #endregion
}
