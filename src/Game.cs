/*
 * Saves the items of a house scene to PlayerPrefs when the scene object is destroyed, and rebuilds
 * them the next time the scene starts. On destroy, every Item under staticBox and dynimicBox
 * serializes itself, and the names are stored under "ItemsIn"+sceneName with the "Serialized" flag
 * set to 1. On Start, if that flag is set, ShowItem replaces the scene's serializable items with
 * the saved ones. Items inside containers are rebuilt one at a time in a coroutine, which then
 * closes the loading page and refreshes the people data. Start also shows the stair guides on the
 * first three launches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Game : MonoBehaviour
{
    public PlayGoods playGoods;
    public string sceneName;

    public PeoplescrollCon peoplescroll;

    /// <summary>
    /// Only the refresh button sets this to false, so OnDestroy skips saving and the stored list
    /// stays as it was.
    /// </summary>
    bool serialize = true;
    public Transform staticBox;
    public Transform dynimicBox;

    public UI_LoadingCon loadingCon;

    public NewbieGuide newbieGuideInFloor1Stairs;
    public NewbieGuide newbieGuideInFloor2Stairs;

    /// <summary>
    /// ShowItem fills this list and the DeserializeItemInContainer coroutine reads it, so ShowItem
    /// must run before that coroutine starts.
    /// </summary>
    List<string> itemsInContainer;

    void Awake(){
        List<string> peopleInScene = new List<string>();
        // Uses the same per-scene key that SerializeItem writes, so the list holds item names and
        // people names together.
        var peopleInScenePref = PlayerPrefsX.GetStringArray("ItemsIn"+sceneName);
        for(int i=0; i<peopleInScenePref.Length; ++i){
            
            if(GameData.instance.peopleNames.Contains(peopleInScenePref[i])){
                peopleInScene.Add(peopleInScenePref[i]);

                Debug.Log("itemsInScene[i]: "+peopleInScenePref[i]);
            }
        }

        // The scroll is filled from GameData's list for this scene, not from the filtered saved
        // names collected above.
        peoplescroll.ShowCanbeChoosePeople(GameData.instance.GetPeopleInScene(sceneName));
    }
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, so a first run keeps the authored items and never opens the
        // loading page that the coroutine later closes.
        if(PlayerPrefs.GetInt("Serialized", 0) > 0){
            ShowItem();
            loadingCon.gameObject.SetActive(true);
        }
        AudioPlayer.Instance.PlayBgMusic("house_bgm");

        var newbieGuideFloor1 = PlayerPrefs.GetInt("newbieGuideInFloor1Stairs",0);
        // The counter persists across launches; values 0, 1 and 2 show the guide, so it appears on
        // the first three Starts. A null guide lets a scene without that staircase skip the step.
        if(newbieGuideFloor1 < 3 && newbieGuideInFloor1Stairs != null){
            Touch(newbieGuideInFloor1Stairs.transform, 0, -0.1f, 0);
            ++newbieGuideFloor1;
            PlayerPrefs.SetInt("newbieGuideInFloor1Stairs", newbieGuideFloor1);
        }
        var newbieGuideFloor2 = PlayerPrefs.GetInt("newbieGuideInFloor2Stairs",0);
        if(newbieGuideFloor2 < 3 && newbieGuideInFloor2Stairs != null){
            Touch(newbieGuideInFloor2Stairs.transform, 0, -0.1f, 0);
            ++newbieGuideFloor2;
            PlayerPrefs.SetInt("newbieGuideInFloor2Stairs", newbieGuideFloor2);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnApplicationFocus(bool focus)
    {
    }

    void OnDestroy(){
        if(serialize){
            SerializeItem();
        }
        
    }

    void GoOut(){
        AudioPlayer.Instance.PlaySound("button_sound");
        GameManager.instance.SetCurrentScene(SceneManager.GetActiveScene().name);
        peoplescroll.SetisChoose(false);
        SceneManager.LoadScene("startscene");
    }

    /// <summary>
    /// Disabling the button stops a second tap from queuing another ad and scene load.
    /// </summary>
    public void OnBtnBackAction(UnityEngine.UI.Button button){
        serialize = true;
        GameManager.instance.SetCurrentScene(SceneManager.GetActiveScene().name);
        peoplescroll.GetComponent<PeopleCanDataManager>().SetSerialize();
        button.enabled = false;
        ADManager.instance.ShowInterstitialVideoAd("homepage");
        GoOut();
    }
    public void OnBtnRefreshAction(UnityEngine.UI.Button button){
        serialize = false;
        GoOut();
        // LoadScene finishes later, not on this call, so the flag is reset before OnDestroy runs,
        // and OnDestroy saves nothing because serialize is false.
        PlayerPrefs.SetInt("Serialized", 0);
    }

    public void OnTouchStairs1(SpriteTouch spriteTouch){
        var DragCameraCon = GetComponent<HorizontalCameraCon>();

        DragCameraCon.GoFloor2();
        AudioPlayer.Instance.PlaySound("stair_sound");

        // After the player has used the stairs, the guide stays hidden for the rest of this
        // session.
        newbieGuideInFloor1Stairs.gameObject.SetActive(false);

    }
    public void OnTouchStairs2(SpriteTouch spriteTouch){
        var DragCameraCon = GetComponent<HorizontalCameraCon>();

        DragCameraCon.GoFloor1();
        AudioPlayer.Instance.PlaySound("stair_sound");

        newbieGuideInFloor2Stairs.gameObject.SetActive(false);
    }

    public void OnTouchOut(SpriteTouch spriteTouch){
        serialize = true;
        GameManager.instance.SetCurrentScene(SceneManager.GetActiveScene().name);
        peoplescroll.GetComponent<PeopleCanDataManager>().SetSerialize();
        spriteTouch.enabled = false;
        GoOut();
    }


    void ShowItem(){
        var itemsInScene = PlayerPrefsX.GetStringArray("ItemsIn"+sceneName);

        itemsInContainer = new List<string>();

        // Authored items are removed only when the save holds names, so an empty save leaves the
        // scene as it was built. Items whose IsSerialize returns false are always kept.
        if(itemsInScene.Length > 0){
            var items = staticBox.GetComponentsInChildren<Item>();
            for(int j=0; j<items.Length; ++j){
                if(items[j].IsSerialize()){
                    Destroy(items[j].gameObject);
                }
            }
            items = dynimicBox.GetComponentsInChildren<Item>();
            for(int j=0; j<items.Length; ++j){
                if(items[j].IsSerialize()){
                    Destroy(items[j].gameObject);
                }
            }

        }
        for(int i=0; i<itemsInScene.Length; ++i){
            var itemName = itemsInScene[i];

            // A saved person who is no longer assigned to this scene in GameData is dropped rather
            // than rebuilt.
            if(GameData.instance.peopleNames.Contains(itemName)){
                var peopleInScene = GameData.instance.GetPeopleInScene(sceneName);

                if(!peopleInScene.Contains(itemName))
                    continue;
            }

            // Items in containers are deferred to the coroutine, so every other item is placed in
            // this frame before any of them.
            if(Item.ItemIsInContainer(itemName)){
                itemsInContainer.Add(itemName);
            }else{
                var item = Item.Deserialize(itemName);
                if(item != null){
                    Debug.Log("Generate:"+item.transform.name);
                }
            }
        }
        StartCoroutine("DeserializeItemInContainer");
    }

    /// <summary>
    /// Rebuilds one container item per wait of two current frame times (about 0.033 s at 60 fps)
    /// and resets its local rotation to zero.
    /// </summary>
    IEnumerator DeserializeItemInContainer(){

        List<string> deserializeItems = new List<string>();
        foreach(var itemName in itemsInContainer){
            var item = Item.Deserialize(itemName);
            if(item != null && item != null){
                item.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Debug.Log("Generate:"+item.transform.name);
            }
            deserializeItems.Add(itemName);
            
            yield return new WaitForSeconds(Time.deltaTime*2);
        }
        // A name is added for each loop pass even when Deserialize returns null, so the counts are
        // equal once the loop ends.
        yield return new WaitUntil(()=>{return itemsInContainer.Count == deserializeItems.Count;});
        // The final steps are delayed by one frame's duration. playGoods restores first, then the
        // loading page closes, then the hand object and people items are shown.
        ScheduleManager.Schedule(()=>{
            playGoods.OnDeserialize();
            
            loadingCon.CLoseLoadingpage();
            
            peoplescroll.GetComponent<PeopleCanDataManager>().GenerateHandObj();
            peoplescroll.GetComponent<PeopleCanDataManager>().ShowItem();

        }, Time.deltaTime);
        yield return 0;

    }

    /// <summary>
    /// Static items are saved before dynamic ones. GameObject names are the keys, so two items with
    /// one name are stored twice.
    /// </summary>
    void SerializeItem(){
        PlayerPrefs.SetInt("Serialized", 1);
        var itemsInScene = new List<string>();
        var containers = staticBox.GetComponentsInChildren<Item>();
        for(int i=0; i<containers.Length; ++i){
            containers[i].Serialize();
            itemsInScene.Add(containers[i].name);
        }
        containers = dynimicBox.GetComponentsInChildren<Item>();
        for(int i=0; i<containers.Length; ++i){
            containers[i].Serialize();
            itemsInScene.Add(containers[i].name);
        }
        PlayerPrefsX.SetStringArray("ItemsIn"+sceneName, itemsInScene.ToArray());
    }

    /// <summary>
    /// Needs "finger" and "click" children under the guide. The finger yoyo-loops forever between
    /// its position and that position plus the offset, taking 0.5 s per leg.
    /// </summary>
    public void Touch(Transform newbieGuide, float deltaX=0, float deltaY=-0.1f, float deltaZ=0){
        newbieGuide.gameObject.SetActive(true);
        newbieGuide.transform.localScale = Vector3.one;
        var finger = newbieGuide.transform.Find("finger");
        var click = newbieGuide.transform.Find("click");
        click.gameObject.SetActive(false);
        finger.DOLocalMove(finger.localPosition+new Vector3(deltaX, deltaY,deltaZ), 0.5f).SetLoops(-1, LoopType.Yoyo);
        
    }
}
