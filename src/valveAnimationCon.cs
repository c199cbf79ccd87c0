/*
 * Runs a valve that drives three fans. OnOpenDoor swaps to the open door, plays the valve's "open"
 * animation and starts WaitOpenEnd, which checks each frame until that animation is done. It then
 * switches the valve to "flow", sets RotateFan and starts the looping sounds. While RotateFan is
 * set, Update spins the fans and adds charge every 5 seconds. OnCloseDoor cancels the wait, clears
 * RotateFan and resets timer so the fans coast for 2 more seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class valveAnimationCon : MonoBehaviour
{
	public Transform openDoor;
	public Transform closeDoor;
	public Transform watervalve;

	public Transform rotatefan1;
	public Transform rotatefan2;
	public Transform rotatefan3;
	bool RotateFan;
	float rotatetimer;
	float Speed=-100;
	/// <summary>
	/// Starts above 2, so the coasting branch in Update stays idle until the valve is first closed.
	/// </summary>
	float timer = 3.0f;
	bool isfirstcharge = true;
	public Transform tips;

	// Use this for initialization
	void Start ()
	{
		if (TipsManager.instance.GetwaterPowergame ()) {
			tips.transform.DOLocalMoveY (tips.transform.localPosition.y + 0.5f, 1f).SetLoops (-1, LoopType.Yoyo);
			tips.gameObject.SetActive (true);
		}
			
	}
	// Update is called once per frame
	void Update ()
	{
		if (RotateFan) {
			// With Speed -100 each fan turns 100 degrees per second in the negative z direction.
			rotatefan1.transform.Rotate (0.0f, 0.0f, Time.deltaTime * Speed);
			rotatefan2.transform.Rotate (0.0f, 0.0f, Time.deltaTime * Speed);
			rotatefan3.transform.Rotate (0.0f, 0.0f, Time.deltaTime * Speed);


			if (isfirstcharge) {
				rotatetimer += Time.deltaTime;
				// Every 5 seconds of running plays the add animation and, if the count is below
				// 100, adds 20; closing resets rotatetimer, so partial intervals are dropped.
				if (rotatetimer > 5f) {
					rotatetimer = 0f;
					ElectricityManager.instance.PlayAddAnimation (rotatefan3.position);
					if (GameData.instance.GetelectricNum () < 100) {
						GameData.instance.AddElectricNum (20);//首次充电
					}
				}
			}
		} else {
			// After a close, timer restarts at 0, so the fans keep full speed for 2 seconds and
			// then stop.
			if (timer < 2.0f) {
				timer += Time.deltaTime;
				rotatefan1.transform.Rotate (0.0f, 0.0f, Time.deltaTime * Speed);
				rotatefan2.transform.Rotate (0.0f, 0.0f, Time.deltaTime * Speed);
				rotatefan3.transform.Rotate (0.0f, 0.0f, Time.deltaTime * Speed);
			}
		}
	}
	//开启
	public void OnOpenDoor (SpriteTouch spriteTouch)
	{
		closeDoor.gameObject.SetActive (false);
		openDoor.gameObject.SetActive (true);
		watervalve.GetComponent<Animator> ().CrossFade ("open", 0.01f);
		StartCoroutine (WaitOpenEnd ());
		AudioPlayer.Instance.PlaySound ("valve_sound");
		AudioPlayer.Instance.PlaySound ("water_flush_sound");
		tips.gameObject.SetActive (false);
	}
	//关闭
	public void OnCloseDoor (SpriteTouch spriteTouch)
	{
		AudioPlayer.Instance.PlaySound ("valve_sound");
		closeDoor.gameObject.SetActive (true);
		openDoor.gameObject.SetActive (false);
		watervalve.GetComponent<Animator> ().CrossFade ("close", 0.01f);
		// Cancels a pending WaitOpenEnd chain, so closing before the open animation ends keeps the
		// flow state and its sounds from starting.
		StopAllCoroutines ();
		RotateFan = false;
		timer = 0f;
		rotatetimer = 0f;
		AudioPlayer.Instance.StopMusicByPath("waterflow_sound");
		AudioPlayer.Instance.StopMusicByPath("turbine_sound");
		AudioPlayer.Instance.StopMusicByPath("generator_sound");
		//关闭循环流水声 电声
	}

	private IEnumerator WaitOpenEnd () //转换到流动状态
	{
		yield return null;
		var stateinfo = watervalve.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0);
		// normalizedTime above 1 means the open clip has played past one full length.
		if (stateinfo.IsName ("open") && stateinfo.normalizedTime > 1.0f) {
			watervalve.GetComponent<Animator> ().CrossFade ("flow", 0.01f);
			RotateFan = true;
			AudioPlayer.Instance.PlayMusic("waterflow_sound");
			AudioPlayer.Instance.PlayMusic("turbine_sound");
			AudioPlayer.Instance.PlayMusic("generator_sound");
			//开启循环流水声 电声
		} else {
			// Each check starts a fresh coroutine that waits one more frame, forming a chain until
			// the condition holds.
			StartCoroutine (WaitOpenEnd ());
		}
	}

	private void OnDestroy()
	{
			AudioPlayer.Instance.StopMusicByPath("waterflow_sound");
            AudioPlayer.Instance.StopMusicByPath("turbine_sound");
			AudioPlayer.Instance.StopMusicByPath("generator_sound");
	}
}
