/*
 * Supplies translated UI text, per-language asset folder names and a per-language font for the
 * player's current language. The translation tables are embedded JSON strings that LitJson parses
 * once, on first use through the lazily created singleton, into a dictionary of LocalizationData
 * entries keyed by string key. The language is read from the "CustomLanguage" player preference on
 * every call, falling back to the device language, so a change made through SetLanguageName takes
 * effect on the next lookup without reloading. Text lookups fall back to English, and then to the
 * key itself.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class Localization
{
    /// <summary>
    /// Every element must carry all five of English, Russian, Japanese, ChineseSimplified and
    /// ChineseTraditional, because the parser reads those fields without checking them. In this
    /// verbatim string, doubled quotes become single quotes and \n stays as backslash-n, which the
    /// JSON parser then turns into a line break.
    /// </summary>
    const string uiLocalizationString = @"[
  {
    ""Key"": ""Restore"",
    ""English"": ""Restore"",
    ""Russian"": ""Восстановить"",
    ""Japanese"": ""購入を再開する"",
    ""ChineseSimplified"": ""恢复购买"",
    ""ChineseTraditional"": ""恢復購買""
  },
  {
    ""Key"": ""Free"",
    ""English"": ""Free"",
    ""Russian"": ""бесплатно"",
    ""Japanese"": ""無料"",
    ""ChineseSimplified"": ""免费"",
    ""ChineseTraditional"": ""免費""
  },
  {
    ""Key"": ""Ads"",
    ""English"": ""Ads"",
    ""Russian"": ""реклама"",
    ""Japanese"": ""広告"",
    ""ChineseSimplified"": ""广告"",
    ""ChineseTraditional"": ""廣告""
  },
  {
    ""Key"": ""NoAds"",
    ""English"": ""Ads not loading. Please try again later."",
    ""Russian"": ""Объявления не загружаются. Пожалуйста, попробуйте позже."",
    ""Japanese"": ""広告は読み込まれません。 後でもう一度お試しください。"",
    ""ChineseSimplified"": ""广告没有准备好, 请稍后重试。"",
    ""ChineseTraditional"": ""廣告未加載。 請稍後再試。""
  },
  {
    ""Key"": ""HelpInfo"",
    ""English"": ""Swipe (up,down, left, right) to play.\nWhen two same sushi touch, \nthey merge into a new one."",
    ""Russian"": ""Проведите, чтобы играть.\nКогда два одинаковых суши касаются,\nони сливаются в новый."",
    ""Japanese"": ""スライドスタートゲーム\n2つの同じ寿司がぶつかると、\n高級寿司に合併。"",
    ""ChineseSimplified"": ""滑动开始游戏（向上，向下，向左，向右）\n当两个相同的寿司碰撞，\n合并成一个高级寿司。"",
    ""ChineseTraditional"": ""滑動開始遊戲\n當兩個相同的壽司碰撞，\n合併成一個高級壽司。""
  },
  {
    ""Key"": ""NotificationOn"",
    ""English"": ""Notification On"",
    ""Russian"": ""Notification On"",
    ""Japanese"": ""お知らせ"",
    ""ChineseSimplified"": ""通知"",
    ""ChineseTraditional"": ""通知""
  },
  {
    ""Key"": ""NotificationOff"",
    ""English"": ""Notification Off"",
    ""Russian"": ""Notification Off"",
    ""Japanese"": ""通知を閉じました"",
    ""ChineseSimplified"": ""通知关闭"",
    ""ChineseTraditional"": ""通知關閉""
  },
  {
    ""Key"": ""RateUsInfo"",
    ""English"": ""Could you please take a moment to rate us?"",
    ""Russian"": ""Не могли бы вы уделить минуту, чтобы оценить нас?"",
    ""Japanese"": ""寿司はおいしいです！\n評価を与えるために休憩を取りますか？"",
    ""ChineseSimplified"": ""寿司好吃吧！\n休息一下帮忙给个评价？"",
    ""ChineseTraditional"": ""壽司好吃吧！\n休息一下幫忙給個評價？""
  },
  {
    ""Key"": ""YesBtn"",
    ""English"": ""YES"",
    ""Russian"": ""ДА"",
    ""Japanese"": ""良い"",
    ""ChineseSimplified"": ""好"",
    ""ChineseTraditional"": ""好""
  },
  {
    ""Key"": ""SushiBonusTitle"",
    ""English"": ""Master's Cookbook"",
    ""Russian"": ""Поваренная книга мастера"",
    ""Japanese"": ""寿司イラスト"",
    ""ChineseSimplified"": ""寿司图鉴"",
    ""ChineseTraditional"": ""壽司圖鑑""
  },
  {
    ""Key"": ""Day"",
    ""English"": ""DAY"",
    ""Russian"": ""ДЕНЬ"",
    ""Japanese"": ""DAY"",
    ""ChineseSimplified"": ""DAY"",
    ""ChineseTraditional"": ""DAY""
  },
  {
    ""Key"": ""Failed"",
    ""English"": ""Failed!"",
    ""Russian"": ""Не удалось!"",
    ""Japanese"": ""失敗しました。"",
    ""ChineseSimplified"": ""失败！"",
    ""ChineseTraditional"": ""失敗！""
  },
  {
    ""Key"": ""Completed"",
    ""English"": ""COMPLETED!"",
    ""Russian"": ""ВЫПОЛНЕНО"",
    ""Japanese"": ""成功しました。"",
    ""ChineseSimplified"": ""成功！"",
    ""ChineseTraditional"": ""成功！""
  },
  {
    ""Key"": ""Bonus_daycomplete"",
    ""English"": ""Bonus"",
    ""Russian"": ""бонус"",
    ""Japanese"": ""報酬"",
    ""ChineseSimplified"": ""奖励"",
    ""ChineseTraditional"": ""獎勵""
  },
  {
    ""Key"": ""BuyBtn"",
    ""English"": ""BUY"",
    ""Russian"": ""КУПИТЬ"",
    ""Japanese"": ""購入する"",
    ""ChineseSimplified"": ""购买"",
    ""ChineseTraditional"": ""購買""
  },
  {
    ""Key"": ""NoMovesBox"",
    ""English"": ""No more moves.\nLast chance to use a boost!"",
    ""Russian"": ""Не двигаться.\nИспользуйте повышение!"",
    ""Japanese"": ""可動寿司はありません。\n小道具を使用しますか？"",
    ""ChineseSimplified"": ""没有可移动的寿司了！\n使用道具？"",
    ""ChineseTraditional"": ""沒有可移動的壽司了！\n使用道具？""
  },
  {
    ""Key"": ""IgnoreBtn"",
    ""English"": ""Ignore"",
    ""Russian"": ""игнорировать"",
    ""Japanese"": ""忘れて"",
    ""ChineseSimplified"": ""算了"",
    ""ChineseTraditional"": ""算了""
  },
  {
    ""Key"": ""SpecialBox1"",
    ""English"": ""Watch a vedio to get \na random boost!"",
    ""Russian"": ""Смотрите видео, чтобы получить случайный импульс!"",
    ""Japanese"": ""ランダムアイテムを獲得するためにビデオを見ますか？"",
    ""ChineseSimplified"": ""看视频赢得一个随机道具？"",
    ""ChineseTraditional"": ""看視頻贏得一個隨機道具？""
  },
  {
    ""Key"": ""SpecialBox2"",
    ""English"": ""Watch a vedio to \nmake customers wait longer!"",
    ""Russian"": ""Посмотрите видео, чтобы заставить клиентов ждать дольше!"",
    ""Japanese"": ""ビデオを見ることで、顧客はもっと待たされることになります。"",
    ""ChineseSimplified"": ""看视频让顾客等待时间变长！"",
    ""ChineseTraditional"": ""看視頻讓顧客等待時間變長！""
  },
  {
    ""Key"": ""Score_classic"",
    ""English"": ""Score"",
    ""Russian"": ""Гол"",
    ""Japanese"": ""得点"",
    ""ChineseSimplified"": ""分数"",
    ""ChineseTraditional"": ""分數""
  },
  {
    ""Key"": ""Best_classic"",
    ""English"": ""Best"",
    ""Russian"": ""Лучший"",
    ""Japanese"": ""最高得点"",
    ""ChineseSimplified"": ""最高分"",
    ""ChineseTraditional"": ""最高分""
  },
  {
    ""Key"": ""Score_New_classic"",
    ""English"": ""New Best"",
    ""Russian"": ""Новый Бест"",
    ""Japanese"": ""新しい最高得点"",
    ""ChineseSimplified"": ""新最高分"",
    ""ChineseTraditional"": ""新最高分""
  },
  {
    ""Key"": ""Target"",
    ""English"": ""Target"",
    ""Russian"": ""цель"",
    ""Japanese"": ""目標"",
    ""ChineseSimplified"": ""目标"",
    ""ChineseTraditional"": ""目標""
  },
  {
    ""Key"": ""stage"",
    ""English"": ""Stage"",
    ""Russian"": ""уровни"",
    ""Japanese"": ""レベル"",
    ""ChineseSimplified"": ""关卡模式"",
    ""ChineseTraditional"": ""關卡模式""
  },
  {
    ""Key"": ""highscore"",
    ""English"": ""High Score"",
    ""Russian"": ""режим рекордов"",
    ""Japanese"": ""ハイスコ​​ア"",
    ""ChineseSimplified"": ""高分模式"",
    ""ChineseTraditional"": ""高分模式""
  }
]";

    /// <summary>
    /// Parsed after the UI table. As an empty array it adds no entries, and any key placed here
    /// that repeats a UI key would be logged and skipped.
    /// </summary>
    const string gameLocalizationString = @"[]";

    /// <summary>
    /// Languages that have their own image folder in GetImageFolder. This list is wider than the
    /// five languages held in the text tables.
    /// </summary>
    List<string> language  = new List<string>()
    {
       "English",
       "ChineseSimplified",
       "ChineseTraditional",
       "Korean",
       "Arabic",
       "French",
       "German",
        "Spanish",
        "Russian",
        "Italian",
        "Japanese"
    };

    static Localization m_instance;
    public static Localization Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Built and then filled at once, so every later access shares one parsed
                // dictionary.
                m_instance = new Localization();
                m_instance.InitLocalizationData();
            }
            return m_instance;
        }
    }

    Dictionary<string, LocalizationData> _localizationDatas;

    /// <summary>
    /// Also covers an instance made with new instead of through Instance, which would otherwise
    /// start with a null dictionary.
    /// </summary>
    public Dictionary<string, LocalizationData> localizationDatas
    {
        get
        {
            if (_localizationDatas == null)
            {
                InitLocalizationData();
            }
            return _localizationDatas;
        }
    }

    /// <summary>
    /// Parses one JSON array and merges its entries into _localizationDatas. The dictionary must
    /// already exist, which the public overload ensures.
    /// </summary>
    void InitLocalizationData(string localizationString)
    {

        JsonData jsonData = JsonMapper.ToObject(localizationString);

        for (int i = 0; i < jsonData.Count; i++)
        {
            LocalizationData data = new LocalizationData();

            JsonData jsonItem = jsonData[i];
            // Only the key is checked for presence here; the language fields below are read
            // unconditionally.
            if (jsonItem.ContainsKey("Key"))
            {
                data.key = jsonItem["Key"].ToString();
            }

            data.data.Add("English", jsonItem["English"].ToString());
            data.data.Add("ChineseSimplified", jsonItem["ChineseSimplified"].ToString());
            data.data.Add("ChineseTraditional", jsonItem["ChineseTraditional"].ToString());
            data.data.Add("Russian", jsonItem["Russian"].ToString());
            data.data.Add("Japanese", jsonItem["Japanese"].ToString());


            // The first occurrence of a key wins: a later duplicate is logged as an error and
            // dropped, so its translations are never used.
            if (_localizationDatas.ContainsKey(data.key))
            {
                Debug.LogError("Already have key: " + data.key);
            }
            else
            {
                _localizationDatas.Add(data.key, data);
            }
        }
    }

    /// <summary>
    /// Discards any earlier entries and rebuilds from scratch. The UI table is loaded first, so its
    /// entries win over duplicates in the game table.
    /// </summary>
    public void InitLocalizationData()
    {
        _localizationDatas = new Dictionary<string, LocalizationData>();

        InitLocalizationData(uiLocalizationString);
        InitLocalizationData(gameLocalizationString);
    }


    /// <summary>
    /// Returns the key unchanged when it is unknown. For a known key, the current language is tried
    /// first, then English. For example, "Free" gives "無料" under Japanese, but under French, which
    /// has no column, it gives "Free" from English.
    /// </summary>
    public string LocalizedString(string key)
    {
        string str = key;
		if (!localizationDatas.ContainsKey (key)) {
			return str;
		}
        LocalizationData data = localizationDatas[key];
        Debug.Log("Language: " + GetLanguage());
        if (data != null && data.data.ContainsKey(GetLanguage()))
        {
            str = data.data[GetLanguage()];
        }
        else if (data != null && data.data.ContainsKey("English"))
        {
            str = data.data["English"];
        }
        return str;
    }

    /// <summary>
    /// Ignores the current language setting and always resolves through the English column, falling
    /// back to the key.
    /// </summary>
    public string EnglishString(string key)
    {
        string str = key;
		if (!localizationDatas.ContainsKey (key)) {
			return str;
		}
        LocalizationData data = localizationDatas[key];
        Debug.Log("Language: " + "English");
        if (data != null && data.data.ContainsKey("English"))
        {
            str = data.data["English"];
        }
        Debug.Log("key: " + key);
        Debug.Log("des: " + str);
        return str;
    }


    /// <summary>
    /// Return the simple language name according to CustomLanguage (set by PlayerPrefs).
    /// </summary>
    public string GetLanguage()
    {
        string lang = PlayerPrefs.GetString("CustomLanguage");
        // PlayerPrefs.GetString returns an empty string when the preference was never set, so the
        // device language's enum name, such as "Japanese", is used instead.
        if (lang.Length <= 0)
        {
            lang = Application.systemLanguage.ToString();
        }
        // Unity can report plain "Chinese", which none of the tables or folders use, so it is
        // treated as simplified Chinese.
        if (lang == "Chinese")
        {
            lang = "ChineseSimplified";
        }

        return lang;
    }

    /// <summary>
    /// Any string is stored as given. Names missing from the tables fall back to English text and
    /// folders, and an empty string restores the device language on the next GetLanguage call.
    /// </summary>
    public void SetLanguageName(string languageName)
    {
        PlayerPrefs.SetString("CustomLanguage", languageName);
    }

    public string GetVoiceFolder()
    {
        string lang = GetLanguage();

        if (lang.Length <= 0)
        {
            lang = Application.systemLanguage.ToString();
        }

        string folder= string.Empty;
        // Only the two Chinese variants get their own voice folder; every other language,
        // including Japanese and Russian, uses "English/".
        if (lang == "ChineseSimplified" || lang == "ChineseTraditional")
        {
            folder = "Chinese/";
        }
        else
        {
            folder = "English/";
        }

        return folder;
    }

    public string GetImageFolder()
    {
        string lang = GetLanguage();
       
        if (lang.Length <= 0)
        {
            lang = Application.systemLanguage.ToString();
        }

        string folder = string.Empty;
        // The match is case-sensitive against the language list. For example, "Korean" gives
        // "Korean/", while "Dutch" gives "English/".
        if (language.Contains(lang))
        {
            folder = lang + "/";
        }
        else
        {
            folder = "English/";
        }

        return folder;
    }

    public Font GetLangeuageFont()
    {
        string font = "English";
        // Latin-script languages share the English font, and any language not listed also keeps
        // "English".
        switch (GetLanguage())
        {
            case "English":
                font = "English";
                break;
            case "Arabic":
                font = "Arabic";
                break;
            case "French":
                font = "English";
                break;
            case "German":
                font = "English";
                break;
            case "Spanish":
                font = "English";
                break;
            case "Russian":
                font = "Russian";
                break;
            case "Italian":
                font = "English";
                break;
            case "Japanese":
                font = "Japanese";
                break;
            case "ChineseSimplified":
                font = "ChineseSimplified";
                break;
            case "ChineseTraditional":
                font = "ChineseTraditional";
                break;
            case "Korean":
                font = "Korean";
                break;
            default:
                break;
        }
		// Loads from a Resources folder at "Font/<name>"; Resources.Load returns null when no font
		// asset has that name.
		Font f = Resources.Load<Font> ("Font/" + font);
		return f;
    }



}
