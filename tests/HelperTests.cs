// J25..J33 and J20's book: EventUtil, input and coordinates, Serializer, UIManager, OpenWebPage,
// cameras, animation events, GameBase's capture, the small managers.
using System.Collections.Generic;
using Bones2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// xUnit builds a new instance of this class for each Fact, so every test starts from
    /// World.Fresh followed by Scenes.MainCamera. The camera is made after the reset, and later
    /// tests rely on Camera.main existing.
    /// </summary>
    public HelperTests()
    {
        World.Fresh();
        Scenes.MainCamera();
    }

    [Fact]
    public void J25_SpriteDragWiredAtEachLevelFiresInOrderAndCanBeDisabled()
    {
        var parent = new GameObject("P");
        GameObject child = World.Sprite("C", Vector3.zero, Vector2.one, parent.transform);
        var drag = child.AddComponent<SpriteDrag>();
        var grandchild = new GameObject("G");
        grandchild.transform.SetParent(child.transform, false);
        var log = new List<string>();
        EventUtil eu = EventUtil.Instance();
        // Four registrations reach one SpriteDrag on the child. The child itself uses eInSelf, the
        // grandchild looks up with eInParent, and the parent looks down with eInChild. The
        // parent's eInSelf registration finds no SpriteDrag on the parent, so "never" must not
        // appear.
        eu.AddSpriteDragAction(new[] { child.transform }, Level.eInSelf, d => log.Add("prev"), d => log.Add("begin"), d => log.Add("drag"), d => log.Add("end"));
        eu.AddSpriteDragAction(new[] { grandchild.transform }, Level.eInParent, null, null, null, d => log.Add("end-parent"));
        eu.AddSpriteDragAction(new[] { parent.transform }, Level.eInChild, null, null, null, d => log.Add("end-child"));
        eu.AddSpriteDragAction(new[] { parent.transform }, Level.eInSelf, null, null, null, d => log.Add("never"));

        // The pointer grabs the child at its own position, so there is no grab offset and the
        // sprite ends where the last point is, (2,1).
        World.Drag(Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 1, 0));
        // The expected order puts the self-level callbacks first, then the two extra end handlers
        // in the order they were registered.
        Assert.Equal(new[] { "prev", "begin", "drag", "end", "end-parent", "end-child" }, log);
        Assert.Equal(new Vector3(2, 1, 0), child.transform.position);
        // BackPosition is expected to return the sprite to where it stood before the drag began,
        // the origin.
        drag.BackPosition();
        Assert.Equal(Vector3.zero, child.transform.position);

        // With isDragOriginPoint set, the grab point at x 0.2 is ignored. The result is the last
        // pointer (1,1) plus dragOffset (0.5,0), which gives (1.5,1).
        drag.isDragOriginPoint = true;
        drag.dragOffset = new Vector2(0.5f, 0);
        World.Drag(new Vector3(0.2f, 0, 0), new Vector3(0.4f, 0, 0), new Vector3(1, 1, 0));
        Assert.Equal(new Vector3(1.5f, 1, 0), child.transform.position);

        log.Clear();
        // A validity check that returns false is expected to stop the whole drag, so none of the
        // four callbacks logs anything.
        drag.DragValidCheckEvent += () => false;
        World.Drag(new Vector3(1.5f, 1, 0), new Vector3(3, 1, 0), new Vector3(4, 1, 0));
        Assert.Empty(log);

        // Disabling from the parent at eInChild must reach the child's component. The overload
        // below takes the component directly.
        eu.EnableSpriteDrag(new[] { parent.transform }, false, Level.eInChild);
        Assert.False(drag.enabled);
        eu.EnableSpriteDrag(drag, true);
        Assert.True(drag.enabled);
    }

    [Fact]
    public void J25_PolygonDragUguiDragTriggersAndTouchesFireThroughEventUtil()
    {
        EventUtil eu = EventUtil.Instance();
        var log = new List<string>();
        GameObject poly = World.Sprite("poly", Vector3.zero, Vector2.one);
        var inPolygon = poly.AddComponent<SpriteDragInPolygon>();
        // The polygon is a 4 by 4 square centred on the origin. The drag's last point (3,1) lies
        // outside it, so the sprite is expected to stay at (1.5,1), the last point that was
        // inside.
        inPolygon.polygon = new[] { new Vector2(-2, -2), new Vector2(2, -2), new Vector2(2, 2), new Vector2(-2, 2) };
        // Only the begin and end callbacks are given; the prev and drag slots are null. So the log
        // holds just two entries.
        eu.AddSpriteDragInPolygonAction(new[] { poly.transform }, Level.eInSelf, null, p => log.Add("poly-begin"), null, p => log.Add("poly-end"));
        World.Drag(Vector3.zero, new Vector3(1, 0, 0), new Vector3(1.5f, 1, 0), new Vector3(3, 1, 0));
        Assert.Equal(new Vector3(1.5f, 1, 0), poly.transform.position);
        Assert.Equal(new[] { "poly-begin", "poly-end" }, log);

        GameObject ui = Scenes.Ui("panel", null);
        GameObject handle = Scenes.Ui("handle", ui.transform);
        var uguiDrag = handle.AddComponent<UGUIDrag>();
        // The handler is registered on the panel with eInChild, so it reaches the UGUIDrag on the
        // handle beneath it.
        eu.AddUGUIDragAction(new[] { ui.transform }, Level.eInChild, (d, e) => log.Add("ui-prev"), (d, e) => log.Add("ui-begin"), (d, e) => log.Add("ui-drag"), (d, e) => log.Add("ui-end"));
        // The PointerEventData gets no EventSystem. Only its delta is used, and after the three
        // calls the anchored position is expected to have moved by one delta, (10,5).
        var data = new PointerEventData(null) { delta = new Vector2(10, 5) };
        uguiDrag.OnBeginDrag(data);
        uguiDrag.OnDrag(data);
        uguiDrag.OnEndDrag(data);
        Assert.Equal(new Vector2(10, 5), handle.GetComponent<RectTransform>().anchoredPosition);
        // GetRange(2, 4) skips the two polygon entries logged earlier in this test.
        Assert.Equal(new[] { "ui-prev", "ui-begin", "ui-drag", "ui-end" }, log.GetRange(2, 4));

        GameObject a = World.Sprite("a", new Vector3(10, 0, 0), Vector2.one);
        a.GetComponent<BoxCollider2D>().isTrigger = true;
        var trigger = a.AddComponent<TriggerEvent>();
        GameObject b = World.Sprite("b", new Vector3(20, 0, 0), Vector2.one);
        var hits = new List<string>();
        // Moving b to x 10.5 makes its unit box overlap a's trigger. Over two frames this gives
        // one enter and then one stay. Moving b back to x 20 gives the exit.
        eu.AddTriggerEvent(a.transform, Level.eInSelf, (t, c) => hits.Add("enter " + c.name), (t, c) => hits.Add("stay"), (t, c) => hits.Add("exit " + c.name));
        b.transform.position = new Vector3(10.5f, 0, 0);
        Engine.Frame();
        Engine.Frame();
        b.transform.position = new Vector3(20, 0, 0);
        Engine.Frame();
        Assert.Equal(new[] { "enter b", "stay", "exit b" }, hits);
        // The assertion checks that this registration invokes nothing and leaves the count at 3; b
        // has no parent for eInParent to reach.
        eu.AddTriggerEvent(new[] { b.transform }, Level.eInParent, (t, c) => hits.Add("never"));
        Assert.Equal(3, hits.Count);

        GameObject button = World.Sprite("button", new Vector3(-10, 0, 0), Vector2.one);
        var touch = button.AddComponent<SpriteTouch>();
        int touches = 0;
        touch.OnTouchAction += t => touches++;
        World.Tap(new Vector3(-10, 0, 0));
        // A drag that starts on the button is expected not to count as a touch, so only the
        // earlier tap counts.
        World.Drag(new Vector3(-10, 0, 0), new Vector3(-9, 0, 0));
        Assert.Equal(1, touches);
        eu.EnableSpriteTouch(new[] { button.transform }, false);
        World.Tap(new Vector3(-10, 0, 0));
        Assert.Equal(1, touches);
    }

    [Fact]
    public void J26_PointerOverUiAndCoordinateConversions()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Canvas canvas = Scenes.Canvas();
        GameObject panel = Scenes.Ui("panel", canvas.transform, typeof(Image));
        panel.transform.position = new Vector3(200, 200, 0);
        Engine.MoveTo(new Vector3(210, 190, 0));
        Engine.Frame();
        // The pointer at (210,190) lies over the panel placed at (200,200), so the mouse counts as
        // on UI after a frame.
        Assert.True(InputUtil.CheckMouseOnUI());
        Assert.True(InputUtil.IsPointerOverGameObject(canvas, new Vector2(249, 249)));
        // The expected edge on x lies between 249 and 251, so the first point is inside the panel
        // and the second is outside.
        Assert.False(InputUtil.IsPointerOverGameObject(canvas, new Vector2(251, 250)));
        Engine.MoveTo(new Vector3(900, 900, 0));
        Engine.Frame();
        Assert.False(InputUtil.CheckMouseOnUI());
        // Setting isOnUI makes the check report true even though the pointer at (900,900) is over
        // nothing.
        InputUtil.isOnUI = true;
        Assert.True(InputUtil.CheckMouseOnUI());

        var ct = new CoordinateTransform();
        // Trace: the screen point (5,5) in an area 10 wide and 20 high, scaled onto 100 by 100
        // pixels, gives (5/10*100, 5/20*100) = (50,25). The next line is the inverse mapping.
        Assert.Equal(new Vector2(50, 25), ct.TransformScreenToPixelPos(new Vector3(5, 5, 0), Vector3.zero, new Vector3(10, 20, 0), new Vector2(100, 100)));
        Assert.Equal(new Vector2(5, 5), ct.TransformPixelToScreenPos(new Vector2(50, 25), Vector3.zero, new Vector3(10, 20, 0), new Vector2(100, 100)));
        // The world origin is expected to land at the centre of the 100 by 100 pixel area,
        // (50,50).
        Assert.Equal(new Vector2(50, 50), ct.TransformWorldToPixelPos(Vector3.zero, Vector2.zero, new Vector2(1920, 1080), new Vector2(100, 100)));
        Vector2 p = ct.RandomGenerateUIPos(canvas.GetComponent<RectTransform>(), canvas.GetComponent<RectTransform>());
        // The ranges are 0.3 to 0.7 of 1920 (576..1344) and of 1080 (324..756). So the random
        // point is expected to stay within the middle 40% on each axis.
        Assert.InRange(p.x, 576, 1344);
        Assert.InRange(p.y, 324, 756);
    }

    [Fact]
    public void J27_SerializerRestoresPositionAndSortingByPath()
    {
        var root = new GameObject("Root");
        GameObject item = World.Sprite("Item", new Vector3(3, 4, 0), Vector2.one, root.transform);
        item.GetComponent<SpriteRenderer>().sortingOrder = 7;
        var serializer = item.AddComponent<Serializer>();
        // One frame runs before Serialize, and the position still reads (3,4,0), so the component
        // does not change it on start when nothing is saved.
        Engine.Frame();
        Assert.Equal(new Vector3(3, 4, 0), item.transform.localPosition);
        serializer.Serialize();
        // The whole hierarchy is destroyed. The copy below can only get its values back through
        // what Serialize stored under the same Root/Item path.
        Object.Destroy(root);

        var again = new GameObject("Root");
        GameObject copy = World.Sprite("Item", Vector3.zero, Vector2.one, again.transform);
        copy.AddComponent<Serializer>();
        Engine.Frame();
        // After one frame, the new Serializer restores the saved local position and sortingOrder
        // onto the object at the matching path.
        Assert.Equal(new Vector3(3, 4, 0), copy.transform.localPosition);
        Assert.Equal(7, copy.GetComponent<SpriteRenderer>().sortingOrder);
    }

    /// <summary>
    /// Builds a bare UI object for a prefab path's file name. Only "ParentalGate" gets the
    /// txt_question child and the ParentalGate component, which ShowParentalGate later returns.
    /// </summary>
    static GameObject Page(string name)
    {
        GameObject page = Scenes.Ui(name, null);
        if (name == "ParentalGate")
        {
            Scenes.Txt("txt_question", page.transform);
            page.AddComponent<ParentalGate>();
        }
        return page;
    }

    [Fact]
    public void J28_UIManagerParticlesPagesLockAndScenes()
    {
        LanguageManager.instance.LoadLanguage();
        // Both effect prefabs set playOnAwake to false, so any playing seen later has to come from
        // UIManager.
        Engine.AddPrefab("Effect/Spark", () => { var go = new GameObject("Spark"); go.AddComponent<Particle2DSystem>().playOnAwake = false; return go; });
        Engine.AddPrefab("Effect/Rain", () => { var go = new GameObject("Rain"); go.AddComponent<ParticleSystem>().playOnAwake = false; return go; });
        string[] pages = { "Prefabs/GameSetting/GameSetting", "Prefabs/Releax/Releax", "Lorrofen/UI_EvalutePage", "Lorrofen/UI_Exchange", "Lorrofen/UI_AboutUs", "Lorrofen/UI_ADtip", "Lorrofen/evaluteUnlock", "UIPrefab/ParentalGate" };
        // Each page path is registered under its file name, for example "Lorrofen/UI_AboutUs"
        // builds an object named "UI_AboutUs".
        foreach (string path in pages) Engine.AddPrefab(path, () => Page(System.IO.Path.GetFileName(path)));
        Engine.AddScene("Home", () => new GameObject("house"));
        UIManager ui = UIManager.instance;
        Transform canvas = Scenes.Canvas().transform;

        Particle2DSystem spark = ui.ShowParticle(canvas, new Vector3(1, 2, 0), "Effect/Spark");
        Assert.Equal(new Vector3(1, 2, 0), spark.transform.localPosition);
        Engine.Frame();
        Engine.Frame();
        Assert.True(spark.isPlaying);
        // This overload takes an existing transform and is expected to return a playing system.
        Assert.True(ui.ShowParticle(canvas, Vector3.zero, spark.transform).isPlaying);
        ui.ShowParticle3D(canvas, Vector3.zero, "Effect/Rain");
        Assert.True(canvas.Find("Rain(Clone)").GetComponent<ParticleSystem>().isPlaying);

        ui.ShowGameSetting(canvas);
        ui.ShowReleax(canvas);
        ui.ShowShop(canvas);
        ui.ShowEvalute(canvas);
        ui.ShowExchangePage(canvas);
        ui.ShowAboutPage(canvas);
        ui.ShowADPage(canvas);
        ui.ShowUnlockPage(canvas);
        ParentalGate gate = ui.ShowParentalGate(canvas);
        // Some expected names keep the "(Clone)" suffix from instantiation; others are expected
        // under a different name than the registered prefab.
        foreach (string name in new[] { "GameSetting(Clone)", "Releax(Clone)", "UI_shopall(Clone)", "Evalute", "UI_Exchange", "AboutUs", "ADTip", "evaluteUnlock", "ParentalGate(Clone)" })
            Assert.True(canvas.Find(name), name);
        // The question text comes from the language data loaded at the start of the test.
        Assert.Equal("Are you a grown-up?", World.Text(gate.transform, "txt_question"));

        var es = new GameObject("EventSystem").AddComponent<EventSystem>();
        // A timed lock disables the EventSystem and re-enables it after 0.5 s. At 0.1 s it is
        // still off; at 0.7 s in total it is back on.
        ui.LockScreen(0.5f);
        Engine.Run(0.1f);
        Assert.False(es.enabled);
        Engine.Run(0.6f);
        Assert.True(es.enabled);
        // Without a duration the lock holds until UnlockScreen is called.
        ui.LockScreen();
        Engine.Run(0.1f);
        ui.UnlockScreen();
        Engine.Frame();
        Assert.True(es.enabled);

        UIManager.DestroyChildren(canvas);
        // Unity's Object.Destroy acts at the end of the frame, so a frame is needed before the
        // child count drops to 0.
        Engine.Frame();
        Assert.Equal(0, canvas.childCount);
        // The scene changes only after the 0.5 s delay. It has not changed at 0.2 s, but has by
        // 0.7 s.
        ui.GoHomeScene(0.5f);
        Engine.Run(0.2f);
        Assert.NotEqual("Home", SceneManager.GetActiveScene().name);
        Engine.Run(0.5f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J29_OpenPageOpensTheUrl()
    {
        Assert.Contains("open url: https://example.org/", World.Output(() => OpenWebPage.instance.OpenPage("https://example.org/")));
        // A null URL is expected to produce no output at all.
        Assert.Equal("", World.Output(() => OpenWebPage.instance.OpenPage(null)));
    }

    /// <summary>
    /// Bounds the camera to a world rectangle from (-20,-5) to (20,15), 40 wide and 20 high.
    /// </summary>
    static (Transform cam, Transform lb, Transform rt) Bounds()
    {
        var lb = new GameObject("LeftBottom").transform;
        lb.position = new Vector3(-20, -5, 0);
        var rt = new GameObject("RightTop").transform;
        rt.position = new Vector3(20, 15, 0);
        return (Camera.main.transform, lb, rt);
    }

    [Fact]
    public void J30_HorizontalCameraPansWithinBoundsFlicksChangesFloorAndScrollsAtTheEdge()
    {
        var (cam, lb, rt) = Bounds();
        var con = new GameObject("cameraCon").AddComponent<HorizontalCameraCon>();
        con.cam = cam; con.leftBottomTrans = lb; con.rightTopTrans = rt;
        Engine.Frame();
        Assert.Equal(0, cam.position.x, 3);

        Engine.Press(new Vector3(960, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(960, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(480, 540, 0)); Engine.Frame();
        // A 480-pixel drag to the left is expected to move the camera 4 units to the right.
        Assert.Equal(4, cam.position.x, 3);
        Engine.Run(0.2f);
        Engine.Release(); Engine.Frame();
        Engine.Press(new Vector3(1900, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(1900, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(10, 540, 0)); Engine.Frame();
        // The drag would pass the right bound, so x is clamped to the right edge 20 minus half the
        // view width. That half width is 5 * 1920/1080, about 8.89, which gives about 11.11.
        Assert.Equal(20 - 5 * 1920f / 1080, cam.position.x, 3);
        Engine.Release(); Engine.Frame();

        cam.position = new Vector3(0, 0, -10);
        Engine.Press(new Vector3(1400, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(1400, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(1000, 540, 0)); Engine.Frame();
        Engine.Release(); Engine.Frame();
        Engine.Run(0.3f);
        // After release the camera keeps gliding. The 400-pixel drag scaled by 16/1920 is about
        // 3.33, so the threshold of about 4.33 needs at least one more unit of glide.
        Assert.True(cam.position.x > 16 * 400 / 1920f + 1, cam.position.x.ToString());

        con.GoFloor2();
        Engine.Run(0.6f);
        Assert.Equal(10, cam.position.y, 3);
        con.GoFloor1();
        Engine.Run(0.6f);
        Assert.Equal(0, cam.position.y, 3);

        float x = cam.position.x;
        // ScreenToWorldPoint with z 0 gives a point on the camera's plane at z -10. Adding 10 puts
        // the sprite at z 0, near the left screen edge.
        World.Sprite("thing", Camera.main.ScreenToWorldPoint(new Vector3(50, 540, 0)) + new Vector3(0, 0, 10), Vector2.one).AddComponent<SpriteDrag>();
        Engine.Press(new Vector3(50, 540, 0)); Engine.Frame();
        Engine.Frame();
        // Holding a press on a draggable sprite near the left edge is expected to scroll the
        // camera left by more than 0.15 within the frames shown.
        Assert.True(cam.position.x < x - 0.15f);
    }

    [Fact]
    public void J30_CameraControllerStepsGlidesAndChangesFloors()
    {
        var (cam, lb, rt) = Bounds();
        var con = new GameObject("cameraCon").AddComponent<CameraController>();
        con.cam = cam; con.leftBottomTrans = lb; con.rightTopTrans = rt;
        Engine.Frame();
        Engine.Press(new Vector3(960, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(900, 540, 0)); Engine.Frame();
        // A 60-pixel drag to the left is expected to move the camera 0.3 to the right.
        Assert.Equal(0.3f, cam.position.x, 3);
        Engine.Release(new Vector3(898, 540, 0)); Engine.Frame();
        Engine.Run(3);
        // The release at x 898 adds a last small move, and the glide that follows is expected to
        // carry the camera 3 more units, to 3.3.
        Assert.Equal(3.3f, cam.position.x, 3);

        Engine.Press(new Vector3(960, 500, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(960, 300, 0)); Engine.Frame();
        // A downward swipe of 210 pixels is expected to switch to the second floor, at y 10.
        Engine.Release(new Vector3(960, 290, 0)); Engine.Frame();
        Engine.Run(0.6f);
        Assert.Equal(10, cam.position.y, 3);
        con.GoFloor1();
        Engine.Run(0.6f);
        Assert.Equal(0, cam.position.y, 3);

        Engine.Press(new Vector3(960, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(900, 540, 0)); Engine.Frame();
        Engine.Release(); Engine.Frame();
        Engine.Run(0.6f);
        // The release point is not given here, and the camera is expected to end exactly 0.3
        // further, at 3.6, with no added glide.
        Assert.Equal(3.6f, cam.position.x, 3);
        World.Sprite("far", new Vector3(15, 0, 0), Vector2.one).AddComponent<SpriteDrag>();
        Engine.Press(new Vector3(1500, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(1400, 540, 0)); Engine.Frame();
        Assert.Equal(3.9f, cam.position.x, 3);
    }

    [Fact]
    public void J30_CameraMoveMeasuresTheFirstStepFromThePress()
    {
        Camera camera = Camera.main;
        camera.transform.position = new Vector3(20, 5, -10);
        var move = camera.gameObject.AddComponent<CameraMove>();
        move.mMapCamera = camera;
        move.mMapRoot = new GameObject("map").transform;
        Engine.Frame();
        Engine.Press(new Vector3(1000, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(1500, 540, 0)); Engine.Frame();
        // The first move after the press is expected to shift the camera by 0.3 left. This holds
        // for the 500-pixel move here and for the 10-pixel move below.
        Assert.Equal(19.7f, camera.transform.position.x, 3);
        Engine.Release(); Engine.Frame();
        Engine.Run(10);
        float x = camera.transform.position.x;

        Engine.Press(new Vector3(1000, 540, 0)); Engine.Frame();
        Engine.MoveTo(new Vector3(1010, 540, 0)); Engine.Frame();
        Assert.Equal(x - 0.3f, camera.transform.position.x, 3);
        move.MoveCameraToPosition(new Vector3(-100, -100, 0), 0);
        // The far target is clamped. The expected x is half the view width, 5 * 1920/1080, and y
        // is 5, the view half-height.
        Assert.Equal(5 * 1920f / 1080, camera.transform.position.x, 3);
        Assert.Equal(5, camera.transform.position.y, 3);
    }

    [Fact]
    public void J31_ClipEndsReachOnAnimationEndAndBoneEventsAreParsed()
    {
        var go = new GameObject("armature");
        var animator = go.AddComponent<Animator>();
        var clip = new AnimationClip { name = "walk", length = 0.5f };
        // The event string splits on '$' into eventName "step", stringParam "left" and sound
        // "tap", while intParameter 2 is carried over.
        clip.AddEvent(new AnimationEvent { time = 0.25f, functionName = "OnAnimEvent", stringParameter = "step$left$tap", intParameter = 2 });
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { clip } };
        go.AddComponent<Armature>().animator = animator;
        var util = go.AddComponent<AnimationEventUtil>();
        var bones = go.AddComponent<AnimEvent>();
        var ended = new List<string>();
        var events = new List<EventData>();
        util.onAnimationEnd = e => ended.Add(e.stringParameter);
        bones.onDragonBoneEvent += events.Add;
        var twin = new GameObject("twin");
        twin.AddComponent<Armature>().animator = twin.AddComponent<Animator>();
        twin.GetComponent<Animator>().runtimeAnimatorController = animator.runtimeAnimatorController;
        // The twin shares the controller but sets no onAnimationEnd handler, so "walk" must appear
        // only once in the list.
        twin.AddComponent<AnimationEventUtil>();
        Engine.Frame();
        animator.CrossFade("walk", 0);
        // Running 0.6 s passes the 0.25 s event and the 0.5 s clip end once each.
        Engine.Run(0.6f);
        Assert.Equal(new[] { "walk" }, ended);
        Assert.Single(events);
        Assert.Equal(("step", "left", "tap", 2), (events[0].eventName, events[0].stringParam, events[0].sound, events[0].intParam));
        bones.OnAnimEvent(new AnimationEvent { stringParameter = "jump" });
        // A string with no '$' parts leaves stringParam null.
        Assert.Null(events[1].stringParam);
    }

    class PhotoGame : GameBase
    {
        public Texture2D photo;
        /// <summary>
        /// Keeps the captured texture instead of moving on, so the test can inspect it.
        /// </summary>
        protected override void NextScene(Texture2D texture) => photo = texture;
    }

    [Fact]
    public void J32_PullRingEndCapturesTheMarkedRegion()
    {
        new GameObject("LeftBottom").transform.position = new Vector3(-2, -1, 0);
        new GameObject("RightTop").transform.position = new Vector3(2, 1, 0);
        var game = new GameObject("game").AddComponent<PhotoGame>();
        game.shareCamera = Camera.main;
        Engine.Frame();
        // SendMessage calls OnPullRingEnd by name on the components of the game object.
        game.SendMessage("OnPullRingEnd");
        Engine.Frame();
        // The marked region from (-2,-1) to (2,1) is 4 by 2 units. At 108 pixels per unit (1080
        // pixels over a view 10 units high) that gives 432 by 216.
        Assert.Equal((432, 216), (game.photo.width, game.photo.height));
        // After the capture the camera's targetTexture is expected to be cleared again.
        Assert.Null(Camera.main.targetTexture);
    }

    [Fact]
    public void J33_TipsLevelsContinentsAndMobileOnlyCalls()
    {
        TipsManager tips = TipsManager.instance;
        // Each of the four getters is expected to return true for its first three calls and false
        // afterwards.
        for (int i = 0; i < 3; i++) Assert.True(tips.GetfirePowergame() && tips.GetwindPowergame() && tips.GetwaterPowergame() && tips.GetstartTipgame());
        Assert.False(tips.GetfirePowergame() || tips.GetwindPowergame() || tips.GetwaterPowergame() || tips.GetstartTipgame());
        TipsManager.instance.SetisShowTips(false);
        Assert.False(TipsManager.instance.GetisShowTips());

        LevelManager.instance.Setcurrentsticker("sun");
        var continent = new GameObject("continent").AddComponent<ContinentLockManager>();
        // Adding the component is expected to make it the static instance.
        Assert.Same(continent, ContinentLockManager.instance);
        continent.SetCurrentContinent("Asia");

        var iap = new IAPScript();
        Assert.False(iap.SwitchState("ads"));
        Assert.False(iap.GoWechat());
        // Outside mobile, these store calls are expected to return false and print nothing.
        Assert.Equal("", World.Output(() => { iap.CheckIAP(); iap.PurchaseById("full", SkuType.Managed); iap.RestoreAllPurchases(); }));
    }

    [Fact]
    public void J20_BookShowsEachFactOfTheSceneNeverTheSameTwiceAndStopsItsVoice()
    {
        LanguageManager.instance.LoadLanguage();
        Engine.AddScene("laboratory", () => { });
        SceneManager.LoadScene("laboratory");
        GameObject book = Scenes.Ui("UI_book", null);
        Transform inner = Scenes.Ui("book", book.transform).transform;
        Scenes.Btn("btn_close", inner);
        Scenes.Btn("btn_voice", inner);
        Scenes.Txt("txt_message", Scenes.Ui("txtRect", inner).transform);
        var con = book.AddComponent<UI_bookCon>();
        // The book starts inactive; showBook is expected to open it and start ads and audio.
        book.SetActive(false);

        string log = World.Output(con.showBook);
        Assert.Contains("ad: interstitial categorypage", log);
        Assert.Contains("ad: show banner", log);
        Assert.Contains("audio: play", log);
        Engine.Frame();
        var seen = new HashSet<string>();
        string last = World.Text(inner, "txtRect/txt_message");
        for (int i = 0; i < 60; i++)
        {
            con.showBook();
            string text = World.Text(inner, "txtRect/txt_message");
            // Sixty calls in a row never repeat the fact just shown, and only five distinct facts
            // appear for the laboratory scene.
            Assert.NotEqual(last, text);
            seen.Add(last = text);
        }
        Assert.Equal(5, seen.Count);
        Assert.Contains("Voltage is the push", string.Join("|", seen));

        Assert.Contains("audio: play", World.Output(() => World.Click(inner, "btn_voice")));
        // Closing is expected to stop the voice, hide the banner and deactivate the book.
        log = World.Output(() => World.Click(inner, "btn_close"));
        Assert.Contains("audio: stop", log);
        Assert.Contains("ad: hide banner", log);
        Assert.False(book.activeSelf);
    }
}
