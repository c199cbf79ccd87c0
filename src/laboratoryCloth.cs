/*
 * Chooses the cloth sprite from the name of its current parent: "Dynimic" gives DynimicType, "1"
 * gives staticType, and any other name keeps the current sprite. During a drag it shows chooseType
 * instead. Both drag end and reparenting reapply the parent-based choice.
 */
using UnityEngine;

public class laboratoryCloth : MonoBehaviour
{
    public Sprite DynimicType;
    public Sprite chooseType;
    public Sprite staticType;
 
    void Start()
    {
        transform.GetComponent<SpriteDrag>().OnBeginDragAction += ChangeToChooseType;
        transform.GetComponent<SpriteDrag>().OnEndDragAction += SetClothType;
    }

    void OnTransformParentChanged()
    {
        // Reads transform.parent.name, so the object must have a parent here; moving it to the
        // scene root throws.
        Debug.Log("parent: " + transform.parent.name);
        switch (transform.parent.name)
        {
            case "Dynimic":
                GetComponent<SpriteRenderer>().sprite = DynimicType;
                break;
            case "1":
                GetComponent<SpriteRenderer>().sprite = staticType;
                break;
            default:
                break;
        }

    }

    public void ChangeToChooseType(SpriteDrag sd)
    {
        GetComponent<SpriteRenderer>().sprite = chooseType;
    }

    public void SetClothType(SpriteDrag sd)
    {
        // Needed on drag end as well, because a drop back onto the same parent fires no parent
        // change and chooseType would otherwise stay.
        switch (transform.parent.name)
        {
            case "Dynimic":
                GetComponent<SpriteRenderer>().sprite = DynimicType;
                break;
            case "1":
                GetComponent<SpriteRenderer>().sprite = staticType;
                break;
            default:
                break;
        }
    }
}
