/*
 * Controls an induction hob's switch. A touch toggles it with on and off sounds, turning on only
 * if UseElectric allows. Every change refreshes the heating smoke of all Items under the switch's
 * parent.
 */
using UnityEngine;

public class ElectromagneticFurnaceSwitch : Switch
{
    public SpriteRenderer onDisplay;
    public SpriteRenderer offDisplay;

    public Container container;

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
        if(onDisplay.gameObject.activeSelf){
            TurnOff();
            
            AudioPlayer.Instance.PlaySound(turnOffSoundName);
        }else{
            // When power is refused nothing changes and no sound plays.
            if(UseElectric()){
                TurnOn();
                
                AudioPlayer.Instance.PlaySound(turnOnSoundName);
            }
        }
    }

    public bool IsOn(){
        return onDisplay.gameObject.activeSelf;
    }
        
    /// <summary>
    /// True when no place of the container holds a child.
    /// </summary>
    bool IsEmpty(){
        for(int i = 0; i < container.places.Count; i++){
            if(container.places[i].childCount > 0){
                return false;
            }
        }
        return true;
    }
    protected override void TurnOn(){
        base.TurnOn();
        onDisplay.gameObject.SetActive(true);
        offDisplay.gameObject.SetActive(false);

        // The displays are swapped first because Item.CheckHeating asks this switch's IsOn, which
        // reads onDisplay's active state.
        Item[] items = transform.parent.GetComponentsInChildren<Item>();
        for(int i = 0; i < items.Length; i++){
            items[i].CheckHeating();
        }
    }

    protected override void TurnOff()
    {
        base.TurnOff();
        onDisplay.gameObject.SetActive(false);
        offDisplay.gameObject.SetActive(true);

        Item[] items = transform.parent.GetComponentsInChildren<Item>();
        for(int i = 0; i < items.Length; i++){
            items[i].CheckHeating();
        }
    }
}
