/*
 * At start, the cat registers begin-drag and end-drag handlers with its SpriteDrag; picking it up
 * plays a sound, and the end handler does nothing.
 */
using UnityEngine;

public class Cat : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Util.AddSpriteDragAction(GetComponent<SpriteDrag>(), null, OnBeginDragAction, null, OnEndDragAction);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnBeginDragAction(SpriteDrag spriteDrag)
    {
        AudioPlayer.Instance.PlaySound("cat_sound");
    }
    public void OnEndDragAction(SpriteDrag spriteDrag)
    {
    }
    
}
