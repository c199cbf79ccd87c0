/*
 * Picks up a touching coal2 or coal3 as its child, snaps it to itself, and keeps it drawn one
 * sorting step above the parent's sprite when the parent's drag begins or ends.
 */
using UnityEngine;

public class shovelCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "coal2" || collision.gameObject.name == "coal3")
        {
            // Holds one coal at most; later coal contacts are ignored while carrying.
            if (transform.childCount == 0)
            {
                collision.transform.SetParent(this.transform);
                collision.transform.position = transform.position;
                collision.GetComponent<SpriteRenderer>().sortingOrder = transform.parent.GetComponent<SpriteRenderer>().sortingOrder + 1;
            }
        }
    }

    private void Start()
    {
        transform.parent.GetComponent<SpriteDrag>().OnEndDragAction += SetLayer;
        transform.parent.GetComponent<SpriteDrag>().OnBeginDragAction += SetLayer;
    }

    void SetLayer(SpriteDrag sd)
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                // Re-reads the parent's order each time, so parent 4 gives child 5.
                transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = transform.parent.GetComponent<SpriteRenderer>().sortingOrder + 1;
            }
        }
    }
}
