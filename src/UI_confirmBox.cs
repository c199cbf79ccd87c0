/*
 * Shows a parental gate. The user types a birth year on an on-screen keypad, and if the age works
 * out to between 16 and 100, the box closes and runs the action chosen earlier through
 * SetCurrentType. That action may open a web page, the store rating page or a full-version
 * purchase. Typed digits collect in a shared StringBuilder: each keypad handler appends to it, the
 * delete button trims it and RefreshText clears it. RefreshText runs on every OnEnable, so each
 * opening starts with an empty entry and freshly localized prompts. Awake publishes the component
 * through the static instance field.
 */
using LitJson;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_confirmBox : MonoBehaviour {
    /// <summary>
    /// Set in Awake to whichever instance woke last; a later one replaces it.
    /// </summary>
    public static UI_confirmBox instance;
    /// <summary>
    /// Digits typed so far. The keypad handlers cap it at four characters.
    /// </summary>
    StringBuilder date = new StringBuilder();

    JsonData UIjsondata;

    public enum confirmType
    {
        more,
        none,
        evalution,
        buyall,
        buyfire,
        buywater,
        buywind,
        dinosaur,
        boybody,
        girlbody
    }

    /// <summary>
    /// The action to run after a correct answer. It is read only when the check button is pressed,
    /// so callers set it and then activate the box.
    /// </summary>
    confirmType currentType = confirmType.none;

    /// <summary>
    /// Nothing resets this after use, so the type stays until the next call.
    /// </summary>
    public void SetCurrentType(confirmType ctype)
    {
        currentType = ctype;
    }

    /// <summary>
    /// Runs on every activation and clears the previous entry.
    /// </summary>
    private void OnEnable()
    {
        RefreshText();
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        transform.Find("number/btn_1").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // Digits after the fourth are ignored, so the entry never grows past a four-digit
            // year; every other digit button applies the same cap.
            if(date.Length<4)
            {
                date.Append("1");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("2");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_3").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("3");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_4").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("4");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_5").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("5");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_6").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("6");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_7").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("7");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_8").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("8");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_9").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("9");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_0").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            if (date.Length < 4)
            {
                date.Append("0");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_check").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            int enterdate;
            // An empty entry fails to parse and becomes 0. That gives an age equal to the current
            // year, which fails the upper bound of 100.
            if (!int.TryParse(date.ToString(), out enterdate))
                enterdate = 0;
            // The year goes through a string and is parsed back, which yields the plain integer
            // year.
            int thisyeardate = int.Parse(System.DateTime.Now.Year.ToString());
            // Age is the current year minus the entered year, and both bounds are inclusive. An
            // entry 16 years before the current year passes and one 15 years before fails. A year
            // later than the current one gives a negative age and fails.
            if ((thisyeardate-enterdate)>=16&&(thisyeardate - enterdate)<=100)
            {
                this.gameObject.SetActive(false);

                // buyfire, buywater, buywind and none have no case here, so for them a correct
                // answer only closes the box.
                switch (currentType)
                {
                    case confirmType.more:
                        OpenWebPage.instance.OpenPage("http://kids-games.example/apps");
                        break;
                    case confirmType.evalution:
                        OpenWebPage.instance.OpenEvaluationAppstore();
                        break;

                    case confirmType.buyall:
                        IapManager.instance.BuyFullVersion();
                        break;

                    case confirmType.dinosaur:
                        OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/dinosaur-games-car-drive/idAPP_ID_PLACEHOLDER?l=zh&ls=1&mt=8");
                        break;

                    case confirmType.boybody:
                        OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_PLACEHOLDER?mt=8");
                        break;

                    case confirmType.girlbody:
                        OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_PLACEHOLDER?mt=8");
                        break;

                    default:
                        break;
                }
            }
            else
            {
                // A wrong answer clears the entry so the year must be typed again, and the box
                // stays open.
                date.Remove(0, date.Length);
                AudioPlayer.Instance.PlayUIButtonSound();
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_delete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // The guard stops Remove from running on an empty builder, where a start index of -1
            // would throw.
            if (date.Length > 0)
            {
                date.Remove(date.Length - 1, 1);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });

        transform.Find("number/btn_quit").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // Quitting hides the box without clearing the entry; the next OnEnable clears it.
            this.gameObject.SetActive(false);
        });
    }

    public void RefreshText()
    {
        // Because OnEnable calls this method, the entry resets on each opening.
        date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

        UIjsondata = LanguageManager.instance.GetUILanguage();
        // The keys are the English prompt texts, and the JSON returns the localized string for
        // each one.
        transform.Find("number/txt_msg1").GetComponent<Text>().text = UIjsondata["Are you a grown-up?"].ToString();
        transform.Find("number/txt_msg2").GetComponent<Text>().text = UIjsondata["Please enter your year of birth."].ToString();
        transform.Find("number/txt_msg3").GetComponent<Text>().text = UIjsondata["Message"].ToString();
        transform.Find("number/txt_msg1").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg2").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg3").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }
	
}
