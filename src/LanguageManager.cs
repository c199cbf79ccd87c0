/*
 * Loads the UI text tables and fonts for the chosen language and serves localized strings through
 * a lazily created singleton. LoadLanguage must run first: it parses the UI_Language JSON and
 * picks a language from the device setting, after which setLangeuage can switch tables and fonts.
 * The UI JSON is expected to hold a "Language" array whose first object has one key per language
 * name, each holding an array whose first element is that language's string table. Object
 * relations come from a separate file loaded on demand.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LanguageManager
{
    private Font CurrentFont;

    private JsonData UIjd;

    JsonData currentUILanguage;

    JsonData currentObjRelation;

    bool isArabic;

    /// <summary>
    /// Records the last name passed to setLangeuage, even one without a matching table.
    /// </summary>
    string CurrentLanguageName = string.Empty;
    static LanguageManager _instance;

    public static LanguageManager instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = new LanguageManager();

            }
            return _instance;
        }
    }

    static Dictionary<string, int> ft;
    static Dictionary<string, int> fu;

    
    public void LoadLanguage()
    {

        string jsonStr = Resources.Load<TextAsset>("Language/UI_Language").text;

        UIjd = JsonMapper.ToObject(jsonStr);
        SetInitializeLanguage();

    }


    public void LoadObjectRelationship()
    {

        string jsonStr = Resources.Load<TextAsset>("Language/ObjRelation").text;
        JsonData relationjd = JsonMapper.ToObject(jsonStr);
        // Only the first element of that file's "Language" array is kept, whatever the UI language
        // is.
        currentObjRelation = relationjd["Language"][0];
    }

    public void setLangeuage(string country)
    {
        
        CurrentLanguageName = country;
        // Names with no case, including "Arabic", fall through to the default and keep the
        // previous table and font. Several Latin-script languages share the English font, while
        // Russian, Chinese, Korean and Japanese load their own.
        switch (country)
        {
            case "English":
                currentUILanguage = UIjd["Language"][0]["English"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "Portuguese":
                currentUILanguage = UIjd["Language"][0]["Portuguese"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "French":
                currentUILanguage = UIjd["Language"][0]["French"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "German":
                currentUILanguage = UIjd["Language"][0]["German"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "Spanish":
                currentUILanguage = UIjd["Language"][0]["Spanish"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "Russian":
                currentUILanguage = UIjd["Language"][0]["Russian"][0];
                CurrentFont = Resources.Load("Font/Russian") as Font;
                break;
            case "Italian":
                currentUILanguage = UIjd["Language"][0]["Italian"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "ChineseSimplified":
                currentUILanguage = UIjd["Language"][0]["ChineseSimplified"][0];
                CurrentFont = Resources.Load("Font/ChineseSimplified") as Font;
               
                break;
            case "ChineseTraditional":
                currentUILanguage = UIjd["Language"][0]["ChineseTraditional"][0];
                CurrentFont = Resources.Load("Font/ChineseTraditional") as Font;
                break;
            case "Korean":
                currentUILanguage = UIjd["Language"][0]["Korean"][0];
                CurrentFont = Resources.Load("Font/Korean") as Font;
                break;
            case "Dutch":
                currentUILanguage = UIjd["Language"][0]["Dutch"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "Japanese":
                currentUILanguage = UIjd["Language"][0]["Japanese"][0];
                CurrentFont = Resources.Load("Font/Japanese") as Font;
                break;
            default:
                break;
        }

        // Arabic is only flagged here; choosing it keeps whatever table and font were active
        // before.
        if (country == "Arabic")
        {
            isArabic = true;
        }
        else
        {
            isArabic = false;
        }
        
    }

    private void SetInitializeLanguage()
    {


        // Matches the name of the device's SystemLanguage value; any other language, Arabic among
        // them, falls back to English.
        switch (Application.systemLanguage.ToString())
        {
            case "English":
                setLangeuage("English");
                break;
            case "ChineseSimplified":
                setLangeuage("ChineseSimplified");
                break;
            case "ChineseTraditional":
                setLangeuage("ChineseTraditional");
                break;
            case "Korean":
                setLangeuage("Korean");
                break;
            case "Portuguese":
                setLangeuage("Portuguese");
                break;
            case "French":
                setLangeuage("French");
                break;
            case "German":
                setLangeuage("German");
                break;
            case "Spanish":
                setLangeuage("Spanish");
                break;
            case "Russian":
                setLangeuage("Russian");
                break;
            case "Italian":
                setLangeuage("Italian");
                break;
            case "Dutch":
                setLangeuage("Dutch");
                break;
            case "Japanese":
                setLangeuage("Japanese");
                break;
            default:
                setLangeuage("English");
                break;
        }

    }

   

    public Font GetFont()
    {
        return CurrentFont;
    }

    public bool GetisArabic()
    {
        return isArabic;
    }

    public JsonData GetUILanguage()
    {
        return currentUILanguage;
    }

    public string GetLanguageName()
    {
        return CurrentLanguageName;
    }

    public JsonData GetEnglishLanguage()
    {
        
        // Reads the English table directly, whatever language is current, and needs LoadLanguage
        // to have run.
        return UIjd["Language"][0]["English"][0];

    }

    public JsonData GetObjectRelation()
    {
        return currentObjRelation;

    }

    public string GetVoiceFolder()
    {
        // Only the two Chinese variants get their own voice folder; every other language, Japanese
        // and Korean included, uses the English one.
        if(CurrentLanguageName == "ChineseSimplified"|| CurrentLanguageName == "ChineseTraditional")
        {
            return "Chinese/";
        }
        else
        {
            return "English/";
        }
        
    }

    public string GetTargetStr(string temp)
    {
        // Missing keys yield an empty string rather than an error; LoadLanguage must have run
        // first, or currentUILanguage is still null.
        if (currentUILanguage.ContainsKey(temp))
        {
            return currentUILanguage[temp].ToString();
        }
        else
        {
            return string.Empty;

        }

    }

  
}
