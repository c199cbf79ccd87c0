using UnityEngine;

public class House : MonoBehaviour
{
    public Transform wall;
    public Transform ground;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
