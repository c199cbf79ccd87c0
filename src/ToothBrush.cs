using UnityEngine;

public class ToothBrush : MonoBehaviour
{
    bool isOn = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void Use(){
        isOn = true;
        this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("toothbrush1");
        AudioPlayer.Instance.PlayMusic("toothbrush_sound");
    }

    public void Stop(){
        isOn = false;
        this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("toothbrush2");
        AudioPlayer.Instance.StopMusicByPath("toothbrush_sound");
    }

    public bool IsOn(){
        return isOn;
    }
}
