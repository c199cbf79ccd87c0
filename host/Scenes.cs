// The scenes and prefabs of the start example, built from the game's classes with just the objects
// and children that their scripts look up or are wired to.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Registered builders make only the objects the game scripts reach, so child names and nesting
/// here must match the paths those scripts pass to transform.Find, such as GameSettingCon's
/// "normal/btn_music/txt".
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("loading", BuildLoading);
        Engine.AddScene("startscene", BuildStartScene);
        Engine.AddPrefab("UIPrefab/RelaxPage", BuildRelaxPage);
        // The shop-all prefab reuses BuildShopPage with no parent, so its root is a root object
        // named UI_shopall; startscene builds its own copy, named UI_shoppage, under the canvas.
        Engine.AddPrefab("Lorrofen/UI_shopall", () => BuildShopPage("UI_shopall", null));
    }

    /// <summary>
    /// Every object gets a RectTransform from the constructor and is parented with
    /// worldPositionStays false before its components are added in the given order, so each
    /// component is already in place in the hierarchy when it is attached.
    /// </summary>
    public static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static Button Btn(string name, Transform parent) => Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
    public static Text Txt(string name, Transform parent) => Ui(name, parent, typeof(Text)).GetComponent<Text>();

    /// <summary>
    /// The MainCamera tag is what Camera.main looks up; SpriteDrag, SpriteTouch and
    /// RenderTexturePainter all go through Camera.main.
    /// </summary>
    public static Camera MainCamera()
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// The canvas is a root object named Canvas, and GameSettingCon's lookup of Canvas/RelaxPage
    /// depends on that name.
    /// </summary>
    public static Canvas Canvas()
    {
        return Ui("Canvas", null, typeof(Canvas), typeof(GraphicRaycaster)).GetComponent<Canvas>();
    }

    static void BuildLoading()
    {
        MainCamera();
        var manager = new GameObject("GameManager");
        manager.AddComponent<GameManager>();
        BuildGameSetting(manager.transform);

        Canvas canvas = Canvas();
        GameObject loading = Ui("loading", canvas.transform, typeof(Image));
        loading.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Ui("star", loading.transform, typeof(Animator));
        Ui("logo", loading.transform, typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        loading.AddComponent<UI_startAnimation>();
    }

    public static GameObject BuildGameSetting(Transform parent)
    {
        GameObject setting = Ui("GameSetting", parent);
        // The page is inactive before GameSettingCon is added, so its Awake, which wires the
        // buttons and sets GameSettingCon.instance, waits until the page is first shown.
        setting.SetActive(false);
        Btn("btn_close", setting.transform);
        Transform normal = Ui("normal", setting.transform).transform;
        Txt("txt", Btn("btn_music", normal).transform);
        Txt("txt", Btn("btn_sound", normal).transform);
        Transform keepeye = Ui("keepeye", setting.transform).transform;
        Txt("txt", Btn("btn_keepeye", keepeye).transform);
        setting.AddComponent<GameSettingCon>();
        return setting;
    }

    static void BuildStartScene()
    {
        Camera camera = MainCamera();
        Canvas canvas = Canvas();
        Transform c = canvas.transform;
        Btn("btn_parent", c);
        Btn("btn_shop", c);
        Btn("btn_refresh", c);
        GameObject ui = Ui("UI", c);
        ui.SetActive(false);
        GameObject logo = Ui("logo", ui.transform);
        logo.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 600);
        Btn("btn_play", logo.transform);
        Ui("sign", logo.transform, typeof(Image));
        Button evalute = Btn("btn_evalute", c);
        Txt("txt_evalute", evalute.transform);
        GameObject tips = Ui("tips", c, typeof(Image));
        tips.SetActive(false);
        BuildShopPage("UI_shoppage", c).SetActive(false);

        // UI_startscene is added after every child exists, but camTrans and tips are assigned only
        // after AddComponent returns, so any Awake run by the add still sees them unset.
        var start = canvas.gameObject.AddComponent<UI_startscene>();
        start.camTrans = camera.transform;
        start.tips = tips.transform;
        evalute.onClick.AddListener(() => start.EvaluteBtnClick(evalute));

        // LockCon is attached only after its water, fire and wind children exist.
        var locks = new GameObject("LockCon");
        new GameObject("water").transform.SetParent(locks.transform);
        new GameObject("fire").transform.SetParent(locks.transform);
        new GameObject("wind").transform.SetParent(locks.transform);
        locks.AddComponent<LockCon>();

        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    public static GameObject BuildShopPage(string name, Transform parent)
    {
        GameObject shop = Ui(name, parent);
        Transform content = Ui("Content", Ui("scrollRect", shop.transform).transform).transform;
        foreach (string bg in new[] { "bg_all", "bg_fire", "bg_water", "bg_wind" })
        {
            Transform item = Ui(bg, content).transform;
            Btn("btn_price", item);
            Txt("txt_message", item);
        }
        Txt("txt_restore", Btn("btn_restore", shop.transform).transform);
        Btn("btn_quit", shop.transform);

        // The confirm box is built before UI_shoppage is added, so the page's children are
        // complete when it is attached.
        BuildConfirm(shop.transform);
        shop.AddComponent<UI_shoppage>();
        return shop;
    }

    public static UI_confirmBox BuildConfirm(Transform parent)
    {
        GameObject confirm = Ui("UI_confirm", parent);
        confirm.SetActive(false);
        Transform number = Ui("number", confirm.transform).transform;
        foreach (string b in new[] { "btn_0", "btn_1", "btn_2", "btn_3", "btn_4", "btn_5", "btn_6", "btn_7", "btn_8", "btn_9", "btn_check", "btn_delete", "btn_quit" })
            Btn(b, number);
        foreach (string t in new[] { "txt_date", "txt_msg1", "txt_msg2", "txt_msg3" })
            Txt(t, number);
        return confirm.AddComponent<UI_confirmBox>();
    }

    static GameObject BuildRelaxPage()
    {
        // The page is built with no parent; GameSettingCon finds it as Canvas/RelaxPage only once
        // it sits under the Canvas object.
        GameObject page = Ui("RelaxPage", null);
        Txt("txt_setting", Btn("btn_setting", page.transform).transform);
        Txt("txt_time", Ui("bg_time", page.transform).transform);
        page.AddComponent<UI_relaxpage>();
        return page;
    }
}
