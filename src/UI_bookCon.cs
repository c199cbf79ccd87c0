/*
 * Drives a pop-up fact book whose text and narration depend on the active scene. showBook plays a
 * click and requests an interstitial and a banner ad. It then calls RefreshText to pick a fact and
 * shows the panel. RefreshText draws a random enum value for the current scene, uses its name as a
 * key into the localized UI JSON, shows that text and plays the voice clip of the same name. The
 * close button hides the panel, stops the voice and hides the banner.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class UI_bookCon : MonoBehaviour {

    /// <summary>
    /// Localized UI strings, reloaded on every RefreshText so that a language change shows up the
    /// next time the book opens.
    /// </summary>
    JsonData UIjsondata;

    /// <summary>
    /// Each member's name serves as both the JSON text key and the voice clip name. none is only
    /// the starting value and is never drawn, because its index lies outside every Random.Range
    /// bound used below.
    /// </summary>
    private enum kPoints
    { 
        electricity_info,
        powerplant_info,
        lightbulb_info,
        current_info,
        voltage_info,
        none
    }

    private enum thermalPoints
    {
        thermal_info,
        turbine_info,
        thermal_adv,
        none
    }

    private enum waterpowerPoints
    {
        hydropower_info,
        generator_info,
        hydropower_adv,
        none
    }

    private enum windpowerPoints
    {
        windpower_info,
        electricity_home,
        windpower_adv,
        none
    }

    private enum homePoints
    {
        AirConditioner,
        Television,
        Lamp,
        Audio,
        RobotCleaner,
        MicrowaveOven,
        InductionCooker,
        ElectricOven,
        Refrigerator,
        WashingMachine,
        ElectricWaterHeater,
        Computer,
        none
    }

    /// <summary>
    /// The last fact shown in each scene, kept between openings so the next draw can differ from
    /// it.
    /// </summary>
    kPoints cpoint = kPoints.none;
    thermalPoints tpoint = thermalPoints.none;
    waterpowerPoints wpoint = waterpowerPoints.none;
    windpowerPoints wdpoint = windpowerPoints.none;
    homePoints hpoint = homePoints.none;
    /// <summary>
    /// Empty until RefreshText sets it. In a scene the switch does not list, RefreshText leaves
    /// both this value and the text unchanged.
    /// </summary>
    string currentVoice = String.Empty;

    // Use this for initialization
    void Start()
    {
        transform.Find("book/btn_close").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            this.gameObject.SetActive(false);
            // Narration is stopped on close so it does not go on after the panel is hidden.
            AudioPlayer.Instance.StopVoice(currentVoice);
            ADManager.instance.Hidebanner();
        });

        transform.Find("book/btn_voice").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.StopVoice(currentVoice);
            AudioPlayer.Instance.PlayVoice(currentVoice, 1f, 0f);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void RefreshText()
    {
        UIjsondata = LanguageManager.instance.GetUILanguage();
        int num = 0;

        switch (SceneManager.GetActiveScene().name)
        {
            case "laboratory":
                // Draws again until the index differs from the last one shown, so two openings in
                // a row never show the same fact. On the first opening cpoint is none (5), which
                // no draw can equal. For example, if the last fact was voltage_info (4), a draw of
                // 4 loops again and a draw of 1 gives powerplant_info.
                num = UnityEngine.Random.Range(0, 5);
                while ((int)cpoint == num)
                    num = UnityEngine.Random.Range(0, 5);
                cpoint = (kPoints)num;
                transform.Find("book/txtRect/txt_message").GetComponent<Text>().text = UIjsondata[cpoint.ToString()].ToString();
                currentVoice = cpoint.ToString();
                break;
            case "firepowerplant":
                num = UnityEngine.Random.Range(0, 3);
                while ((int)tpoint == num)
                    num = UnityEngine.Random.Range(0, 3);
                tpoint = (thermalPoints)num;
                transform.Find("book/txtRect/txt_message").GetComponent<Text>().text = UIjsondata[tpoint.ToString()].ToString();
                currentVoice = tpoint.ToString();
                break;
            case "waterpowerplant":
                num = UnityEngine.Random.Range(0, 3);
                while ((int)wpoint == num)
                    num = UnityEngine.Random.Range(0, 3);
                wpoint = (waterpowerPoints)num;
                transform.Find("book/txtRect/txt_message").GetComponent<Text>().text = UIjsondata[wpoint.ToString()].ToString();
                currentVoice = wpoint.ToString();
                break;
            case "windpowerplant":
                num = UnityEngine.Random.Range(0, 3);
                while ((int)wdpoint == num)
                    num = UnityEngine.Random.Range(0, 3);
                wdpoint = (windpowerPoints)num;
                transform.Find("book/txtRect/txt_message").GetComponent<Text>().text = UIjsondata[wdpoint.ToString()].ToString();
                currentVoice = wdpoint.ToString();
                break;

            case "Home":
                // Range(0, 12) covers all twelve appliances, from 0 AirConditioner to 11 Computer.
                num = UnityEngine.Random.Range(0, 12);
                while ((int)hpoint == num)
                    num = UnityEngine.Random.Range(0, 12);
                hpoint = (homePoints)num;
                transform.Find("book/txtRect/txt_message").GetComponent<Text>().text = UIjsondata[hpoint.ToString()].ToString();
                currentVoice = hpoint.ToString();
                break;

            default:
                break;
        }

        // This runs in the default case too, and then plays whatever clip name currentVoice
        // already holds.
        AudioPlayer.Instance.PlayVoice(currentVoice, 1f, 0f);
        transform.Find("book/txtRect/txt_message").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }

    public void showBook()
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("categorypage");
        ADManager.instance.Showbanner();
        RefreshText();
        // The panel is switched on last, after its text, font and voice are set.
        this.gameObject.SetActive(true);
    }


}
