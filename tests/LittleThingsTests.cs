// J19 the little things of the house scenes and J21 the blackboard and the pipe.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class LittleThingsTests
{
    /// <summary>
    /// Each test starts from a fresh world through `World.Fresh()`, so singletons, scenes and logs
    /// left by an earlier test cannot change the asserted results.
    /// </summary>
    public LittleThingsTests() => World.Fresh();

    /// <summary>
    /// Builds a named object with a `SpriteRenderer` under an optional parent. Passing false to
    /// `SetParent` keeps the default local position, so the child sits at its parent's origin. Most
    /// components here find or toggle such children by name.
    /// </summary>
    static GameObject Hand(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Maps any angle onto 0 up to but not including 360. C# `%` keeps the sign of the dividend, so
    /// -30 gives (-30 + 360) % 360 = 330, and 390 gives 30.
    /// </summary>
    static float Deg(float a) => (a % 360 + 360) % 360;

    /// <summary>
    /// Normalises the z Euler angle so that `-90` and `270` compare equal in the asserts below.
    /// </summary>
    static float Z(Transform t) => Deg(t.eulerAngles.z);

    /// <summary>
    /// The clock hand angles are compared with 0 decimal places, which is `xUnit` rounding, so each
    /// assert holds to the nearest whole degree.
    /// </summary>
    [Fact]
    public void J19_ClockSwitchesDoorsAndFish()
    {
        Scenes.MainCamera();
        GameObject clock = World.Sprite("clock", new Vector3(3, 0, 0), Vector2.one);
        Transform anchor = new GameObject("Anchor").transform;
        anchor.SetParent(clock.transform, false);
        Transform hour = Hand("Hour", anchor).transform, min = Hand("Min", anchor).transform;
        var c = clock.AddComponent<Clock>();
        var touch = clock.AddComponent<SpriteTouch>();
        touch.OnTouchAction += c.OnClickClock;
        // The current time is read before the first frame so that the expected angles use the same
        // hour and minute that `Clock` sees.
        System.DateTime now = System.DateTime.Now;
        Engine.Frame();
        // The hour hand sits at 0 degrees at three o'clock and turns 30 degrees per hour plus 0.5
        // per minute. At 5:10, for example, (5-3+12)%12 = 2, giving -60-5 = -65, which is 295.
        Assert.Equal(Deg(-((now.Hour - 3 + 12) % 12) * 30f - now.Minute * 0.5f), Z(hour), 0);
        // The minute hand sits at 0 at quarter past and turns 6 degrees per minute. At minute 10
        // that is -(10-15)*6 = 30.
        Assert.Equal(Deg(-(now.Minute - 15) * 6f), Z(min), 0);
        // Touch is expected to be disabled at once after the tap and enabled again after about a
        // second. Taps during that time are therefore not taken.
        World.Tap(new Vector3(3, 0, 0));
        Assert.False(touch.enabled);
        Engine.Run(1.1f);
        Assert.True(touch.enabled);
        // After a tap the hands are expected to show the next full hour. The minute hand reads 90,
        // which is `Deg(-(0-15)*6)`, and a second tap advances one more hour.
        Assert.Equal(Deg(-((now.Hour + 1 - 3 + 12) % 12) * 30f), Z(hour), 0);
        Assert.Equal(90, Z(min), 0);
        World.Tap(new Vector3(3, 0, 0));
        Engine.Run(1.1f);
        Assert.Equal(Deg(-((now.Hour + 2 - 3 + 12) % 12) * 30f), Z(hour), 0);
        Assert.Equal(90, Z(min), 0);

        var sw = new GameObject("switch").AddComponent<SwitchCon>();
        sw.onDisplay = Hand("on", sw.transform).GetComponent<SpriteRenderer>();
        sw.offDisplay = Hand("off", sw.transform).GetComponent<SpriteRenderer>();
        Transform pointer = new GameObject("table2_pointer").transform;
        pointer.SetParent(sw.transform);
        // The on display is hidden first so that the switch starts in the off state. The first
        // `OnSwitch` then turns the `table2_pointer` child to 315 over about a second.
        sw.onDisplay.gameObject.SetActive(false);
        sw.OnSwitch(null);
        Engine.Run(1.1f);
        Assert.Equal(315, Z(pointer), 0);
        // The second `OnSwitch` is checked without running the engine, so the pointer is expected
        // back at 0 immediately and the on display hidden again.
        sw.OnSwitch(null);
        Assert.Equal(0, Z(pointer), 0);
        Assert.False(sw.onDisplay.gameObject.activeSelf);

        // The light child starts active, so one `OnSwitch` is expected to hide it.
        var single = new GameObject("lamp").AddComponent<SingleSwitchCon>();
        single.onDisplay = Hand("light", single.transform).GetComponent<SpriteRenderer>();
        single.OnSwitch(null);
        Assert.False(single.onDisplay.gameObject.activeSelf);

        var door = new GameObject("cupboard").AddComponent<SwitchDoor>();
        door.openDoor = new GameObject("open").transform;
        door.closeDoor = new GameObject("close").transform;
        door.containers = new List<Transform> { new GameObject("shelf").transform };
        door.soundName = "door_sound";
        // Closing hides the containers. Opening logs the door sound named by `soundName` and shows
        // both the containers and the open door.
        door.closedoor();
        Assert.False(door.containers[0].gameObject.activeSelf);
        Assert.Contains("audio: play door_sound", World.Output(door.opendoor));
        Assert.True(door.containers[0].gameObject.activeSelf && door.openDoor.gameObject.activeSelf);

        // Each `RotateFish` call flips the y rotation between 180 and 0.
        var fish = new GameObject("fish").AddComponent<fishRotate>();
        fish.RotateFish();
        Assert.Equal(180, fish.transform.eulerAngles.y, 1);
        fish.RotateFish();
        Assert.Equal(0, fish.transform.eulerAngles.y, 1);
    }

    /// <summary>
    /// Each thing is placed at its own x position, so a press at that point hits only that thing.
    /// </summary>
    [Fact]
    public void J19_CatBallDetergentCleanerAndFodderReactToDrags()
    {
        HouseScene h = HouseScene.Build("Home");
        GameObject cat = HouseScene.Thing("cat", "animal", new Vector3(-5, 0, 0), h.dynimic);
        cat.AddComponent<Cat>();
        GameObject ball = HouseScene.Thing("ball", "cup", new Vector3(-3, 0, 0), h.dynimic);
        ball.AddComponent<Ball>();
        GameObject soap = HouseScene.Thing("detergent", "cup", new Vector3(3, 0, 0), h.dynimic);
        new GameObject("ParticlePos").transform.SetParent(soap.transform, false);
        var bubbles = new GameObject("bubbles").AddComponent<Particle2DSystem>();
        bubbles.playOnAwake = false;
        var detergent = soap.AddComponent<Detergent>();
        detergent.bubble = new[] { bubbles };
        detergent.playGoods = h.goods.transform;
        detergent.workSoundName = "wash_sound";
        GameObject cleaner = HouseScene.Thing("cleaner", "cup", new Vector3(5, 0, 0), h.dynimic);
        var extra = cleaner.AddComponent<ExtraBubbleCon>();
        extra.bubble = new GameObject("foam").transform;
        GameObject feeder = HouseScene.Thing("fodder", "cup", new Vector3(6.5f, 0, 0), h.dynimic);
        new GameObject("fodder2").transform.SetParent(feeder.transform, false);
        feeder.AddComponent<fodderRotateCon>().chooseRotate = new Vector3(0, 0, 45);
        GameObject spoon = HouseScene.Thing("spoon", "cup", new Vector3(6.5f, 1.5f, 0), h.dynimic);
        spoon.AddComponent<DragRotateCon>().chooseRotate = new Vector3(0, 0, 30);
        // `OnDeserialize` on goods runs before the first frame. The detergent's bubble copy is
        // looked up under goods below, named `bubbles(Clone)`.
        h.goods.OnDeserialize();
        Engine.Frame();

        // A short drag on the cat is expected to log the cat sound.
        Assert.Contains("audio: play cat_sound", World.Output(() => World.Drag(new Vector3(-5, 0, 0), new Vector3(-4.8f, 0, 0))));

        // After the ball is released, its `SpriteDrag` is expected to be disabled at 0.6 seconds
        // and enabled again after a further 1.1 seconds.
        World.Drag(new Vector3(-3, 0, 0), new Vector3(-2.8f, 0, 0), new Vector3(-1.5f, -3, 0));
        Engine.Run(0.6f);
        Assert.False(ball.GetComponent<SpriteDrag>().enabled);
        Engine.Run(1.1f);
        Assert.True(ball.GetComponent<SpriteDrag>().enabled);

        Particle2DSystem copy = h.goods.transform.Find("bubbles(Clone)").GetComponent<Particle2DSystem>();
        // These drags are stepped by hand with `Press`, `MoveTo` and `Frame`, because `World.Drag`
        // would release before the mid-drag state could be checked.
        Engine.Press(World.Screen(new Vector3(3, 0, 0))); Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(3.2f, 0, 0))); Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(3.5f, 1, 0))); Engine.Frame();
        Assert.True(copy.isPlaying);
        // While dragged, the bubble copy is expected to sit at the detergent's `ParticlePos` child
        // and to stop playing on release.
        Assert.Equal(soap.transform.Find("ParticlePos").position, copy.transform.position);
        Engine.Release(); Engine.Frame();
        Assert.False(copy.isPlaying);

        // The cleaner's foam object is expected to be active only while the cleaner is held.
        Engine.Press(World.Screen(new Vector3(5, 0, 0))); Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(5.2f, 0, 0))); Engine.Frame();
        Assert.True(extra.bubble.gameObject.activeSelf);
        Engine.Release(); Engine.Frame();
        Assert.False(extra.bubble.gameObject.activeSelf);

        // While held, the feeder turns to its `chooseRotate` z of 45 and shows its `fodder2`
        // child. On release it returns to 0.
        Engine.Press(World.Screen(new Vector3(6.5f, 0, 0))); Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(6.7f, 0, 0))); Engine.Frame();
        Assert.Equal(45, Z(feeder.transform), 1);
        Assert.True(feeder.transform.Find("fodder2").gameObject.activeSelf);
        Engine.Release(); Engine.Frame();
        Assert.Equal(0, Z(feeder.transform), 1);

        // The spoon uses the same drag rotation with 30 degrees, and that angle too goes back to 0
        // on release.
        Engine.Press(World.Screen(new Vector3(6.5f, 1.5f, 0))); Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(6.7f, 1.5f, 0))); Engine.Frame();
        Assert.Equal(30, Z(spoon.transform), 1);
        Engine.Release(); Engine.Frame();
        Assert.Equal(0, Z(spoon.transform), 1);
    }

    /// <summary>
    /// The `Place`'s `type` decides the reaction here. Under the tray the meat smokes, and on the
    /// furnace the pan heats only while the switch is on.
    /// </summary>
    [Fact]
    public void J19_RoastsSmokeOnATrayAndHeatedThingsOnAFurnaceThatIsOn()
    {
        var tray = new GameObject("tray").transform;
        var place = new GameObject("1").AddComponent<Place>();
        place.type = tray;
        place.transform.SetParent(tray);
        var meat = new GameObject("meat");
        var roast = meat.AddComponent<barbecueSmokeCon>();
        roast.smoke = new GameObject("smoke").AddComponent<Particle2DSystem>();
        roast.smoke.playOnAwake = false;
        // Parenting the meat under a `Place` whose type is named `tray` is expected to log the
        // roast sound and start the smoke.
        Assert.Contains("audio: play roast_sound", World.Output(() => meat.transform.SetParent(place.transform)));
        Assert.True(roast.smoke.isPlaying);
        // After the type is renamed and the meat is moved off and back on, the smoke is expected
        // to be stopped.
        tray.name = "shelf";
        meat.transform.SetParent(null);
        meat.transform.SetParent(place.transform);
        Assert.False(roast.smoke.isPlaying);

        var furnace = new GameObject("ElectromagneticFurnace").transform;
        var sw = new GameObject("switch").AddComponent<ElectromagneticFurnaceSwitch>();
        sw.transform.SetParent(furnace);
        sw.machine = furnace;
        sw.onDisplay = Hand("on", sw.transform).GetComponent<SpriteRenderer>();
        sw.offDisplay = Hand("off", sw.transform).GetComponent<SpriteRenderer>();
        var hob = new GameObject("1").AddComponent<Place>();
        hob.type = furnace;
        hob.transform.SetParent(furnace);
        GameObject pan = Hand("pan", hob.transform);
        var heating = pan.AddComponent<Heating>();
        heating.smoke = new GameObject("steam").AddComponent<Particle2DSystem>();
        heating.smoke.playOnAwake = false;
        pan.AddComponent<Item>();
        // One frame runs so that the components start before the switch is used.
        Engine.Frame();
        // The first switch turns the steam of the pan on the hob on, and the second turns it off.
        sw.OnSwitch(null);
        Assert.True(heating.smoke.isPlaying);
        sw.OnSwitch(null);
        Assert.False(heating.smoke.isPlaying);
    }

    [Fact]
    public void J19_GuidesTipsStarsOffsetsAndLoadingPages()
    {
        // The guide prefab is registered before `NewbieGuide.instance` needs it. Its factory
        // builds a finger with a 200 by 160 sprite and a `click` child.
        Engine.AddPrefab("NewbieGuide/NewbieGuide", () =>
        {
            var g = new GameObject("NewbieGuide");
            Hand("finger", g.transform).GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(200, 160), new Rect(0, 0, 200, 160), Vector2.zero);
            new GameObject("click").transform.SetParent(g.transform);
            return g;
        });
        var parent = new GameObject("room").transform;
        parent.position = new Vector3(10, 0, 0);
        Assert.False(NewbieGuide.instance.IsNewbieGuided());
        // The guide is spawned under the room at local (1, -0.8). After one second the finger's
        // world x is 14, which matches room x 10 plus offset 1 plus drag end x 3.
        NewbieGuide.instance.Drag(parent, Vector3.zero, new Vector3(3, 0, 0));
        Transform guide = parent.Find("NewbieGuide(Clone)");
        Assert.Equal(new Vector3(1, -0.8f, 0), guide.localPosition);
        Engine.Run(1);
        Assert.Equal(14, guide.Find("finger").position.x, 3);
        // `Touch` moves the finger towards the touched point. Its y is sampled after half a
        // second, mid-motion.
        NewbieGuide.instance.Touch(parent, new Vector3(2, 2, 0));
        Engine.Run(0.5f);
        Assert.Equal(1.9f, guide.Find("finger").position.y, 2);
        NewbieGuide.instance.HideFinger();
        Assert.False(guide.Find("finger").gameObject.activeSelf);
        // A new `Touch` shows the finger again after `HideFinger`. `DOTween.Kill` returns how many
        // tweens it killed, so exactly one tween is expected running on the finger.
        NewbieGuide.instance.Touch(parent, new Vector3(2, 2, 0));
        Assert.True(guide.Find("finger").gameObject.activeSelf);
        Assert.Equal(1, DOTween.Kill(guide.Find("finger")));
        NewbieGuide.instance.CloseNewbieGuided();
        Assert.True(NewbieGuide.instance.IsNewbieGuided());

        // The third click starts transparent. At 2.1 seconds it is expected to be opaque, and
        // after 3.6 more seconds click1 has faded to 0 and click2 is at scale 0.5.
        var tip = new GameObject("tip").AddComponent<TipAnimation>();
        tip.click1 = Hand("c1").transform; tip.click2 = Hand("c2").transform; tip.click3 = Hand("c3").transform;
        tip.click3.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        Engine.Run(2.1f);
        Assert.Equal(1, tip.click3.GetComponent<SpriteRenderer>().color.a, 2);
        Engine.Run(3.6f);
        Assert.Equal(0, tip.click1.GetComponent<SpriteRenderer>().color.a, 2);
        Assert.Equal(0.5f, tip.click2.localScale.x, 2);

        GameObject belt = Hand("belt");
        belt.AddComponent<SpriteOffset>();
        Engine.Frame();
        // After one frame the texture offset x is expected to equal `Time.time` times 0.5.
        Assert.Equal(Time.time * 0.5f, belt.GetComponent<SpriteRenderer>().material.GetTextureOffset("_MainTex").x, 3);

        // The three stars start hidden with one-second tweens. `star2` is expected to be shown by
        // 10.1 seconds and hidden again 1.1 seconds later.
        var book = new GameObject("btn_book");
        foreach (string s in new[] { "star", "star1", "star2" })
        {
            var star = new GameObject(s);
            star.transform.SetParent(book.transform);
            star.AddComponent<DOTweenAnimation>().duration = 1;
            star.SetActive(false);
        }
        book.AddComponent<DOTweenAnimation>().autoPlay = false;
        book.AddComponent<UI_Bookbtn>();
        Engine.Run(10.1f);
        Assert.True(book.transform.Find("star2").gameObject.activeSelf);
        Engine.Run(1.1f);
        Assert.False(book.transform.Find("star2").gameObject.activeSelf);

        // The loading page is expected to hide itself within about two seconds.
        var loading = new GameObject("loading").AddComponent<UI_LoadingCon>();
        Engine.Run(2.1f);
        Assert.False(loading.gameObject.activeSelf);
        // A `LoadingCloseSelf` page named `levelup` is expected to show a native ad when it opens
        // and log its hiding when it closes itself.
        string log = World.Output(() =>
        {
            var page = new GameObject("levelup").AddComponent<LoadingCloseSelf>();
            Engine.Run(2.1f);
            Assert.False(page.gameObject.activeSelf);
        });
        Assert.Contains("ad: native levelup 480 270 960x540", log);
        Assert.Contains("ad: hide native", log);
        // Calling `CLoseLoadingpage` directly after one frame also hides the native ad.
        var closed = new GameObject("levelup").AddComponent<LoadingCloseSelf>();
        Engine.Frame();
        Assert.Contains("ad: hide native", World.Output(closed.CLoseLoadingpage));
    }

    /// <summary>
    /// Reads the board texel under a world point. The point is converted to board local space,
    /// scaled by 100 pixels per unit and offset by the sprite pivot in pixels. With the board at
    /// (0, 2), unscaled, and a centred 400 by 200 sprite, the point (-1, 2) maps to pixel (100,
    /// 100).
    /// </summary>
    static Color Pixel(GameObject board, Vector3 world)
    {
        Sprite sprite = board.GetComponent<SpriteRenderer>().sprite;
        Vector3 local = board.transform.InverseTransformPoint(world);
        return sprite.texture.GetPixel((int)(local.x * 100 + sprite.pivot.x), (int)(local.y * 100 + sprite.pivot.y));
    }

    [Fact]
    public void J21_ChalkDrawsWhereThePointerIsHeldTheEraserClearsAndThePipeTextureIsErased()
    {
        GameObject board = null, chalk = null, eraser = null, pipe = null;
        World.Build("laboratory", () =>
        {
            Scenes.MainCamera();
            Transform game = new GameObject("Game").transform;
            Transform stat = new GameObject("Static").transform;
            stat.SetParent(new GameObject("Goods").transform);
            stat.parent.SetParent(game);
            Transform bg = new GameObject("blackboard_bg").transform;
            bg.SetParent(stat);
            board = World.Sprite("blackboard1", new Vector3(0, 2, 0), Vector2.zero, bg);
            // The centred pivot puts the board's middle at (0, 2), which is what `Pixel` assumes.
            board.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(400, 200), new Rect(0, 0, 400, 200), new Vector2(0.5f, 0.5f));
            var painter = board.AddComponent<RenderTexturePainter>();
            var test = new GameObject("DrawLineTest").AddComponent<ScribbleTest>();
            test.transform.SetParent(board.transform);
            test.blackborad = painter;
            chalk = World.Sprite("chalk", new Vector3(-4, -2, 0), Vector2.one);
            chalk.AddComponent<SpriteDrag>();
            chalk.AddComponent<DrawBoard>().drawboard = board.transform;
            eraser = World.Sprite("eraser", new Vector3(4, -2, 0), Vector2.one);
            eraser.AddComponent<SpriteDrag>();
            eraser.AddComponent<DrawBoard>().isEraser = true;

            // The sprite size of 3.51 by 1.44 matches the 351 by 144 texture at 100 pixels per
            // unit. `LD` and `RU` mark the lower left and upper right corners at plus or minus
            // half that size.
            pipe = World.Sprite("pipe", new Vector3(0, -3, 0), new Vector2(3.51f, 1.44f));
            pipe.tag = "drawgame";
            new GameObject("LD").transform.SetParent(pipe.transform);
            new GameObject("RU").transform.SetParent(pipe.transform);
            pipe.transform.Find("LD").localPosition = new Vector3(-1.755f, -0.72f, 0);
            pipe.transform.Find("RU").localPosition = new Vector3(1.755f, 0.72f, 0);
            var tex = new Texture2D(351, 144);
            var red = new Color32[351 * 144];
            for (int i = 0; i < red.Length; i++) red[i] = new Color32(255, 0, 0, 255);
            tex.SetPixels32(red);
            pipe.AddComponent<DrawTexalpha>().temptex = tex;
        });
        Engine.Frame();
        Vector3 a = new Vector3(-1, 2, 0), b = new Vector3(1, 2.5f, 0);
        // Before any drawing, the board is transparent at point a.
        Assert.Equal(0, Pixel(board, a).a);
        // The chalk is nudged off its rest spot and then passed through a, the midpoint and b. The
        // chalk sound is expected to start and stop during this drag.
        string log = World.Output(() => World.Drag(new Vector3(-4, -2, 0), new Vector3(-3.8f, -2, 0), a, (a + b) / 2, b));
        Assert.Contains("audio: play chalk_sound", log);
        Assert.Contains("audio: stop chalk_sound", log);
        // The quarter point was never a drag sample, so it being white means the stroke is filled
        // in between samples. The point (1, 1.5), off the path, stays transparent.
        foreach (Vector3 p in new[] { a, (a * 3 + b) / 4, b }) Assert.Equal(Color.white, Pixel(board, p));
        Assert.Equal(0, Pixel(board, new Vector3(1, 1.5f, 0)).a);

        // The eraser, moved onto b, clears b but leaves a white.
        World.Drag(new Vector3(4, -2, 0), new Vector3(3.8f, -2, 0), b);
        Assert.Equal(0, Pixel(board, b).a);
        Assert.Equal(Color.white, Pixel(board, a));

        Texture2D pipeTexture = pipe.GetComponent<SpriteRenderer>().sprite.texture;
        // The centre texel (175, 72) of the fully red, opaque texture is erased by a touch at the
        // pipe centre, while the corner texel (10, 10) keeps full alpha.
        Assert.Equal(255, ((Color32)pipeTexture.GetPixel(175, 72)).a);
        World.Drag(new Vector3(0, -3, 0), new Vector3(0, -3, 0));
        Assert.Equal(0, ((Color32)pipeTexture.GetPixel(175, 72)).a);
        Assert.Equal(255, ((Color32)pipeTexture.GetPixel(10, 10)).a);
        // With `SetisDrawColor(true)`, the same touch paints white instead of clearing the texel.
        pipe.GetComponent<DrawTexalpha>().SetisDrawColor(true);
        World.Drag(new Vector3(0, -3, 0), new Vector3(0, -3, 0));
        Assert.Equal(Color.white, pipeTexture.GetPixel(175, 72));
    }
}
