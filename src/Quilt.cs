/*
 * Swaps its own sprite for one loaded from Resources by name on each call: quilt2 for Inbed,
 * quilt1 for OutBed.
 */
using UnityEngine;

public class Quilt : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Inbed()
    {
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("quilt2");
    }
    public void OutBed()
    {
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("quilt1");
    }


}
