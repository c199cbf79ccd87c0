/*
 * Charges electricity when RotateWindmill is called. It hides the tip, plays "spin_sound",
 * restarts the DOTween animations on this object and on windmill2 and windmill3, shows the add
 * animation at this position and adds 20 electricity. Start shows a bobbing tip only when
 * TipsManager.GetwindPowergame returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RotateFanCon : MonoBehaviour
{
    public bool bIsClockWise;//顺时针还是逆时针 (这个变量在Inspector面板上指定，切勿手动修改）

    public GameObject objRotateTarget; //旋转对象编辑处指定，场景中存在
    public float fGestureRadius = 50.0f;
    public float fGestureRadiusFix = 10.0f;

    public float fRotateFactor = 500.0f;

    //--------私有变量--------
    private List<Vector3> _inputGesturePhases = new List<Vector3>();

    private Vector3 _v3AroundCenterPoint;

    private bool _bGesturing = false;

    private Vector3 _v3LastStarPoint;

    private float _fSampleDisThreshold;

    //------绕圈圈参数-------
    private float _fTotalRotate = 0.0f;

    public Transform windmill2;
    public Transform windmill3;
    int RotateNum;

    private System.Action OnRotateFinish;


    bool isfirstcharge = true;
    public Transform tips;
    void Awake()
    {
        // With the default radius of 50 the threshold is 12.5.
        _fSampleDisThreshold = fGestureRadius / 4.0f;
        // Captured once in Awake, so objRotateTarget must be assigned in the Inspector, and later
        // camera or target moves are not reflected.
        _v3AroundCenterPoint = Camera.main.WorldToScreenPoint(objRotateTarget.transform.position);
        _fTotalRotate = 0;
    }
    void Start()
    {
        if (TipsManager.instance.GetwindPowergame())
        {
            // Yoyo looping moves the tip up 0.5 over one second and back, without end.
            tips.transform.DOLocalMoveY(tips.transform.localPosition.y + 0.5f, 1f).SetLoops(-1, LoopType.Yoyo);
            tips.gameObject.SetActive(true);
        }
    }
    public void RotateWindmill ()
    {
        tips.gameObject.SetActive(false);
        AudioPlayer.Instance.PlayMusic("spin_sound");
        GetComponent<DOTweenAnimation>().DORestart(false);
        windmill2 .GetComponent<DOTweenAnimation>().DORestart(false);
        windmill3.GetComponent<DOTweenAnimation>().DORestart(false);
        ElectricityManager.instance.PlayAddAnimation(transform.position);
        // The check runs before adding, so a count of 90 still receives the full 20.
        if (GameData.instance.GetelectricNum()<100)
        {
            GameData.instance.AddElectricNum(20);//首次充电电
        }
    }
    /// <summary>
    /// spin_sound keeps playing after RotateWindmill until this method or OnDestroy stops it.
    /// </summary>
    public void StopRotateSound()
    {
        AudioPlayer.Instance.StopMusicByPath("spin_sound");
    }

    private void OnDestroy()
    {
        AudioPlayer.Instance.StopMusicByPath("spin_sound");
    }

}
