/*
 * Shows or hides lock overlays on its children and handles the shop and rate buttons. A static
 * instance lets other code call RefreshLock, which Start also runs once.
 */
using UnityEngine;
using DG.Tweening;

public class LockCon : MonoBehaviour {
		public static LockCon instance;
	
	void Awake () {
		instance = this;
	}
	
		// Use this for initialization
		void Start () {
				RefreshLock ();
		}

		// Update is called once per frame
		void Update () {

		}

		public void shopBtnClick ()
		{
			UIManager.instance.ShowShop (GameObject.Find ("Canvas").transform);
		}

		public void EvaluteBtnClick ()
		{
            AnalyAdapter.getInstance().rateus();
		}

		public void RefreshLock ()
		{
			// Water and fire stay locked until the full version is bought.
			transform.Find ("water").gameObject.SetActive (!IapManager.instance.isBuyFullversion ());
			transform.Find ("fire").gameObject.SetActive (!IapManager.instance.isBuyFullversion ());

            //wind 是否被评论解锁。
            if (PlayerPrefs.GetInt ("Evalute") == 1) {
                        transform.Find ("wind").gameObject.SetActive (false);
                }
        }
}
