/*
 * Runs a cooker whose door and heating are linked. Opening the door cuts power, shows and enables
 * its containers, and puffs smoke if food is inside. Closing it hides them and powers up only when
 * something is inside and electricity is allowed. The fire sprite pulses while on, and IsEmpty
 * checks every place of every container for a child.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ElectricCookerDoor : Switch
{
    public Transform openDoor;
    public Transform closeDoor;
    public List<Transform> containers;
    public bool hideContainerWhenClose = true;
    public Transform fire;
    public Transform smoke;
    // Start is called before the first frame update
    void Start()
    {
        // Door and power states are restored through ScheduleManager with a delay of 1 rather than
        // directly in Start.
        ScheduleManager.Schedule(()=>{
            CheckDoor();
            CheckOn();
        },1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected override void CheckOn(){
        // Reads the saved flag stored under the Switch's machine name plus On. A missing key reads
        // as 0, so the cooker starts off.
        if(PlayerPrefs.GetInt(machine.name + "On") > 0){
            TurnOn();
        }else{
            TurnOff();
        }
    }

    public void OnOpenDoor(SpriteTouch spriteTouch){
        
        AudioPlayer.Instance.PlaySound(openSoundName);
        
        OpenDoor();

        TurnOff();

        if(!IsEmpty()){
            smoke.GetComponent<Particle2DSystem>().Play();
        }
    }
    protected override void OpenDoor()
    {
        base.OpenDoor();
        closeDoor.gameObject.SetActive (false);
        openDoor.gameObject.SetActive (true);
        for(int i = 0; i< containers.Count;i++){
            containers[i].gameObject.SetActive(true);
        }
        
        EnableContainer(containers);
        EnableContainerDrag(containers);
    }
    public void OnCloseDoor(SpriteTouch spriteTouch){

        AudioPlayer.Instance.PlaySound(closeSoundName);

        CloseDoor();

        if (!IsEmpty () && UseElectric()) {
            TurnOn ();
        }
    }
    protected override void CloseDoor()
    {
        base.CloseDoor();
        closeDoor.gameObject.SetActive (true);
        openDoor.gameObject.SetActive (false);
        if(hideContainerWhenClose){
            for(int i = 0; i< containers.Count;i++){
                // Only the Container components are disabled here; the container objects stay
                // active.
                containers[i].GetComponent<Container>().enabled = false;
            }
        }

        DisableContainerDrag(containers);
           
        DisableContainer(containers);
        
    }
    protected override void TurnOn(){
        // An empty cooker ignores TurnOn entirely, including the base Switch state.
        if(!IsEmpty()){
            base.TurnOn();
            fire.gameObject.SetActive(true);
            // Killing earlier tweens and snapping alpha to 1 before the endless one-second yoyo
            // fade keeps repeated TurnOn calls from stacking pulses.
            fire.GetComponent<SpriteRenderer>().DOKill();
            fire.GetComponent<SpriteRenderer>().DOFade(1,0);
            fire.GetComponent<SpriteRenderer>().DOFade(0,1).SetLoops(-1,LoopType.Yoyo);
        }
    }

    protected override void TurnOff(){
        base.TurnOff();
        fire.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false as soon as any place holds a child. With no containers or no places it returns
    /// true.
    /// </summary>
    bool IsEmpty(){
        for(int i = 0; i < containers.Count; i++){
            
            Container c = containers[i].GetComponent<Container>();
            for(int k = 0; k < c.places.Count; k++){

                if(c.places[k].childCount > 0){
                    return false;
                }
            }
        }
        return true;
    }
}
