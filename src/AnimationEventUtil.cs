/*
 * Appends an event at the end of every clip used by the Bones2D armatures under this object. It
 * forwards each such event, which carries the finished clip's name, to whoever has set
 * onAnimationEnd; a clip shared by several armatures gets only one. Setup runs once from Start,
 * so listeners can be attached in Awake or by other scripts before the first frame.
 */
using Bones2D;
using UnityEngine;
using UnityEngine.Events;

public class AnimationEventUtil : MonoBehaviour {

	/// <summary>
	/// Receives the AnimationEvent whose stringParameter names the clip that ended; while it is
	/// null, end events are dropped.
	/// </summary>
	public UnityAction<AnimationEvent> onAnimationEnd;

	void Awake ()
	{

	}

	protected void OnEnable ()
	{

	}

	// Use this for initialization
	void Start () {
		AddAnimationEndEvents ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void AddAnimationEndEvents()
	{
		Armature[] armatures = GetComponentsInChildren<Armature> ();
		for (int i = 0; i < armatures.Length; i++) {
			Animator animator = armatures [i].animator;
			if (null == animator || null == animator.runtimeAnimatorController) {
				continue;
			}

			RuntimeAnimatorController racMale = animator.runtimeAnimatorController;
			
			AnimationClip[] clipsMale = racMale.animationClips;
			if (clipsMale == null || clipsMale.Length <= 0) {
				continue;
			}
			
			foreach (AnimationClip clip in racMale.animationClips) {
				
				if (null != clip && !System.Array.Exists(clip.events, e => e.functionName == "OnAnimationEnd")) {
					AnimationEvent evnt = new AnimationEvent ();
					// Placing the event at the clip length makes it fire on the clip's last frame;
					// for example, a 1.5 s clip gets its event at time 1.5.
					evnt.time = clip.length;
					evnt.functionName = "OnAnimationEnd";
					evnt.stringParameter = clip.name;//判断是哪个动画结束
					clip.AddEvent (evnt);
				}
			}
		}
	}

	void AddAnimationEndEvent()
	{

		if (GetComponentInChildren<Armature> () == null) {
			return;
		}

		Animator animator = GetComponentInChildren<Armature> ().animator;
		if(null == animator || null == animator.runtimeAnimatorController)
		{
			return;
		}

		RuntimeAnimatorController racMale = animator.runtimeAnimatorController;

		AnimationClip[] clipsMale = racMale.animationClips;
		if(clipsMale == null || clipsMale.Length <= 0)
		{
			return;
		}

		foreach(AnimationClip clip in racMale.animationClips)
		{

			if(null != clip && !System.Array.Exists(clip.events, e => e.functionName == "OnAnimationEnd"))
			{
				AnimationEvent  evnt = new AnimationEvent();
				evnt.time = clip.length;
				evnt.functionName = "OnAnimationEnd";
				evnt.stringParameter = clip.name;//判断是哪个动画结束
				clip.AddEvent(evnt);
			}
		}
	}

	void OnAnimationEnd(AnimationEvent ae)
	{
		if (null != this.onAnimationEnd)
		{
			this.onAnimationEnd(ae);
		}
	}
}
