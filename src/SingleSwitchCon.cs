/*
 * Each OnSwitch call toggles onDisplay on or off; the SpriteTouch argument is ignored.
 */
using UnityEngine;
using DG.Tweening;

public class SingleSwitchCon : MonoBehaviour {

    public SpriteRenderer onDisplay;

    // Use this for initialization
    void Start()
    {
       
    }
    public void OnSwitch(SpriteTouch spriteTouch)
    {
        if (onDisplay.gameObject.activeSelf)
        {
            onDisplay.gameObject.SetActive(false);
           
            
        }
        else
        {
            onDisplay.gameObject.SetActive(true);
           
        }
    }
}
