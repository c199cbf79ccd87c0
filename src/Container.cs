/*
 * Holds an ordered list of place slots and hands out the first one with room via GetItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class Container : MonoBehaviour
{
    public List<Transform> places;

    public string containerName;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns the first place whose capacity is negative (unlimited) or above its child count,
    /// e.g. capacity 2 with two children is skipped. Returns null when every place is full or the
    /// list is empty.
    /// </summary>
    public Transform GetItem(){
        Transform item = null;
        for(int i = 0; i < places.Count; i++){
            Place p = places[i].GetComponent<Place>();
            if(p.capacity < 0){
                item = places[i];
                break;
            }else{
                if(places[i].childCount < p.capacity){
                    item = places[i];
                    break;
                }
            }
        }
        return item;
    }
}
