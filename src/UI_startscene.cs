/*
 * Start-scene menu. It shows ads, sets the camera's x from GameManager, and blinks a tips object
 * when TipsManager asks. It localizes the rate button and logo sign and wires the refresh, play,
 * settings and shop buttons. On a first game the menu buttons are hidden and a logo with a play
 * button drops in. Pressing play brings back the settings and refresh buttons. A successful rating
 * stores Evalute=1 and refreshes locks.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;


public class UI_startscene : MonoBehaviour {

    private JsonData UIjsondata;

    public Transform camTrans;

    public Transform tips;



    string signTexPath = "StartScene/logo/logo_";

    private bool isshowTip = false;

    private float timer = 0.0f;

    private void Awake()
    {
    }

    private void Start()
    {

        ADManager.instance.Showbanner();

        PluginManager.Instance.ShowNativeIconAd();

        // This subscription is removed in OnDestroy, so the plugin event does not keep calling
        // this page after it is destroyed.
        PluginManager.Instance.OnRateusSuccedEvent += RateusSucceed;

        Vector3 camPos = Camera.main.transform.position;

        Camera.main.transform.position = new Vector3(GameManager.instance.GetCameraPos(), camPos.y, camPos.z);

        //判断显示不显示tips
        if (TipsManager.instance.GetstartTipgame())
        {
            isshowTip = true;
            tips.gameObject.SetActive(true);
        }


        AudioPlayer.Instance.PlayBgMusic("main_bgm");

        ChangeSign();

        if (GameData.instance.getIsfirstGame())
        {
            transform.Find("btn_parent").gameObject.SetActive(false);
            transform.Find("btn_shop").gameObject.SetActive(false);
            transform.Find("btn_refresh").gameObject.SetActive(false);
            transform.Find("UI").gameObject.SetActive(true);
            // Slides the logo to anchored y 0 over one second with a bounce ease, starting from
            // wherever the layout placed it.
            transform.Find("UI/logo").GetComponent<RectTransform>().DOAnchorPosY(0.0f, 1.0f).SetEase(Ease.OutBounce);
        }
        else
        {
            transform.Find("UI").gameObject.SetActive(false);
        }

        transform.Find("btn_refresh").GetComponent<Button>().onClick.AddListener(

                () =>
                {
                    AudioPlayer.Instance.PlayUIButtonSound();
                    // Sets the Serialized PlayerPrefs flag to 0, then has GameData rebuild its
                    // relation data.
                    PlayerPrefs.SetInt("Serialized", 0);
                    GameData.instance.RefreshPoepleRelation();
                }

                );

        transform.Find("UI/logo/btn_play").GetComponent<Button>().onClick.AddListener(

                      () =>
                      {
                          AudioPlayer.Instance.PlayUIButtonSound();

                          transform.Find("UI").gameObject.SetActive(false);
                          transform.Find("btn_parent").gameObject.SetActive(true);
                          transform.Find("btn_refresh").gameObject.SetActive(true);
                      }

                      );

        transform.Find("btn_parent").GetComponent<Button>().onClick.AddListener(

                      () =>
                      {
                          AudioPlayer.Instance.PlayUIButtonSound();

                          // Same reparent-and-stretch steps as the rest page's settings button,
                          // but this one calls normalSetting.
                          GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
                          GameSettingCon.instance.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                          GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                          GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                          GameSettingCon.instance.normalSetting();
                          GameSettingCon.instance.gameObject.SetActive(true);

                      }

                      );


        transform.Find("btn_shop").GetComponent<Button>().onClick.AddListener(

                      () =>
                      {
                          AudioPlayer.Instance.PlayUIButtonSound();

                          transform.Find("UI_shoppage").gameObject.SetActive(true);
                      }

                      );

    }

    public void ChangeSign()
    {
        UIjsondata = LanguageManager.instance.GetUILanguage();

        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().text = UIjsondata["Rate Us"].ToString();

        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        // The sprite path is signTexPath followed by the current language name, loaded from
        // Resources. SetNativeSize then resizes the image to the new sprite.
        transform.Find("UI/logo/sign").GetComponent<Image>().sprite = Resources.Load<Sprite>(signTexPath + LanguageManager.instance.GetLanguageName());

        transform.Find("UI/logo/sign").GetComponent<Image>().SetNativeSize();
    }

    /// <summary>
    /// While tips are enabled, frame time adds up until the timer passes 3.0. The tips object then
    /// flips visibility and the timer restarts, so it shows for about 3 s and hides for about 3 s.
    /// </summary>
    private void Update()
    {
        if (isshowTip)
        {
            if (timer < 3.0f)
            {
                timer += Time.deltaTime;
            }
            else
            {
                tips.gameObject.SetActive(!tips.gameObject.activeSelf);
                timer = 0.0f;

            }
        }
    }

	/// <summary>
	/// A successful rating is reported later through OnRateusSuccedEvent, which RateusSucceed
	/// handles.
	/// </summary>
	public void EvaluteBtnClick(Button button)
	{
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
	}

    private void RateusSucceed()
    {
        PlayerPrefs.SetInt("Evalute", 1);
        LockCon.instance.RefreshLock();
    }

    private void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateusSucceed;
        ADManager.instance.Hidebanner();
    }
}
