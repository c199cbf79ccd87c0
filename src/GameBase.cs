/*
 * Base behaviour for game scenes. On start it calls the overridable ShowHint. When OnPullRingEnd
 * runs, it renders shareCamera into a screen-sized texture, crops the area between the LeftBottom
 * and RightTop scene markers into a Texture2D, and hands that to the overridable NextScene.
 * HideHint stops the hint hand's tweens and hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class GameBase : MonoBehaviour
{
    public Camera shareCamera;

    public Transform next;

    public Transform hintHand;

    protected void Start()
    {
        ShowHint();
    }

    void Update()
    {
    }

    void OnPullRingEnd()
    {
        StartCoroutine(TakePhoto());
    }

    /// <summary>
    /// The wait lets the frame finish first. Both RenderTexture.active and the camera target then
    /// point at a new texture, so the ReadPixels call inside Capture reads this camera's fresh
    /// render. The texture is destroyed only after the pixels are copied.
    /// </summary>
    IEnumerator TakePhoto()
    {
        yield return new WaitForEndOfFrame();
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        RenderTexture.active = rt;
        shareCamera.targetTexture = rt;
        shareCamera.Render();

        Texture2D texture = Capture();

        RenderTexture.active = null;
        shareCamera.targetTexture = null;
        Destroy(rt);

        //生成图片
        byte[] m_bytes = texture.EncodeToPNG();
        RenderTexture.active = null;

       

        NextScene(texture);
    }

    Texture2D Capture()
    {
        GameObject LeftBottom = GameObject.Find("LeftBottom");
        GameObject RightTop = GameObject.Find("RightTop");
        // The corners are projected to screen pixels and the lower-left one is clamped at zero. On
        // a 1080x1920 screen, LeftBottom at (-20, 100) becomes (0, 100). With RightTop at (1100,
        // 900), w = 1080 - 0 = 1080 and h = 900 - 100 = 800.
        Vector3 v3LB = Camera.main.WorldToScreenPoint(LeftBottom.transform.position);
        v3LB.x = v3LB.x < 0 ? 0 : v3LB.x;
        v3LB.y = v3LB.y < 0 ? 0 : v3LB.y;

        Vector3 v3RT = Camera.main.WorldToScreenPoint(RightTop.transform.position);
        float w = v3RT.x > Screen.width ? Screen.width - v3LB.x : v3RT.x - v3LB.x;
        float h = v3RT.y > Screen.height ? Screen.height - v3LB.y : v3RT.y - v3LB.y;

        Debug.Log("Ori: " + v3LB.x + ", " + v3LB.y + "width: " + w + " height: " + h);
        Debug.Log("Screen size: width " + Screen.width + " hegiht " + Screen.height);

        Texture2D t = new Texture2D((int)w, (int)h, TextureFormat.RGBA32, false);
        Rect r = new Rect(v3LB.x, v3LB.y, w, h);
        t.ReadPixels(r, 0, 0, false);
        t.Apply();

        return t;
    }

    protected virtual void NextScene(Texture2D texture)
    {
    }

    protected virtual void ShowHint()
    {
    }

    /// <summary>
    /// DOKill stops any DOTween animation on the hand before it is hidden.
    /// </summary>
    protected void HideHint()
    {
        hintHand.DOKill();
        hintHand.gameObject.SetActive(false);
    }
}
