/*
 * Turns Unity animation-clip events into EventData and raises onDragonBoneEvent. The clip's string
 * parameter packs the name, a string argument and a sound, separated by '$'.
 */
using System;
using UnityEngine;

namespace Bones2D {

 [Serializable]
public class EventData {
	public string eventName;
	public string stringParam;
	public int intParam;
	public float  floatParam;
	public string sound;
};


[DisallowMultipleComponent]
public class AnimEvent : MonoBehaviour {
	public event Action<EventData> onDragonBoneEvent;

	public void OnAnimEvent(AnimationEvent evt) {
		if (onDragonBoneEvent != null) {
			EventData data = new EventData();
			if (!string.IsNullOrEmpty(evt.stringParameter) && evt.stringParameter.Length > 0) {
				// For "Hit$heavy$boom" this gives eventName Hit, stringParam heavy and sound boom;
				// missing or empty segments leave their fields null.
				var parts = evt.stringParameter.Split('$');
				data.eventName = parts[0];
				if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1])) { data.stringParam = parts[1]; }
				if (parts.Length > 2 && !string.IsNullOrEmpty(parts[2])) { data.sound = parts[2]; }
			}

			data.intParam = evt.intParameter;
			data.floatParam = evt.floatParameter;

			onDragonBoneEvent(data);
		}
	} // function OnAnimEvent
} // class AnimEvent
} // namespace Bones2D
