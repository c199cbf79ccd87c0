/*
 * Plays the sounds and shows dust only while the sweeper is dragged and electricity is available.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening.Plugins.Options;
using UnityEngine.Events;

public class Sweeper : MonoBehaviour 
{
    public Transform dust;

    public string turnOnSoundName;

    public string workSoundName;

    void Start ()
    {
        Util.AddSpriteDragAction (GetComponent<SpriteDrag> (), null, OnBeginDragAction, null, OnEndDragAction);
    }

    void Update ()
    {
        
    }

    void OnDestroy ()
    {
        // Stops the looping work sound if the object is destroyed mid-drag.
        AudioPlayer.Instance.StopMusicByPath (workSoundName);
    }

    public void OnBeginDragAction (SpriteDrag spriteDrag)
    {
        if (UseElectric()) {
            AudioPlayer.Instance.PlaySound (turnOnSoundName, 1, 0);
            AudioPlayer.Instance.PlayMusic (workSoundName, 1, true, false);
            dust.gameObject.SetActive (true);
        }
    }

    public void OnEndDragAction(SpriteDrag spriteDrag)
    {
        // Runs on every drag end, even when the start found no electricity.
        dust.gameObject.SetActive (false);
        AudioPlayer.Instance.StopMusicByPath (workSoundName);
    }

    protected bool UseElectric()
    {
        // A sweeper without an electricHintPos child always works; with one, ElectricReduceUtil
        // decides at that position.
        if (transform.Find ("electricHintPos") != null) {
            return ElectricReduceUtil.UseElectric (transform.Find ("electricHintPos").position);
        }
        return true;
    }
}
