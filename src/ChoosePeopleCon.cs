/*
 * Lets the player scroll a row of people sideways and pick one up by swiping upward. Update reads
 * the mouse each frame while choosing is on: a horizontal drag on the object named moveCollider
 * shifts Place, clamped by CheckPos, and an upward drag turns on SpriteDrag for every person. When
 * the button is released, SortPeople rebuilds allpeople from the children of Place/1 and tweens
 * them into evenly spaced slots in left-to-right order. SetisChoose has to be called with true
 * before any of this runs, and allpeople is filled in Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class ChoosePeopleCon : MonoBehaviour {

    /// <summary>
    /// Swipe directions that GetMouseDirection returns; none covers angles that sit exactly on a
    /// 45-degree boundary.
    /// </summary>
    enum moveDirection { up, down, left, right, none }
    private bool ischoose = false;
    public Transform Place;
    private Vector3 BoxInitializePos;
    /// <summary>
    /// Number of people that fit in view; scrolling is allowed only for people beyond this count.
    /// </summary>
    const int maxNum = 6;
    /// <summary>
    /// Spacing in local units between neighbouring slots, used by both CheckPos and SortPeople.
    /// </summary>
    const int singleDistance = 2;
    // Use this for initialization
    void Start () {
        for (int i = 0; i < Place.Find("1").childCount; i++)
        {
            allpeople.Add(Place.Find("1").GetChild(i));
        }
        // currentNum sets the scroll limit in CheckPos and is refreshed on every SortPeople.
        currentNum = allpeople.Count;
    }
    /// <summary>
    /// Screen position where the current drag began; Vector3.zero means no drag has started yet.
    /// </summary>
    Vector3 firstPos = Vector3.zero;
    int currentNum = 9;
    List<Transform> allchilds = new List<Transform>();
    List<Transform> allplace = new List<Transform>();
    List<Transform> allpeople = new List<Transform>();
    Dictionary<Transform, float> peoplePos = new Dictionary<Transform, float>();
    void Update()
    {
        // Works only in choosing mode and ignores gestures made with two or more fingers.
        if (ischoose && Input.touchCount < 2)
        {
            if (Input.GetMouseButton(0))
            {
                if (PeopleisDrag())
                {
                    // While someone is being dragged, the panel collider is turned off so the
                    // raycast below cannot hit it and scroll the row.
                    transform.Find("moveCollider").GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (ray.collider != null)
                    {
                        Debug.Log(ray.collider.gameObject.name);
                        if (ray.collider.gameObject.name == "moveCollider")
                        {
                            // The first frame that hits the panel records the drag start and the
                            // panel position; every later frame is measured against these two
                            // values.
                            if (firstPos == Vector3.zero)
                            {
                                firstPos = Input.mousePosition;
                                BoxInitializePos = Place.transform.localPosition;
                            }
                            else
                            {
                                if (GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.right || GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.left)
                                {
                                    Vector3 tempv = Input.mousePosition - firstPos;
                                    // A drag across the full screen width moves the panel 6 local
                                    // units, so dragging half the screen to the right adds 3 to x.
                                    var p = tempv.x / Screen.width;
                                    Vector3 tempPos = BoxInitializePos + new Vector3(6 * p, 0, 0);
                                    Debug.Log(CheckPos(tempPos));
                                    Place.transform.localPosition = CheckPos(tempPos);
                                    // Horizontal scrolling keeps people from being picked up until
                                    // an upward swipe turns dragging back on.
                                    SetDragFalse();
                                }
                                else if (GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.up)
                                {
                                    // The upward movement has to be more than 10 pixels before
                                    // dragging is enabled, so a small jitter is not taken as a
                                    // pick-up.
                                    if (Vector3.Distance(firstPos, Input.mousePosition) > 10)
                                    {
                                        Debug.Log("UP");
                                        SetDragTrue();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                // Clears the drag start and turns the panel collider back on that PeopleisDrag may
                // have turned off.
                firstPos = Vector3.zero;
                transform.Find("moveCollider").GetComponent<BoxCollider2D>().enabled = true;
                // The re-sort is handed to ScheduleManager with a one-frame delay instead of
                // running inside this Update.
                ScheduleManager.Schedule(() =>
                {
                    SortPeople();
                }, Time.deltaTime);
            }
        }
    }

    moveDirection GetMouseDirection(Vector2 tempPos, Vector2 mousePosition)
    {
        // Vector2.Angle gives 0 to 180 degrees, so a downward movement is mirrored to 180 to 360
        // to get a full-circle heading. A drag straight down gives 90, which becomes 270, which is
        // down.
        float i = Vector2.Angle(mousePosition - tempPos, Vector2.right);
        if (tempPos.y > mousePosition.y)
        {
            i = 360-i;
        }
        // Only the open ranges match, so a heading of exactly 0, 45, 135, 225 or 315 returns none.
        if ((i>315&&i<360) || (i>0&&i<45))
        {
            return moveDirection.right;
        }
        else if (i>45&&i<135)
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
    /// Clamps x between -(currentNum - maxNum) * singleDistance and 0. With 9 people the lower
    /// limit is -6, so -8 becomes -6 and 1 becomes 0.
    /// </summary>
    Vector3 CheckPos(Vector3 tempPos)
    {
        float tempx;
        tempx = tempPos.x;
        if (tempPos.x>0)
        {
            tempx = 0;
        }
        else if (tempPos.x <-(currentNum-maxNum)*singleDistance)
        {
            // With fewer than maxNum people the lower limit is positive, so every x that is not
            // positive ends up here and is pinned to 0.
            if (currentNum < maxNum)
            {
                tempx = 0;
            }
            else
            {
                tempx = -(currentNum - maxNum)*singleDistance;
            }
           
        }

        return new Vector3(tempx, tempPos.y, tempPos.z);
    }

    /// <summary>
    /// 设置拖拽
    /// </summary>
    /// <param name="temp"></param>
    /// 
    public void SetisChoose(bool temp)
    {
        // Besides setting the flag, raises every person's sprite and People sorting orders so they
        // draw above the scene, and turns dragging off until an upward swipe.
        ischoose = temp;
        for (int i = 0; i < allpeople.Count; i++)
        {
            allpeople[i].GetComponent<SpriteRenderer>().sortingOrder = 8000;
            allpeople[i].Find("People").GetComponent<People>().SetSortingOrder(9999);
        }
        SetDragFalse();
    }

    void SetDragFalse()
    {
        for (int i = 0; i < allpeople.Count; i++)
        {
            allpeople[i].GetComponent<SpriteDrag>().enabled = false;
        }
    }

    void SetDragTrue()
    {
        for (int i = 0; i < allpeople.Count; i++)
        { 
            allpeople[i].GetComponent<SpriteDrag>().enabled = true;
        }
    }

    /// <summary>
    /// Reports whether at least one person's Item has its draged flag set; the loop stops at the
    /// first one it finds.
    /// </summary>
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

    void SortPeople()
    {
        allpeople.Clear();
        peoplePos.Clear();
        for (int i = 0; i < Place.Find("1").childCount; i++)
        {
            // Stops any slot tween still running so the recorded x is where the person actually is
            // now.
            Place.Find("1").GetChild(i).transform.DOKill();
            allpeople.Add(Place.Find("1").GetChild(i));
            // Keys are by world x, so the order reflects where the player left each person.
            peoplePos.Add(Place.Find("1").GetChild(i).transform, Place.Find("1").GetChild(i).transform.position.x);
        }
        currentNum = allpeople.Count;
        var sortedDict = from entry in peoplePos orderby entry.Value ascending select entry;

        Dictionary<Transform, float> sortedPeoplePos = sortedDict.ToDictionary(p=>p.Key, p=>p.Value);

        int temp = 0;
        foreach (var item in sortedPeoplePos.Keys)
        {
            // Slot index temp puts the leftmost person at local x 0.5, the next at 2.5, and so on,
            // moving over 0.5 seconds.
            item.DOLocalMove(new Vector3(temp*singleDistance+0.5f,0,0), 0.5f);
            temp++;
        }
    }
}
