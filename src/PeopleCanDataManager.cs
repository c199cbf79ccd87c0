/*
 * Saves the items placed in a people area and restores them later, using PlayerPrefs keys built
 * from each item's GameObject name. SerializeItem writes the list of names and, for each item, its
 * position, sorting order, parent path and scene. ShowItem and GenerateHandObj read these back,
 * load the prefabs from Resources by name and reparent the copies. Saving happens on destroy, and
 * only after SetSerialize, which also records the characters present in the scene. GenerateHandObj
 * moves the saved paths of items held by characters missing from that record under this object's
 * own slot, and lists them in handItem so ShowItem skips them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PeopleCanDataManager : MonoBehaviour
{
    /// <summary>
    /// Root whose active descendant Items are saved.
    /// </summary>
    public Transform peopleBox;
    public string sceneName = string.Empty;
    private bool serialize;
    /// <summary>
    /// Scenes whose saved lists ShowItem restores; each name forms the key
    /// ItemsIn&lt;name&gt;PeopleCan.
    /// </summary>
    private List<string> AllSceneName = new List<string>() { "laboratory" };
    public PlayGoods playGoods;
    /// <summary>
    /// Child path under this object that becomes the new parent root for re-rooted held items.
    /// </summary>
    private string peoplePath = "Container/Place/1/";
    /// <summary>
    /// Names already rebuilt by GenerateHandObj, which ShowItem skips; cleared at the start of each
    /// GenerateHandObj call.
    /// </summary>
    private List<string> handItem = new List<string>();
    private void Start()
    {
        playGoods.OnDeserialize();
    }
    public void SerializeItem()
    {
        PlayerPrefs.SetInt("Serialized", 1);
        List<string> saveData = new List<string>();
        // GetComponentsInChildren returns nested items too, but not inactive ones by default.
        Item[] items = peopleBox.GetComponentsInChildren<Item>();
        Debug.Log("ItemsCount111111111111111:" + items.Length);
        for (int i = 0; i < items.Length; i++)
        {
            Item item = items[i];
            // Items that have a People component anywhere below them are left out of the save.
            if (item.GetComponentInChildren<People>() == null)
            {
                Serialize(item);
                saveData.Add(item.name);
                Debug.Log("-------------------------");
            }
        }

        //保存数据

        PlayerPrefsX.SetStringArray("ItemsIn" + sceneName + "PeopleCan", saveData.ToArray());
        //存储一 scenename 里第二存储层（people）
    }

    /// <summary>
    /// Every key is the item name plus a suffix, so two items with the same name overwrite each
    /// other's entries. The item needs a SpriteRenderer. The stored scene value is the active scene
    /// name with PeopleCan appended.
    /// </summary>
    private void Serialize(Item item)
    {
        var key = item.name;
        Debug.Log("Serialize: " + item.name);
        //序列化位置
        PlayerPrefsX.SetVector3(key + "Position", item.transform.position);
        PlayerPrefs.SetInt(key + "OrderInLayer", item.GetComponent<SpriteRenderer>().sortingOrder);
        PlayerPrefs.SetString(key + "GameObjectPath", Util.GetGameObjectPath(item.transform.parent));
        PlayerPrefs.SetString(key + "GameObjectScene", SceneManager.GetActiveScene().name + "PeopleCan");
    }

    /// <summary>
    /// Rebuilds one saved item from Resources/Prefab/Items/&lt;name&gt;. Returns null when no such
    /// prefab exists or its itemName is people or animal. Goods already inside the copy's container
    /// places are destroyed, so the rebuilt containers start empty.
    /// </summary>
    private Item Deserialize(string itemName)
    {
        var keyPre = itemName;
        var itemPrefab = Resources.Load<Item>("Prefab/Items/" + itemName);
        if (itemPrefab == null)
        {
            return null;
        }
        if (itemPrefab.GetComponent<Item>().itemName == "people" || itemPrefab.GetComponent<Item>().itemName == "animal")
        {
            Debug.Log(itemName);
            return null;
        }

        Debug.Log(itemName);
        var item = Instantiate(itemPrefab);
        item.name = itemName;

        Container[] childItem = item.GetComponentsInChildren<Container>();
        foreach (var containerItem in childItem)
        {

            for (int i = 0; i < containerItem.places.Count; i++)
            {
                var pos = containerItem.places[i];
                foreach (Transform goods in pos)
                {
                    Destroy(goods.gameObject);
                }
            }
        }

        var parentPath = PlayerPrefs.GetString(keyPre + "GameObjectPath");
        item.GameObjectPath = parentPath;
        // Parent paths containing Container are resolved one frame later through ScheduleManager
        // and Util.GetGoodsRootNode, and the item stays inactive until then.
        if (parentPath.Contains("Container"))
        {
            item.gameObject.SetActive(false);
            ScheduleManager.Schedule(() =>
            {
                Debug.Log("parentPath: " + parentPath);
                var parentNode = Util.GetGoodsRootNode(parentPath);
                Debug.Log("parentNode: " + parentNode.name);
                item.gameObject.SetActive(true);
                item.transform.parent = parentNode;
                item.transform.position = PlayerPrefsX.GetVector3(keyPre + "Position");
                item.GetComponent<SpriteRenderer>().sortingOrder = PlayerPrefs.GetInt(keyPre + "OrderInLayer");
                item.transform.localScale = Vector3.one;
                item.name = itemPrefab.name;
                item.transform.localRotation = Quaternion.Euler(Vector3.zero);
                item.transform.localPosition = Vector3.zero;
                // If the new parent is a Place whose type object has a People component, that
                // character is told to show the item it holds.
                var place = parentNode.GetComponent<Place>();
                if (place != null && place.type != null)
                {
                    var people = place.type.GetComponent<People>();
                    if (people != null)
                    {
                        people.ShowTakeThing();
                    }
                }

            }, Time.deltaTime);
        }
        else
        {
            // GameObject.Find finds only active objects, so this branch needs the saved parent to
            // be active now.
            Transform parentNode = GameObject.Find(parentPath).transform;

            item.transform.parent = parentNode;
            item.transform.position = PlayerPrefsX.GetVector3(keyPre + "Position");
            item.GetComponent<SpriteRenderer>().sortingOrder = PlayerPrefs.GetInt(keyPre + "OrderInLayer");
            item.transform.localRotation = Quaternion.Euler(Vector3.zero);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.name = itemPrefab.name;
        }

        // For Container paths the returned item is still inactive and unparented until the
        // scheduled step runs.
        return item;
    }
    /// <summary>
    /// For each listed scene, rebuilds every saved item not in handItem and gives it drag handling
    /// through playGoods. After a non-empty list, a step scheduled with the same one-frame delay
    /// refreshes playGoods and the PeoplescrollCon ordering and layers.
    /// </summary>
    public void ShowItem()
    {
        for (int j = 0; j < AllSceneName.Count; j++)
        {
            var itemNames = PlayerPrefsX.GetStringArray("ItemsIn" + AllSceneName[j] + "PeopleCan");
            for (int i = 0; i < itemNames.Length; i++)
            {
                if (handItem.Contains(itemNames[i])) continue;
                var item = Deserialize(itemNames[i]);
                if (item != null)
                {
                    playGoods.AddDragEvent(item.transform);
                }
            }
            if (itemNames.Length > 0)
            {
                ScheduleManager.Schedule(() =>
                {
                    playGoods.OnDeserialize();
                    GetComponent<PeoplescrollCon>().SortPeople();
                    GetComponent<PeoplescrollCon>().SetObjLayer();
                }, Time.deltaTime);

            }
        }

    }
    /// <summary>
    /// Saves only if SetSerialize has run on this instance.
    /// </summary>
    private void OnDestroy()
    {
        if (serialize)
            SerializeItem();
    }

    /// <summary>
    /// Arms saving on destroy and records the names of the direct children of Container/Place/1
    /// through GameData as the characters present in the active scene.
    /// </summary>
    public void SetSerialize()
    {
        serialize = true;
        List<string> activePeoples = new List<string>();
        foreach (Transform child in transform.Find("Container/Place/1"))
        {
            activePeoples.Add(child.name);
        }

        GameData.instance.SavePeopleInscene(activePeoples, SceneManager.GetActiveScene().name);
        //存储二 scenename 里第一存储层（people）
    }

    /// <summary>
    /// For each item name from ContainerData, reads its saved parent path. If the path holds one of
    /// the eight listed character names, is not under PeopleChoose, and that character is not in
    /// the active scene's record, the path is re-rooted under peoplePath and the name goes into
    /// handItem. Only the first matching name in the listed order is used.
    /// </summary>
    public void GenerateHandObj()
    {
        var takeItems = ContainerData.instance.GettakeChild();
        //takeItems先剔除已经保存过的数据，然后根据路径来重新生成物体
        handItem.Clear();
        var peopleInScene = GameData.instance.GetPeopleInScene(SceneManager.GetActiveScene().name);
        for (int i = 0; i < takeItems.Count; i++)
        {
            var path = PlayerPrefs.GetString(takeItems[i] + "GameObjectPath");

            if (path.Contains("boy1") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("boy1"))
            {
                handItem.Add(takeItems[i]);
                // Keeps the path from the character segment on; e.g. A/B/boy1/hand under a
                // peoplePath that resolves to Root/Container/Place/1 becomes
                // Root/Container/Place/1/boy1/hand.
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "boy1")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }
            else  if (path.Contains("boy2") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("boy2"))
            {
                handItem.Add(takeItems[i]);
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "boy2")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }

          else   if (path.Contains("girl1") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("girl1"))
            {
                handItem.Add(takeItems[i]);
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "girl1")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }
         else   if (path.Contains("girl2") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("girl2"))
            {
                handItem.Add(takeItems[i]);
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "girl2")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }
           else    if (path.Contains("koala-boy") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("koala-boy"))
            {
                handItem.Add(takeItems[i]);
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "koala-boy")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }
            else if (path.Contains("koala-girl") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("koala-girl"))
            {
                handItem.Add(takeItems[i]);
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "koala-girl")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }
            else if (path.Contains("pig-boy") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("pig-boy"))
            {
                handItem.Add(takeItems[i]);
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "pig-boy")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }
            else  if (path.Contains("sheep-girl") && !path.Contains("PeopleChoose") && !peopleInScene.Contains("sheep-girl"))
            {
                handItem.Add(takeItems[i]);
                var parts = path.Split('/');
                var index = -1;
                for (int j = 0; j < parts.Length; j++)
                {
                    if (parts[j] == "sheep-girl")
                    {
                        index = j;
                        break;
                    }
                }
                string dPath = Util.GetGameObjectPath(transform.Find(peoplePath));
                for (int j = index; j < parts.Length; j++)
                {
                    dPath += "/" + parts[j];
                }
                PlayerPrefs.SetString(takeItems[i] + "GameObjectPath", dPath);


            }


        }
        // Each re-rooted item is rebuilt here, and ShowItem later skips it through handItem.
        for (int i = 0; i < handItem.Count; i++)
        {
            Deserialize(handItem[i]);
        }
        // The layer and playGoods refresh waits 0.2 s, which is longer than the one-frame delay of
        // the Container reparenting in Deserialize.
        StartCoroutine(setLayer());
    }

    private IEnumerator setLayer()
    {
        yield return new WaitForSeconds(0.2f);
        GetComponent<PeoplescrollCon>().SetObjLayer();
        playGoods.OnDeserialize();
    }
}
