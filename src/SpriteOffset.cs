/*
 * Scrolls the sprite's main texture sideways at 0.5 UV units per second of game time by setting
 * the material offset every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpriteOffset : MonoBehaviour
{
    private UnityEngine.SpriteRenderer rend;
    private float speed = 0.5f;
    private float offset;

    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        offset = Time.time * speed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
