/*
 * Links an object to another transform and holds a capacity value.
 */
using UnityEngine;

public class Place : MonoBehaviour {

	public Transform type;
	public int capacity = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
