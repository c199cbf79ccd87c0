// J1 loading and J2 the start screen, through the start example's scenes.
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from World.Fresh: an emptied
    /// engine, static game object and singleton fields nulled, static bools false, and the scenes
    /// registered again.
    /// </summary>
    public StartTests() => World.Fresh();

    [Fact]
    public void J1_FirstLaunchCountsSetsElectricityAndLoadsTheStartScene()
    {
        // Output captures everything written to the console while ToStartScene loads "loading" and
        // runs five seconds of engine time, which must end on "startscene".
        string log = World.Output(World.ToStartScene);
        Assert.Equal(1, PlayerPrefs.GetInt("GameTime"));
        Assert.Equal(100, PlayerPrefs.GetInt("ElectricNum"));
        Assert.True(TipsManager.instance.GetisShowTips());
        Assert.Contains("iap: check", log);
        Assert.Equal("English", LanguageManager.instance.GetLanguageName());
        Assert.False(GameSettingCon.instance.gameObject.activeSelf);
        Assert.Equal("Music On", World.Text(GameSettingCon.instance.transform, "normal/btn_music/txt"));
    }

    [Fact]
    public void J1_FromTheThirdLaunchTipsAreOffAndTheCountStops()
    {
        // These values are stored before the first load, so the asserts below show that a third
        // launch leaves both counters as they were.
        PlayerPrefs.SetInt("GameTime", 3);
        PlayerPrefs.SetInt("ElectricNum", 40);
        World.ToStartScene();
        Assert.Equal(3, PlayerPrefs.GetInt("GameTime"));
        Assert.Equal(40, PlayerPrefs.GetInt("ElectricNum"));
        Assert.False(TipsManager.instance.GetisShowTips());
        // GameObject.Find skips inactive objects, and a missing GameObject converts to false, so
        // this passes whether tips is absent or only hidden.
        Assert.False(World.Find("Canvas/tips"));
    }

    [Fact]
    public void J2_FirstShowHasAdsMusicLogoAndTheButtonsWork()
    {
        string log = World.Output(World.ToStartScene);
        Assert.Contains("ad: show banner", log);
        Assert.Contains("ad: native icon", log);
        Assert.Contains("audio: play main_bgm", log);
        // The final argument compares to three decimal places.
        Assert.Equal(3.42f, Camera.main.transform.position.x, 3);
        Assert.Equal("Rate Us", World.Text(World.Find("Canvas").transform, "btn_evalute/txt_evalute"));
        Assert.Equal("logo_English", World.Find("Canvas/UI/logo/sign").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.False(World.Find("Canvas/btn_parent"));

        World.Click("Canvas/UI/logo/btn_play");
        Assert.False(World.Find("Canvas/UI"));
        Assert.True(World.Find("Canvas/btn_parent"));
        Assert.True(World.Find("Canvas/btn_refresh"));

        World.Click("Canvas/btn_parent");
        Assert.True(World.Find("Canvas/GameSetting/normal"));
        Assert.False(GameSettingCon.instance.transform.Find("keepeye").gameObject.activeSelf);

        // Transform.Find also reaches inactive children, unlike GameObject.Find.
        World.Click(World.Find("Canvas").transform, "btn_shop");
        Assert.True(World.Find("Canvas/UI_shoppage"));

        // Marks a saved state and stores a Home list, so the refresh click must clear the flag to
        // 0 and leave Home empty.
        PlayerPrefs.SetInt("Serialized", 1);
        GameData.instance.SavePeopleInscene(new System.Collections.Generic.List<string>(), "Home");
        World.Click("Canvas/btn_refresh");
        Assert.Equal(0, PlayerPrefs.GetInt("Serialized"));
        Assert.Empty(GameData.instance.GetPeopleInScene("Home"));
    }

    [Fact]
    public void J2_TipsBlinkRateUsAsksTheStoreAndACompletedReviewUnlocksWind()
    {
        World.ToStartScene();
        // Holding the object itself lets its active flag be read after it has been hidden.
        GameObject tips = World.Find("Canvas").transform.Find("tips").gameObject;
        bool shown = tips.activeSelf;
        // The test asks only that the active state has flipped after 3.1 seconds.
        Engine.Run(3.1f);
        Assert.NotEqual(shown, tips.activeSelf);

        Assert.Contains("store: review asked", World.Output(() => World.Click("Canvas/btn_evalute")));
        Assert.True(World.Find("LockCon/wind"));
        // Call invokes the method through reflection, non-public ones included, as a finished
        // review would.
        World.Call(World.Find("Canvas").GetComponent<UI_startscene>(), "RateusSucceed");
        Assert.Equal(1, PlayerPrefs.GetInt("Evalute"));
        Assert.False(World.Find("LockCon/wind"));
    }

    [Fact]
    public void J2_LaterShowsHaveNoLogo()
    {
        World.ToStartScene();
        // Reloading after the first show must skip the logo and show the buttons straight away.
        UnityEngine.SceneManagement.SceneManager.LoadScene("startscene");
        Engine.Frame();
        Assert.False(World.Find("Canvas/UI"));
        Assert.True(World.Find("Canvas/btn_parent"));
    }
}
