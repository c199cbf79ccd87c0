// J16..J18 and J22..J24: appliances, the meter, the electric tip and the three power plants.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ElectricTests
{
    /// <summary>
    /// Transform of the canvas that the constructor builds; Meter puts the electricity display
    /// under it.
    /// </summary>
    Transform canvas;

    public ElectricTests()
    {
        // xUnit makes a new instance for each Fact, so every test starts from World.Fresh with a
        // main camera, a canvas and the language loaded.
        World.Fresh();
        Scenes.MainCamera();
        canvas = Scenes.Canvas().transform;
        LanguageManager.instance.LoadLanguage();
        // The prefabs are registered under the paths that the game code asks for. The tip gets its
        // four buttons and a UI_electrictip, and SmokeSmall carries a Particle2DSystem so the
        // furnace test can find it under the pot and read isPlaying.
        Engine.AddPrefab("UIPrefab/UI_shoppage", () => Scenes.BuildShopPage("UI_shoppage", null));
        Engine.AddPrefab("UIPrefab/UI_electricTip", () =>
        {
            GameObject tip = Scenes.Ui("UI_electricTip", null);
            foreach (string b in new[] { "btn_fire", "btn_water", "btn_wind", "btn_quit" }) Scenes.Btn(b, tip.transform);
            tip.AddComponent<UI_electrictip>();
            return tip;
        });
        Engine.AddPrefab("Prefab/SmokeSmall", () => { var s = new GameObject("SmokeSmall"); s.AddComponent<Particle2DSystem>(); return s; });
    }

    /// <summary>
    /// The path follows the layout that Meter builds. The bar's anchoredPosition.x moves 2.8 per
    /// unit of charge below 100, so 95 gives -14, 60 gives -112 and 40 gives -168, as the asserts
    /// expect.
    /// </summary>
    static Transform Bar => ElectricityManager.instance.transform.Find("bg/moveElectric");

    ElectricityManager Meter(int electric)
    {
        // The charge is stored before ElectricityManager is added, so the meter starts from this
        // value; J17 checks the bar it gives.
        PlayerPrefs.SetInt("ElectricNum", electric);
        // Builds Electricity > bg > moveElectric holding green and yellow, plus energy1 and
        // energy2 (hidden) and an electric child at x 300. That gives the meter four direct
        // children, which J17 counts.
        GameObject meter = Scenes.Ui("Electricity", canvas);
        Transform move = Scenes.Ui("moveElectric", Scenes.Ui("bg", meter.transform).transform).transform;
        Scenes.Ui("green", move);
        Scenes.Ui("yellow", move);
        Scenes.Ui("energy1", meter.transform).SetActive(false);
        Scenes.Ui("energy2", meter.transform).SetActive(false);
        Scenes.Ui("electric", meter.transform).GetComponent<RectTransform>().anchoredPosition = new Vector2(300, 0);
        return meter.AddComponent<ElectricityManager>();
    }

    /// <summary>A switch as the scenes hold one: a tappable sprite with its displays and an electricHintPos.</summary>
    static T Switch<T>(string machineName, Vector3 at, bool hint = true) where T : Switch
    {
        var machine = new GameObject(machineName).transform;
        GameObject sw = World.Sprite(machineName + "Switch", at, Vector2.one, machine);
        // With hint false the electricHintPos child is left out; the under-five test expects such
        // a switch to turn on even at a charge of 4.
        if (hint) new GameObject("electricHintPos").transform.SetParent(sw.transform, false);
        T s = sw.AddComponent<T>();
        s.machine = machine;
        // The work sound is the machine name plus "_work", so the tv logs "play tv_work" and "stop
        // tv_work".
        s.workSoundName = machineName + "_work";
        // onDisplay and offDisplay are found by reflection and set only when T has them as public
        // fields, each to a zero-size sprite at the switch's spot.
        foreach (string f in new[] { "onDisplay", "offDisplay" })
        {
            var field = typeof(T).GetField(f);
            if (field != null) field.SetValue(s, World.Sprite(f, at, Vector2.zero, sw.transform).GetComponent<SpriteRenderer>());
        }
        return s;
    }

    /// <summary>
    /// Routes taps on the switch sprite to handler through a SpriteTouch; tests that skip Wire call
    /// OnSwitch or the door handlers directly.
    /// </summary>
    static void Wire(Switch s, System.Action<SpriteTouch> handler) => s.gameObject.AddComponent<SpriteTouch>().OnTouchAction += handler;

    static Container Box(string name, Transform parent, out Transform place)
    {
        // The box sits at x 30, away from every tapped spot. Its one Place child is the
        // container's only slot, and tests load it by parenting an object under place.
        GameObject box = World.Sprite(name, new Vector3(30, 0, 0), Vector2.one, parent);
        place = new GameObject("place").transform;
        place.SetParent(box.transform, false);
        place.gameObject.AddComponent<Place>();
        var c = box.AddComponent<Container>();
        c.places = new List<Transform> { place };
        return c;
    }

    [Fact]
    public void J16_AnApplianceCostsFiveSavesItsStateAndComesBackOn()
    {
        // From 100, switching the tv on costs 5 and saves tvOn as 1. Switching it off leaves 95,
        // so only turning on is charged.
        Meter(100);
        var tv = Switch<ElectricAppliance>("tv", new Vector3(2, 0, 0));
        Wire(tv, tv.OnSwitch);
        Engine.Frame();
        Assert.False(tv.IsOn());
        // Run(1.5) lets the meter finish moving before the bar is read: (95 - 100) × 2.8 = -14.
        string log = World.Output(() => { World.Tap(new Vector3(2, 0, 0)); Engine.Run(1.5f); });
        Assert.True(tv.IsOn());
        Assert.Equal(95, GameData.instance.GetelectricNum());
        Assert.Equal(1, PlayerPrefs.GetInt("tvOn"));
        Assert.Contains("audio: play tv_work", log);
        Assert.Contains("audio: play power_decrese_sound", log);
        Assert.Equal(-14, Bar.GetComponent<RectTransform>().anchoredPosition.x, 3);
        Assert.Contains("audio: stop tv_work", World.Output(() => World.Tap(new Vector3(2, 0, 0))));
        Assert.False(tv.IsOn());
        Assert.Equal(95, GameData.instance.GetelectricNum());

        // lampOn is saved before the lamp exists, so the lamp comes back on in its first frame
        // from the stored state, and the charge stays at 95.
        PlayerPrefs.SetInt("lampOn", 1);
        var lamp = Switch<ElectricAppliance>("lamp", new Vector3(5, 0, 0));
        Engine.Frame();
        Assert.True(lamp.IsOn());
        Assert.Equal(95, GameData.instance.GetelectricNum());
    }

    [Fact]
    public void J16_UnderFiveLeftNothingTurnsOnAndTheTipShows()
    {
        // 4 is under the cost of 5, so the hinted tv stays off, nothing is charged, and the tip
        // opens under the canvas.
        Meter(4);
        var tv = Switch<ElectricAppliance>("tv", new Vector3(2, 0, 0));
        Wire(tv, tv.OnSwitch);
        var free = Switch<ElectricAppliance>("radio", new Vector3(-2, 0, 0), hint: false);
        Wire(free, free.OnSwitch);
        Engine.Frame();
        World.Tap(new Vector3(2, 0, 0));
        Assert.False(tv.IsOn());
        Assert.Equal(4, GameData.instance.GetelectricNum());
        Assert.True(World.Find("Canvas/UI_electricTip"));
        // The radio has no electricHintPos, and the test expects it to turn on although only 4 is
        // left.
        World.Tap(new Vector3(-2, 0, 0));
        Assert.True(free.IsOn());
    }

    [Fact]
    public void J16_DoorsShowTheirContentsAndSaveTheirState()
    {
        // The shelf is hidden after the first frame. Opening shows it with the open sprite and
        // saves fridgeDoor 1. Closing hides it, saves 0, and leaves the fridge on (fridgeOn 1)
        // with 5 charged.
        Meter(100);
        var fridge = Switch<Door>("fridge", Vector3.zero);
        fridge.openDoor = new GameObject("open").transform;
        fridge.closeDoor = new GameObject("close").transform;
        var shelf = new GameObject("shelf").transform;
        fridge.containers = new List<Transform> { shelf };
        Engine.Frame();
        Assert.False(shelf.gameObject.activeSelf);
        fridge.OnOpenDoor(null);
        Assert.True(shelf.gameObject.activeSelf && fridge.openDoor.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("fridgeDoor"));
        fridge.OnCloseDoor(null);
        Assert.False(shelf.gameObject.activeSelf);
        Assert.Equal((0, 1, 95), (PlayerPrefs.GetInt("fridgeDoor"), PlayerPrefs.GetInt("fridgeOn"), GameData.instance.GetelectricNum()));
    }

    [Fact]
    public void J16_CookerAndWashingMachineRunOnlyWhenLoaded()
    {
        Meter(100);
        var cooker = Switch<ElectricCookerDoor>("cooker", Vector3.zero);
        cooker.openDoor = new GameObject("open").transform;
        cooker.closeDoor = new GameObject("close").transform;
        cooker.fire = World.Sprite("fire", Vector3.zero, Vector2.zero).transform;
        var smoke = new GameObject("smoke").AddComponent<Particle2DSystem>();
        smoke.playOnAwake = false;
        cooker.smoke = smoke.transform;
        Container tray = Box("tray", cooker.transform, out Transform place);
        cooker.containers = new List<Transform> { tray.transform };
        Engine.Run(1.1f);
        // First round: the tray is empty, so opening and closing lights no fire and charges
        // nothing.
        cooker.OnOpenDoor(null);
        cooker.OnCloseDoor(null);
        Assert.False(cooker.fire.gameObject.activeSelf);
        Assert.Equal(100, GameData.instance.GetelectricNum());

        cooker.OnOpenDoor(null);
        // The chicken goes into the tray's only place while the door is open. Opening again
        // already starts the smoke, and closing lights the fire, disables the tray's collider and
        // charges 5.
        new GameObject("chicken").transform.SetParent(place, false);
        cooker.OnOpenDoor(null);
        Assert.True(smoke.isPlaying);
        cooker.OnCloseDoor(null);
        Assert.True(cooker.fire.gameObject.activeSelf);
        Assert.False(tray.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(95, GameData.instance.GetelectricNum());

        var machine = new GameObject("washer").transform;
        var washer = Switch<WashingmachineDoor>("washer", new Vector3(10, 0, 0));
        // The washer switch and ToothpasteBubble1 share the machine parent, whose scale the
        // asserts read: above 1 after 0.25 s of washing, and back to one once the door opens.
        washer.transform.SetParent(machine);
        var bubbles = new GameObject("ToothpasteBubble1").AddComponent<Particle2DSystem>();
        bubbles.transform.SetParent(machine);
        washer.openDoor = new GameObject("open").transform;
        washer.closeDoor = new GameObject("close").transform;
        Container drum = Box("drum", machine, out Transform drumPlace);
        washer.containers = new List<Transform> { drum.transform };
        Engine.Run(0.2f);
        // An empty drum leaves washerOn at 0. With a shirt in the drum, closing saves 1 and starts
        // the bubbles.
        washer.OnOpenDoor(null);
        washer.OnCloseDoor(null);
        Assert.Equal(0, PlayerPrefs.GetInt("washerOn"));
        washer.OnOpenDoor(null);
        new GameObject("shirt").transform.SetParent(drumPlace, false);
        washer.OnCloseDoor(null);
        Assert.Equal(1, PlayerPrefs.GetInt("washerOn"));
        Assert.True(bubbles.isPlaying);
        Engine.Run(0.25f);
        Assert.True(machine.localScale.x > 1);
        washer.OnOpenDoor(null);
        Assert.Equal(Vector3.one, machine.localScale);
    }

    [Fact]
    public void J16_FurnaceSmokesWhatLiesOnIt()
    {
        Meter(100);
        var furnace = new GameObject("ElectromagneticFurnace").transform;
        var sw = Switch<ElectromagneticFurnaceSwitch>("furnace", Vector3.zero);
        sw.transform.SetParent(furnace);
        Container top = Box("top", furnace, out Transform place);
        // The place's type is the furnace transform, and the pot lying on it carries an Item; two
        // frames pass before the switch is used.
        place.GetComponent<Place>().type = furnace;
        sw.container = top;
        World.Sprite("pot", Vector3.zero, Vector2.one, place).AddComponent<Item>();
        Engine.Frame();
        Engine.Frame();
        // Switching on puts a SmokeSmall from the registered prefab under the pot. It plays from
        // the next frame, and switching off stops it.
        sw.OnSwitch(null);
        Assert.True(sw.IsOn());
        Particle2DSystem potSmoke = place.Find("pot/SmokeSmall").GetComponent<Particle2DSystem>();
        Engine.Frame();
        Assert.True(potSmoke.isPlaying);
        sw.OnSwitch(null);
        Assert.False(potSmoke.isPlaying);
    }

    [Fact]
    public void J16_ShowerAndWashstandWaterRisesToTheSpriteAndDrains()
    {
        Meter(100);
        var shower = Switch<ShowerSwitch>("shower", Vector3.zero);
        var spray = new GameObject("spray").AddComponent<Particle2DSystem>();
        spray.playOnAwake = false;
        shower.ParticleSystem = spray;
        shower.particleSystems = new Particle2DSystem[0];
        shower.water = World.Sprite("water", Vector3.zero, Vector2.zero).transform;
        // Both water sprites hold the "water" sprite and their masks start at height 0. The
        // asserts expect the heights to reach 1 within 5 s of switching on and to fall back to 0
        // within 5 s of switching off.
        shower.water.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("water");
        shower.water.gameObject.AddComponent<SpriteMask>().maskSize.height = 0;
        shower.waterFront = new GameObject("front").transform;
        shower.waterFront.gameObject.AddComponent<SpriteMask>().maskSize.height = 0;

        var basin = Switch<WashstandSwitch>("washstand", new Vector3(5, 0, 0));
        basin.water = World.Sprite("basinWater", Vector3.zero, Vector2.zero).transform;
        basin.water.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("water");
        basin.water.gameObject.AddComponent<SpriteMask>().maskSize.height = 0;
        Engine.Run(0.2f);
        shower.OnSwitch(null);
        basin.OnSwitch(null);
        Assert.True(spray.isPlaying);
        Engine.Run(5);
        Assert.Equal(1f, shower.water.GetComponent<SpriteMask>().maskSize.height, 3);
        Assert.Equal(1f, basin.water.GetComponent<SpriteMask>().maskSize.height, 3);
        // Two appliances are on at 5 each: 100 - 5 - 5 = 90.
        Assert.Equal(90, GameData.instance.GetelectricNum());
        shower.OnSwitch(null);
        basin.OnSwitch(null);
        Engine.Run(5);
        // After switching off, the shower is checked through its front mask and the basin through
        // its only mask.
        Assert.Equal(0f, shower.waterFront.GetComponent<SpriteMask>().maskSize.height, 3);
        Assert.Equal(0f, basin.water.GetComponent<SpriteMask>().maskSize.height, 3);
        Assert.False(spray.isPlaying);
    }

    [Fact]
    public void J16_ParticleSwitchShakesAndTakesTheNextWorkSoundAndTheSweeperDustsWhileDragged()
    {
        Meter(100);
        var fan = Switch<SwitchParticle>("fan", Vector3.zero);
        fan.ParticleSystem = new GameObject("wind").AddComponent<Particle2DSystem>();
        fan.particleSystems = new Particle2DSystem[0];
        fan.shakeItem = new GameObject("blades").transform;
        // With workSoundNames hum and whirr, the first switch-on plays whirr, the switch-off stops
        // whirr, and the next switch-on plays hum.
        fan.workSoundNames = new[] { "hum", "whirr" };
        Engine.Run(0.2f);
        Assert.Contains("audio: play whirr", World.Output(() => fan.OnSwitch(null)));
        Assert.True(fan.ParticleSystem.isPlaying);
        Engine.Run(0.25f);
        // shakeItem grows above scale 1 within 0.25 s of running.
        Assert.True(fan.shakeItem.localScale.x > 1);
        Assert.Contains("audio: stop whirr", World.Output(() => fan.OnSwitch(null)));
        Assert.Contains("audio: play hum", World.Output(() => fan.OnSwitch(null)));

        GameObject sweeper = World.Sprite("sweeper", new Vector3(-4, 0, 0), Vector2.one);
        new GameObject("electricHintPos").transform.SetParent(sweeper.transform, false);
        // The sweeper has SpriteDrag and an electricHintPos but no Wire. Pressing it and moving
        // one unit shows the dust, and releasing hides it.
        sweeper.AddComponent<SpriteDrag>();
        var s = sweeper.AddComponent<Sweeper>();
        s.dust = new GameObject("dust").transform;
        s.dust.gameObject.SetActive(false);
        s.workSoundName = "sweep";
        Engine.Frame();
        Engine.Press(World.Screen(new Vector3(-4, 0, 0))); Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(-3, 0, 0))); Engine.Frame();
        Assert.True(s.dust.gameObject.activeSelf);
        // The fan was switched on twice and the sweeper once, 5 each: 100 - 15 = 85.
        Assert.Equal(85, GameData.instance.GetelectricNum());
        Engine.Release(); Engine.Frame();
        Assert.False(s.dust.gameObject.activeSelf);
    }

    [Fact]
    public void J17_MeterStartsFromTheStoreMovesOnUseAndChargeCapsAtAHundredAndIsSaved()
    {
        Meter(40);
        Engine.Frame();
        // At 40 the bar stands at (40 - 100) × 2.8 = -168, with yellow shown and green hidden.
        Assert.Equal(-168, Bar.GetComponent<RectTransform>().anchoredPosition.x, 3);
        Assert.False(Bar.Find("green").gameObject.activeSelf);
        Assert.True(Bar.Find("yellow").gameObject.activeSelf);

        // 40 + 20 = 60, so after the 2.5 s animation the bar is at -112 and green shows. The meter
        // still has its four children, so the animation leaves nothing behind under it.
        GameData.instance.AddElectricNum(20);
        ElectricityManager.instance.PlayAddAnimation(Vector3.zero);
        Engine.Run(2.5f);
        Assert.Equal(-112, Bar.GetComponent<RectTransform>().anchoredPosition.x, 3);
        Assert.True(Bar.Find("green").gameObject.activeSelf);
        Assert.Equal(4, ElectricityManager.instance.transform.childCount);

        // 60 + 70 would be 130, but the store caps it at 100, and the bar returns to 0.
        GameData.instance.AddElectricNum(70);
        Assert.Equal(100, GameData.instance.GetelectricNum());
        ElectricityManager.instance.PlayAddAnimation(Vector3.zero);
        Engine.Run(2.5f);
        Assert.Equal(0, Bar.GetComponent<RectTransform>().anchoredPosition.x, 3);

        // GameManager is added here only for GetCurrentElectric. After it is destroyed, the test
        // expects 95 saved under ElectricNum.
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        Assert.True(GameData.instance.GetCurrentElectric());
        Object.Destroy(manager.gameObject);
        Engine.Frame();
        Assert.Equal(95, PlayerPrefs.GetInt("ElectricNum"));
    }

    [Fact]
    public void J18_TipPagesOpenReopenAndLoadThePlants()
    {
        // Each plant scene is registered empty, so loading one only changes the active scene's
        // name.
        foreach (string plant in new[] { "firepowerplant", "waterpowerplant", "windpowerplant" })
            Engine.AddScene(plant, () => { });
        UITipController.instance.ShowShop();
        GameObject shop = World.Find("Canvas/UI_shoppage");
        // ShowShop on the hidden shop page makes that same page active again.
        shop.SetActive(false);
        UITipController.instance.ShowShop();
        Assert.True(shop.activeSelf);
        UITipController.instance.ShowTip();
        GameObject tip = World.Find("Canvas/UI_electricTip");
        Engine.Frame();
        // btn_quit takes the tip out of the Canvas lookup, and the next ShowTip brings back the
        // same object. btn_water then makes waterpowerplant the active scene after a frame.
        World.Click(tip.transform, "btn_quit");
        Assert.False(World.Find("Canvas/UI_electricTip"));
        UITipController.instance.ShowTip();
        Assert.Same(tip, World.Find("Canvas/UI_electricTip"));
        UITipController.instance.ShowTip();
        Engine.Frame();
        World.Click("Canvas/UI_electricTip/btn_water");
        Engine.Frame();
        Assert.Equal("waterpowerplant", SceneManager.GetActiveScene().name);
    }

    static Transform Anim(string name, Transform parent, bool tween = false)
    {
        // Gives an Animator child. With tween it also adds a DOTweenAnimation that does not
        // autoplay and loops without end (loops -1); the asserts read it through IsPlaying.
        var t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.gameObject.AddComponent<Animator>();
        if (tween) { var a = t.gameObject.AddComponent<DOTweenAnimation>(); a.autoPlay = false; a.loops = -1; }
        return t;
    }

    [Fact]
    public void J22_CoalOnTheBeltBurnsReplacesItselfRunsTheStagesAndCharges()
    {
        // Starts at 90 so the first burn can raise the charge to the cap of 100.
        Meter(90);
        // The coal2 prefab is what replaces burned coal; the asserts find it by name under
        // Dynimic/coalcar.
        Engine.AddPrefab("GamePrefab/1_firepowerplant/coal2", () =>
        {
            GameObject c = World.Sprite("coal2", new Vector3(3, 1, 0), new Vector2(0.3f, 0.3f));
            c.AddComponent<SpriteDrag>();
            c.AddComponent<Item>().itemName = "coal";
            return c;
        });
        var plant = new GameObject("plant").transform;
        var goods = new GameObject("Goods").transform;
        goods.SetParent(plant);
        var dynimic = new GameObject("Dynimic").transform;
        dynimic.SetParent(plant);
        new GameObject("coalcar").transform.SetParent(dynimic);
        var staticGoods = new GameObject("Static").transform;
        staticGoods.SetParent(goods);
        // The belt is a 4 × 0.5 trigger at y 0.4, and the coal is later moved onto it at (1, 0.5).
        GameObject belt = World.Sprite("conveyor", new Vector3(0, 0.4f, 0), new Vector2(4, 0.5f), staticGoods);
        belt.GetComponent<BoxCollider2D>().isTrigger = true;
        var con = belt.AddComponent<conveyorCollider>();
        con.tips = new GameObject("tips").transform;
        con.tipbeginPos = new GameObject("tipbegin").transform;
        con.coalTankAnimation = Anim("tank", plant);
        con.fireAnimation = Anim("fire", plant);
        con.bubbleAnimation = Anim("bubble", plant);
        con.turbineAnimation = Anim("turbine", plant, true);
        con.lightAnimation = Anim("light", plant);
        con.transformerAnimation = Anim("transformer", plant, true);
        var cabinet = new GameObject("cabinet").AddComponent<dynamoCon>();
        con.boxopenAnimation = Anim("open", cabinet.transform);
        Anim("machine_fan1", con.boxopenAnimation, true);
        con.boxcloseAnimation = Anim("close", cabinet.transform);
        Anim("dynamo_close1", con.boxcloseAnimation, true);
        Anim("dynamo_close3", con.boxcloseAnimation);
        cabinet.onDisplay = con.boxopenAnimation.gameObject.AddComponent<SpriteRenderer>();
        cabinet.offDisplay = con.boxcloseAnimation.gameObject.AddComponent<SpriteRenderer>();
        con.boxopenAnimation.gameObject.SetActive(false);
        Engine.Frame();
        // The tips show while nothing has been burned, and they are hidden once the first load has
        // run its stages.
        Assert.True(con.tips.gameObject.activeSelf);

        GameObject coal = World.Sprite("coal2", new Vector3(5, 0.5f, 0), new Vector2(0.3f, 0.3f), dynimic);
        coal.AddComponent<SpriteDrag>();
        string log = World.Output(() =>
        {
            // Timeline after the coal lands. By 2 s it is gone, a new coal2 sits in the car and
            // fire plays at 90. By 3.6 s the charge is 100. By 4.7 s bubble plays and the turbine
            // is still idle; by 5.7 s the turbine plays; by 8.7 s the transformer plays and the
            // light blinks.
            coal.transform.position = new Vector3(1, 0.5f, 0);
            Engine.Run(2);
            Assert.Equal("coal2", dynimic.Find("coalcar/coal2").name);
            Assert.False(coal);
            Assert.True(con.fireAnimation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fire"));
            Assert.Equal(90, GameData.instance.GetelectricNum());
            Engine.Run(1.6f);
            Assert.Equal(100, GameData.instance.GetelectricNum());
            Engine.Run(1.1f);
            Assert.True(con.bubbleAnimation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("bubble"));
            Assert.False(con.turbineAnimation.GetComponent<DOTweenAnimation>().IsPlaying);
            Engine.Run(1);
            Assert.True(con.turbineAnimation.GetComponent<DOTweenAnimation>().IsPlaying);
            Engine.Run(3);
        });
        Assert.Contains("audio: play fire_sound", log);
        Assert.True(con.transformerAnimation.GetComponent<DOTweenAnimation>().IsPlaying);
        Assert.True(con.lightAnimation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("blink"));
        Assert.False(con.tips.gameObject.activeSelf);
        // Four more loads, each moved from the car onto the belt and given 3.6 s, clear
        // isfirstcharge.
        for (int i = 0; i < 4; i++)
        {
            dynimic.Find("coalcar/coal2").position = new Vector3(1, 0.5f, 0);
            Engine.Run(3.6f);
        }
        Assert.False(con.isfirstcharge);

        // The cabinet toggles on and then off; once it is off, dynamo_close3 under the closed box
        // blinks.
        cabinet.OnSwitch(null);
        Assert.True(cabinet.IsOn());
        cabinet.OnSwitch(null);
        Assert.False(cabinet.IsOn());
        Assert.True(con.boxcloseAnimation.Find("dynamo_close3").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("blink"));
    }

    [Fact]
    public void J22_ShovelCarriesOneCoalAndTheHandDropsItOnTheGround()
    {
        // The objects are captured from the scene builder so the asserts can reach them after
        // World.Build.
        GameObject shovel = null, blade = null, coal = null, other = null;
        World.Build("firepowerplant", () =>
        {
            Scenes.MainCamera();
            var goods = new GameObject("Goods").transform;
            var dynimic = new GameObject("Dynimic").transform;
            dynimic.SetParent(goods);
            shovel = World.Sprite("shovel", new Vector3(0, 2, 0), new Vector2(1, 0.4f), dynimic);
            shovel.GetComponent<SpriteRenderer>().sortingOrder = 4;
            shovel.AddComponent<SpriteDrag>();
            shovel.AddComponent<Item>().itemName = "shovel";
            blade = World.Sprite("blade", new Vector3(0, 2, 0), new Vector2(0.4f, 0.4f), shovel.transform);
            blade.GetComponent<BoxCollider2D>().isTrigger = true;
            blade.AddComponent<shovelCollider>();
            coal = World.Sprite("coal3", new Vector3(6, 2, 0), new Vector2(0.3f, 0.3f), dynimic);
            coal.AddComponent<Item>().itemName = "coal";
            other = World.Sprite("coal2", new Vector3(8, 2, 0), new Vector2(0.3f, 0.3f), dynimic);
            other.AddComponent<Item>().itemName = "coal";
            GameObject ground = World.Sprite("ground", new Vector3(0, -3, 0), new Vector2(40, 1), goods);
            ground.layer = LayerMask.NameToLayer("Ground");
            var spots = ScriptableObject.CreateInstance<ScribbleCheckData>();
            spots.checkPoints = new List<Vector2> { new Vector2(-1, 0), new Vector2(6, 0.5f) };
            var floor = ground.AddComponent<PositionController>();
            floor.checkData = spots;
            floor.groundName = "";
            var playGood = goods.gameObject.AddComponent<firepowerplant_playGood>();
            playGood.dynimicGoods = dynimic;
            playGood.peoples = new List<Transform>();
        });
        Engine.Frame();
        // After one frame the blade's collider is 0.5 × 0.5 although its sprite is 0.4, and loose
        // coal sorts at 2990.
        Assert.Equal(new Vector2(0.5f, 0.5f), blade.GetComponent<BoxCollider2D>().size);
        Assert.Equal(2990, coal.GetComponent<SpriteRenderer>().sortingOrder);

        // Dragging the shovel from x 0 to 6.5 passes the coal at 6, which becomes a child of the
        // blade and sorts at 2991.
        World.Drag(new Vector3(0, 2, 0), new Vector3(3, 2, 0), new Vector3(6.5f, 2, 0));
        Assert.Same(blade.transform, coal.transform.parent);
        Assert.Equal(2991, coal.GetComponent<SpriteRenderer>().sortingOrder);
        // A second coal placed on the blade does not join it, so the blade keeps one child.
        other.transform.position = blade.transform.position;
        Engine.Frame();
        Assert.Equal(1, blade.transform.childCount);
        Engine.Run(0.6f);
        // Within 0.6 s of the drag the shovel rests at (6, -2.5). That is the checkpoint's x of 6
        // rather than the 6.5 it was dropped at, and y is the top of the ground, which is centred
        // at -3 and 1 high; it sorts at 2990 again.
        Assert.Equal(new Vector3(6, -2.5f, 0), shovel.transform.position);
        Assert.Equal(2990, shovel.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void J23_SpinningTheWindmillChargesAndTheTurbineSlowsToAStop()
    {
        // From 90, RotateWindmill charges to 100, hides the tips, plays spin_sound and starts the
        // tweens on the mill and windmill3.
        Meter(90);
        var tips = new GameObject("tips").transform;
        GameObject mill = new GameObject("windmill1");
        mill.AddComponent<DOTweenAnimation>().autoPlay = false;
        var rotate = mill.AddComponent<RotateFanCon>();
        rotate.objRotateTarget = mill;
        rotate.tips = tips;
        rotate.windmill2 = new GameObject("windmill2").AddComponent<DOTweenAnimation>().transform;
        rotate.windmill3 = new GameObject("windmill3").AddComponent<DOTweenAnimation>().transform;
        Engine.Frame();
        Assert.True(tips.gameObject.activeSelf);
        Assert.Contains("audio: play spin_sound", World.Output(rotate.RotateWindmill));
        Assert.False(tips.gameObject.activeSelf);
        Assert.Equal(100, GameData.instance.GetelectricNum());
        Assert.True(mill.GetComponent<DOTweenAnimation>().IsPlaying && rotate.windmill3.GetComponent<DOTweenAnimation>().IsPlaying);
        Assert.Contains("audio: stop spin_sound", World.Output(rotate.StopRotateSound));

        GameObject fan = new GameObject("fan");
        fan.AddComponent<DOTweenAnimation>().autoPlay = false;
        var turbine = fan.AddComponent<FanRotateCon>();
        turbine.lightning = new GameObject("lightning").transform;
        turbine.driveWheel = new GameObject("wheel").transform;
        // SetRotate toggles the fan's tween: the first call plays it and the second stops it.
        turbine.SetRotate();
        Assert.True(fan.GetComponent<DOTweenAnimation>().IsPlaying);
        turbine.SetRotate();
        Assert.False(fan.GetComponent<DOTweenAnimation>().IsPlaying);
        // SetFanRotate turns the fan -140 degrees in its first second, which eulerAngles reports
        // as 360 - 140 = 220; a second call shows the lightning.
        turbine.SetFanRotate();
        Engine.Run(1);
        Assert.Equal(360 - 140, fan.transform.eulerAngles.z, 0);
        turbine.SetFanRotate();
        Assert.True(turbine.lightning.gameObject.activeSelf);
        // Within 10.1 s the lightning hides, turbine_sound stops and the fan comes to rest, so its
        // angle holds over the next second.
        string log = World.Output(() => Engine.Run(10.1f));
        Assert.False(turbine.lightning.gameObject.activeSelf);
        Assert.Contains("audio: stop turbine_sound", log);
        float angle = fan.transform.eulerAngles.z;
        Engine.Run(1);
        Assert.Equal(angle, fan.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void J24_OpeningTheValveFlowsTurnsTheFansAndChargesEveryFiveSeconds()
    {
        // From 50, opening the valve plays "open", then "flow" with waterflow_sound within 1.2 s.
        // Each further 5 s adds 20 (50 → 70 → 90) while fan1 turns.
        Meter(50);
        var valve = new GameObject("valve").AddComponent<valveAnimationCon>();
        valve.openDoor = new GameObject("open").transform;
        valve.closeDoor = new GameObject("close").transform;
        valve.watervalve = Anim("watervalve", valve.transform);
        valve.rotatefan1 = new GameObject("fan1").transform;
        valve.rotatefan2 = new GameObject("fan2").transform;
        valve.rotatefan3 = new GameObject("fan3").transform;
        valve.tips = new GameObject("tips").transform;
        Engine.Frame();
        valve.OnOpenDoor(null);
        Assert.True(valve.watervalve.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("open"));
        string log = World.Output(() => Engine.Run(1.2f));
        Assert.True(valve.watervalve.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("flow"));
        Assert.Contains("audio: play waterflow_sound", log);
        Engine.Run(5);
        Assert.Equal(70, GameData.instance.GetelectricNum());
        Assert.NotEqual(0, valve.rotatefan1.eulerAngles.z);
        Engine.Run(5);
        Assert.Equal(90, GameData.instance.GetelectricNum());

        // Closing stops turbine_sound. By 2.1 s the fans have stopped, the angle holds through the
        // next 6 s, and nothing more is charged.
        log = World.Output(() => valve.OnCloseDoor(null));
        Assert.Contains("audio: stop turbine_sound", log);
        Engine.Run(2.1f);
        float angle = valve.rotatefan1.eulerAngles.z;
        Engine.Run(6);
        Assert.Equal(angle, valve.rotatefan1.eulerAngles.z, 3);
        Assert.Equal(90, GameData.instance.GetelectricNum());
    }

    [Fact]
    public void J22_ThePlantsDropsGoToTrashMouthContainerWallGroundAndHand()
    {
        // The people prefab comes from HouseScene.Person, so boy1 has the LeftArm/Arm and
        // LeftArm/Container/Place nodes the asserts use.
        Engine.AddPrefab("Prefab/people", HouseScene.Person);
        Transform dynimic = null, boy = null;
        World.Build("firepowerplant", () =>
        {
            Scenes.MainCamera();
            var goods = new GameObject("Goods").transform;
            dynimic = new GameObject("Dynimic").transform;
            dynimic.SetParent(goods);
            var stat = new GameObject("Static").transform;
            stat.SetParent(goods);
            // Each group holds a sprite on the Trash or Eat layer and a Place half a unit above
            // it.
            foreach (var (name, layer, x) in new[] { ("trash", "Trash", -7f), ("mouth", "Eat", -4f) })
            {
                var group = new GameObject(name + "Group").transform;
                group.SetParent(stat);
                World.Sprite(name, new Vector3(x, 1, 0), Vector2.one, group).layer = HouseScene.Layer(layer);
                new GameObject("Place").transform.SetParent(group);
                group.Find("Place").position = new Vector3(x, 1.5f, 0);
            }
            HouseScene.Box("table", "table", new Vector3(0, 1, 0), stat);
            World.Sprite("wall", new Vector3(4, 2, 0), new Vector2(2, 2), stat).layer = HouseScene.Layer("Wall");
            GameObject ground = World.Sprite("ground", new Vector3(0, -4.5f, 0), new Vector2(30, 1), stat);
            ground.layer = HouseScene.Layer("Ground");
            var spots = ScriptableObject.CreateInstance<ScribbleCheckData>();
            // Ground centred at y -4.5 and 1 high, with checkpoints at x -5 and 4: things that
            // fall are expected at y -4 on a checkpoint's x, as the cup at (-5, -4) and the hat at
            // (4, -4) show.
            spots.checkPoints = new List<Vector2> { new Vector2(-5, 0.5f), new Vector2(4, 0.5f) };
            var floor = ground.AddComponent<PositionController>();
            floor.checkData = spots;
            floor.groundName = "";
            HouseScene.Thing("coal", "coal", new Vector3(-6, -3, 0), dynimic);
            HouseScene.Thing("apple", "apple", new Vector3(-4, -3, 0), dynimic);
            HouseScene.Thing("cup", "cup", new Vector3(-2, -3, 0), dynimic);
            HouseScene.Thing("hat", "hat", new Vector3(0, -3, 0), dynimic);
            World.Sprite("brim", new Vector3(0, -3, 0), Vector2.one, dynimic.Find("hat"));
            // bare has SpriteDrag but no Item, and it ends on the ground wherever it is dropped.
            World.Sprite("bare", new Vector3(-1, -3, 0), new Vector2(0.6f, 0.6f), dynimic).AddComponent<SpriteDrag>();
            boy = HouseScene.Thing("boy1", "people", new Vector3(3, -3, 0), dynimic).transform;
            var playGood = goods.gameObject.AddComponent<firepowerplant_playGood>();
            playGood.dynimicGoods = dynimic;
            playGood.peoples = new List<Transform> { boy };
        });
        Engine.Run(0.2f);
        Transform coal = dynimic.Find("coal"), apple = dynimic.Find("apple"), cup = dynimic.Find("cup"), hat = dynimic.Find("hat");
        // Drags from the item's own position, a small step right, then on to half a unit right of
        // the target spot.
        void Drop(Transform t, Vector3 at) => World.Drag(t.position, t.position + new Vector3(0.2f, 0, 0), at + new Vector3(0.5f, 0, 0));

        // The coal dropped in the trash and the apple dropped in the mouth both end inactive
        // within 1.1 s.
        Drop(coal, new Vector3(-7, 1.2f, 0));
        Drop(apple, new Vector3(-4, 1.2f, 0));
        Engine.Run(1.1f);
        Assert.False(coal.gameObject.activeSelf);
        Assert.False(apple.gameObject.activeSelf);

        // On the boy's arm the cup goes into his left arm's Container/Place. Dropped on the mouth
        // it is not eaten and falls to (-5, -4); dropped on the table it goes into the table's
        // box.
        Drop(cup, boy.Find("people/LeftArm/Arm").position);
        Engine.Run(0.6f);
        Assert.Same(boy.Find("people/LeftArm/Container/Place"), cup.parent);
        Drop(cup, new Vector3(-4, 1.2f, 0));
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(-5, -4, 0), cup.position);
        Drop(cup, new Vector3(0, 1.2f, 0));
        Engine.Run(0.6f);
        Assert.Equal("table", cup.parent.parent.name);

        PositionController floor = dynimic.parent.Find("Static/ground").GetComponent<PositionController>();
        // With groundName "yard", the hat dropped on the wall falls to (4, -4), and both it and
        // its brim sort at 3000; groundName is reset right after the drop.
        floor.groundName = "yard";
        Drop(hat, new Vector3(4, 2.5f, 0));
        Engine.Run(0.6f);
        floor.groundName = "";
        Assert.Equal(new Vector3(4, -4, 0), hat.position);
        Assert.Equal(3000, hat.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(3000, hat.Find("brim").GetComponent<SpriteRenderer>().sortingOrder);

        Transform bare = dynimic.Find("bare");
        foreach (Vector3 at in new[] { new Vector3(-4, 1.2f, 0), new Vector3(0, 1.2f, 0) })
        {
            Drop(bare, at);
            Engine.Run(0.6f);
            Assert.Equal(-4, bare.position.y, 3);
        }
    }
}
