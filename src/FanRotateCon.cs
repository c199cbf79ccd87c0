/*
 * Spins this transform and driveWheel for a limited time after each SetFanRotate call, with a
 * speed that builds up over repeated calls. While spinning it also shows a rising lightning effect
 * and plays three sounds. Once timer reaches RotateTime, Update stops the spin, resets the speed
 * to 1 and hides the effect. SetRotate separately toggles the attached DOTweenAnimation between
 * play and pause.
 */
using UnityEngine;
using DG.Tweening;

public class FanRotateCon : MonoBehaviour
{
    bool isRotate;
    public Transform lightning;

    bool isCanRotate;
    float timer;
    public Transform driveWheel;
    private float basicSpeed = -20.0f;
    int RotateSpeed = 1;

    int RotateTime = 10;

    //风机静止和开启
    public void SetRotate()
    {
        if (!isRotate)
        {
            GetComponent<DOTweenAnimation>().DOPlay();
        }
        else
        {
            GetComponent<DOTweenAnimation>().DOPause();
        }
        isRotate = !isRotate;
    }
    public void SetFanRotate()
    {
        AudioPlayer.Instance.PlayMusic("turbine_sound");
        AudioPlayer.Instance.PlayMusic("generator_sound");
        isCanRotate = true;
        // Speed 1 marks an idle fan, so the lightning starts only on the first call of a spin; its
        // start position is reset because the endless tween leaves it elsewhere.
        if (RotateSpeed == 1)
        {
            lightning.transform.localPosition = new Vector3(-0.61f, 1.24f, 0f);
            lightning.gameObject.SetActive(true);
            lightning.transform.DOLocalMoveY(3.0f, 0.8f).SetLoops(-1);
        }
        if (RotateSpeed < 30)
        {
            // Successive calls give 1, 7, 13, 19, 25, 31; at 31, further calls only restart the
            // timer.
            RotateSpeed = RotateSpeed + 6;
        }
        AudioPlayer.Instance.PlayMusic("current_sound");
        timer = 0;
    }
    void Update()
    {
        if (isCanRotate)
        {
            if (timer < RotateTime)
            {
                // At speed 7 the fan turns 7×-20 = -140 degrees per second, and the drive wheel
                // turns 0.6 of that, -84.
                transform.Rotate(new Vector3(0f, 0f, Time.deltaTime * RotateSpeed * basicSpeed));//这里不用四元数是为了不突变；
                driveWheel.Rotate(new Vector3(0f, 0f, Time.deltaTime * RotateSpeed * basicSpeed * 0.6f));
                timer += Time.deltaTime;
            }
            else
            {
                isCanRotate = false;
                RotateSpeed = 1;
                // The endless tween is killed before hiding, so it doesn't keep moving the
                // inactive object.
                lightning.transform.DOKill();
                lightning.gameObject.SetActive(false);
                AudioPlayer.Instance.StopMusicByPath("turbine_sound");
                AudioPlayer.Instance.StopMusicByPath("generator_sound");
                AudioPlayer.Instance.StopMusicByPath("current_sound");
            }
        }
    }



    private void OnDestroy()
    {
        AudioPlayer.Instance.StopMusicByPath("turbine_sound");
        AudioPlayer.Instance.StopMusicByPath("generator_sound");
        AudioPlayer.Instance.StopMusicByPath("current_sound");

    }


}
