// J12..J15, J19 and J21: the house scenes, their people, drag and drop, the chooser and the little things.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HouseTests
{
    public HouseTests() => World.Fresh();

    [Fact]
    public void J12_ASavedSceneComesBackAndTheBackButtonSavesPeople()
    {
        GameData.instance.SavePeopleInscene(GameData.instance.peopleNames.FindAll(n => n != "boy1"), "Home");
        House h = House.Build("Home", "boy1");
        Assert.Null(h.scroll.Place.Find("1/boy1"));
        Assert.Equal(7, h.scroll.Place.Find("1").childCount);
        Assert.Equal(1, PlayerPrefs.GetInt("newbieGuideInFloor1Stairs"));
        Transform cup = h.Get("cup");
        World.Drag(cup.position, new Vector3(-3, -2.5f, 0), new Vector3(-4, -1.8f, 0));
        Engine.Run(0.6f);
        Assert.Equal("1", cup.parent.name);
        Assert.Equal("table", cup.parent.parent.name);

        string log = World.Output(() => { h.game.OnBtnBackAction(h.canvas.Find("btn_choose").GetComponent<UnityEngine.UI.Button>()); Engine.Frame(); });
        Assert.Contains("ad: interstitial homepage", log);
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("Serialized"));
        Assert.Contains("cup", PlayerPrefsX.GetStringArray("ItemsInHome"));
        Assert.Equal("Home", GameData.instance.GetPeopleRelation()["boy1"]);
        Assert.Equal("", GameData.instance.GetPeopleRelation()["girl1"]);

        h = House.Build("Home", "boy1");
        Engine.Run(0.5f);
        Assert.Equal("table", h.Get("table/1/cup").parent.parent.name);
        Assert.Single(Object.FindObjectsOfType<Item>(), i => i.name == "cup");
        Assert.NotNull(h.Get("boy1"));
        Assert.Null(GameObject.Find("Canvas/loading"));
    }
}
