/*
 * Toggles a character-selection panel from a button click or from CloseChoosePeople. Opening shows
 * the panel, lifts the camera to y=2 and the button up, and blocks camera movement. Closing
 * reverses those steps. The ischoose flag holds which state is current. While the panel is open,
 * Update runs a 10-second idle timer that closes it automatically. Holding the pointer on the
 * object named "moveCollider" restarts that timer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_choosepeople : MonoBehaviour
{
	public HorizontalCameraCon camMove;

	public Transform choosepeople;

	/// <summary>
	/// True while the panel is open; picks the close or open branch.
	/// </summary>
	private bool ischoose;

	/// <summary>
	/// Gates the idle countdown in Update; timer holds the seconds elapsed since opening or since
	/// the last hold on moveCollider.
	/// </summary>
	private bool beginTime;

	private float timer;

	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(delegate
		{
			if (ischoose)
			{
				// The panel is hidden, and its Container parked at y=-1, only once the 0.2s camera
				// tween back to y=0 finishes, so the panel stays visible while sliding away.
				camMove.transform.DOMoveY(0f, 0.2f).OnComplete(delegate
				{
					choosepeople.gameObject.SetActive(false);
					choosepeople.Find("Container").transform.localPosition = new Vector3(0f, -1f, 0f);
					GetComponent<DOTweenAnimation>().DOPlay();
				});
				GetComponent<RectTransform>().DOAnchorPosY(20f, 0.1f);
				choosepeople.DOKill();
				ischoose = false;
				camMove.CanbeMove = true;
				choosepeople.GetComponent<PeoplescrollCon>().SetisChoose(false);
				// Takes effect immediately, then is overwritten with -1 by the completion callback
				// above.
				choosepeople.Find("Container").transform.localPosition = Vector3.zero;
				// The parent canvas sorts at 20000 while closed and at 8000 while open.
				transform.parent.GetComponent<Canvas>().sortingOrder = 20000;
				beginTime = false;
				timer = 0f;
			}
			else
			{
				transform.parent.GetComponent<Canvas>().sortingOrder = 8000;
				GetComponent<RectTransform>().DOAnchorPosY(242f, 0.2f);
				choosepeople.DOKill();
				ischoose = true;
				camMove.CanbeMove = false;
				choosepeople.Find("Container").transform.localPosition = new Vector3(0f, 0.82f, 0f);
				choosepeople.gameObject.SetActive(true);
				GetComponent<DOTweenAnimation>().DOPause();
				choosepeople.GetComponent<PeoplescrollCon>().SetisChoose(true);
				// Lines the panel up with the camera's current x and resets the Place child to
				// x=0, so the panel opens on screen wherever the camera is.
				choosepeople.transform.localPosition = new Vector3(Camera.main.transform.position.x, choosepeople.transform.localPosition.y, choosepeople.transform.localPosition.z);
				choosepeople.transform.Find("Container/Place").transform.localPosition = new Vector3(0f, choosepeople.transform.Find("Container/Place").transform.localPosition.y, choosepeople.transform.Find("Container/Place").transform.localPosition.z);
				beginTime = true;
				camMove.transform.DOMoveY(2f, 0.2f);
				ADManager.instance.ShowInterstitialVideoAd("categorypage");
			}
		});
	}

	public void SetChoosepeopleFalse()
	{
		choosepeople.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (beginTime)
		{
			// At 60 fps this is roughly 600 frames before auto-close.
			if (timer < 10f)
			{
				timer += Time.deltaTime;
			}
			else
			{
				beginTime = false;
				timer = 0f;
				// Same steps as a click close, except that sortingOrder and the button's
				// DOTweenAnimation are left unchanged.
				camMove.transform.DOMoveY(0f, 0.2f).OnComplete(delegate
				{
					choosepeople.gameObject.SetActive(false);
					choosepeople.Find("Container").transform.localPosition = new Vector3(0f, -1f, 0f);
				});
				GetComponent<RectTransform>().DOAnchorPosY(20f, 0.1f);
				choosepeople.DOKill();
				ischoose = false;
				camMove.CanbeMove = true;
				choosepeople.GetComponent<PeoplescrollCon>().SetisChoose(false);
				choosepeople.Find("Container").transform.localPosition = Vector3.zero;
			}
			if (Input.GetMouseButton(0))
			{
				// A zero direction makes this a point test at the pointer's world position.
				RaycastHit2D raycastHit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if (raycastHit2D.collider && raycastHit2D.collider.gameObject.name == "moveCollider")
				{
					timer = 0f;
				}
			}
		}
	}

	public void CloseChoosePeople()
	{
		if (ischoose)
		{
			camMove.transform.DOMoveY(0f, 0.2f).OnComplete(delegate
			{
				choosepeople.gameObject.SetActive(false);
				choosepeople.Find("Container").transform.localPosition = new Vector3(0f, -1f, 0f);
			});
			GetComponent<RectTransform>().DOAnchorPosY(20f, 0.1f);
			choosepeople.DOKill();
			ischoose = false;
			camMove.CanbeMove = true;
			choosepeople.GetComponent<PeoplescrollCon>().SetisChoose(false);
			choosepeople.Find("Container").transform.localPosition = Vector3.zero;
			return;
		}
		// The open path here lifts the button to 91 rather than 242 and shows no interstitial ad.
		gameObject.SetActive(true);
		gameObject.SetActive(false);
		GetComponent<RectTransform>().DOAnchorPosY(91f, 0.2f);
		choosepeople.DOKill();
		ischoose = true;
		camMove.CanbeMove = false;
		choosepeople.Find("Container").transform.localPosition = new Vector3(0f, 0.82f, 0f);
		choosepeople.gameObject.SetActive(true);
		choosepeople.GetComponent<PeoplescrollCon>().SetisChoose(true);
		choosepeople.transform.localPosition = new Vector3(Camera.main.transform.position.x, choosepeople.transform.localPosition.y, choosepeople.transform.localPosition.z);
		choosepeople.transform.Find("Container/Place").transform.localPosition = new Vector3(0f, choosepeople.transform.Find("Container/Place").transform.localPosition.y, choosepeople.transform.Find("Container/Place").transform.localPosition.z);
		beginTime = true;
		camMove.transform.DOMoveY(2f, 0.2f);
	}
}
