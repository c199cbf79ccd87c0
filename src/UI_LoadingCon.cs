/*
 * Hides the loading panel once waitTimer seconds of Update ticks have passed, or destroys it at
 * once when CLoseLoadingpage is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LoadingCon : MonoBehaviour {
    private float timer = 0;
    public float waitTimer = 2;

    public void CLoseLoadingpage()
    {
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update () {
		if(timer<waitTimer)
        {
            timer += Time.deltaTime;
        }
        else
        {
            // Resetting the timer means a panel that is shown again waits the full period again.
            timer = 0;
            this.gameObject.SetActive(false);
        }
	}
}
