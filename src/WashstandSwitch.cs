/*
 * A washstand tap whose on state is simply whether onDisplay is active. Water shows through a
 * SpriteMask that grows each frame while the tap is on and shrinks while it is off.
 */
using UnityEngine;
using DG.Tweening;

public class WashstandSwitch : Switch
{
    public SpriteRenderer onDisplay;
    public SpriteRenderer offDisplay;
    public Transform water;
    float maxWaterHeight;
    // Start is called before the first frame update
    void Start()
    {
        // The maximum is the texture's pixel height divided by 100, so a 256 px texture gives
        // 2.56.
        maxWaterHeight = water.GetComponent<SpriteRenderer>().sprite.texture.height/100.0f;
        // Unlike the other switches, the saved state is restored at once, with no delay.
        CheckOn();
    }

    // Update is called once per frame
    void Update()
    {
        // The mask moves 0.01 per frame and is clamped. With a maximum of 2.56 it fills in 256
        // frames, which is about 4 s at 60 fps.
        if(IsOn()){
            if(water.GetComponent<SpriteMask>().maskSize.height < maxWaterHeight)
                water.GetComponent<SpriteMask>().maskSize.height += 0.01f;
            if(water.GetComponent<SpriteMask>().maskSize.height > maxWaterHeight){
                water.GetComponent<SpriteMask>().maskSize.height = maxWaterHeight;
            }
        }else{
            if(water.GetComponent<SpriteMask>().maskSize.height > 0)
                water.GetComponent<SpriteMask>().maskSize.height -= 0.01f;
            if(water.GetComponent<SpriteMask>().maskSize.height < 0){
                water.GetComponent<SpriteMask>().maskSize.height = 0;
            }
        }
    }

    public void OnSwitch(SpriteTouch spriteTouch){
        if(onDisplay.gameObject.activeSelf)
            TurnOff();
        else if(UseElectric())
            TurnOn();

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
