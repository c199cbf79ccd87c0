/*
 * Whenever the cap gets a new parent, its sprite is reloaded from Resources by that parent's name,
 * so where it is dropped decides which picture shows.
 */
using UnityEngine;
using UnityEngine.UI;
public class Cap : MonoBehaviour
{

    string clothPath = string.Empty;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTransformParentChanged()
    {
        Debug.Log("parent: " + transform.parent.name);
        switch (transform.parent.name)
        {
            case "Dynimic":
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(clothPath + "cap");
                break;
            case "1":

                string sprite_name = "cap";
                // Under a parent named "1", cap1 is used only when the nearest Place above it has
                // a type named Head; every other case keeps cap.
                if (transform.GetComponentInParent<Place>() != null)
                {
                    var type = transform.GetComponentInParent<Place>().type;
                    if (type != null && type.name == "Head")
                    {
                        sprite_name = "cap1";
                    }
                    else
                    {
                        sprite_name = "cap";
                    }
                }
                else
                {
                    sprite_name = "cap";
                }
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(clothPath + sprite_name);
                break;

            // Moving under body leaves the current sprite as it is.
            case "body":
                break;
            default:
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(clothPath + "cap");
                break;
        }
    }

}
