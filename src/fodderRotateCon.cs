/*
 * While dragged, tilts this object to chooseRotate, shows the child "fodder2" and plays
 * "fish_food_sound"; drag end restores zero rotation, hides the child and stops the sound.
 */
using UnityEngine;

public class fodderRotateCon : MonoBehaviour
{
    public Vector3 chooseRotate = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteDrag>().OnBeginDragAction += SetRotate;
        GetComponent<SpriteDrag>().OnEndDragAction += SetRotateZero;
    }

    void SetRotate(SpriteDrag sd)
    {
        transform.rotation = Quaternion.Euler(chooseRotate);
        transform.Find("fodder2").gameObject.SetActive(true);
        AudioPlayer.Instance.PlayMusic("fish_food_sound");
    }
    void SetRotateZero(SpriteDrag sd)
    {
        // Resets to identity, not to whatever rotation the object had before the drag.
        transform.rotation = Quaternion.Euler(Vector3.zero);
        transform.Find("fodder2").gameObject.SetActive(false);
        AudioPlayer.Instance.StopMusicByPath("fish_food_sound");
    }
}
