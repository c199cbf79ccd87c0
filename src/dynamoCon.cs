/*
 * Toggles a power cabinet between its on and off displays with a sound and, once told by the
 * conveyor chain, restarts the dynamo blink each time the off display is shown.
 */
using UnityEngine;


public class dynamoCon : MonoBehaviour {
	public SpriteRenderer onDisplay;
	public SpriteRenderer offDisplay;
	private bool isshowblink;
	// Use this for initialization
	void Start () {
	
	}
	public void OnSwitch(SpriteTouch spriteTouch) {
        AudioPlayer.Instance.PlaySound("powercabinet_sound",1);
		if (onDisplay.gameObject.activeSelf) {
			onDisplay.gameObject.SetActive(false);
            offDisplay.gameObject.SetActive(true);
            // The blink is re-triggered here because the off display has just been reactivated.
            if(isshowblink){
            	offDisplay.transform.Find("dynamo_close3").GetComponent<Animator>().CrossFade("blink",0.01f);
            }
        } else {
            onDisplay.gameObject.SetActive(true);
            offDisplay.gameObject.SetActive(false);
        }
    }

    public bool IsOn() {
        return onDisplay.gameObject.activeSelf;
    }

    public void SetisShowBlink(){
    	isshowblink=true;
    }

}
