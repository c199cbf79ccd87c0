/*
 * Shows a centred native ad on start, then after waitTimer seconds hides itself and the ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingCloseSelf : MonoBehaviour {
	private float timer;
	public float waitTimer = 2.0f;

	void Start () {
		// On a 1920x1080 screen this gives x 480, y 270, 960x540, a centred half-size rectangle.
		ADManager.instance.ShowNativeAd2("levelup",new Rect(Screen.width/4f, Screen.height/4f, Screen.width/2f, Screen.height/2f));
	}

	public void CLoseLoadingpage()
	{
		ADManager.instance.HideNativeAd();
		this.gameObject.SetActive(false);
		Destroy (this.gameObject);
	}

	void Update () {

		if (timer < waitTimer)
		{
			timer += Time.deltaTime;
		}
		else
		{
			timer = 0f;
			// Deactivating stops Update, so the reset timer only matters if the object is
			// reactivated.
			this.gameObject.SetActive(false);
			ADManager.instance.HideNativeAd();

		}
	}
}
