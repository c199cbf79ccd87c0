// A small house scene ("Home" or "laboratory") built from the game's classes as the scenes hold
// them: Game with its camera control, PlayGoods over Static and Dynimic things, the people chooser,
// grounds with PositionController, a table, a bed, a chair, trash, a wall, stairs, a floor slab,
// the person prefab and the item prefabs Game uses to bring a saved scene back.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the parts of one built scene so tests can reach them. Every field is assigned only inside
/// the callback that Build passes to World.Build.
/// </summary>
public class HouseScene
{
    public Game game;
    public PlayGoods goods;
    /// <summary>
    /// staticGoods and dynimic are the "Static" and "Dynimic" children of "Goods". chooser is the
    /// "PeopleChoose" root, and canvas is the UI canvas from Scenes.Canvas.
    /// </summary>
    public Transform staticGoods, dynimic, chooser, canvas;
    public PeoplescrollCon scroll;
    public UI_choosepeople chooseButton;
    public HorizontalCameraCon cameraCon;

    /// <summary>
    /// Thin wrapper over LayerMask.NameToLayer, so every layer in this builder is chosen by name.
    /// </summary>
    public static int Layer(string name) => LayerMask.NameToLayer(name);

    /// <summary>
    /// Builds a draggable thing: a sprite on the SpriteDrag layer with SpriteDrag and an Item
    /// carrying itemName. Size defaults to 0.6 by 0.6. A "people" item also gets Dress and a 1 by 2
    /// collider. That step reads the BoxCollider2D that World.Sprite must already have added.
    /// </summary>
    public static GameObject Thing(string name, string itemName, Vector3 at, Transform parent, Vector2? size = null)
    {
        GameObject go = World.Sprite(name, at, size ?? new Vector2(0.6f, 0.6f), parent);
        go.layer = Layer("SpriteDrag");
        go.AddComponent<SpriteDrag>();
        go.AddComponent<Item>().itemName = itemName;
        if (itemName == "people") { go.AddComponent<Dress>(); go.GetComponent<BoxCollider2D>().size = new Vector2(1, 2); }
        return go;
    }

    /// <summary>
    /// Builds a 2 by 1 container sprite on the Container layer with exactly one Place child named
    /// "1", which is why paths such as "table/1/cup" work. capacity goes to that place; the chooser
    /// passes -1. typed makes the place's type the box itself, and order is the box's sorting order
    /// (50 unless given).
    /// </summary>
    public static Container Box(string name, string containerName, Vector3 at, Transform parent, int capacity = 2, bool typed = false, int order = 50)
    {
        GameObject go = World.Sprite(name, at, new Vector2(2, 1), parent);
        go.layer = Layer("Container");
        go.GetComponent<SpriteRenderer>().sortingOrder = order;
        var place = new GameObject("1").AddComponent<Place>();
        place.transform.SetParent(go.transform, false);
        place.capacity = capacity;
        if (typed) place.type = go.transform;
        var c = go.AddComponent<Container>();
        c.containerName = containerName;
        c.places = new List<Transform> { place.transform };
        return c;
    }

    /// <summary>
    /// Creates a named child at a local position. SetParent with worldPositionStays false keeps
    /// local relative to the parent. A SpriteRenderer is added unless sprite is false.
    /// </summary>
    static Transform Part(string name, Transform parent, Vector3 local, bool sprite = true)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = local;
        if (sprite) t.gameObject.AddComponent<SpriteRenderer>();
        return t;
    }

    /// <summary>
    /// A sprite-less child with a 0.4 by 0.4 trigger box and a TriggerEvent, on the named layer, or
    /// "Default" when none is given.
    /// </summary>
    static Transform Trigger(string name, Transform parent, Vector3 local, string layer = "Default")
    {
        Transform t = Part(name, parent, local, false);
        t.gameObject.layer = Layer(layer);
        var box = t.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.4f, 0.4f);
        t.gameObject.AddComponent<TriggerEvent>();
        return t;
    }

    /// <summary>
    /// Adds a Particle2DSystem child at the parent's origin with playOnAwake off, so it stays idle
    /// until the game plays it.
    /// </summary>
    static void Particles(string name, Transform parent) =>
        Part(name, parent, Vector3.zero, false).gameObject.AddComponent<Particle2DSystem>().playOnAwake = false;

    /// <summary>The person prefab "Prefab/people", with the children People, Item and Dress look up.</summary>
    public static GameObject Person()
    {
        var root = new GameObject("people");
        root.AddComponent<SpriteRenderer>();
        var p = root.AddComponent<People>();
        p.sleepSoundName = "sleep_sound";
        p.handZ = -0.1f;
        // The same steps run for both sides: the left arm sits at x -0.7 and the right at 0.7, the
        // legs at x ±0.2 and y -0.7.
        foreach (string side in new[] { "Left", "Right" })
        {
            Transform arm = Part(side + "Arm", root.transform, new Vector3(side == "Left" ? -0.7f : 0.7f, 0.2f, 0), false);
            Trigger("Arm", arm, Vector3.zero);
            // Each hand is a Container named "people" whose single Place holds one thing. That
            // place's type is the person root, so hand places are recognised as belonging to this
            // person.
            Container hand = Part("Container", arm, Vector3.zero).gameObject.AddComponent<Container>();
            hand.containerName = "people";
            var place = Part("Place", hand.transform, Vector3.zero, false).gameObject.AddComponent<Place>();
            place.capacity = 1;
            place.type = root.transform;
            hand.places = new List<Transform> { place.transform };
            Part("ArmCloth", arm, Vector3.zero);
            Transform leg = Part(side + "Leg", root.transform, new Vector3(side == "Left" ? -0.2f : 0.2f, -0.7f, 0), false);
            Part("Leg", leg, Vector3.zero);
            Part("LegCloth", leg, Vector3.zero);
            // Part returns only the leg, so LegCloth is found by name to fill the People field.
            if (side == "Left") { p.leftArm = arm; p.leftHandPlace = place.transform; p.leftLeg = leg; p.leftLegCloth = leg.Find("LegCloth"); }
            else { p.rightArm = arm; p.rightHandPlace = place.transform; p.rightLeg = leg; p.rightLegCloth = leg.Find("LegCloth"); }
        }
        Transform head = Part("Head", root.transform, new Vector3(0, 0.8f, 0), false);
        Trigger("Head", head, Vector3.zero);
        p.eye = Part("Eye", head, Vector3.zero);
        p.mouth = Part("Mouth", head, new Vector3(0, -0.2f, 0));
        // An unnamed Place sits 0.1 below the mouth, with no component beyond the Transform.
        Part("Place", p.mouth, new Vector3(0, -0.1f, 0), false);
        // The Tooth trigger (Default layer) carries ToothpasteBubble1 and the Eat trigger (Eat
        // layer) carries FoodResidue. Tests reach them as "Head/Mouth/Tooth/ToothpasteBubble1" and
        // "Head/Mouth/Eat".
        Particles("ToothpasteBubble1", Trigger("Tooth", p.mouth, new Vector3(0.6f, 0, 0)));
        Particles("FoodResidue", Trigger("Eat", p.mouth, new Vector3(0, 0.3f, 0), "Eat"));
        p.head = head;
        // The body is a solid 0.6 collider on the PeopleBody layer. Its Cloth sprite is the one a
        // dress change replaces.
        Transform body = Part("Body", root.transform, Vector3.zero, false);
        body.gameObject.layer = Layer("PeopleBody");
        body.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        Part("Cloth", body, Vector3.zero);
        // Sleeping particles hang off the root; a saved sleep state makes them play.
        Particles("Sleeping", root.transform);
        return root;
    }

    /// <summary>
    /// Builds one room under rooms: a 30 by 1 Ground sprite at height y with a PositionController.
    /// The controller reads four checkpoints and an empty groundName. The stair exit sits at x 6,
    /// 1.5 above the ground: the living room at -4.5 gives (6, -3), the bedroom at 5.5 gives (6,
    /// 7).
    /// </summary>
    static PositionController Ground(string room, float y, Transform rooms, out Transform exit)
    {
        var r = new GameObject(room).transform;
        r.SetParent(rooms, false);
        GameObject ground = World.Sprite("Ground", new Vector3(0, y, 0), new Vector2(30, 1), r);
        ground.layer = Layer("Ground");
        var data = ScriptableObject.CreateInstance<ScribbleCheckData>();
        data.checkPoints = new List<Vector2> { new Vector2(-5, 0.5f), new Vector2(-2, 0.5f), new Vector2(2, 0.5f), new Vector2(5, 1f) };
        var pc = ground.AddComponent<PositionController>();
        pc.checkData = data;
        pc.groundName = "";
        exit = Part("StairExit", r, new Vector3(6, y + 1.5f, 0), false);
        return pc;
    }

    /// <summary>Registers the person and item prefabs and builds the scene: every person waits in the chooser, scenePeople also stand in the house.</summary>
    public static HouseScene Build(string scene, params string[] scenePeople)
    {
        // One table of loose things drives both the prefabs and the copies placed in the scene, so
        // each prefab shares its item's name and start position.
        var things = new Dictionary<string, (string item, Vector3 at)>
        {
            ["cup"] = ("cup", new Vector3(-1, -3.5f, 0)),
            ["apple"] = ("apple", new Vector3(1, -3.5f, 0)),
            ["toothbrush"] = ("toothbrush", new Vector3(2.5f, -3.5f, 0)),
            ["clothes"] = ("clothes", new Vector3(-6, -3.5f, 0)),
        };
        Engine.AddPrefab("Prefab/people", Person);
        // A foreach variable is fresh on each pass in C#, so each lambda builds its own thing.
        // Prefab copies have no parent.
        foreach (var t in things) Engine.AddPrefab("Prefab/Items/" + t.Key, () => Thing(t.Key, t.Value.item, t.Value.at, null));
        foreach (string name in GameData.instance.peopleNames) Engine.AddPrefab("Prefab/Items/" + name, () => Thing(name, "people", Vector3.zero, null));
        // An empty "startscene" is registered so the back and out actions have a scene to load.
        Engine.AddScene("startscene", () => { });
        var h = new HouseScene();
        World.Build(scene, () =>
        {
            Camera cam = Scenes.MainCamera();
            // A GameManager is created only when none exists, so repeated builds keep one.
            if (GameManager.instance == null) new GameObject("GameManager").AddComponent<GameManager>();
            var gameGo = new GameObject("Game");
            h.cameraCon = gameGo.AddComponent<HorizontalCameraCon>();
            h.cameraCon.cam = cam.transform;
            // Camera bounds run from (-20, -5) to (20, 15).
            h.cameraCon.leftBottomTrans = Part("LeftBottom", gameGo.transform, new Vector3(-20, -5, 0), false);
            h.cameraCon.rightTopTrans = Part("RightTop", gameGo.transform, new Vector3(20, 15, 0), false);
            var goodsGo = new GameObject("Goods");
            goodsGo.transform.SetParent(gameGo.transform);
            h.staticGoods = Part("Static", goodsGo.transform, Vector3.zero, false);
            h.dynimic = Part("Dynimic", goodsGo.transform, Vector3.zero, false);
            // The table is untyped with room for two. The bed, chair and closestool are typed and
            // hold one each.
            Box("table", "table", new Vector3(-4, -2, 0), h.staticGoods);
            Container bed = Box("bed", "bed", new Vector3(4, -2, 0), h.staticGoods, 1, true);
            Part("quilt", bed.transform, Vector3.zero).gameObject.AddComponent<Quilt>();
            Box("bedroom_chair", "bedroom_chair", new Vector3(1, -1, 0), h.staticGoods, 1, true);
            Box("closestool", "closestool", new Vector3(-4, 7, 0), h.staticGoods, 1, true);
            // The trash can is a Trash-layer bin sprite plus a Place 0.5 above it.
            Transform trash = Part("trashcan", h.staticGoods, new Vector3(-7, -2, 0), false);
            World.Sprite("bin", new Vector3(-7, -2, 0), Vector2.one, trash).layer = Layer("Trash");
            Part("Place", trash, new Vector3(0, 0.5f, 0), false);
            World.Sprite("wall", new Vector3(0, 2, 0), new Vector2(4, 2), h.staticGoods).layer = Layer("Wall");
            World.Sprite("stairs", new Vector3(7.5f, 0, 0), new Vector2(1, 3), h.staticGoods).layer = Layer("Stairs");
            foreach (var t in things) Thing(t.Key, t.Value.item, t.Value.at, h.dynimic);
            // Scene people stand 2 apart from x -2.5, so "boy1", "girl1" stand at -2.5 and -4.5.
            float x = -2.5f;
            foreach (string name in scenePeople) { Thing(name, "people", new Vector3(x, -3.5f, 0), h.dynimic); x -= 2; }

            h.chooser = Part("PeopleChoose", goodsGo.transform, new Vector3(0, -8, 0), false);
            World.Sprite("moveCollider", new Vector3(0, -8, 1), new Vector2(18, 6), h.chooser);
            // The people can holds any number of people (capacity -1), and its own collider is
            // switched off.
            Container can = Box("Container", "peopleCan", new Vector3(0, -8, 0), h.chooser, -1);
            can.GetComponent<BoxCollider2D>().enabled = false;
            Transform placeRoot = Part("Place", can.transform, Vector3.zero, false);
            // The box's place "1" moves under a new "Place" root, which becomes scroll.Place.
            // Moving that root scrolls the whole row, still found as Place/1. Its type becomes a
            // separate peopleCan sprite child.
            Transform row = can.transform.Find("1");
            row.SetParent(placeRoot, false);
            row.GetComponent<Place>().type = Part("peopleCan", can.transform, Vector3.zero);
            // Every known person goes into the row, including those also standing in the house.
            foreach (string name in GameData.instance.peopleNames) Thing(name, "people", Vector3.zero, row);
            h.scroll = h.chooser.gameObject.AddComponent<PeoplescrollCon>();
            h.scroll.Place = placeRoot;
            var data = h.chooser.gameObject.AddComponent<PeopleCanDataManager>();
            data.peopleBox = row;
            data.sceneName = scene;

            // Two floors: the living room at y -4.5 and the bedroom at 5.5, with the floor slab at
            // y 4 between them.
            var rooms = Part("Rooms", gameGo.transform, Vector3.zero, false);
            Ground("ALlivingRoom", -4.5f, rooms, out Transform exit1);
            Ground("BedRoom", 5.5f, rooms, out Transform exit2);
            h.goods = goodsGo.AddComponent<PlayGoods>();
            h.goods.staticGoods = h.staticGoods;
            h.goods.dynimicGoods = h.dynimic;
            h.goods.cameraCon = h.cameraCon;
            h.goods.floorslab = Part("floorslab", gameGo.transform, new Vector3(0, 4, 0), false);
            h.goods.floor1StairExit = exit1;
            h.goods.floor2StairExit = exit2;
            // The chooser's data manager is linked to PlayGoods only after PlayGoods exists.
            data.playGoods = h.goods;

            h.canvas = Scenes.Canvas().transform;
            GameObject loading = Scenes.Ui("loading", h.canvas);
            // The loading panel starts hidden.
            loading.SetActive(false);
            Button choose = Scenes.Btn("btn_choose", h.canvas);
            choose.gameObject.AddComponent<DOTweenAnimation>().autoPlay = false;
            h.chooseButton = choose.gameObject.AddComponent<UI_choosepeople>();
            // The choose button moves the camera through its own HorizontalCameraCon on the camera
            // object, sharing the Game controller's bounds.
            h.chooseButton.camMove = cam.gameObject.AddComponent<HorizontalCameraCon>();
            h.chooseButton.camMove.cam = cam.transform;
            h.chooseButton.camMove.leftBottomTrans = h.cameraCon.leftBottomTrans;
            h.chooseButton.camMove.rightTopTrans = h.cameraCon.rightTopTrans;
            Transform bar = Scenes.Ui("chooseBar", h.canvas).transform;
            Scenes.Btn("btn_quit", bar);
            // The quit bar and the choose button both act on the same chooser root.
            bar.gameObject.AddComponent<chooseButton>().choosePeople = h.chooser;
            h.chooseButton.choosepeople = h.chooser;

            h.game = gameGo.AddComponent<Game>();
            h.game.sceneName = scene;
            h.game.playGoods = h.goods;
            h.game.peoplescroll = h.scroll;
            h.game.staticBox = h.staticGoods;
            h.game.dynimicBox = h.dynimic;
            h.game.loadingCon = loading.AddComponent<UI_LoadingCon>();
            // Floor-1 and floor-2 stair guides sit at x 7.5, y 0 and y 10. Each has a finger
            // sprite and a click child and starts inactive.
            foreach (int floor in new[] { 1, 2 })
            {
                var guide = Part("guide" + floor, gameGo.transform, new Vector3(7.5f, floor == 1 ? 0 : 10, 0), false);
                Part("finger", guide, Vector3.zero);
                Part("click", guide, Vector3.zero, false);
                guide.gameObject.SetActive(false);
                var ng = guide.gameObject.AddComponent<NewbieGuide>();
                if (floor == 1) h.game.newbieGuideInFloor1Stairs = ng; else h.game.newbieGuideInFloor2Stairs = ng;
            }
        });
        // The engine runs 0.2 seconds after building, so callers inspect a scene that has started.
        Engine.Run(0.2f);
        return h;
    }

    /// <summary>
    /// Searches dynimic first, then staticGoods. Transform.Find returns null when nothing matches,
    /// so a miss in both gives null.
    /// </summary>
    public Transform Get(string path) => dynimic.Find(path) ?? staticGoods.Find(path);
}
