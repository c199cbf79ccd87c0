/*
 * While the sibling SpriteDrag is being dragged, shows the bubble object and plays
 * "cleaner_sound"; drag end hides the bubble and stops the sound by the same name.
 */
using UnityEngine;
using DG.Tweening;

public class ExtraBubbleCon : MonoBehaviour
{
    public Transform bubble;
    void Start()
    {
        GetComponent<SpriteDrag>().OnBeginDragAction += SetbubbleActiveTrue;
        GetComponent<SpriteDrag>().OnEndDragAction += SetbubbleActiveFalse;
    }
    void SetbubbleActiveTrue(SpriteDrag sd)
    {
        AudioPlayer.Instance.PlayMusic("cleaner_sound");
        bubble.gameObject.SetActive(true);
    }
    void SetbubbleActiveFalse(SpriteDrag sd)
    {
        bubble.gameObject.SetActive(false);
        AudioPlayer.Instance.StopMusicByPath("cleaner_sound");
    }
}
