/*
 * A tap on a sprite: a press and a release on its collider (the first one hit), with the pointer
 * nearly still, raises OnTouchAction. A disabled SpriteTouch does nothing.
 */
using System;
using UnityEngine;

public class SpriteTouch : MonoBehaviour
{
    public event Action<SpriteTouch> OnTouchAction;

    const float maxMove = 10f;
    bool armed;
    Vector3 pressMouse;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            armed = SpriteDrag.PointerHits(gameObject);
            pressMouse = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0) && armed)
        {
            armed = false;
            if (Vector3.Distance(Input.mousePosition, pressMouse) <= maxMove && SpriteDrag.PointerHits(gameObject))
            {
                OnTouchAction?.Invoke(this);
            }
        }
    }
}
