/*
 * Drives a chalkboard painter from the mouse. The Set methods turn drawing on or off and pick the
 * line or eraser mode. While drawing is on, Update paints at the cursor every frame the left
 * button is held and ends the stroke on release.
 */
using UnityEngine;

public class ScribbleTest : MonoBehaviour
{
    public RenderTexturePainter blackborad;
    bool candraw = false;
    bool m_isEraser;

    // Start is called before the first frame update
    void Start()
    {
        m_isEraser = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (candraw)
        {
            if (Input.GetMouseButton(0) && blackborad)
            {
                // The chalk sound is requested on every held frame, but never while erasing.
                if (!blackborad.isErase)
                    AudioPlayer.Instance.PlayMusic("chalk_sound");

                blackborad.Drawing(Input.mousePosition, null, false);
            }

            if (Input.GetMouseButtonUp(0) && blackborad)
                blackborad.EndDraw();
        }
    }
    public void SetDrawLine()
    {
        Debug.Log("Draw Line");
        candraw = true;
        blackborad.isErase = false;
        blackborad.paintType = RenderTexturePainter.PaintType.DrawLine;
        blackborad.brushScale = .1f;
    }
    public void SetEraser()
    {
        candraw = true;
        blackborad.isErase = true;
        blackborad.paintType = RenderTexturePainter.PaintType.Scribble;
        // The eraser brush is five times the line's 0.1 scale.
        blackborad.brushScale = .5f;
    }

    public void SetDontdraw()
    {
        candraw = false;
        AudioPlayer.Instance.StopMusicByPath("chalk_sound");
    }

}
