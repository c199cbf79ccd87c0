/*
 * A washing machine door that shows open or closed sprites and enables or disables its containers.
 * It runs a pulsing wash cycle with bubbles only when the first container's first place holds
 * something.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WashingmachineDoor : Switch
{
    public Transform openDoor;
    public Transform closeDoor;
    public List<Transform> containers;

    // Start is called before the first frame update
    void Start()
    {
        // Colliders stay off until the delayed CheckDoor decides whether the door is open.
        for(int i=0; i<containers.Count; ++i){
            containers[i].GetComponent<BoxCollider2D>().enabled = false;
        }
        // The door state is restored before the power state, so the containers are set before
        // TurnOn checks their contents.
        ScheduleManager.Schedule(()=>{
            CheckDoor();
            CheckOn();
        }, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnOpenDoor(SpriteTouch spriteTouch){
        OpenDoor();
        // Opening the door always stops the machine.
        TurnOff();
    }
    public void OnCloseDoor(SpriteTouch spriteTouch){
        CloseDoor();
        // Power is asked for only when the drum holds an item, so closing an empty machine uses no
        // electricity.
        if(containers[0].GetComponent<Container>().places[0].childCount > 0 && UseElectric())
            TurnOn();
    }

    protected override void CloseDoor(){
        base.CloseDoor();
        closeDoor.gameObject.SetActive(true);
        openDoor.gameObject.SetActive(false);
        DisableContainer(containers);
        DisableContainerDrag(containers);
    }

    protected override void OpenDoor(){
        base.OpenDoor();
        closeDoor.gameObject.SetActive(false);
        openDoor.gameObject.SetActive(true);
        EnableContainer(containers);
        EnableContainerDrag(containers);  
    }
    protected override void TurnOn(){
        // The same contents check guards TurnOn, so a saved "On" state does not start an empty
        // machine.
        if(containers[0].GetComponent<Container>().places[0].childCount > 0){
            base.TurnOn();
            transform.parent.DOScale(1.02f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            transform.parent.Find("ToothpasteBubble1").GetComponent<Particle2DSystem>().Play();
            transform.parent.Find("ToothpasteBubble1").localScale = new Vector3(0.01f, 0.01f, 1);
        }
    }
    protected override void TurnOff(){
        base.TurnOff();
        transform.parent.DOKill();
        transform.parent.Find("ToothpasteBubble1").GetComponent<Particle2DSystem>().Stop();
        // DOKill stops the pulse at whatever size it had reached, so the scale is reset to normal
        // here.
        transform.parent.localScale = Vector3.one;
    }

}
