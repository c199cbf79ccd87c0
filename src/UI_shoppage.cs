/*
 * Shop panel. Each time it is enabled, it reloads the localized text and fonts for the restore
 * button and the four product rows. On start it wires the buttons. Each price button sets the
 * child UI_confirm box to its product's purchase type and shows it, so a purchase goes through
 * that box. Restore calls IapManager directly. The quit button, like CloseShop, just deactivates
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UI_shoppage : MonoBehaviour
{

    private JsonData UIjsondata;

    /// <summary>
    /// This runs on every activation, not only the first, so the labels pick up any language chosen
    /// since the panel was last shown.
    /// </summary>
    private void OnEnable()
    {
        RefreshText();
    }

    private void Start()
    {
        transform.Find("scrollRect/Content/bg_all/btn_price").GetComponent<Button>().onClick.AddListener(

                () =>
                {
                    AudioPlayer.Instance.PlayUIButtonSound();

                    // The type is set before the box is activated. The fire, water and wind
                    // handlers below repeat these two steps with their own types.
                    transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.buyall);

                    transform.Find("UI_confirm").gameObject.SetActive(true);
                }

                );

        transform.Find("scrollRect/Content/bg_fire/btn_price").GetComponent<Button>().onClick.AddListener(

                () =>
                {

                    AudioPlayer.Instance.PlayUIButtonSound();

                    transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.buyfire);

                    transform.Find("UI_confirm").gameObject.SetActive(true);
                }

                );

        transform.Find("scrollRect/Content/bg_water/btn_price").GetComponent<Button>().onClick.AddListener(

                () =>
                {

                    AudioPlayer.Instance.PlayUIButtonSound();

                    transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.buywater);

                    transform.Find("UI_confirm").gameObject.SetActive(true);
                }

                );

        transform.Find("scrollRect/Content/bg_wind/btn_price").GetComponent<Button>().onClick.AddListener(

                () =>
                {

                    AudioPlayer.Instance.PlayUIButtonSound();

                    transform.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.buywind);

                    transform.Find("UI_confirm").gameObject.SetActive(true);
                }

                );

        transform.Find("btn_restore").GetComponent<Button>().onClick.AddListener(

                () =>
                {

                    AudioPlayer.Instance.PlayUIButtonSound();

                    // Restore goes straight to IapManager with no confirm box, unlike the purchase
                    // buttons.
                    IapManager.instance.Restore();
                }

                );

        transform.Find("btn_quit").GetComponent<Button>().onClick.AddListener(

            () =>
            {

                AudioPlayer.Instance.PlayUIButtonSound();

                this.gameObject.SetActive(false);

            }

            );

    }


    /// <summary>
    /// Same effect as the quit button but without the click sound; it is public so other code can
    /// close the shop.
    /// </summary>
    public void CloseShop()
    {
        transform.gameObject.SetActive(false);
    }

    private void RefreshText()
    {
        // The table is fetched fresh on each refresh, so it follows the current language.
        UIjsondata = LanguageManager.instance.GetUILanguage();



        transform.Find("btn_restore/txt_restore").GetComponent<Text>().text = UIjsondata["Restore"].ToString();

        transform.Find("scrollRect/Content/bg_all/txt_message").GetComponent<Text>().text = UIjsondata["Full version"].ToString();

        transform.Find("scrollRect/Content/bg_fire/txt_message").GetComponent<Text>().text = UIjsondata["Thermal power plant"].ToString();

        transform.Find("scrollRect/Content/bg_water/txt_message").GetComponent<Text>().text = UIjsondata["Hydropower plant"].ToString();

        transform.Find("scrollRect/Content/bg_wind/txt_message").GetComponent<Text>().text = UIjsondata["Wind power plant"].ToString();

        // Only the four product labels get the language font here.
        transform.Find("scrollRect/Content/bg_all/txt_message").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("scrollRect/Content/bg_fire/txt_message").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("scrollRect/Content/bg_water/txt_message").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("scrollRect/Content/bg_wind/txt_message").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }
}
