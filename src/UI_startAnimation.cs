/*
 * Start-up splash. It counts launches in PlayerPrefs to decide whether tips show and checks
 * purchases. It then fades in the background, plays the star animation and fades in the logo, and
 * finally loads language data, prepares the settings panel and loads startscene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class UI_startAnimation : MonoBehaviour
{

    void Start()
    {
        // GameTime reads 0 on a first launch, which seeds ElectricNum at 100. Launches with counts
        // 0, 1 and 2 show tips and raise the count; from 3 onward tips are off.
        int num = PlayerPrefs.GetInt("GameTime");
        if (num == 0) {
            PlayerPrefs.SetInt("ElectricNum", 100);
        }

		if (num < 3)
		{
            num++;
            PlayerPrefs.SetInt("GameTime",num);
            TipsManager.instance.SetisShowTips(true);
        }
		else
		{
            TipsManager.instance.SetisShowTips(false);
        }

        IapManager.instance.CheckIAP();
        

        GetComponent<Image>().DOFade(1.0f, 1.0f).OnComplete(() =>
              { 
                  transform.Find("star").GetComponent<Animator>().CrossFade("Star", 0.1f);

                  transform.Find("logo").GetComponent<Image>().DOFade(1.0f, 3.0f).SetEase(Ease.InExpo).OnComplete(() =>
                      {
                          LanguageManager.instance.LoadLanguage();
                          GameManager.instance.transform.Find("GameSetting").gameObject.SetActive(true);
                          GameSettingCon.instance.RefreshText();
                          GameSettingCon.instance.gameObject.SetActive(false);

                          SceneManager.LoadScene("startscene");
                      });
              });
    }

}
