// J3..J11: locks, map, shop, parents' gate, more games, eye protection, settings, language, sound.
using System;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Each test begins from a fresh world, so scene state and player preferences from earlier
    /// tests are gone.
    /// </summary>
    public MenuTests() => World.Fresh();

    /// <summary>
    /// `Canvas` is looked up again on each use, so it always finds the canvas of the scene that is
    /// currently loaded.
    /// </summary>
    static Transform Canvas => World.Find("Canvas").transform;

    [Fact]
    public void J3_FireAndWaterStayLockedUnpaidWindOpensAfterARating()
    {
        World.ToStartScene();
        // `Assert.True` on a found object uses Unity's implicit bool conversion, so a missing or
        // destroyed object counts as false.
        Assert.True(World.Find("LockCon/fire"));
        Assert.True(World.Find("LockCon/water"));
        Assert.True(World.Find("LockCon/wind"));
        LockCon.instance.shopBtnClick();
        Assert.True(World.Find("Canvas/UI_shopall(Clone)"));
        Assert.Contains("store: review asked", World.Output(LockCon.instance.EvaluteBtnClick));

        // The paid flag and a stored rating of 1 are both set before `RefreshLock`. All three
        // locks are then expected to be gone.
        IapManager.instance.paidForTests = true;
        PlayerPrefs.SetInt("Evalute", 1);
        LockCon.instance.RefreshLock();
        Assert.False(World.Find("LockCon/fire"));
        Assert.False(World.Find("LockCon/water"));
        Assert.False(World.Find("LockCon/wind"));
    }

    [Fact]
    public void J3_LockPageHidesItselfAndItsButtonOpensTheShop()
    {
        World.ToStartScene();
        GameObject page = Scenes.Ui("UI_lock", Canvas);
        Scenes.Btn("btn_lock", page.transform);
        // `UI_lockCon` is expected to hide its page on its first frame. Its button opens the shop
        // page.
        page.AddComponent<UI_lockCon>();
        Engine.Frame();
        Assert.False(page.activeSelf);
        World.Click(page.transform, "btn_lock");
        Assert.True(World.Find("Canvas/UI_shoppage"));
    }

    [Fact]
    public void J4_MapLoadsTheNamedSceneAndHidesTheGuideFinger()
    {
        Engine.AddScene("Home", () => new GameObject("house"));
        Engine.AddPrefab("NewbieGuide/NewbieGuide", () =>
        {
            var guide = new GameObject("NewbieGuide");
            new GameObject("finger").AddComponent<SpriteRenderer>().transform.SetParent(guide.transform);
            new GameObject("click").transform.SetParent(guide.transform);
            return guide;
        });
        World.ToStartScene();
        NewbieGuide.instance.Touch(Canvas, Vector3.zero);
        var map = new GameObject("map").AddComponent<LoadGameScene>();
        // An empty scene name leaves the start scene active, and the guide finger is still found.
        map.scenename = "";
        map.LoadScene();
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
        Assert.True(World.Find("Canvas/NewbieGuide(Clone)/finger"));

        // The factory registered for `Home` builds a `house` object, so finding it shows the scene
        // was loaded.
        map.scenename = "Home";
        map.LoadScene();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.True(World.Find("house"));
        // For the laboratory scene the camera position is expected to be 12.57.
        GameManager.instance.SetCurrentScene("laboratory");
        Assert.Equal(12.57f, GameManager.instance.GetCameraPos());
    }

    [Fact]
    public void J5_ShopTextsPriceButtonsRestoreAndQuit()
    {
        World.ToStartScene();
        Transform shop = Canvas.Find("UI_shoppage");
        shop.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal("Hydropower plant", World.Text(shop, "scrollRect/Content/bg_water/txt_message"));
        Assert.Equal("Restore", World.Text(shop, "btn_restore/txt_restore"));
        // Each price button opens the confirm box. The private `currentType` field is read by
        // reflection to check which purchase it would confirm.
        foreach (var (bg, type) in new[] { ("bg_all", "buyall"), ("bg_fire", "buyfire"), ("bg_water", "buywater"), ("bg_wind", "buywind") })
        {
            World.Click(shop, "scrollRect/Content/" + bg + "/btn_price");
            Assert.True(shop.Find("UI_confirm").gameObject.activeSelf);
            Assert.Equal(type, typeof(UI_confirmBox).GetField("currentType", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(shop.Find("UI_confirm").GetComponent<UI_confirmBox>()).ToString());
        }
        // Restore is expected to log that there is nothing to restore. Both `btn_quit` and
        // `CloseShop` hide the shop.
        Assert.Contains("iap: nothing to restore", World.Output(() => World.Click(shop, "btn_restore")));
        World.Click(shop, "btn_quit");
        Assert.False(shop.gameObject.activeSelf);
        shop.gameObject.SetActive(true);
        shop.GetComponent<UI_shoppage>().CloseShop();
        Assert.False(shop.gameObject.activeSelf);
    }

    /// <summary>
    /// The type is set before the box is activated, and one frame runs, so the box can set itself
    /// up for that type before digits are entered.
    /// </summary>
    static UI_confirmBox OpenConfirm(UI_confirmBox.confirmType type)
    {
        World.ToStartScene();
        Transform shop = Canvas.Find("UI_shoppage");
        shop.gameObject.SetActive(true);
        UI_confirmBox box = shop.Find("UI_confirm").GetComponent<UI_confirmBox>();
        box.SetCurrentType(type);
        box.gameObject.SetActive(true);
        Engine.Frame();
        return box;
    }

    /// <summary>
    /// Clicks the digit button of each character in turn, for example "1990" clicks btn_1, btn_9,
    /// btn_9, btn_0.
    /// </summary>
    static void Enter(UI_confirmBox box, string digits)
    {
        foreach (char d in digits) World.Click(box.transform, "number/btn_" + d);
    }

    [Fact]
    public void J6_AGrownUpsYearOpensTheMoreGamesLink()
    {
        UI_confirmBox box = OpenConfirm(UI_confirmBox.confirmType.more);
        Assert.Equal("Are you a grown-up?", World.Text(box.transform, "number/txt_msg1"));
        // A year 30 back gives an age of 30. The check then opens the more-games link and hides
        // the box.
        Enter(box, (DateTime.Now.Year - 30).ToString());
        string log = World.Output(() => World.Click(box.transform, "number/btn_check"));
        Assert.Contains("open url: http://kids-games.example/apps", log);
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void J6_AgeBoundsDigitCapDeleteQuitAndBuyingStaysUnpaid()
    {
        UI_confirmBox box = OpenConfirm(UI_confirmBox.confirmType.buyall);
        // Entry is capped at four digits, so "123456" shows "1234". Delete drops the last digit,
        // and a check on "123" clears the field and keeps the box open.
        Enter(box, "123456");
        Assert.Equal("1234", World.Text(box.transform, "number/txt_date"));
        World.Click(box.transform, "number/btn_delete");
        Assert.Equal("123", World.Text(box.transform, "number/txt_date"));
        World.Click(box.transform, "number/btn_check");
        Assert.Equal("", World.Text(box.transform, "number/txt_date"));
        Assert.True(box.gameObject.activeSelf);

        // Ages 15 and 101 are rejected with the box left open. Ages 100 and 16 are accepted below,
        // so the accepted range includes 16 through 100.
        Enter(box, (DateTime.Now.Year - 15).ToString());
        World.Click(box.transform, "number/btn_check");
        Assert.True(box.gameObject.activeSelf);
        Enter(box, (DateTime.Now.Year - 101).ToString());
        World.Click(box.transform, "number/btn_check");
        Assert.True(box.gameObject.activeSelf);

        // The accepted buy-all check logs that no purchase can be made, and the full version stays
        // unbought.
        Enter(box, (DateTime.Now.Year - 100).ToString());
        Assert.Contains("iap: no purchase can be made here", World.Output(() => World.Click(box.transform, "number/btn_check")));
        Assert.False(IapManager.instance.isBuyFullversion());

        // The box is reopened for the dinosaur type, where an accepted age opens a link.
        box.gameObject.SetActive(true);
        box.SetCurrentType(UI_confirmBox.confirmType.dinosaur);
        Enter(box, (DateTime.Now.Year - 16).ToString());
        Assert.Contains("open url: https://", World.Output(() => World.Click(box.transform, "number/btn_check")));

        box.gameObject.SetActive(true);
        World.Click(box.transform, "number/btn_quit");
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void J7_MoreGamesIconCyclesAndEachGameAsksAGrownUp()
    {
        World.ToStartScene();
        GameObject more = Scenes.Ui("more_button", Canvas);
        Scenes.Btn("btn_more", more.transform);
        GameObject panel = Scenes.Ui("more", more.transform);
        panel.SetActive(false);
        Scenes.Btn("btn_quit", panel.transform);
        Transform content = Scenes.Ui("Content", panel.transform).transform;
        foreach (var (bg, btn) in new[] { ("bg1", "btn_dinosaur"), ("bg2", "btn_body"), ("bg3", "btn_child") })
            Scenes.Txt("txt_name", Scenes.Btn(btn, Scenes.Ui(bg, content).transform).transform);
        // `BuildConfirm` is given the more button's transform, so each game button below shows
        // this box.
        UI_confirmBox box = Scenes.BuildConfirm(more.transform);
        UI_moreButtonCon con = more.AddComponent<UI_moreButtonCon>();

        // About three seconds in, the icon is expected to have switched to the `btn_more2` sprite.
        Engine.Run(3.1f);
        Assert.Equal("btn_more2", more.transform.Find("btn_more").GetComponent<Image>().sprite.name);
        World.Click(more.transform, "btn_more");
        Assert.True(panel.activeSelf);
        Assert.Equal("Human Body Girls", World.Text(content, "bg3/btn_child/txt_name"));
        World.Click(panel.transform, "btn_quit");
        Assert.False(panel.activeSelf);
        World.Click(more.transform, "btn_more");

        // Clicking a game, or calling `OpenMoregame_girlBody` directly, shows the grown-up check,
        // and a valid year then opens a link.
        World.Click(content, "bg2/btn_body");
        Assert.True(box.gameObject.activeSelf);
        box.gameObject.SetActive(false);
        con.OpenMoregame_girlBody();
        Assert.True(box.gameObject.activeSelf);
        Engine.Frame();
        Enter(box, (DateTime.Now.Year - 40).ToString());
        Assert.Contains("open url: https://", World.Output(() => World.Click(box.transform, "number/btn_check")));
    }

    [Fact]
    public void J8_EyeProtectionShowsARestCountingDownThenRemovesIt()
    {
        World.ToStartScene();
        // Play time is set to 2 seconds and rest to 65. By 2.5 seconds the rest page shows a time
        // of one minute and a single-digit second.
        GameManager.instance.SetGameTime(2);
        GameManager.instance.SetRelaxTime(65);
        Engine.Run(2.5f);
        GameObject page = World.Find("Canvas/RelaxPage");
        Assert.True(page);
        Assert.Matches(@"^1:0\d$", World.Text(page.transform, "bg_time/txt_time"));
        Assert.Equal("Close Now", World.Text(page.transform, "btn_setting/txt_setting"));
        Assert.True(GameManager.instance.GetrelaxTimer() > 0);
        // Once the 65-second rest has run out, the page is expected to be removed and the relax
        // timer back at 0.
        Engine.Run(65);
        Assert.False(World.Find("Canvas/RelaxPage"));
        Assert.Equal(0, GameManager.instance.GetrelaxTimer(), 1);
    }

    [Fact]
    public void J8_CloseNowOpensTheKeepEyeSettings()
    {
        World.ToStartScene();
        GameManager.instance.SetGameTime(1);
        Engine.Run(1.5f);
        // Close Now opens the eye settings panel instead of the normal one and turns keep-eye mode
        // on. `OpenKeepEyeModel(false)` turns it off again.
        World.Click("Canvas/RelaxPage/btn_setting");
        Assert.True(World.Find("Canvas/GameSetting/keepeye"));
        Assert.False(GameSettingCon.instance.transform.Find("normal").gameObject.activeSelf);
        Assert.True(GameManager.instance.GetisOpneKeepEyeMode());
        GameManager.instance.OpenKeepEyeModel(false);
        Assert.False(GameManager.instance.GetisOpneKeepEyeMode());
    }

    [Fact]
    public void J9_SettingsToggleMusicSoundAndEyeProtectionThenClose()
    {
        World.ToStartScene();
        World.Click("Canvas/UI/logo/btn_play");
        World.Click("Canvas/btn_parent");
        Transform setting = GameSettingCon.instance.transform;
        // The music button toggles the main background music and its label, and the sound button
        // switches `OnSound` off.
        Assert.Contains("audio: stop main_bgm", World.Output(() => World.Click(setting, "normal/btn_music")));
        Assert.Equal("Music Off", World.Text(setting, "normal/btn_music/txt"));
        Assert.Contains("audio: play main_bgm", World.Output(() => World.Click(setting, "normal/btn_music")));
        World.Click(setting, "normal/btn_sound");
        Assert.False(AudioPlayer.Instance.OnSound);
        Assert.Equal("Sound Off", World.Text(setting, "normal/btn_sound/txt"));

        GameManager.instance.SetGameTime(1);
        Engine.Run(1.5f);
        Assert.True(World.Find("Canvas/RelaxPage"));
        // Turning eye protection off from its panel removes the open rest page after a frame.
        GameSettingCon.instance.KeepEyeSetting();
        World.Click(setting, "keepeye/btn_keepeye");
        Engine.Frame();
        Assert.False(World.Find("Canvas/RelaxPage"));
        Assert.False(GameManager.instance.GetisOpneKeepEyeMode());
        Assert.Equal("Eye protection Off", World.Text(setting, "keepeye/btn_keepeye/txt"));
        World.Click(setting, "btn_close");
        Assert.False(setting.gameObject.activeSelf);

        // After the start scene is reloaded, the parent button shows the normal settings panel
        // again instead of the eye panel.
        SceneManager.LoadScene("startscene");
        Engine.Frame();
        World.Click("Canvas/btn_parent");
        Assert.True(World.Find("Canvas/GameSetting/normal"));
    }

    [Fact]
    public void J10_LanguageManagerTextsFontsVoiceFolderArabicAndRelations()
    {
        LanguageManager lm = LanguageManager.instance;
        lm.LoadLanguage();
        Assert.Equal("English", lm.GetLanguageName());
        Assert.Equal("Restore", lm.GetTargetStr("Restore"));
        // An unknown key gives an empty string. `Localization` below returns the key itself in
        // that case.
        Assert.Equal("", lm.GetTargetStr("no such key"));
        Assert.Equal("Rate Us", lm.GetEnglishLanguage()["Rate Us"].ToString());
        Assert.Equal("English", lm.GetFont().name);
        Assert.Equal("English/", lm.GetVoiceFolder());
        Assert.False(lm.GetisArabic());
        lm.setLangeuage("Arabic");
        Assert.True(lm.GetisArabic());
        lm.LoadObjectRelationship();
        Assert.Equal("1", lm.GetObjectRelation()["people"][0]["bed"].ToString());
        // In Russian the English table stays the same, while the target text for "Rate Us" is
        // expected to be translated.
        lm.setLangeuage("Russian");
        Assert.Equal("Rate Us", lm.GetEnglishLanguage()["Rate Us"].ToString());
        Assert.NotEqual("Rate Us", lm.GetTargetStr("Rate Us"));
    }

    [Fact]
    public void J10_EveryLanguageHoldsEveryTextInItsOwnWords()
    {
        LanguageManager lm = LanguageManager.instance;
        lm.LoadLanguage();
        JsonData english = lm.GetEnglishLanguage();
        foreach (string name in new[] { "English", "Portuguese", "French", "German", "Spanish", "Russian", "Italian",
            "ChineseSimplified", "ChineseTraditional", "Korean", "Dutch", "Japanese" })
        {
            lm.setLangeuage(name);
            JsonData texts = lm.GetUILanguage();
            // Every language has as many texts as English, and none of them is empty. Only English
            // may keep "Close Now" unchanged.
            Assert.Equal(english.Count, texts.Count);
            foreach (string key in english.Keys) Assert.NotEmpty(texts[key].ToString());
            Assert.Equal(name == "English", texts["Close Now"].ToString() == "Close Now");
        }
    }

    [Fact]
    public void J10_LocalizationFollowsTheCustomLanguageThenTheSystem()
    {
        Localization loc = Localization.Instance;
        Assert.Equal("English", loc.GetLanguage());
        Assert.Equal("Restore", loc.LocalizedString("Restore"));
        // An unknown key comes back unchanged from `LocalizedString`.
        Assert.Equal("unknown", loc.LocalizedString("unknown"));
        loc.SetLanguageName("Russian");
        Assert.Equal("Russian", loc.GetLanguage());
        Assert.Equal("Восстановить", loc.LocalizedString("Restore"));
        Assert.Equal("Restore", loc.EnglishString("Restore"));
        Assert.Equal("Russian/", loc.GetImageFolder());
        Assert.Equal("Russian", loc.GetLangeuageFont().name);
        // "Chinese" is expected to resolve to `ChineseSimplified` for texts and fonts, but to the
        // `Chinese/` voice folder.
        loc.SetLanguageName("Chinese");
        Assert.Equal("ChineseSimplified", loc.GetLanguage());
        Assert.Equal("Chinese/", loc.GetVoiceFolder());
        Assert.Equal("ChineseSimplified", loc.GetLangeuageFont().name);
        // An unknown language name is expected to fall back to English folders and texts.
        loc.SetLanguageName("Klingon");
        Assert.Equal("English/", loc.GetImageFolder());
        Assert.Equal("YES", loc.LocalizedString("YesBtn"));
    }

    [Fact]
    public void J11_SoundSwitchesGateMusicEffectsAndVoicesAndMusicComesBack()
    {
        AudioPlayer player = AudioPlayer.Instance;
        string log = World.Output(() =>
        {
            // Starting new background music stops the current one. With background music off, "c"
            // is not played, but turning it back on plays that last request.
            player.PlayBgMusic("a");
            player.PlayBgMusic("b");
            player.OnBgMusic = false;
            player.PlayBgMusic("c");
        });
        Assert.Equal(new[] { "play a", "stop a", "play b", "stop b" }, Audio(log));
        Assert.Equal(new[] { "play c" }, Audio(World.Output(() => player.OnBgMusic = true)));

        // A second `PlayMusic` of the same path does not play again. With sound off, `PlaySound`
        // and `PlayMusic` are not logged, but `StopSound` still is, and voices are gated by
        // `OnVoice`.
        log = World.Output(() =>
        {
            player.PlayMusic("m");
            player.PlayMusic("m");
            player.StopMusicByPath("m");
            player.PlaySound("s");
            player.OnSound = false;
            player.PlaySound("s2");
            player.PlayMusic("m2");
            player.StopSound("s");
            player.PlayVoice("v");
            player.OnVoice = false;
            player.PlayVoice("v2");
        });
        Assert.Equal(new[] { "play m", "stop m", "play s", "stop s", "play v" }, Audio(log));
        // The voice path is expected under `Sound/Voice/English/`.
        Assert.Contains("art: blank placeholder for Sound/Voice/English/v", log);
    }

    /// <summary>
    /// Keeps only the lines that start with "audio: ", then drops that 7-character prefix and
    /// trims, so "audio: play a" becomes "play a".
    /// </summary>
    static string[] Audio(string log) => Array.ConvertAll(
        Array.FindAll(log.Split('\n'), l => l.StartsWith("audio: ")), l => l.Substring(7).Trim());
}
