/*
 * Runs a "more games" button and its pop-up list. Every 3 seconds, Update moves the button's
 * sprite on to the next of three resources and flips it into view with a half-second rotation.
 * Opening the list refreshes the localized names. Each list entry, like the three public
 * OpenMoregame methods, sets a confirmType on the child UI_confirm box and activates it, so the
 * age gate runs before any link opens.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UI_moreButtonCon : MonoBehaviour {
    /// <summary>
    /// Seconds since the last sprite change.
    /// </summary>
    float timer = 0;
    /// <summary>
    /// Index of the current sprite, from 1 to 3. It is appended to btnbgPath to form the resource
    /// path.
    /// </summary>
    int currentBgNum = 1;
    string btnbgPath = "Texture/2_start/btn_more";
    JsonData UIjsondata;

    // Use this for initialization
    void Start()
    {
        transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            RefreshText();
            transform.Find("more").gameObject.SetActive(true);
        });

        transform.Find("more/Content/bg1/btn_dinosaur").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // The type is set before activation. Activation then fires the confirm box's OnEnable,
            // which clears any earlier entry.
            transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.dinosaur);
            transform.Find("UI_confirm").gameObject.SetActive(true);
        });

        transform.Find("more/Content/bg2/btn_body").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.boybody);
            transform.Find("UI_confirm").gameObject.SetActive(true);
        });

        transform.Find("more/Content/bg3/btn_child").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.girlbody);
            transform.Find("UI_confirm").gameObject.SetActive(true);
        });

        transform.Find("more/btn_quit").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("more").gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Also refreshes when this object is re-enabled, so the names follow a language change made
    /// while it was inactive.
    /// </summary>
    private void OnEnable()
    {
        RefreshText();
    }

    // Update is called once per frame
    void Update()
    {
        if (timer < 3)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;

            // Wraps 3 back to 1. Starting from 1, the sequence runs 2, 3, 1, 2, and so on, so the
            // first switch, after 3 seconds, loads Texture/2_start/btn_more2.
            if(currentBgNum == 3)
            {
                currentBgNum = 1;
            }
            else
            {
                currentBgNum += 1;
            }
            // Resources.Load returns null when no Sprite exists at that path in a Resources
            // folder, and the Image would then have no sprite.
            transform.Find("btn_more").GetComponent<Image>().sprite = Resources.Load<Sprite>(btnbgPath + currentBgNum.ToString());
            // Snapping to 90 degrees around Y turns the button edge-on, and the tween then turns
            // it face-on over 0.5 seconds. This makes the new sprite look as if it flips into
            // view.
            transform.Find("btn_more").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 90, 0);
            transform.Find("btn_more").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f);
        }
    }

    private void RefreshText()
    {
        UIjsondata = LanguageManager.instance.GetUILanguage();
        transform.Find("more/Content/bg1/btn_dinosaur/txt_name").GetComponent<Text>().text = UIjsondata["Dinosaur Games"].ToString();
        transform.Find("more/Content/bg2/btn_body/txt_name").GetComponent<Text>().text = UIjsondata["Human Body Boys"].ToString();
        transform.Find("more/Content/bg3/btn_child/txt_name").GetComponent<Text>().text = UIjsondata["Human Body Girls"].ToString();

        transform.Find("more/Content/bg1/btn_dinosaur/txt_name").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("more/Content/bg2/btn_body/txt_name").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("more/Content/bg3/btn_child/txt_name").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }

    /// <summary>
    /// Does the same as the dinosaur list button's listener, as a public method.
    /// </summary>
    public void OpenMoregame_dinosaur()
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.dinosaur);
        transform.Find("UI_confirm").gameObject.SetActive(true);
    }

    public void OpenMoregame_boyBody()
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.boybody);
        transform.Find("UI_confirm").gameObject.SetActive(true);
    }

    public void OpenMoregame_girlBody()
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.girlbody);
        transform.Find("UI_confirm").gameObject.SetActive(true);
    }
}
