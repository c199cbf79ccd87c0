/*
 * Declares a MonoBehaviour whose Start and Update hooks run no code.
 */
using UnityEngine;

public class shovelCoalCon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
