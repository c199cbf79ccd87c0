/*
 * Panel with a timer label and a settings button. On start it localizes the button label's text
 * and font and mirrors the label for Arabic. The button moves the shared settings panel under the
 * scene Canvas, stretches it to fill, calls KeepEyeSetting and shows it. SetTime writes a seconds
 * value as minutes:seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class UI_relaxpage : MonoBehaviour {

    private JsonData UIjsondata;

    private void Start()
    {

        UIjsondata = LanguageManager.instance.GetUILanguage();


        if (LanguageManager.instance.GetisArabic())
        {
            // A 180° turn about Y mirrors the label. Any other language gets zero rotation.
            transform.Find("btn_setting/txt_setting").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.Find("btn_setting/txt_setting").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
        }

        transform.Find("btn_setting/txt_setting").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("btn_setting/txt_setting").GetComponent<Text>().text = UIjsondata["Close Now"].ToString();

        transform.Find("btn_setting").GetComponent<Button>().onClick.AddListener(

            () =>
            {
                AudioPlayer.Instance.PlayUIButtonSound();

                // SetParent keeps world scale by default, so scale is reset to 1. Zeroing both
                // offsets then stretches the panel to the Canvas edges.
                GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
                GameSettingCon.instance.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                GameSettingCon.instance.KeepEyeSetting();

                GameSettingCon.instance.gameObject.SetActive(true);

            }

            );
    }

    //设置时间
    public void SetTime(float time)
    {
        transform.Find("bg_time/txt_time").GetComponent<Text>().text = TransformTimeStyle(time);
    }
    //将时间转换为正常显示的样式
    private string TransformTimeStyle(float timef)
    {
        // Fractions are dropped before the split. 125.7 becomes 125, giving minute 2 and second 5,
        // shown as 2:05. 600 shows 10:00. Minutes are not capped, so 3725 shows 62:05.
        int minute = ((int)timef) / 60;
        int second = ((int)timef) % 60;

        if (second < 10)
        {
            return minute + ":0" + second;
        }
        else
        {
            return minute + ":" + second;
        }
    }
}
