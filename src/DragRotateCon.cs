/*
 * Tilts the object to the chooseRotate Euler angles while its SpriteDrag is dragged, and resets
 * its rotation to zero when the drag ends.
 */
using UnityEngine;

public class DragRotateCon : MonoBehaviour {
    public Vector3 chooseRotate = Vector3.zero;
    void Start()
    {
        GetComponent<SpriteDrag>().OnBeginDragAction += SetRotate;
        GetComponent<SpriteDrag>().OnEndDragAction += SetRotateZero; ;
    }

    void SetRotate(SpriteDrag sd)
    {
        transform.rotation = Quaternion.Euler(chooseRotate);
    }
    void SetRotateZero(SpriteDrag sd)
    {
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }

}
