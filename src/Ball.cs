/*
 * When let go, the ball hops three times in place over one second, and dragging stays switched off
 * until the hops finish.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Ball : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnFree()
    {
        GetComponent<SpriteDrag>().enabled = false;
        transform.DOJump(transform.position, 0.1f, 3, 1f).OnComplete(() =>
        {
            GetComponent<SpriteDrag>().enabled = true;
        });
    }
}
