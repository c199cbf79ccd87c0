/*
 * Base class for interactive machines. It saves power and door state in PlayerPrefs under the
 * machine's name plus "On" or "Door". Subclasses override TurnOn, TurnOff, OpenDoor and CloseDoor,
 * then call CheckOn or CheckDoor at startup to replay the saved state through those overrides.
 * Helpers switch container colliders and child SpriteDrag components on or off together.
 */
using System.Collections.Generic;
using UnityEngine;

public class Switch : MonoBehaviour
{
    public Transform machine;
    public string openSoundName;
    public string closeSoundName;
    public string turnOnSoundName;
    public string turnOffSoundName;
    public string workSoundName;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy(){
        AudioPlayer.Instance.StopMusicByPath(workSoundName);
    }

    /// <summary>
    /// An object without an "electricHintPos" child always gets power. Otherwise ElectricReduceUtil
    /// decides, using that child's position.
    /// </summary>
    protected bool UseElectric(){
        if(transform.Find("electricHintPos")!=null)
            return ElectricReduceUtil.UseElectric(transform.Find("electricHintPos").position);
        return true;
    }
    //处理开关
    protected virtual void TurnOn(){
        AudioPlayer.Instance.PlayMusic(workSoundName);
        PlayerPrefs.SetInt(machine.name+"On", 1);
    }
    protected virtual void TurnOff(){
        AudioPlayer.Instance.StopMusicByPath(workSoundName);
        PlayerPrefs.SetInt(machine.name+"On", 0);
    }

    /// <summary>
    /// A missing key reads as 0, so a new machine starts off. TurnOff then also writes 0 for it.
    /// </summary>
    protected virtual void CheckOn(){
        if(PlayerPrefs.GetInt(machine.name+"On")>0){
            TurnOn();
        }else{
            TurnOff();
        }
    }

    protected virtual void CheckDoor(){
        if(PlayerPrefs.GetInt(machine.name+"Door")>0){
            OpenDoor();
        }else{
            CloseDoor();
        }
    }

    protected virtual void OpenDoor(){
        PlayerPrefs.SetInt(machine.name+"Door", 1);
    }

    protected virtual void CloseDoor(){
        PlayerPrefs.SetInt(machine.name+"Door", 0);
    }

    /// <summary>
    /// Disables every SpriteDrag in each container's hierarchy, so items inside can't be dragged
    /// while the door is closed.
    /// </summary>
    protected virtual void DisableContainerDrag(List<Transform> containers){
        for(int i=0; i<containers.Count; ++i){
            var drags = containers[i].GetComponentsInChildren<SpriteDrag>();
            for(int j=0; j<drags.Length; ++j){
                drags[j].enabled = false;
            }
        }
    }
    protected virtual void EnableContainerDrag(List<Transform> containers){
        for(int i=0; i<containers.Count; ++i){
            var drags = containers[i].GetComponentsInChildren<SpriteDrag>();
            for(int j=0; j<drags.Length; ++j){
                drags[j].enabled = true;
            }
        }
    }

    /// <summary>
    /// Each container must have a BoxCollider2D, or GetComponent returns null here.
    /// </summary>
    protected virtual void EnableContainer(List<Transform> containers){
        for(int i=0; i<containers.Count; ++i){
            containers[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    protected virtual void DisableContainer(List<Transform> containers){
        for(int i=0; i<containers.Count; ++i){
            containers[i].GetComponent<BoxCollider2D>().enabled = false;
        }
    }

}
