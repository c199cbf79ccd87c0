/*
 * Switches a powered appliance on and off and shows the matching sprite. The on sprite's active
 * state is the stored on/off status.
 */
using UnityEngine;

public class ElectricAppliance : Switch
{
    public SpriteRenderer onDisplay;
    public SpriteRenderer offDisplay;
    
    // Start is called before the first frame update
    void Start()
    {
        CheckOn();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnSwitch(SpriteTouch spriteTouch){
        // A touch turns a running appliance off unconditionally, but turning it on needs
        // UseElectric to return true.
        if(onDisplay.gameObject.activeSelf){
            TurnOff();
        }else{
            if(UseElectric()){
                TurnOn();
            }
        }
    }

    public bool IsOn(){
        return onDisplay.gameObject.activeSelf;
    }
    protected override void TurnOn(){
        base.TurnOn();
        onDisplay.gameObject.SetActive(true);
        offDisplay.gameObject.SetActive(false);
    }

    protected override void TurnOff(){
        base.TurnOff();
        onDisplay.gameObject.SetActive(false);
        offDisplay.gameObject.SetActive(true);
    }
}
