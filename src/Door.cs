/*
 * Toggles an appliance door between its open and closed sprites and shows or hides the containers
 * behind it. Power is tied to the door through the Switch base. Start restores the saved door and
 * power states. Opening always cuts power, while closing restores it only if UseElectric allows.
 */
using System.Collections.Generic;
using UnityEngine;

public class Door : Switch
{
    public Transform openDoor;
    public Transform closeDoor;
    public List<Transform> containers;
    public bool hideContainerWhenClose = true;
    // Start is called before the first frame update
    void Start()
    {
        CheckDoor();
        CheckOn();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnOpenDoor(SpriteTouch spriteTouch){
        

        AudioPlayer.Instance.PlaySound(openSoundName);
        
        OpenDoor();

        // Opening switches the appliance off even if it was running.
        TurnOff();
    }

    public void OnCloseDoor(SpriteTouch spriteTouch){

        AudioPlayer.Instance.PlaySound(closeSoundName);

        CloseDoor();

        if(UseElectric()){
            TurnOn();
        }
    }

    protected override void OpenDoor()
    {
        base.OpenDoor();
        closeDoor.gameObject.SetActive (false);
        openDoor.gameObject.SetActive (true);

        for(int i = 0; i < containers.Count; i++){
            // Null entries in containers are skipped.
            if(containers[i] != null){
                containers[i].gameObject.SetActive(true);
            }
        }
        
    }

    protected override void CloseDoor()
    {
        base.CloseDoor();
        closeDoor.gameObject.SetActive (true);
        openDoor.gameObject.SetActive (false);
        // With hideContainerWhenClose off, containers stay visible through a closed door.
        if(hideContainerWhenClose){
            for(int i = 0; i < containers.Count; i++){
                if(containers[i] != null){
                    containers[i].gameObject.SetActive(false);
                }
            }
        }
    }
    protected override void TurnOn(){
        base.TurnOn();
    }

    protected override void TurnOff(){
        base.TurnOff();
    }
}
