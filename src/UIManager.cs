/*
 * Lazily created singleton that loads UI pages and effects from Resources and attaches them to a
 * canvas the caller passes in; it also locks the screen and loads scenes after a delay. Prefabs
 * are cached in static fields on first use, so later calls skip Resources.Load. The parental gate
 * and settings page also keep one static instance that is reused and reparented, while the other
 * pages get a new instance on each call. Each page is parented, its scale is reset and its rect
 * offsets are zeroed. Screen locking switches off the scene's EventSystem, found by name, with an
 * optional timed unlock run by a second coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Backing field for the singleton, set either by Awake on a scene-placed instance or by the
	/// instance getter.
	/// </summary>
	private static UIManager _instance;
	public static UIManager instance
	{
		get
		{
			// Unity's overloaded == treats a destroyed component as null as well, so an instance
			// lost with its object is replaced by a new one here.
			if (_instance == null)
			{
				GameObject obj = new GameObject();
				obj.name = "UIManager";
				// AddComponent runs Awake at once on this active new object while isAwakeInit
				// still holds its initial true, so Awake also registers it and calls
				// DontDestroyOnLoad on it.
				UIManager ui = obj.AddComponent<UIManager>();
				_instance = ui;
				_instance.isAwakeInit = false;
			}
			return _instance;
		}
	}
    /// <summary>
    /// True by default, so an instance placed in a scene registers itself in Awake and survives
    /// scene loads.
    /// </summary>
    private bool isAwakeInit = true;

    #region prefabs

	//防沉迷页面
    private static GameObject parentalGatePrefab;
    /// <summary>
    /// Single shared gate instance reused across calls; because UnityEngine.Object == reports
    /// destroyed objects as null, a gate destroyed along with its canvas is rebuilt on the next
    /// call.
    /// </summary>
    private static GameObject parentalGate;

	//设置的预制件
	private static GameObject settingPrefab;
	/// <summary>
	/// Shared settings page, reused and reparented the same way as parentalGate.
	/// </summary>
	private static GameObject settingInst;
  
    //Releax的预制件
	private static GameObject releaxPrefab;

	//shop的预制件
	private static GameObject shopPrefab;

    //赞赏页面
    private static GameObject EvalutePrefab;

    //兑换页面
    private static GameObject ExchangePrefab;

    //关于我们
    private static GameObject AboutPagePrefab;

    //ADtip
    private static GameObject ADshowPrefab;

    //evaluteunlock
    private static GameObject unlockPrefab;

    #endregion

    
	/// <summary>
	/// Whichever instance wakes last with the flag set becomes the singleton, replacing any earlier
	/// one.
	/// </summary>
	void Awake()
	{
		if (isAwakeInit)
		{
			DontDestroyOnLoad(gameObject);
			_instance = this;
		}
	}

    public static readonly float LevelUpTime = 2f;

	public static readonly float PeriodUpTime = 2f;

	private void OpenScene(string sceneName, float delayTime = 0f, bool syncOpen=false)
	{
	}

	/// <summary>
	/// A non-positive unlockTime, including the default -1, leaves input off until UnlockScreen is
	/// called.
	/// </summary>
	public void LockScreen(float unlockTime=-1f)
	{
		StartCoroutine(LockScreenCoroutine(unlockTime));
	}

	public void UnlockScreen()
	{
		StartCoroutine(UnlockScreenCoroutine(0));

	}
	public IEnumerator LockScreenCoroutine(float unlockTime)
	{
		// Input is switched off only after this short wait, not at the moment LockScreen is
		// called.
		yield return new WaitForSeconds(0.01f);
        // The EventSystem is looked up by object name on each call, so the scene's object must be
        // named exactly EventSystem.
        GameObject go = GameObject.Find("EventSystem");
        UnityEngine.EventSystems.EventSystem eventSystem = go.GetComponent<UnityEngine.EventSystems.EventSystem>();
        eventSystem.enabled = false;

        // The unlock timer starts only after the 0.01 s wait; for example, LockScreen(1.5f)
        // disables input about 0.01 s after the call and re-enables it about 1.51 s after.
        if (unlockTime > 0)
        {
            StartCoroutine(UnlockScreenCoroutine(unlockTime));
        }
    }

	public IEnumerator UnlockScreenCoroutine(float time)
	{
		yield return new WaitForSeconds(time);
        GameObject go = GameObject.Find("EventSystem");
        UnityEngine.EventSystems.EventSystem eventSystem = go.GetComponent<UnityEngine.EventSystems.EventSystem>();
        // Disabling and then enabling leaves the EventSystem enabled whatever its state was
        // before.
        eventSystem.enabled = false;
        eventSystem.enabled = true;
    }

    public static void DestroyChildren(Transform transform)
	{
        // A null transform returns without touching anything.
        if (transform == null)
        {
            return;
        }

		// Destroy is deferred to the end of the frame, so enumerating the children while
		// destroying them skips none; they still count under the parent until then.
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}

    /// <summary>
    /// 返回小游戏的选关场景
    /// </summary>
    public void BackGameSelectScene(float delay = 0.0f)
    {
        ScheduleManager.Schedule(
            () =>
            {
                string gameLevel = string.Empty;

                SceneManager.LoadScene(gameLevel);
            }, delay);
    }

    /// <summary>
    /// 返回首页
    /// </summary>
    public void GoHomeScene(float delay = 0.0f)
    {
        ScheduleManager.Schedule(
            () =>
            {
                string gameLevel = "Home";
                // Loading by name needs a scene called Home in the build's scene list.
                SceneManager.LoadScene(gameLevel);
            }, delay);
    }

    /// <summary>
    /// 显示2D的粒子效果
    /// </summary>
    /// <param name="parent">粒子效果的直接父节点</param>
    /// <param name="pos">粒子的本地坐标</param>
    /// <param name="path">相对于Resource的路径</param>
    public Particle2DSystem ShowParticle(Transform parent, Vector3 pos, string path)
    {
        // Instantiate clones the loaded asset, and the clone is cast to GameObject to reach its
        // transform.
        Transform effectRoot = (Instantiate(Resources.Load(path)) as GameObject).transform;
        // Setting parent keeps the world position, so localPosition is assigned afterwards to
        // place the effect at pos relative to parent.
        effectRoot.parent = parent;
        effectRoot.localPosition = pos;
        Particle2DSystem ps = effectRoot.GetComponent<Particle2DSystem>();
        if (!ps.playOnAwake)
        {
            // Play is handed to ScheduleManager.Schedule with Time.deltaTime as the delay, whereas
            // the Transform overload below calls Play at once.
            ScheduleManager.Schedule(() => { ps.Play(); }, Time.deltaTime);
        }
        return ps;
    }
    public Particle2DSystem ShowParticle(Transform parent, Vector3 pos, Transform particleItem)
    {
        // Instantiate on a Transform clones its whole GameObject and returns the clone's
        // Transform.
        Transform effectRoot = Instantiate(particleItem);
        effectRoot.parent = parent;
        effectRoot.localPosition = pos;
        Particle2DSystem ps = effectRoot.GetComponent<Particle2DSystem>();
        if (!ps.playOnAwake)
        {
            ps.Play();
        }
        return ps;
    }

    public void ShowParticle3D(Transform parent, Vector3 pos, string path)
    {
        Transform effectRoot = (Instantiate(Resources.Load(path)) as GameObject).transform;
        effectRoot.parent = parent;
        effectRoot.localPosition = pos;
        // GetComponentsInChildren includes the root's own ParticleSystem and, by default, only
        // active children.
        ParticleSystem[] pslist = effectRoot.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pslist.Length; i++)
        {
            if (!pslist[i].playOnAwake)
            {
                pslist[i].Play();
            }
        }
    }

    /// <summary>
    /// 实例化代理防沉迷界面
    /// </summary>
    public ParentalGate ShowParentalGate(Transform canvas)
	{
        if (canvas != null)
		{
            // Loaded once and kept in a static field, so the prefab survives scene loads and later
            // calls skip Resources.Load.
            if (parentalGatePrefab == null)
            {
                parentalGatePrefab = Resources.Load<GameObject>("UIPrefab/ParentalGate");
            }

            if (parentalGate == null)
            {
                // Created only when no live instance exists, so repeated calls move the same gate
                // to the new canvas.
                parentalGate = Instantiate(parentalGatePrefab);
            }

            parentalGate.SetActive(true);
            // RefreshText runs on every call, including when an existing gate is reused.
            parentalGate.GetComponent<ParentalGate>().RefreshText();
            // SetParent keeps the world transform by default, so under a scaled canvas the local
            // scale would not be one; the next line resets it.
            parentalGate.transform.SetParent(canvas);
            parentalGate.transform.localScale = Vector3.one;
            // Zero offsets put the rect's edges on its anchors, so if the prefab's anchors are
            // stretched the page fills the canvas.
            parentalGate.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            parentalGate.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
        return parentalGate.GetComponent<ParentalGate>();
	}

	/// <summary>
	/// 打开设置界面
	/// </summary>
	public void ShowGameSetting(Transform canvas)
	{
        if (canvas != null)
        {
            if (settingPrefab == null)
            {
                settingPrefab = Resources.Load<GameObject>("Prefabs/GameSetting/GameSetting");
            }

            if (settingInst == null)
            {
                settingInst = Instantiate(settingPrefab);
            }
            // SetActive(true) makes a previously deactivated settings instance visible again.
            settingInst.SetActive(true);
            settingInst.transform.SetParent(canvas);
            settingInst.transform.localScale = Vector3.one;
            settingInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            settingInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    /// <summary>
    /// 打开Releax界面
    /// </summary>
    public GameObject ShowReleax(Transform canvas)
    {
        if (canvas != null)
        {
            if (releaxPrefab == null)
            {
                releaxPrefab = Resources.Load<GameObject>("Prefabs/Releax/Releax");
            }

            // Unlike the gate and settings pages, a new Releax page is created on every call and
            // nothing here keeps a reference to it.
            GameObject releaxPage = Instantiate(releaxPrefab);

            releaxPage.SetActive(true);
            releaxPage.transform.SetParent(canvas);
            releaxPage.transform.localScale = Vector3.one;
            releaxPage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            releaxPage.GetComponent<RectTransform>().offsetMin = Vector2.zero;

            return releaxPage;
        }

        // With no canvas nothing is created and null is returned, so callers must check the
        // result.
        return null;
    }

    /// <summary>
    /// 打开Shop界面
    /// </summary>
    public GameObject ShowShop(Transform canvas)
    {
        if (canvas != null)
        {
            if (shopPrefab == null)
            {
                shopPrefab = Resources.Load<GameObject>("Lorrofen/UI_shopall");
            }

            // Same per-call pattern as ShowReleax: a fresh shop each time, parented and stretched
            // to the canvas.
            GameObject shop = Instantiate(shopPrefab);

            shop.SetActive(true);
            shop.transform.SetParent(canvas);
            shop.transform.localScale = Vector3.one;
            shop.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shop.GetComponent<RectTransform>().offsetMin = Vector2.zero;

            return shop;
        }

        return null;
    }

    /// <summary>
    /// 打开赞赏界面
    /// </summary>
    public void ShowEvalute(Transform canvas)
    {
        if (canvas != null)
        {
            if (EvalutePrefab == null)
            {
                EvalutePrefab = Resources.Load<GameObject>("Lorrofen/UI_EvalutePage");
            }

            GameObject rateUs = Instantiate(EvalutePrefab);
            // Renaming replaces the default name Instantiate gives, which is the prefab name plus
            // (Clone).
            rateUs.name = "Evalute";
            rateUs.SetActive(true);
            rateUs.transform.SetParent(canvas);
            rateUs.transform.localScale = Vector3.one;
            // Zeroing anchoredPosition3D also resets the z position, which the offset assignments
            // below leave untouched.
            rateUs.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            rateUs.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            rateUs.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    /// <summary>
    /// 打开兑换界面
    /// </summary>
    public void ShowExchangePage(Transform canvas)
    {
        if (canvas != null)
        {
            if (ExchangePrefab == null)
            {
                ExchangePrefab = Resources.Load<GameObject>("Lorrofen/UI_Exchange");
            }

            // Each call adds another exchange page, so repeated calls stack several pages with the
            // same name under the canvas.
            GameObject exchange = Instantiate(ExchangePrefab);
            exchange.name = "UI_Exchange";
            exchange.SetActive(true);
            exchange.transform.SetParent(canvas);
            exchange.transform.localScale = Vector3.one;
            exchange.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            exchange.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            exchange.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    /// <summary>
    /// 打开关于我们界面
    /// </summary>
    public void ShowAboutPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (AboutPagePrefab == null)
            {
                AboutPagePrefab = Resources.Load<GameObject>("Lorrofen/UI_AboutUs");
            }

            // Built like the other Lorrofen pages: loaded once, cloned per call, renamed and
            // stretched over the canvas.
            GameObject aboutUs = Instantiate(AboutPagePrefab);
            aboutUs.name = "AboutUs";
            aboutUs.SetActive(true);
            aboutUs.transform.SetParent(canvas);
            aboutUs.transform.localScale = Vector3.one;
            aboutUs.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            aboutUs.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            aboutUs.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    /// <summary>
    /// 显示广告提示界面
    /// </summary>
    public void ShowADPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (ADshowPrefab == null)
            {
                ADshowPrefab = Resources.Load<GameObject>("Lorrofen/UI_ADtip");
            }

            // The ad tip also gets a fresh instance per call, with no reference kept here.
            GameObject adTip = Instantiate(ADshowPrefab);
            adTip.name = "ADTip";
            adTip.SetActive(true);
            adTip.transform.SetParent(canvas);
            adTip.transform.localScale = Vector3.one;
            adTip.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            adTip.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            adTip.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    /// <summary>
    /// 显示解锁界面
    /// </summary>
    public void ShowUnlockPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (unlockPrefab == null)
            {
                unlockPrefab = Resources.Load<GameObject>("Lorrofen/evaluteUnlock");
            }

            // The unlock page follows the same per-call pattern: a new clone, renamed and sized to
            // fill its canvas.
            GameObject unlock = Instantiate(unlockPrefab);
            unlock.name = "evaluteUnlock";
            unlock.SetActive(true);
            unlock.transform.SetParent(canvas);
            unlock.transform.localScale = Vector3.one;
            unlock.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            unlock.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            unlock.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

}
