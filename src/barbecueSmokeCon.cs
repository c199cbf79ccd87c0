/*
 * Starts or stops roasting smoke and sound whenever this object is moved under a new parent. The
 * nearest Place found from this object upward decides: a type named tray, ElectromagneticFurnace,
 * oven or microwaveoven plays "roast_sound" and the smoke, while any other type, or no Place at
 * all, stops both.
 */
using UnityEngine;

public class barbecueSmokeCon : MonoBehaviour
{
    public Particle2DSystem smoke;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    protected void OnTransformParentChanged()
    {
        // GetComponentInParent also checks this object itself before its ancestors.
        Place place = transform.GetComponentInParent<Place>();

        // Covers both an object with no Place above it and a Place whose type is unset.
        if (place != null && place.type != null)
        {
            switch (place.type.name)
            {
                case "tray":
                case "ElectromagneticFurnace":
                case "oven":
                case "microwaveoven":
                    ElectricAppliance ea = place.type.GetComponentInChildren<ElectricAppliance>();
                        AudioPlayer.Instance.PlaySound("roast_sound");
                        smoke.Play();
                    
                    break;
                default:
                    AudioPlayer.Instance.StopSound("roast_sound");
                    smoke.Stop(false);
                    break;
            }
        }
        else
        {
            AudioPlayer.Instance.StopSound("roast_sound");
            smoke.Stop(false);
        }
    }



    private void OnDestroy()
    {
      
            // Without this, the sound would keep playing if the object is destroyed while
            // roasting, since only parent changes stop it.
            AudioPlayer.Instance.StopSound("roast_sound");
       
    }
}
