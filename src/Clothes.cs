/*
 * Chooses which clothing sprite a draggable garment shows, loading it from Resources under
 * Dress/{idx}/ according to the name of its current parent. Start restores the saved index, and
 * every reparent redraws the garment. Starting a drag switches to the clothes0 variant, and ending
 * a drag redraws it for wherever it was dropped. ChangeDisplay picks a new index and saves it
 * under the object's name.
 */
using UnityEngine;

public class Clothes : MonoBehaviour
{
    public int idx;

    Transform dynimic;

    string clothPath = "Dress/";
    void Start()
    {
        // A missing key yields -1, which keeps the serialized idx and the current sprite.
        int dressIndex = PlayerPrefs.GetInt(transform.name + "_DressIndex",-1);
        dynimic = GameObject.Find("Dynimic").transform;
        if(dressIndex >= 0){
            idx = dressIndex;
            ShowClothes();
        }
        transform.GetComponent<SpriteDrag>().OnBeginDragAction += ChangeToChooseType;
        transform.GetComponent<SpriteDrag>().OnEndDragAction += SetClothType;
    }


    void Update()
    {
        
    }

    protected void OnTransformParentChanged(){
        ShowClothes();
    }

    void ShowClothes(){
        // An unparented garment is moved under the Dynimic node, which fires
        // OnTransformParentChanged again.
        if(transform.parent == null){
            transform.parent = dynimic;
        }
        Debug.Log("parent: "+transform.parent.name);
        ShowClothes(transform.parent.name);
    }
    void ShowClothes(string parentNodeName)
    {
        switch (parentNodeName){

            case "Dynimic":
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(clothPath + idx + "/clothes");
                break;
            // Under a node named 1, hanger and hook places use clothes0, e.g. idx 2 on a hanger
            // loads Dress/2/clothes0. Any other place type, or no Place at all, uses clothes.
            case "1":
                string name = "clothes";
                if(GetComponentInParent<Place>() != null){
                    Transform type = GetComponentInParent<Place>().type;
                    if(type != null){
                        if(type.name == "hanger" || type.name == "lab_hook" || type.name == "lab_hook1"){
                            name = "clothes0";
                        }
                    }
                }else{
                    name = "clothes";
                }
                
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(clothPath + idx + "/"+name);
                break;
            // Under body the sprite is left unchanged.
            case "body":
                break;
            default:
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(clothPath + idx + "/clothes");
                break;
        }
    }
    

    public void ChangeToChooseType(SpriteDrag sd){
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(clothPath + idx + "/clothes0");
    }

    public void SetClothType(SpriteDrag sd){
        ShowClothes(transform.parent.name);
    }

    public void ChangeDisplay(int index){
        
        idx = index;
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dress/"+idx+"/clothes");
        PlayerPrefs.SetInt(transform.name + "_DressIndex",idx);
    }
}
