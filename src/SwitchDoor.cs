/*
 * Swaps a closed door sprite for an open one and back, showing or hiding the listed containers
 * with it and playing soundName while the door is open.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class SwitchDoor : MonoBehaviour {
	public Transform openDoor;
	public Transform closeDoor;
	public List<Transform> containers;
	public string soundName = string.Empty;
	


	public void opendoor(){
		closeDoor.gameObject.SetActive(false);
		openDoor.gameObject.SetActive(true);
		AudioPlayer.Instance.PlaySound(soundName, 1);
		for(int i=0;i<containers.Count;i++)
		{
			containers[i].gameObject.SetActive(true);
		}

	}

	public void closedoor(){
		AudioPlayer.Instance.StopSound(soundName);
		closeDoor.gameObject.SetActive(true);
		openDoor.gameObject.SetActive(false);
		for(int i=0;i<containers.Count;i++)
		{
			containers[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stops the door sound so it does not keep playing after the object is gone.
	/// </summary>
	void OnDestroy(){
		AudioPlayer.Instance.StopSound(soundName);
	}
	
}
