/*
 * Shows the current system time on two hands using DOTween rotations. Each click animates the
 * clock forward to the next full hour and blocks further touches until that animation ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
public class Clock : MonoBehaviour
{
    int hour;
    int min;

    void Start()
    {
       ShowTimeNow(); 
    }
    void Update()
    {
        
    }

    void ShowTimeNow()
    {
        hour = System.DateTime.Now.Hour;
        min = System.DateTime.Now.Minute;
        ShowTime(hour,min);
    }
    void ShowTime(int h,int m,float animationTime = 0)
    {
        // Zero rotation points at three o'clock and angles run clockwise. The hour hand also moves
        // half a degree per minute, e.g. 5:30 gives -60-15 = -75 degrees.
        float hourAngle = -((h - 3 + 12) % 12) * 360f / 12f - (m % 60)*30/60f;
        transform.Find("Anchor/Hour").DORotate(new Vector3(0,0,hourAngle),animationTime,RotateMode.Fast);
        float minAngle = -(m - 15) * 360f / 60.0f;
        transform.Find("Anchor/Min").DORotate(new Vector3(0,0,minAngle),animationTime,RotateMode.FastBeyond360);
    }
    public void OnClickClock(SpriteTouch spriteTouch)
    {
        spriteTouch.enabled = false;
        int oldM = min;
        if(min < 60 && min > 0){
            min = 0;
        }else{
            min = 1 * 60;
            oldM = 0;
        }
        // At 45 minutes the hand has a quarter turn left, so the tween lasts 0.25 s.
        float animationTime = 1f * (60 - oldM) / 60;
        hour++;
        
        ShowTime(hour,min,animationTime);

        ScheduleManager.Schedule(()=>{
            if(spriteTouch!=null){
                spriteTouch.enabled = true;
            }
        },animationTime);
    }
}
