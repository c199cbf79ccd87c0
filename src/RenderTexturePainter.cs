/*
 * Paints into a Texture2D shown by this object's SpriteRenderer. Drawing turns a screen point into a
 * pixel of that texture and paints a disc sized by brushScale there, white, or transparent when
 * isErase; in DrawLine mode the disc is joined to the stroke's last point. EndDraw ends the stroke.
 */
using UnityEngine;

public class RenderTexturePainter : MonoBehaviour
{
    public enum PaintType
    {
        DrawLine,
        Scribble
    }

    public bool isErase = false;
    public PaintType paintType = PaintType.DrawLine;
    /// <summary>The brush's diameter in world units.</summary>
    public float brushScale = 0.1f;
    public int sortingOrder;

    Texture2D texture;
    Sprite sprite;
    bool hasLast;
    Vector2 lastPixel;

    void Awake()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        Sprite source = spriteRenderer.sprite;
        int width = source != null ? (int)source.rect.width : 256;
        int height = source != null ? (int)source.rect.height : 256;
        texture = new Texture2D(width, height);
        if (source != null && source.texture != null && source.texture.width == width && source.texture.height == height)
        {
            texture.SetPixels32(source.texture.GetPixels32());
        }
        texture.Apply();
        sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), source != null ? source.pixelsPerUnit : 100);
        spriteRenderer.sprite = sprite;
    }

    /// <param name="drawOverUI">false: nothing is painted while the pointer is over UI</param>
    public void Drawing(Vector3 screenPoint, Camera camera = null, bool drawOverUI = false)
    {
        if (!drawOverUI && InputUtil.CheckMouseOnUI())
        {
            return;
        }
        if (camera == null)
        {
            camera = Camera.main;
        }
        Vector3 local = transform.InverseTransformPoint(camera.ScreenToWorldPoint(screenPoint));
        Vector2 pixel = new Vector2(local.x * sprite.pixelsPerUnit + sprite.pivot.x, local.y * sprite.pixelsPerUnit + sprite.pivot.y);
        float radius = Mathf.Max(1f, brushScale * sprite.pixelsPerUnit / 2f);

        if (paintType == PaintType.DrawLine && hasLast)
        {
            float distance = Vector2.Distance(lastPixel, pixel);
            int steps = Mathf.Max(1, Mathf.CeilToInt(distance / (radius / 2f)));
            for (int i = 1; i <= steps; i++)
            {
                PaintDisc(Vector2.Lerp(lastPixel, pixel, (float)i / steps), radius);
            }
        }
        else
        {
            PaintDisc(pixel, radius);
        }
        hasLast = true;
        lastPixel = pixel;
        texture.Apply();
    }

    public void EndDraw()
    {
        hasLast = false;
    }

    void PaintDisc(Vector2 center, float radius)
    {
        Color color = isErase ? Color.clear : Color.white;
        int r = Mathf.CeilToInt(radius);
        for (int y = (int)center.y - r; y <= (int)center.y + r; y++)
        {
            for (int x = (int)center.x - r; x <= (int)center.x + r; x++)
            {
                if (x >= 0 && y >= 0 && x < texture.width && y < texture.height && Vector2.Distance(new Vector2(x, y), center) <= radius)
                {
                    texture.SetPixel(x, y, color);
                }
            }
        }
    }
}
