/*
 * The SpriteDrag drag, moving only to points inside its polygon (world points).
 */
using UnityEngine;

public class SpriteDragInPolygon : SpriteDragBase<SpriteDragInPolygon>
{
    public Vector2[] polygon = new Vector2[0];

    protected override bool CanMoveTo(Vector3 position)
    {
        // Even-odd test: each edge crossing a rightward ray from the point flips inside, so an odd
        // count means inside; an empty polygon never counts as inside, so the object stays put.
        bool inside = false;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            Vector2 a = polygon[i], b = polygon[j];
            if ((a.y > position.y) != (b.y > position.y) &&
                position.x < (b.x - a.x) * (position.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}
