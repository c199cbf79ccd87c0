/*
 * Drives a preset smoke effect for an item based on where it sits. Item.CheckHeating hands over to
 * this component whenever it is enabled.
 */
using UnityEngine;

public class Heating : MonoBehaviour
{
    public Particle2DSystem  smoke;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

     protected void OnTransformParentChanged(){
    }

    public void CheckHeating(){
        // Uses the nearest Place up the hierarchy; no Place, or a Place without a type, stops the
        // smoke.
        Place p = GetComponentInParent<Place>();
        if(p != null){
            if(p.type != null){
                switch (p.type.name){
                    case "ElectromagneticFurnace":
                        //是否为通电状态，若有通电则烟雾特效显示，若不为通电状态
                            ElectromagneticFurnaceSwitch mfs = p.type.GetComponentInChildren<ElectromagneticFurnaceSwitch>();
                            if(mfs.IsOn()){
                                smoke.Play();
                            }else{
                                smoke.Stop();
                            }
                        break;
                    // Oven and microwave places leave the smoke as it is, playing or stopped.
                    case "oven":

                        break;
                    case "microwaveoven":

                        break;
                    // Any other place type stops the smoke.
                    default:
                        smoke.Stop();
                        break;
                }
            }else{
                smoke.Stop();
            }
            
        }else{
            smoke.Stop();
        }
    }
}
