/*
 * Runs the scrollable row of choosable people shown when choosing: it filters out people already
 * chosen, lays the rest out, lets the player scroll the row sideways or pull a person upward, and
 * keeps the panel at a fixed height below the camera. ShowCanbeChoosePeople removes people by
 * name, subscribes each remaining SpriteDrag to DragValidCheck and EndDrag, sorts, and then
 * restores saved outfits. Update turns swipes on the moveCollider object into scrolling, gated by
 * canbemove, or into the dragItem flag that DragValidCheck hands back to SpriteDrag. SortPeople
 * resets the row's position, spacing and canbemove, and it runs again after each release while
 * choosing is on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using UnityEngine.Events;

public class PeoplescrollCon : MonoBehaviour {

    enum moveDirection { up, down, left, right, none }
    private bool ischoose = false;
    public Transform Place;
    private Vector3 BoxInitializePos;
    /// <summary>
    /// Child count from the most recent Start or SortPeople; CheckPos uses it to set the scroll
    /// limit.
    /// </summary>
    int currentNum = 0;
    const int maxNum = 6;
    /// <summary>
    /// Scroll step used by CheckPos. SortPeople spaces people 2 units apart, not by this value.
    /// </summary>
    const float singleDistance = 2.5f;
    
    /// <summary>
    /// SortPeople sets this false when the camera view is wider than 18 units, which stops
    /// horizontal scrolling.
    /// </summary>
    bool canbemove = false;
    /// <summary>
    /// Set true only after an upward swipe of more than 10 pixels; SpriteDrag reads it through
    /// DragValidCheck to decide whether a drag may start.
    /// </summary>
    bool dragItem;
    // Use this for initialization
    void Start () {
        for (int i = 0; i < Place.Find("1").childCount; i++)
        {
            allpeople.Add(Place.Find("1").GetChild(i));
        }
        currentNum = allpeople.Count;
        for (int i = 0; i < allpeople.Count; i++)
        {
            allpeople[i].GetComponent<SpriteRenderer>().sortingOrder = 19000;
            allpeople[i].GetComponentInChildren<People>().SetSortingOrder(19000);
        }
        // Wake and Stand are called after roughly ten frames' worth of time, not right away in
        // Start.
        ScheduleManager.Schedule(() =>
        {
            for (int i = 0; i < Place.Find("1").childCount; i++)
            {
                Place.Find("1").GetChild(i).GetComponentInChildren<People>().Wake();
                Place.Find("1").GetChild(i).GetComponentInChildren<People>().Stand();
            }
        },Time.deltaTime*10);
    }
    Vector3 firstPos = Vector3.zero;
    List<Transform> allplace = new List<Transform>();
    List<Transform> allpeople = new List<Transform>();
    Dictionary<Transform, float> peoplePos = new Dictionary<Transform, float>();
    
    
    /// <summary>
    /// Runs once when a person's drag ends: it points the person at the scene's Game/Goods/Dynimic
    /// transform and then unsubscribes both handlers, so that person stops using this panel's
    /// checks.
    /// </summary>
    void EndDrag(SpriteDrag sd)
    {
        sd.transform.GetComponentInChildren<People>().dynimicGoods = GameObject.Find("Game/Goods/Dynimic").transform;
        sd.DragValidCheckEvent -= DragValidCheck;
        sd.OnEndDragAction -= EndDrag;
    }
    /// <summary>
    /// Path below this object to the row container, used as the new parent path when hand-object
    /// paths are rewritten.
    /// </summary>
    string peoplePath = "Container/Place/1/";
    /// <summary>
    /// 已经选择的人，需要去掉这个人
    /// </summary>
    public void ShowCanbeChoosePeople(List<string> exitPeople)
    {
        for (int i = 0; i < exitPeople.Count; i++)
        {
            // DestroyImmediate takes the child out at once, so the loops below no longer count it
            // in childCount.
            DestroyImmediate(Place.Find("1/" + exitPeople[i]).gameObject);
        }
        for (int i = 0; i < Place.Find("1").childCount; i++)
        {
            SpriteDrag tempSd = Place.Find("1").GetChild(i).GetComponent<SpriteDrag>();
            tempSd.DragValidCheckEvent += DragValidCheck;//拖拽验证委托
            tempSd.OnEndDragAction += EndDrag;          //拖拽结束委托
        }
        SortPeople();
        ScheduleManager.Schedule(() =>
        {
            for (int i = 0; i < Place.Find("1").childCount; i++)
            {
                // Reads a saved outfit for each person by name with -1 as the default. Only values
                // above 0 are applied, so an index of 0 also leaves the current outfit.
                int dressIndex = PlayerPrefs.GetInt(Place.Find("1").GetChild(i).name + "_DressIndex", -1);

                if (dressIndex > 0)
                {
                    Place.Find("1").GetChild(i).GetComponentInChildren<People>().Dress(dressIndex);
                }
            }
        }, Time.deltaTime * 2);
    }
    /// <summary>
    /// 生成小朋友手上的物件
    /// </summary>
    void GenerateHandObj()
    {
        // Reads each taken item's saved GameObject path. When the path names a character that is
        // not in the active scene, the part of the path from that character's segment onward is
        // moved under this panel's row container.
        List<string> takeindex = ContainerData.instance.GettakeChild();
        List<string> needChanged = new List<string>();
        var exit = GameData.instance.GetPeopleInScene(SceneManager.GetActiveScene().name);
        for (int i = 0; i < takeindex.Count; i++)
        {
            // Characters are checked in a fixed order, and only the first branch that matches
            // rewrites the path.
            string tempPath = PlayerPrefs.GetString(takeindex[i] + "GameObjectPath");
            
            if (tempPath.Contains("boy1") && !exit.Contains("boy1"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "boy1")
                    {
                        tempindex = j;
                        break;
                    }
                }
                // For example, a stored path A/B/boy1/hand/ball becomes the row container's full
                // path followed by /boy1/hand/ball.
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i]+"GameObjectPath",tempPath2);
            }
            else if (tempPath.Contains("boy2") && !exit.Contains("boy2"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "boy2")
                    {
                        tempindex = j;
                        break;
                    }
                }
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i] + "GameObjectPath", tempPath2);
            }
            else if (tempPath.Contains("girl1") && !exit.Contains("girl1"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "girl1")
                    {
                        tempindex = j;
                        break;
                    }
                }
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i] + "GameObjectPath", tempPath2);
            }
            else if (tempPath.Contains("girl2") && !exit.Contains("girl2"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "girl2")
                    {
                        tempindex = j;
                        break;
                    }
                }
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i] + "GameObjectPath", tempPath2);
            }
            else if (tempPath.Contains("koala-boy") && !exit.Contains("koala-boy"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "koala-boy")
                    {
                        tempindex = j;
                        break;
                    }
                }
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i] + "GameObjectPath", tempPath2);
            }
            else if (tempPath.Contains("koala-girl") && !exit.Contains("koala-girl"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "koala-girl")
                    {
                        tempindex = j;
                        break;
                    }
                }
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i] + "GameObjectPath", tempPath2);
            }
            else if (tempPath.Contains("pig-boy") && !exit.Contains("pig-boy"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "pig-boy")
                    {
                        tempindex = j;
                        break;
                    }
                }
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i] + "GameObjectPath", tempPath2);
            }
            else if (tempPath.Contains("sheep-girl") && !exit.Contains("sheep-girl"))
            {
                needChanged.Add(takeindex[i]);
                string[] t = tempPath.Split('/');
                int tempindex = -1;
                for (int j = 0; j < t.Length; j++)
                {
                    if (t[j] == "sheep-girl")
                    {
                        tempindex = j;
                        break;
                    }
                }
                string tempPath2 = Util.GetGameObjectPath(transform.Find(peoplePath).transform);
                for (int j = tempindex; j < t.Length; j++)
                {
                    tempPath2 += "/" + t[j];
                }
                PlayerPrefs.SetString(takeindex[i] + "GameObjectPath", tempPath2);
            }
        }
    }

    protected bool DragValidCheck()
    {
        return dragItem;
    }


    void Update()
    {
        // Works only in choosing mode and ignores gestures made with two or more fingers.
        if (ischoose && Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The drag start is taken when the button goes down, wherever the press lands. The
                // zero check below covers presses that miss this frame.
                firstPos = Input.mousePosition;
                BoxInitializePos = Place.transform.localPosition;
            }
            if (Input.GetMouseButton(0))
            {
                if (PeopleisDrag())//小朋友正在被拖拽，禁止滚动
                {
                    // The panel collider is turned off while someone is being dragged, so the
                    // raycast cannot scroll the row under them.
                    transform.Find("moveCollider").GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);//点击到滚动面板
                    if (ray.collider != null)
                    {
                        if (ray.collider.gameObject.name == "moveCollider")
                        {

                            if (firstPos == Vector3.zero)
                            {
                                firstPos = Input.mousePosition;
                                BoxInitializePos = Place.transform.localPosition;
                            }
                            else
                            {
                                if (GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.right || GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.left)
                                {
                                    if (canbemove)
                                    {
                                        Vector3 tempv = Input.mousePosition - firstPos;
                                        // A drag across the full screen width moves the panel 6
                                        // local units before CheckPos clamps it.
                                        var p = tempv.x / Screen.width;
                                        Vector3 tempPos = BoxInitializePos + new Vector3(6 * p, 0, 0);
                                        Place.transform.localPosition = CheckPos(tempPos);
                                    }
                                    // Horizontal or downward movement cancels any pick-up, so
                                    // SpriteDrag refuses to drag.
                                    dragItem = false;
                                }
                                else if (GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.up)
                                {
                                    // Upward movement counts as a pick-up only once it is more
                                    // than 10 pixels from the drag start.
                                    if (Vector3.Distance(firstPos, Input.mousePosition) > 10)
                                    {
                                        dragItem = true;
                                    }
                                    else
                                    {
                                        dragItem = false;
                                    }
                                }
                                else
                                {
                                    dragItem = false;
                                }
                            }
                        }
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                firstPos = Vector3.zero;
                transform.Find("moveCollider").GetComponent<BoxCollider2D>().enabled = true;
                // The re-sort runs about one frame later and is skipped if choosing was turned off
                // in the meantime.
                ScheduleManager.Schedule(() =>
                {
                    if (ischoose)
                    {
                        SortPeople();
                    }
                }, Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Keeps the panel at a fixed offset below the camera, 8.82 units when the camera is above y 5
    /// and 7.91 otherwise. Running in LateUpdate applies it after Update has run.
    /// </summary>
    void LateUpdate()
    {
        if (ischoose)
        {
            if (Camera.main.transform.position.y > 5)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, Camera.main.transform.position.y - 8.82f,
                transform.localPosition.z);
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x, Camera.main.transform.position.y - 7.91f,
                    transform.localPosition.z);
            }
        }
    }

    moveDirection GetMouseDirection(Vector2 tempPos, Vector2 mousePosition)
    {
        // Vector2.Angle gives 0 to 180 degrees, so downward movement is mirrored to 180 to 360.
        // Unlike the lower bound of the other ranges, a heading of exactly 0 counts as right here.
        float i = Vector2.Angle(mousePosition - tempPos, Vector2.right);
        if (tempPos.y > mousePosition.y)
        {
            i = 360 - i;
        }
        if ((i > 315 && i < 360) || (i >= 0 && i < 45))
        {
            return moveDirection.right;
        }
        else if (i > 45 && i < 135)
        {
            return moveDirection.up;
        }
        else if (i > 135 && i < 225)
        {
            return moveDirection.left;
        }
        else if (i > 225 && i < 315)
        {
            return moveDirection.down;
        }
        return moveDirection.none;
    }

    /// <summary>
    /// Clamps x between -(currentNum - maxNum) * 2.5 and 0. With 9 people the limit is -7.5, so -10
    /// becomes -7.5.
    /// </summary>
    Vector3 CheckPos(Vector3 tempPos)
    {
        float tempx;
        tempx = tempPos.x;
        if (tempPos.x > 0)
        {
            tempx = 0;
        }
        else if (tempPos.x < -(currentNum - maxNum)* singleDistance)
        {
            // With maxNum people or fewer there is nothing to scroll, so any x that is not
            // positive is pinned to 0.
            if (currentNum <= maxNum)
            {
                tempx = 0;
            }
            else
            {
                tempx = -(currentNum - maxNum) * singleDistance;
            }

        }

        return new Vector3(tempx, tempPos.y, tempPos.z);
    }

    /// <summary>
    /// 设置拖拽
    /// </summary>
    /// <param name="isChoose"></param>
    /// 
    public void SetisChoose(bool isChoose)
    {
        ischoose = isChoose;
    }

    bool PeopleisDrag()
    {
        bool temp = false;
        for (int i = 0; i < allpeople.Count; i++)
        {
            if (allpeople[i].GetComponent<Item>().draged)
            {
                temp = true;
                break;
            }
        }
        return temp;
    }

    public void SortPeople()
    {
        float camerawidth = GetCameraWidth();
        // Puts the row container 2.5 units in from the camera's left edge. With a view 17.78 units
        // wide, its x is -(8.89 - 2.5) = -6.39.
        transform.Find("Container/Place/1").transform.localPosition = new Vector3(-(camerawidth / 2 - 2.5f), 0, 0);
        allpeople.Clear();
        peoplePos.Clear();
        for (int i = 0; i < Place.Find("1").childCount; i++)
        {
            // Stops any tween still running so the recorded world x is the person's current spot.
            Place.Find("1").GetChild(i).transform.DOKill();
            allpeople.Add(Place.Find("1").GetChild(i));
            peoplePos.Add(Place.Find("1").GetChild(i).transform, Place.Find("1").GetChild(i).transform.position.x);
        }
        currentNum = allpeople.Count;
        var sortedDict = from entry in peoplePos orderby entry.Value ascending select entry;

        Dictionary<Transform, float> sortedPeoplePos = sortedDict.ToDictionary(p => p.Key, p => p.Value);

        int temp = 0;
        foreach (var item in sortedPeoplePos.Keys)
        {
            // Slot index temp gives local x 0, 2, 4 and so on from left to right, reached over 0.5
            // seconds.
            item.DOLocalMove(new Vector3(temp * 2, 0, 0), 0.5f);
            temp++;
        }

        // A view wider than 18 units turns scrolling off. An orthographic size of 5 at 16:9 gives
        // about 17.78, so scrolling stays on there, while 2:1 gives 20 and turns it off.
        if (GetCameraWidth() > 18)
        {
            canbemove = false;
        }
        else
        {
            canbemove = true;
        }
    }

    /// <summary>
    /// Puts back the 19000 sorting order that Start gives, for the sprite and for the People
    /// component of each current child.
    /// </summary>
    public void SetObjLayer()
    {
        for (int i = 0; i < Place.Find("1").childCount; i++)
        {
            Place.Find("1").GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = 19000;
            Place.Find("1").GetChild(i).GetComponentInChildren<People>().SetSortingOrder(19000);
        }
    }

    /// <summary>
    /// Visible world width of the main orthographic camera: twice orthographicSize times the screen
    /// aspect, so size 5 on 1920x1080 gives about 17.78.
    /// </summary>
    float GetCameraWidth()
    {
        Camera cam = Camera.main;
        float halfheight = cam.orthographicSize;
        float screenratio = (float)Screen.width / Screen.height;
        float height = halfheight * 2;
        float width = height * screenratio;

        return width;
    }
}
