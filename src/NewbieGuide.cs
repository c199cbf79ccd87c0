/*
 * Shows a looping tutorial hand that bobs in place to suggest a tap, or slides back and forth to
 * suggest a drag. It also stores in PlayerPrefs whether the tutorial is finished. The scene
 * instance loads the hand prefab in Awake. Touch and Drag then create one shared copy of it on
 * first use, reparent it under the given transform and start the finger's tween.
 */
using UnityEngine;
using DG.Tweening;

public class NewbieGuide : MonoBehaviour {
	private Transform finger;
	private Transform clickEffect;

    public static GameObject newbieGuidePrefab = null;
    private static GameObject newbieGuide = null;

    private static NewbieGuide _instance;

    private bool isAwakeInit = true;
    public static NewbieGuide instance {
        get {
            if (_instance == null) {
                GameObject obj = new GameObject();
                obj.name = "UIManager";
                _instance = obj.AddComponent<NewbieGuide>();

                _instance.isAwakeInit = false;
            }
            return _instance;
        }
    }

    void Awake() {
        if (isAwakeInit) {
            DontDestroyOnLoad(this.gameObject);
            _instance = this;
            if (newbieGuidePrefab == null) {
                newbieGuidePrefab = Resources.Load<GameObject>("NewbieGuide/NewbieGuide");
            }
        }

    }

	// Use this for initialization
	void Start () {
		finger = transform.Find("finger");
		clickEffect = transform.Find ("click");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Only one copy exists across all guide instances because the field is static, and
    /// newbieGuidePrefab must already be loaded.
    /// </summary>
    void CreateNewbieGuide() {
        if (newbieGuide == null) {
            newbieGuide = Instantiate(newbieGuidePrefab);
        }
    }

	public void Touch(Transform parent, Vector3 pos, float deltaX = 0f, float deltaY = -0.1f, float deltaZ = 0f) {
        CreateNewbieGuide();

		newbieGuide.transform.parent = parent;
		newbieGuide.transform.localScale = Vector3.one;
        newbieGuide.transform.localPosition = pos;

        finger = newbieGuide.transform.Find("finger");
		finger.gameObject.SetActive(true);
		finger.DOKill();
		clickEffect = newbieGuide.transform.Find ("click");
		clickEffect.gameObject.SetActive(false);
		// With the defaults the finger moves 0.1 units down over 0.5 seconds and back, repeating
		// until the next Touch or Drag.
		finger.DOMove(finger.position + new Vector3(deltaX, deltaY, deltaZ), 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	public void Drag(Transform parent, Vector3 pos, Vector3 to) {
        CreateNewbieGuide();

        newbieGuide.transform.parent = parent;
        newbieGuide.transform.localScale = Vector3.one;

        finger = newbieGuide.transform.Find("finger");
		finger.gameObject.SetActive(true);
		finger.DOKill();
		// Half the texture size divided by 100, so a 200×160 texture gives an offset of (1, -0.8,
		// 0).
		float deltaX = finger.GetComponent<SpriteRenderer>().sprite.texture.width / 2f / 100f;
		float deltaY = finger.GetComponent<SpriteRenderer>().sprite.texture.height / 2f / 100f;
		newbieGuide.transform.localPosition = pos + new Vector3(deltaX, -deltaY, 0f);
		// The target gets the same offset so the drag path keeps its start-to-end shape; both are
		// in the parent's space.
		to = parent.TransformPoint(to + new Vector3(deltaX, -deltaY, 0f));
		clickEffect = newbieGuide.transform.Find ("click");
		clickEffect.gameObject.SetActive(false);
		finger.DOMove(to, 1f).SetLoops(-1, LoopType.Yoyo);
	}
    
	public void HideFinger() {
        if (newbieGuide != null) {
            newbieGuide.transform.Find("finger").gameObject.SetActive(false);
        }
	}
	
	public bool IsNewbieGuided() {
		// A missing key reads as 0, so a fresh install reports not guided.
		int status = PlayerPrefs.GetInt ("NewbieGuided");
		return status > 0 ? true : false;
	}
	
	public void CloseNewbieGuided() {
		PlayerPrefs.SetInt ("NewbieGuided", 1);
		PlayerPrefs.Save ();
	}
}
