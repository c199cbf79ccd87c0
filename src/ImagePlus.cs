/*
 * Image that takes raycasts only outside the rectangle of its child "mask", so clicks inside that
 * rectangle pass through.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImagePlus: Image {
    public override bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
    {
        RectTransform rts = transform.Find("mask").GetComponent<RectTransform>();
        return !RectTransformUtility.RectangleContainsScreenPoint (rts, screenPoint, eventCamera);
    }
}
