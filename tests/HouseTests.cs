// J12..J15, J19 and J21: the house scenes, their people, drag and drop, the chooser and the little things.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HouseTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from a fresh world.
    /// </summary>
    public HouseTests() => World.Fresh();

    [Fact]
    public void J12_ASavedSceneComesBackAndTheBackButtonSavesPeople()
    {
        // All people except boy1 are saved as in Home, then the scene is built with boy1 standing.
        // The chooser row must then lack boy1 and hold 7 people.
        GameData.instance.SavePeopleInscene(GameData.instance.peopleNames.FindAll(n => n != "boy1"), "Home");
        HouseScene h = HouseScene.Build("Home", "boy1");
        Assert.Null(h.scroll.Place.Find("1/boy1"));
        Assert.Equal(7, h.scroll.Place.Find("1").childCount);
        // The floor-1 guide counter reads 1 after the first build.
        Assert.Equal(1, PlayerPrefs.GetInt("newbieGuideInFloor1Stairs"));
        Transform cup = h.Get("cup");
        // The cup is dragged onto the table and must end in the table's place "1".
        World.Drag(cup.position, new Vector3(-3, -2.5f, 0), new Vector3(-4, -1.8f, 0));
        Engine.Run(0.6f);
        Assert.Equal("1", cup.parent.name);
        Assert.Equal("table", cup.parent.parent.name);

        // Before going back, boy1 gets a toothbrush in his left hand and dress 4, so both must
        // survive saving.
        h.Get("toothbrush").SetParent(h.Get("boy1/people/LeftArm/Container/Place"), false);
        h.Get("boy1").GetComponent<Dress>().SetDress(4);
        // The back action shows a homepage interstitial, loads startscene, marks the scene
        // serialized and records where each person is.
        string log = World.Output(() => { h.game.OnBtnBackAction(h.canvas.Find("btn_choose").GetComponent<UnityEngine.UI.Button>()); Engine.Frame(); });
        Assert.Contains("ad: interstitial homepage", log);
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("Serialized"));
        Assert.Contains("cup", PlayerPrefsX.GetStringArray("ItemsInHome"));
        Assert.Equal("Home", GameData.instance.GetPeopleRelation()["boy1"]);
        Assert.Equal("", GameData.instance.GetPeopleRelation()["girl1"]);

        // After rebuilding, the cup, the toothbrush and dress 4 come back. The Single checks catch
        // a restored copy beside the scene's own.
        h = HouseScene.Build("Home", "boy1");
        Engine.Run(0.5f);
        Assert.Equal("table", h.Get("table/1/cup").parent.parent.name);
        Assert.Single(Object.FindObjectsOfType<Item>(), i => i.name == "cup");
        Assert.Equal("toothbrush", h.Get("boy1/people/LeftArm/Container/Place").GetChild(0).name);
        Assert.Single(Object.FindObjectsOfType<Item>(), i => i.name == "toothbrush");
        Assert.Same(Resources.Load<Sprite>("Dress/4/torso_clothes"), h.Get("boy1/people/Body/Cloth").GetComponent<SpriteRenderer>().sprite);
        Assert.Null(GameObject.Find("Canvas/loading"));
    }

    /// <summary>Drags a thing so that it lands at a point (PlayGoods holds it by its origin, offset by (-0.5, 0.3)).</summary>
    static void Drop(Transform item, Vector3 at, Vector3 grab = default)
    {
        Vector3 p = item.position + grab;
        // The pointer starts at the item plus grab, moves 0.2 to start the drag, and is released
        // at at + (0.5, -0.3). That cancels the hold offset: for at (-4, -1.8) the release is at
        // (-3.5, -2.1).
        World.Drag(p, p + new Vector3(0.2f, 0.2f, 0), at + new Vector3(0.5f, -0.3f, 0));
    }

    static int Order(Transform t) => t.GetComponent<SpriteRenderer>().sortingOrder;

    [Fact]
    public void J13_ATapPutsTheThingBackAndTrashTakesIt()
    {
        // A press, a 30-pixel move and a release on the cup and on boy1 count as taps. The cup
        // stays at its start with order 3000, and boy1's People stays enabled.
        HouseScene h = HouseScene.Build("Home", "boy1");
        Transform cup = h.Get("cup");
        Vector3 start = cup.position;
        foreach (Transform t in new[] { cup, h.Get("boy1") })
        {
            Vector3 p = World.Screen(t.position);
            Engine.Press(p); Engine.Frame();
            Engine.MoveTo(p + new Vector3(30, 30, 0)); Engine.Frame();
            Engine.Release(); Engine.Frame();
        }
        Assert.Equal(start, cup.position);
        Assert.Equal(3000, Order(cup));
        Assert.True(h.Get("boy1/people").GetComponent<People>().enabled);

        // Dropped on the trash can, the cup is gone within 1.2 seconds and its saved path is
        // cleared. Unity's == makes a destroyed object equal null.
        Drop(cup, new Vector3(-7, -1.8f, 0));
        Engine.Run(1.2f);
        Assert.True(cup == null);
        Assert.Equal("", PlayerPrefs.GetString("cupGameObjectPath"));
    }

    [Fact]
    public void J13_ContainersTakeRelatedThingsWhileThereIsRoomElseTheGroundDoes()
    {
        // With the table's place cut to one slot, the apple snaps to the place with order 50. The
        // cup dropped at the same spot falls to the ground at (-5, -4).
        HouseScene h = HouseScene.Build("Home");
        Transform table = h.Get("table");
        table.Find("1").GetComponent<Place>().capacity = 1;
        Transform apple = h.Get("apple"), cup = h.Get("cup"), brush = h.Get("toothbrush");
        Drop(apple, new Vector3(-4, -1.8f, 0));
        Engine.Run(0.6f);
        Assert.Same(table.Find("1"), apple.parent);
        Assert.Equal(table.position + table.Find("1").localPosition, apple.position);
        Assert.Equal(50, Order(apple));

        Drop(cup, new Vector3(-4, -1.8f, 0));
        Engine.Run(0.6f);
        Assert.Same(h.dynimic, cup.parent);
        Assert.Equal(new Vector3(-5, -4, 0), cup.position);

        // Dropped at (4.8, -3), the toothbrush lands at (5, -3.5) with order 2990. Dropped on the
        // wall at (0, 2.5), it lands at (-2, -4) with order 3000.
        Drop(brush, new Vector3(4.8f, -3, 0));
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(5, -3.5f, 0), brush.position);
        Assert.Equal(2990, Order(brush));

        Drop(brush, new Vector3(0, 2.5f, 0));
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(-2, -4, 0), brush.position);
        Assert.Equal(3000, Order(brush));

        // A sprite with SpriteDrag but no Item, added through AddDragEvent, still falls beside the
        // table at (-5, -4).
        GameObject bare = World.Sprite("bare", new Vector3(-2, -3, 0), new Vector2(0.6f, 0.6f), h.dynimic);
        bare.AddComponent<SpriteDrag>();
        h.goods.AddDragEvent(bare.transform);
        Drop(bare.transform, new Vector3(-4, -1.8f, 0));
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(-5, -4, 0), bare.transform.position);

        // After the living-room ground is renamed "yard", both the cup and the bare sprite stay
        // where dropped at (-5, -3) with order 20000. Neither drop logs an exception.
        GameObject.Find("Game/Rooms/ALlivingRoom/Ground").GetComponent<PositionController>().groundName = "yard";
        foreach (Transform t in new[] { cup, bare.transform })
        {
            Assert.DoesNotContain("Exception", World.Output(() => { Drop(t, new Vector3(-5, -3, 0)); Engine.Run(0.6f); }));
            Assert.Equal(new Vector3(-5, -3, 0), t.position);
            Assert.Equal(20000, Order(t));
        }
    }

    [Fact]
    public void J13_PeopleTakeTheStairsSwitchFloorsByTheSlabAndStandApart()
    {
        HouseScene h = HouseScene.Build("Home", "boy1", "girl1");
        Transform boy = h.Get("boy1"), girl = h.Get("girl1");
        // boy1 and girl1 stand at -2.5 and -4.5, and their sorting orders differ by exactly 1.
        Assert.Equal(1, System.Math.Abs(Order(boy) - Order(girl)));

        // Dropped on the stairs, boy1 moves to the bedroom exit (6, 7) and the camera rises to y
        // 10.
        Drop(boy, new Vector3(7.5f, 0, 0));
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(6, 7, 0), boy.position);
        Assert.Equal(10, Camera.main.transform.position.y, 3);

        // Back on floor 1, girl1 is held at (-4, 3.4), just under the slab at y 4, for 1.1
        // seconds. Holding her there lifts the camera to y 10.
        h.cameraCon.GoFloor1();
        Engine.Run(0.6f);
        Vector3 p = World.Screen(girl.position);
        Engine.Press(p); Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(-4, 3.4f, 0))); Engine.Frame();
        Engine.Run(1.1f);
        Engine.Release(); Engine.Frame();
        Engine.Run(0.6f);
        Assert.Equal(10, Camera.main.transform.position.y, 3);
    }

    /// <summary>
    /// Returns the sprite name at path, or null when no sprite is set.
    /// </summary>
    static string Sprite(Transform t, string path) => t.Find(path).GetComponent<SpriteRenderer>().sprite?.name;

    [Fact]
    public void J14_ASleeperWakesWhenPickedUpSitsOnAChairSleepsInBedAndLeavesTheClosestoolWithAFlush()
    {
        // A saved state of 2 makes boy1 start asleep: eyes closed, turned 90 degrees, with
        // Sleeping particles playing.
        PlayerPrefs.SetInt("boy1People_State", 2);
        HouseScene h = HouseScene.Build("Home", "boy1");
        Transform boy = h.Get("boy1");
        Transform person = boy.Find("people");
        Assert.Equal("eyes_close", Sprite(person, "Head/Eye"));
        Assert.Equal(90, boy.localEulerAngles.z, 1);
        Assert.True(person.Find("Sleeping").GetComponent<Particle2DSystem>().isPlaying);

        // Picking him up with a 40-pixel move wakes him: eyes open, left leg at 345 degrees,
        // upright.
        Vector3 p = World.Screen(boy.position);
        Engine.Press(p); Engine.Frame();
        Engine.MoveTo(p + new Vector3(40, 40, 0)); Engine.Frame();
        Engine.Run(0.6f);
        Assert.Equal("eyes_open", Sprite(person, "Head/Eye"));
        Assert.Equal(345, person.Find("LeftLeg").localEulerAngles.z, 1);
        Assert.Equal(0, boy.localEulerAngles.z, 1);
        Engine.Release(); Engine.Frame();

        // The drop at (1, -0.8) lands on the chair at (1, -1), where he sits.
        Drop(boy, new Vector3(1, -0.8f, 0));
        Engine.Run(0.6f);
        Assert.Equal("bedroom_chair", boy.parent.parent.name);
        Assert.Equal("leg_left_sit", Sprite(person, "LeftLeg/Leg"));

        // Grabbed 0.8 above his origin, near the head, and dropped on the bed, he sleeps. The
        // quilt shows "quilt2", and Serialize writes state 2 again.
        Drop(boy, new Vector3(4, -1.8f, 0), new Vector3(0, 0.8f, 0));
        Engine.Run(0.6f);
        Assert.Equal("bed", boy.parent.parent.name);
        Assert.Equal("quilt2", Sprite(h.Get("bed"), "quilt"));
        Assert.Equal("eyes_close", Sprite(person, "Head/Eye"));
        boy.GetComponent<Item>().Serialize();
        Assert.Equal(2, PlayerPrefs.GetInt("boy1People_State"));

        Transform closestool = h.Get("closestool");
        // Taking him out of the closestool's place plays the flush sound.
        boy.SetParent(closestool.Find("1"), false);
        Engine.Frame();
        Assert.Contains("audio: play flush_sound", World.Output(() => boy.SetParent(h.dynimic)));
    }

    [Fact]
    public void J14_PeopleBlinkEatTakeThingsInHandBrushAndChangeClothes()
    {
        HouseScene h = HouseScene.Build("Home", "boy1");
        Transform boy = h.Get("boy1"), person = boy.Find("people");
        // Waits up to 240 frames for a blink, then expects the eyes to be open 0.6 seconds later.
        for (int i = 0; i < 240 && Sprite(person, "Head/Eye") != "eyes_close"; i++) Engine.Frame();
        Assert.Equal("eyes_close", Sprite(person, "Head/Eye"));
        Engine.Run(0.6f);
        Assert.Equal("eyes_open", Sprite(person, "Head/Eye"));

        Transform cup = h.Get("cup");
        Vector3 arm = person.Find("LeftArm/Arm").position;
        // Dropped on the left arm trigger, the cup goes into the hand place. Dropped at (4.8, -3),
        // it goes back to dynimic.
        Drop(cup, arm);
        Engine.Run(0.6f);
        Assert.Equal("people/LeftArm/Container/Place", Util.GetGameObjectPath(cup.parent, boy));
        Drop(cup, new Vector3(4.8f, -3, 0));
        Engine.Run(0.6f);
        Assert.Same(h.dynimic, cup.parent);

        Transform apple = h.Get("apple");
        // An apple dropped on the Eat trigger plays the eat sound and is destroyed within 2
        // seconds.
        string log = World.Output(() => { Drop(apple, person.Find("Head/Mouth/Eat").position); Engine.Run(2); });
        Assert.Contains("audio: play eat_sound", log);
        Assert.True(apple == null);

        Transform brush = h.Get("toothbrush");
        // The brush is held 0.5 right of and 0.1 below the Tooth trigger. While there, it is on
        // and the bubbles play. Released, it turns off, the bubbles stop within 1.1 seconds, and
        // it falls to y -4.
        brush.gameObject.AddComponent<ToothBrush>();
        Vector3 p = World.Screen(brush.position);
        Engine.Press(p); Engine.Frame();
        Engine.MoveTo(p + new Vector3(20, 20, 0)); Engine.Frame();
        Engine.MoveTo(World.Screen(person.Find("Head/Mouth/Tooth").position + new Vector3(0.5f, -0.1f, 0))); Engine.Frame(); Engine.Frame();
        Assert.True(brush.GetComponent<ToothBrush>().IsOn());
        Assert.True(person.Find("Head/Mouth/Tooth/ToothpasteBubble1").GetComponent<Particle2DSystem>().isPlaying);
        Engine.Release(); Engine.Frame();
        Assert.False(brush.GetComponent<ToothBrush>().IsOn());
        Engine.Run(1.1f);
        Assert.False(person.Find("Head/Mouth/Tooth/ToothpasteBubble1").GetComponent<Particle2DSystem>().isPlaying);
        Assert.Same(h.dynimic, brush.parent);
        Assert.Equal(-4, brush.position.y, 3);

        Transform clothes = h.Get("clothes");
        // Clothes with idx 3 dropped on his upper body save dress index 3 for boy1. The clothes
        // then hold idx 1 and land at (-2, -4).
        clothes.gameObject.AddComponent<Clothes>().idx = 3;
        Engine.Frame();
        Drop(clothes, person.position + new Vector3(0, 0.5f, 0));
        Engine.Run(1.2f);
        Assert.Equal(3, PlayerPrefs.GetInt("boy1_DressIndex"));
        Assert.Equal(1, clothes.GetComponent<Clothes>().idx);
        Assert.Equal("torso_clothes", Sprite(person, "Body/Cloth"));
        Assert.Equal(new Vector3(-2, -4, 0), clothes.position);
    }

    [Fact]
    public void J14_CapClothesAndLabCoatPicturesFollowWhereTheyLie()
    {
        HouseScene h = HouseScene.Build("Home");
        // The cap shows "cap1" inside a place whose type is named "Head", and "cap" once back
        // under dynimic.
        var cap = World.Sprite("cap", Vector3.zero, Vector2.one).AddComponent<Cap>();
        var hook = World.Sprite("Head", Vector3.zero, Vector2.one);
        var place = new GameObject("1").AddComponent<Place>();
        place.type = hook.transform;
        place.transform.SetParent(hook.transform);
        cap.transform.SetParent(place.transform);
        Assert.Equal("cap1", cap.GetComponent<SpriteRenderer>().sprite.name);
        cap.transform.SetParent(h.dynimic);
        Assert.Equal("cap", cap.GetComponent<SpriteRenderer>().sprite.name);

        Transform clothes = h.Get("clothes");
        clothes.gameObject.AddComponent<Clothes>().idx = 2;
        // With the type object renamed "hanger", clothes idx 2 placed there show "clothes0".
        hook.name = "hanger";
        Engine.Frame();
        clothes.SetParent(place.transform);
        Assert.Equal("clothes0", clothes.GetComponent<SpriteRenderer>().sprite.name);
        // A new shirt with no parent is moved under dynimic within a frame. Its sprite comes from
        // the saved shirt_DressIndex 2, not its own idx 3.
        PlayerPrefs.SetInt("shirt_DressIndex", 2);
        GameObject shirt = World.Sprite("shirt", Vector3.zero, Vector2.one);
        shirt.AddComponent<SpriteDrag>();
        shirt.AddComponent<Clothes>().idx = 3;
        Engine.Frame();
        Assert.Same(h.dynimic, shirt.transform.parent);
        Assert.Same(Resources.Load<Sprite>("Dress/2/clothes"), shirt.GetComponent<SpriteRenderer>().sprite);

        // The lab coat shows its hung sprite in the place, its held sprite after
        // ChangeToChooseType, and its floor sprite under dynimic.
        GameObject coat = World.Sprite("coat", Vector3.zero, Vector2.one, h.dynimic);
        coat.AddComponent<SpriteDrag>();
        var lab = coat.AddComponent<laboratoryCloth>();
        lab.DynimicType = Resources.Load<Sprite>("coat_floor");
        lab.staticType = Resources.Load<Sprite>("coat_hung");
        lab.chooseType = Resources.Load<Sprite>("coat_held");
        Engine.Frame();
        coat.transform.SetParent(place.transform);
        Assert.Equal("coat_hung", coat.GetComponent<SpriteRenderer>().sprite.name);
        lab.ChangeToChooseType(null);
        Assert.Equal("coat_held", coat.GetComponent<SpriteRenderer>().sprite.name);
        coat.transform.SetParent(h.dynimic);
        Assert.Equal("coat_floor", coat.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void J12_RefreshSavesNothingStairsChangeFloorsAndTheGuideShowsThreeTimes()
    {
        HouseScene h = HouseScene.Build("Home");
        // The first build shows the floor-1 guide. Stairs 1 raise the camera to y 10 and hide the
        // guide; stairs 2 bring it back to 0.
        Assert.True(h.game.newbieGuideInFloor1Stairs.gameObject.activeSelf);
        h.game.OnTouchStairs1(null);
        Engine.Run(0.6f);
        Assert.Equal(10, Camera.main.transform.position.y, 3);
        Assert.False(h.game.newbieGuideInFloor1Stairs.gameObject.activeSelf);
        h.game.OnTouchStairs2(null);
        Engine.Run(0.6f);
        Assert.Equal(0, Camera.main.transform.position.y, 3);

        // Refresh clears the Serialized flag and the saved Home items.
        h.game.OnBtnRefreshAction(null);
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("Serialized"));
        Assert.Empty(PlayerPrefsX.GetStringArray("ItemsInHome"));
        h = HouseScene.Build("Home");
        // OnTouchOut disables the touch, loads startscene and saves the scene.
        var touch = h.game.gameObject.AddComponent<SpriteTouch>();
        h.game.OnTouchOut(touch);
        Engine.Frame();
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
        Assert.False(touch.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Serialized"));
        h = HouseScene.Build("Home");
        // This is the third build since the fresh start, so the counter is 3. The fourth build no
        // longer shows the guide.
        Assert.Equal(3, PlayerPrefs.GetInt("newbieGuideInFloor1Stairs"));
        h = HouseScene.Build("Home");
        Assert.False(h.game.newbieGuideInFloor1Stairs.gameObject.activeSelf);
    }

    [Fact]
    public void J15_TheChooserOpensScrollsLetsAPersonOutAndCloses()
    {
        HouseScene h = HouseScene.Build("Home");
        Engine.Frame();
        // Opening the chooser shows a category interstitial, moves the camera to y 2 and raises
        // the canvas order to 8000.
        Assert.Contains("ad: interstitial categorypage", World.Output(() => { World.Click(h.canvas, "btn_choose"); Engine.Run(0.6f); }));
        Assert.Equal(2, Camera.main.transform.position.y, 3);
        Assert.Equal(8000, h.canvas.GetComponent<Canvas>().sortingOrder);
        Transform row = h.scroll.Place.Find("1");
        Transform first = row.GetChild(0);
        // Drags run half a unit below the first person. A 2.5-unit drag leaves the row at x -0.84,
        // and a 16-unit drag leaves it at -5.
        float y = first.position.y - 0.5f;
        World.Drag(new Vector3(7, y, 0), new Vector3(7, y, 0), new Vector3(4.5f, y, 0));
        Assert.Equal(-0.84f, h.scroll.Place.localPosition.x, 2);
        Engine.Run(0.6f);
        World.Drag(new Vector3(7.5f, y, 0), new Vector3(7.5f, y, 0), new Vector3(-8.5f, y, 0));
        Assert.Equal(-5, h.scroll.Place.localPosition.x, 3);
        Engine.Run(0.6f);

        // The fourth person is pulled up 160 pixels and dropped in the house at (-2, -4). The row
        // keeps 7 people, still ordered left to right.
        first = row.GetChild(3);
        Vector3 p = World.Screen(first.position);
        Engine.Press(p); Engine.Frame();
        Engine.MoveTo(p + new Vector3(0, 160, 0)); Engine.Frame();
        Engine.Frame();
        Engine.MoveTo(World.Screen(new Vector3(-0.5f, -0.3f, 0))); Engine.Frame();
        Engine.Release(); Engine.Frame();
        Engine.Run(0.6f);
        Assert.Same(h.dynimic, first.parent);
        Assert.Equal(new Vector3(-2, -4, 0), first.position);
        Assert.Equal(7, row.childCount);
        Engine.Run(0.6f);
        Assert.True(row.GetChild(0).position.x < row.GetChild(1).position.x);

        // After 10.5 seconds the chooser hides itself and the camera returns to y 0.
        // CloseChoosePeople then shows it again; after btn_quit, the same call hides it.
        Engine.Run(10.5f);
        Assert.False(h.chooser.gameObject.activeSelf);
        Assert.Equal(0, Camera.main.transform.position.y, 3);
        h.chooseButton.CloseChoosePeople();
        Engine.Run(0.3f);
        Assert.True(h.chooser.gameObject.activeSelf);
        World.Click(h.canvas, "chooseBar/btn_quit");
        h.chooseButton.CloseChoosePeople();
        Engine.Run(0.3f);
        Assert.False(h.chooser.gameObject.activeSelf);
    }

    [Fact]
    public void J15_WhatChooserPeopleCarryInTheLaboratoryIsSavedAndComesBack()
    {
        // A cup in girl1's chooser hand in the laboratory is saved under
        // ItemsInlaboratoryPeopleCan and restored once on rebuild.
        HouseScene h = HouseScene.Build("laboratory");
        Transform hand = h.scroll.Place.Find("1/girl1/people/LeftArm/Container/Place");
        h.Get("cup").SetParent(hand, false);
        h.game.OnBtnBackAction(h.canvas.Find("btn_choose").GetComponent<UnityEngine.UI.Button>());
        Engine.Frame();
        Assert.Contains("cup", PlayerPrefsX.GetStringArray("ItemsInlaboratoryPeopleCan"));

        h = HouseScene.Build("laboratory");
        Engine.Run(0.5f);
        hand = h.scroll.Place.Find("1/girl1/people/LeftArm/Container/Place");
        Assert.Equal("cup", hand.GetChild(0).name);
        Assert.Single(Object.FindObjectsOfType<Item>(), i => i.name == "cup");
    }

    [Fact]
    public void J15_AThingHeldInTheHouseGoesWithItsPersonIntoTheLaboratoryBar()
    {
        // girl1 takes the toothbrush in the laboratory, and girl2 takes the cup in Home. The
        // laboratory chooser then shows both, each in its person's hand.
        HouseScene h = HouseScene.Build("laboratory");
        h.Get("toothbrush").SetParent(h.scroll.Place.Find("1/girl1/people/LeftArm/Container/Place"), false);
        h.game.OnBtnBackAction(h.canvas.Find("btn_choose").GetComponent<UnityEngine.UI.Button>());
        Engine.Frame();
        h = HouseScene.Build("Home", "girl2");
        Object.DestroyImmediate(h.Get("toothbrush").gameObject); // the game names each thing once
        h.Get("cup").SetParent(h.Get("girl2/people/LeftArm/Container/Place"), false);
        h.game.OnBtnBackAction(h.canvas.Find("btn_choose").GetComponent<UnityEngine.UI.Button>());
        Engine.Frame();

        h = HouseScene.Build("laboratory");
        Engine.Run(0.5f);
        Assert.Equal("cup", h.scroll.Place.Find("1/girl2/people/LeftArm/Container/Place").GetChild(0).name);
        Assert.Equal("toothbrush", h.scroll.Place.Find("1/girl1/people/LeftArm/Container/Place").GetChild(0).name);
    }

    [Fact]
    public void J13_TheRelationTableAnswersFitsCarriedThingsAndContainers()
    {
        // A relation of 2 means cup fits the table and 0 means coal does not. An unknown container
        // or thing gives -1, and exactly four things can be carried.
        ContainerData data = ContainerData.instance;
        Assert.Equal(2, data.GetObjsRelation("cup", "table"));
        Assert.Equal(0, data.GetObjsRelation("coal", "table"));
        Assert.Equal(-1, data.GetObjsRelation("cup", "moon"));
        Assert.Equal(-1, data.GetObjsRelation("rocket", "table"));
        Assert.Equal(new[] { "cup", "hat", "glasses", "toothbrush" }, data.GettakeChild());
        Assert.Contains("peopleCan", data.GetAllContainer());
    }
}
