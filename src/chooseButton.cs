/*
 * On start it wires the quit button to clear the choosing flag on choosePeople's PeoplescrollCon.
 * It then plays the configured background music, plus a bubble sound in the laboratory scene only.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class chooseButton : MonoBehaviour {

	public Transform choosePeople;

    public string bgmusicName = string.Empty;

	void Start () {

		transform.Find("btn_quit").GetComponent<Button>().onClick.AddListener(

					() =>
					{
					    choosePeople.GetComponent<PeoplescrollCon>().SetisChoose(false);
					}

					);

        AudioPlayer.Instance.PlayBgMusic(bgmusicName);

        if (SceneManager.GetActiveScene().name == "laboratory") {
            AudioPlayer.Instance.PlaySound("bubble_sound",1.0f,0.0f);
		}
    }

    void OnDestroy() {
       
    }
}
