/*
 * Represents a draggable scene item that can carry a spawned person or animal, shows smoke while
 * on a powered induction hob, and saves itself through PlayerPrefs. Awake spawns and dresses the
 * child, and Start hooks the drag callbacks and schedules a first heating check. Every reparent
 * re-runs that check and records the hierarchy path. Serialize writes position, sorting order,
 * parent path and scene under keys prefixed by the object's name. Deserialize rebuilds a copy from
 * Resources/Prefab/Items under the saved parent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Item : MonoBehaviour
{
    public enum ItemType { }
    public enum BuildType { }
    /// <summary>
    /// True from the start to the end of a drag, set by the callbacks below.
    /// </summary>
    public bool draged = false;
    public string itemName; // “people”,“animal”

    public Transform handHandled;
    public Transform eatHandled;

    /// <summary>
    /// Created the first time it is needed in CheckHeating and reused afterwards.
    /// </summary>
    Particle2DSystem smoke;

    public string GameObjectPath;

    /// <summary>
    /// Kept in a field so OnDestroy can unschedule the same delegate.
    /// </summary>
    UnityAction checkHeatingAction;
    void Awake(){
        // Requires a Dress component on the same object. The child prefab is loaded from
        // Resources/Prefab/ by itemName and takes that name.
        if(itemName == "people" || itemName == "animal"){
            var item = Resources.Load<Transform>("Prefab/"+itemName);
            var child = GameObject.Instantiate(item);
            child.transform.parent = transform;
            child.name = itemName;
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;
            int dressIndex = GetComponent<Dress>().GetDress();
            child.GetComponent<People>().Dress(dressIndex);
        }
    }


    void Start()
    {
        SpriteDrag spDrag = GetComponent<SpriteDrag>();
        if(spDrag != null){
            Util.AddSpriteDragAction(spDrag,OnPrevBeginDragAction,OnBeginDragAction,OnDragAction,OnEndDragAction);
        }
       
        checkHeatingAction = ()=>{
            // A destroyed Unity object compares equal to null, so a check firing after destruction
            // does nothing.
            if(this != null){
                CheckHeating();
            }
        };

        // The first heating check waits one frame's delta time instead of running inside Start.
        ScheduleManager.Schedule(checkHeatingAction,Time.deltaTime);
    }

   


    void Update()
    {
        
    }

    void OnDestroy() {
        if(checkHeatingAction != null){
            ScheduleManager.UnSchedule(checkHeatingAction);
        }
    }

    /// <summary>
    /// A reparent can move the item onto or off a hob, so smoke is re-evaluated and the stored path
    /// refreshed.
    /// </summary>
    protected void OnTransformParentChanged(){
        CheckHeating();
        GameObjectPath = Util.GetGameObjectPath(transform);
    }

    public void OnPrevBeginDragAction(SpriteDrag spriteDrag){
        draged = true;
    }
    public void OnBeginDragAction(SpriteDrag spriteDrag){
        draged = true;
    }
    public void OnDragAction(SpriteDrag spriteDrag){
        
    }
    public void OnEndDragAction(SpriteDrag spriteDrag){
        draged = false;
    }

    public void CheckHeating(){
        if(this == null){
            return;
        }
        // An enabled Heating component takes over completely, and the smoke logic below is
        // skipped.
        if(GetComponent<Heating>() != null && GetComponent<Heating>().enabled){
            GetComponent<Heating>().CheckHeating();
            return;
        }

        Place p = GetComponentInParent<Place>();
        if(p != null){
            if(p.type != null){
                switch (p.type.name){
                    case "ElectromagneticFurnace":
                    //是否为通电状态，若有通电则烟雾特效显示，若不为通电状态
                        ElectromagneticFurnaceSwitch mfs = p.type.GetComponentInChildren<ElectromagneticFurnaceSwitch>();
                        if(mfs.IsOn()){
                            string smokePath = "SmokeSmall";
                            // The smoke is spawned once as a child at half the item's height and z
                            // -1.1, e.g. a 200-pixel-tall texture puts it 1 unit up. Later calls
                            // only replay it.
                            if(smoke != null){
                                smoke.Play();
                            }else{
                                Particle2DSystem s = UIManager.instance.ShowParticle(transform,new Vector3(0,GetItemSize().y/2,-1.1f),"Prefab/SmokeSmall");
                                
                                s.name = smokePath;
                                
                                smoke = s;
                            }

                        }else{
                            if(smoke != null){
                                smoke.Stop();
                            }
                        }
                        break;
                    // Any other place type, a typeless place or no place at all only stops
                    // existing smoke.
                    default:
                        StopSmoke();
                        break;
                }
            }else{
                StopSmoke();
            }
            
        }else{
            StopSmoke();
        }
    }

    void StopSmoke(){
        if(smoke != null){
            smoke.Stop();
        
        }
    }
    
    /// <summary>
    /// Converts texture pixels to units at 100 per unit, e.g. 256x128 gives (2.56, 1.28). Without a
    /// renderer or sprite the size is zero, and the whole texture is measured rather than the
    /// sprite's rect.
    /// </summary>
    public Vector2 GetItemSize(){
        Vector2 size = Vector2.zero;
        SpriteRenderer sp = GetComponent<SpriteRenderer>();
        if(sp != null){
            if(sp.sprite != null){
                size = new Vector2(sp.sprite.texture.width/100f,sp.sprite.texture.height/100f);
            }
        }
        return size;
    }


    #region Serialize
    /// <summary>
    /// Blanks only the path and scene keys, which is enough for IsSerialize to report false. The
    /// position and order keys remain.
    /// </summary>
    public  void CleanSerialize(){
        Item item = this;
        string keyPre = item.name;
        PlayerPrefs.SetString(keyPre + "GameObjectPath",string.Empty);
        PlayerPrefs.SetString(keyPre + "GameObjectScene",string.Empty);
    }

    public bool IsSerialize(){
        Item item = this;
        string keyPre = item.name;
        if(PlayerPrefs.GetString(keyPre+"GameObjectPath",string.Empty).Length > 0 ||
           PlayerPrefs.GetString(keyPre + "GameObjectScene",string.Empty).Length > 0){
            return true;
        }
        return false;
    }

    public void Serialize(){
        Item item = this;
        // Write
        string keyPre = item.name;
        Debug.Log("Serialize: "+item.name);
        // Every key uses the object's name as prefix, so items sharing a name read and write the
        // same records.
        PlayerPrefsX.SetVector3(keyPre+"LocalPosition",item.transform.localPosition);
        Debug.Log(keyPre+"Position:"+item.transform.position);
        PlayerPrefs.SetInt(keyPre+"OrderInLayer",item.GetComponent<SpriteRenderer>().sortingOrder);
        // The parent's path is stored, not the item's own, because Deserialize needs the node to
        // attach under.
        PlayerPrefs.SetString(keyPre+"GameObjectPath",Util.GetGameObjectPath(item.transform.parent));

        PlayerPrefs.SetString(keyPre+"GameObjectScene",SceneManager.GetActiveScene().name);

        if(item.GetComponentInChildren<People>() != null){
            item.GetComponentInChildren<People>().Serialize();
        }
    }

    /// <summary>
    /// Decides from the saved parent path alone: any path containing Container counts.
    /// </summary>
    public static bool ItemIsInContainer(string itemName){
        string goPath = PlayerPrefs.GetString(itemName+"GameObjectPath");
        if(goPath.Contains("Container")){
            return true;
        }
        return false;
    }

    public static bool ItemIsInCurrentScene(string itemName){
        string keyPre = itemName;
        return PlayerPrefs.GetString(keyPre + "GameObjectScene") == SceneManager.GetActiveScene().name;
    }

    static Item CreateEmptyItem(string itemName){
        Item itemPrefabs = Resources.Load<Item>("Prefab/Items/"+itemName);
        if(itemPrefabs == null){
            return null;
        }
        Item clone = Instantiate(itemPrefabs);
        clone.name = itemName;
        // The second assignment wins, so the clone carries the prefab's name without the (Clone)
        // suffix.
        clone.name = itemPrefabs.name;
        // Nested items with their own saved state are removed from the prefab's container places.
        // Destroy takes effect at the end of the frame, so the loop over children is not
        // disturbed.
        var containers = clone.GetComponentsInChildren<Container>();
        foreach(Container container in containers){
            for(int i = 0; i < container.places.Count; i++){
                Transform place = container.places[i];
                foreach(Transform child in place){

                    if(child.GetComponent<Item>().IsSerialize()){
                        Destroy(child.gameObject);
                    }
                }
            }
        }
        return clone;
    }
    public static Item Deserialize(string itemName){
        string keyPre = itemName;
        string parentPath = PlayerPrefs.GetString(keyPre + "GameObjectPath");
        // Items saved inside a container are placed one delta time later, and the method returns
        // null at once. The clone only appears in the scene, and only if the parent path exists by
        // then.
        if(parentPath.Contains("Container")){
            ScheduleManager.Schedule(()=>{
                if(!ItemIsInCurrentScene(itemName)){
                    return;
                }
                if(GameObject.Find(parentPath) != null){
                    Item clone = CreateEmptyItem(itemName);
                    if(clone != null){
                        clone.gameObject.SetActive(true);
                        clone.GameObjectPath = parentPath;
                        Transform parentT = GameObject.Find(parentPath).transform;
                        clone.transform.parent = parentT;
                        clone.transform.localPosition = PlayerPrefsX.GetVector3(keyPre + "LocalPosition");
                        clone.GetComponent<SpriteRenderer>().sortingOrder = PlayerPrefs.GetInt(keyPre + "OrderInLayer");
                        clone.transform.localScale = Vector3.one;
                        clone.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        
                        // When the parent place's type is a People, that person is told to show
                        // the carried thing.
                        Place place = parentT.GetComponent<Place>();
                        if(place != null && place.type != null){
                            People people = place.type.GetComponent<People>();
                            if(people != null){
                                people.ShowTakeThing();
                            }
                        }
                    }
                }
            },Time.deltaTime);

        }else{
            // Other items are placed immediately and returned. Null means the wrong scene, a
            // missing parent or a missing prefab.
            if(!ItemIsInCurrentScene(itemName)){
                return null;
            }
            GameObject pickUpObject = GameObject.Find(parentPath);
            Transform pickUpContainer = pickUpObject != null ? pickUpObject.transform : null;
            if(pickUpContainer != null){
                Item clone = CreateEmptyItem(itemName);
                if(clone != null){
                    clone.gameObject.SetActive(true);
                    clone.transform.parent = pickUpContainer;
                    clone.transform.localPosition = PlayerPrefsX.GetVector3(keyPre + "LocalPosition");
                    clone.GetComponent<SpriteRenderer>().sortingOrder = PlayerPrefs.GetInt(keyPre + "OrderInLayer");
                    clone.transform.localScale = Vector3.one;
                    return clone;
                }
            }
        }
        return null;
    }
    #endregion
}
