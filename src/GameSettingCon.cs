/*
 * The parents' settings page, the GameSetting child of the GameManager object. Its "normal" panel
 * switches music and sound on and off; its "keepeye" panel switches eye protection, and switching it
 * off also ends a rest that is showing. btn_close puts the page back under the GameManager object,
 * which outlives the scenes, and hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GameSettingCon : MonoBehaviour
{
    public static GameSettingCon instance;

    void Awake()
    {
        instance = this;

        transform.Find("btn_close").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.SetParent(GameManager.instance.transform);
            gameObject.SetActive(false);
        });

        transform.Find("normal/btn_music").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.OnBgMusic = !AudioPlayer.Instance.OnBgMusic;
            RefreshText();
        });

        transform.Find("normal/btn_sound").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.OnSound = !AudioPlayer.Instance.OnSound;
            RefreshText();
        });

        transform.Find("keepeye/btn_keepeye").GetComponent<Button>().onClick.AddListener(() =>
        {
            bool open = !GameManager.instance.GetisOpneKeepEyeMode();
            GameManager.instance.OpenKeepEyeModel(open);
            GameObject relaxPage = GameObject.Find("Canvas/RelaxPage");
            if (!open && relaxPage != null)
            {
                Destroy(relaxPage);
            }
            RefreshText();
        });
    }

    public void normalSetting()
    {
        transform.Find("normal").gameObject.SetActive(true);
        transform.Find("keepeye").gameObject.SetActive(false);
        RefreshText();
    }

    public void KeepEyeSetting()
    {
        transform.Find("normal").gameObject.SetActive(false);
        transform.Find("keepeye").gameObject.SetActive(true);
        RefreshText();
    }

    public void RefreshText()
    {
        SetLabel("normal/btn_music/txt", "Music", AudioPlayer.Instance.OnBgMusic);
        SetLabel("normal/btn_sound/txt", "Sound", AudioPlayer.Instance.OnSound);
        SetLabel("keepeye/btn_keepeye/txt", "Eye protection", GameManager.instance.GetisOpneKeepEyeMode());
    }

    void SetLabel(string path, string key, bool on)
    {
        JsonData UIjsondata = LanguageManager.instance.GetUILanguage();
        Text text = transform.Find(path).GetComponent<Text>();
        text.text = UIjsondata[key] + " " + UIjsondata[on ? "On" : "Off"];
        text.font = LanguageManager.instance.GetFont();
    }
}
