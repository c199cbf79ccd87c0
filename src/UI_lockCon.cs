/*
 * Hides the lock overlay as soon as it starts, through UnlockScene. While the overlay is visible,
 * its lock button opens the UI_shoppage panel found under the same parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_lockCon : MonoBehaviour {
    public string currentPower = string.Empty;
    // Use this for initialization
    void Start () {
        UnlockScene();

        transform.Find("btn_lock").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.parent.transform.Find("UI_shoppage").gameObject.SetActive(true);
        });
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void UnlockScene()
    {
        this.gameObject.SetActive(false);
    }
	
}
