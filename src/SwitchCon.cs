/*
 * Each OnSwitch call toggles between the on and off sprites and drives the child "table2_pointer".
 * Switching on turns the pointer to -45 degrees over one second with a bounce ease, and switching
 * off snaps it back to zero. Both directions play "switch_sound".
 */
using UnityEngine;
using DG.Tweening;

public class SwitchCon : MonoBehaviour {

    public SpriteRenderer onDisplay;
    public SpriteRenderer offDisplay;

    // Use this for initialization
    void Start() {

    }
    public void OnSwitch(SpriteTouch spriteTouch) {
        if (onDisplay.gameObject.activeSelf) {
            onDisplay.gameObject.SetActive(false);
            offDisplay.gameObject.SetActive(true);

            //失能检测；
            transform.Find("table2_pointer").transform.DOKill();
            // The tween is killed first, so a turn still in progress can't move the pointer after
            // this reset.
            transform.Find("table2_pointer").transform.rotation=Quaternion.Euler(0f,0f,0f);
            AudioPlayer.Instance.PlaySound("switch_sound");
        }
        else {
            onDisplay.gameObject.SetActive(true);
            offDisplay.gameObject.SetActive(false);

            transform.Find("table2_pointer").transform.DORotateQuaternion(Quaternion.Euler(0f, 0f, -45f), 1.0f).SetEase(Ease.InBounce);
            AudioPlayer.Instance.PlaySound("switch_sound");

        }
    }
}
