/*
 * Routes drag and drop of scene objects: OnDeserialize hooks the four drag callbacks onto every
 * SpriteDrag in the hierarchy, then sets each object's draw order from the ground under it. A drag
 * lifts the object to sorting order 20000. While a person is held near the floor slab for a
 * second, the camera switches floors. On release the drop is offered in turn to the dress, hand,
 * eat and toothbrush handlers. If none claims it, GoNewPosition raycasts downward and places the
 * object on the first fitting trash, container, stairs, wall or ground hit, and people sharing a
 * height are then nudged apart in draw order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class PlayGoods : MonoBehaviour
{
    /// <summary>
    /// Parent of fixed objects; InitItem only changes the order of those that sit inside a
    /// Container.
    /// </summary>
    public Transform staticGoods;
    /// <summary>
    /// Parent that dropped, trashed and stair-moved objects are reparented to; InitItem sorts only
    /// its direct children.
    /// </summary>
    public Transform dynimicGoods;
    public HorizontalCameraCon cameraCon;

    /// <summary>
    /// Only its y is used: it is the height dividing the two floors in both GoFloor overloads.
    /// </summary>
    public Transform floorslab;

    public Transform floor1StairExit;
    public Transform floor2StairExit;

    /// <summary>
    /// Mouse position in screen pixels at drag start, compared with the release position to tell a
    /// tap from a drag.
    /// </summary>
    private Vector3 dragBeginPos = Vector3.zero;
    /// <summary>
    /// Root sprite's sorting order before the drag raised it to 20000; it is restored only when the
    /// release counts as a tap.
    /// </summary>
    private int oriSortingOrder = 0;
    /// <summary>
    /// Seconds a held person has hovered within 0.5 units of the floor slab; reset at drag start,
    /// at drag end and whenever the person leaves that band.
    /// </summary>
    private float waitFloorTime = 0f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnDeserialize()
    {
        // Walks the whole hierarchy under this object, so every nested SpriteDrag gets the
        // handlers.
        AddDragEvent(transform);
        InitItem();
    }

    public void InitItem()
    {
        foreach (Transform item in dynimicGoods)
        {
            Vector3 point = item.transform.position;

            // Hits come nearest first, so the item takes the order of the first ground-like object
            // below it; the item itself and colliders without a PositionController are passed
            // over.
            RaycastHit2D[] hits = Physics2D.RaycastAll(point, Vector2.down);
            for (int i = 0; i < hits.Length; i++)
            {
                GameObject gameObj = hits[i].collider.gameObject;
                if (item == gameObj.transform) { continue; }

                Vector4 pos;
                if (GetPositionInGround(gameObj.transform, item, out pos))
                {
                    // pos.w carries the ground painter's sorting order; an item with no ground
                    // below it keeps its existing order.
                    SetSortingOrder(item, (int)pos.w);
                    break;
                }
            }

            People people = item.GetComponentInChildren<People>();
            if (people != null)
            {
                people.dynimicGoods = dynimicGoods;
            }
        }

        //桌子initial
        Item[] items = staticGoods.GetComponentsInChildren<Item>();
        foreach (Item item in items)//静态物品
        {
            Debug.Log("item: " + item.name);
            // GetComponentInParent also checks the item itself; items nested in a Container draw
            // at that container's order, and all others keep theirs.
            Container container = item.GetComponentInParent<Container>();
            if (container != null)
            {
                SetSortingOrder(item.transform, container.GetComponent<SpriteRenderer>().sortingOrder);
                Debug.Log("InitItem.Container: " + item.name);
                Debug.Log("InitItem.container1: " + container.containerName);
            }
        }
        // Runs after every ground order is set, so ties between people at equal heights are split
        // on final values.
        CheckPeoplesOrderOffset();
    }

    /// <summary>
    /// Called before the begin-drag handler, so a grabbed person gets OutBed and Fly before its
    /// sorting order is saved.
    /// </summary>
    public void OnPrevBeginDragAction(SpriteDrag spriteDrag)
    {
        //拿东西
        People people = spriteDrag.gameObject.GetComponentInChildren<People>();
        if (people != null)
        {
            people.OutBed();
            people.Fly();
        }
    }

    public void OnBeginDragAction(SpriteDrag spriteDrag)
    {
        waitFloorTime = 0f;

        // Only the root renderer's order is saved, while SetSortingOrder overwrites every child
        // renderer; a tap restores all of them to this one value.
        oriSortingOrder = spriteDrag.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
        SetSortingOrder(spriteDrag.transform, 20000);

        if (spriteDrag.gameObject.GetComponentInChildren<People>() != null)
        {
            // The People component stays off for the whole drag and is turned back on in
            // OnEndDragAction, after a tap as after a real drop.
            spriteDrag.gameObject.GetComponentInChildren<People>().enabled = false;
        }
        string soundName = "click_sound";
        if (spriteDrag.name == "drum1")
        {
            soundName = "drum_sound";
        }
        AudioPlayer.Instance.PlaySound(soundName, 1f, 0f);

        // Found by path on each drag start, so renaming PeopleChoose or moveCollider breaks every
        // drag start.
        transform.Find("PeopleChoose/moveCollider").GetComponent<BoxCollider2D>().enabled = false;
        dragBeginPos = Input.mousePosition;
    }

    public void OnDragAction(SpriteDrag spriteDrag)
    {
        GoFloor(spriteDrag.transform);
    }

    public void OnEndDragAction(SpriteDrag spriteDrag)
    {
        waitFloorTime = 0f;

        if (spriteDrag.gameObject.GetComponentInChildren<People>() != null)
        {
            spriteDrag.gameObject.GetComponentInChildren<People>().enabled = true;
        }
        // Both positions are screen pixels, so 0.05 means the pointer did not move: a press and a
        // release on the same pixel give 0, and the object returns to its start.
        float toch = Vector2.Distance(Input.mousePosition, dragBeginPos);
        if (toch <= 0.05f)
        {
            spriteDrag.BackPosition();
            SetSortingOrder(spriteDrag.transform, oriSortingOrder);
            return;
        }

        // The drop handlers below run in order dress, hand, eat, toothbrush, and the first one
        // that returns true ends the chain, so an object that fits two handlers is taken by the
        // earlier one.
        //放下
        if (HandlePeopleDress(spriteDrag.transform))
        {
            Debug.Log("HandlePeopleDress");
        }
        else if (HandlePeopleHand(spriteDrag.transform))
        {
            Debug.Log("HandlePeopleHand");
        }
        else if (HandlePeopleEat(spriteDrag.transform))
        {
            Debug.Log("HandlePeopleEat");
        }
        else if (HandlePeopleToothClean(spriteDrag.transform))
        {
            Debug.Log("HandlePeopleToothClean");
        }
        else
        {
            // Reached when no handler claims the drop; a stopped toothbrush is claimed by
            // HandlePeopleToothClean and placed once its move ends.
            GoNewPosition(spriteDrag.transform);
        }
        // The fall sound plays for every real drop, whichever branch handled it.
        AudioPlayer.Instance.PlaySound("fall_sound", 1f, 0f);
    }

    public void AddDragEvent(Transform item)
    {
        SpriteDrag spriteDrag = item.GetComponent<SpriteDrag>();
        if (spriteDrag != null)
        {
            AddSpriteDragAction(spriteDrag, OnPrevBeginDragAction, OnBeginDragAction, OnDragAction, OnEndDragAction);
            spriteDrag.isDragOriginPoint = true;

            // Default offset is (-0.5, 0.3); an Item uses minus half its width when that half
            // exceeds 0.5. Size (2, 1) gives half (1, 0.5) and offset (-1, 0.3); size (0.8, 2)
            // gives half width 0.4, so x stays -0.5. The y part is always 0.3.
            float offY = 0.3f;
            Vector2 offset = new Vector2(-0.5f, offY);
            if (item.GetComponent<Item>() != null)
            {
                Vector2 size = item.GetComponent<Item>().GetItemSize();
                offset = size / 2;
                offset = new Vector2((offset.x > 0.5f ? -offset.x : -0.5f), offY);
            }
            spriteDrag.dragOffset = offset;
        }
        BoxCollider2D box = item.GetComponent<BoxCollider2D>();
        if (box != null)
        {
            Vector2 size = box.size;
            // Only colliders smaller than 0.5 on both axes are enlarged, each axis to at least
            // 0.5: (0.3, 0.2) becomes (0.5, 0.5), while (0.3, 0.8) is left as it is.
            if (size.x < 0.5f && size.y < 0.5f)
            {
                if (size.x < 0.5f)
                {
                    size.x = 0.5f;
                }
                if (size.y < 0.5f)
                {
                    size.y = 0.5f;
                }
                box.size = size;
            }
        }

        // Recursion covers every descendant, so children are hooked even when the parent has no
        // SpriteDrag.
        foreach (Transform child in item)
        {
            AddDragEvent(child);
        }
    }

    /// <summary>
    /// Each handler is removed before it is added, so calling this again on the same SpriteDrag
    /// never subscribes it twice; always returns true, even for a null dragItem.
    /// </summary>
    public bool AddSpriteDragAction(SpriteDrag dragItem, Action<SpriteDrag> onPrevBeginDragAction = null, Action<SpriteDrag> onBeginDragAction = null, Action<SpriteDrag> onDragAction = null, Action<SpriteDrag> onEndDragAction = null)
    {
        SpriteDrag spriteDrag = dragItem;
        if (spriteDrag != null)
        {
            if (onPrevBeginDragAction != null)
            {
                spriteDrag.OnPrevBeginDragAction -= onPrevBeginDragAction;
                spriteDrag.OnPrevBeginDragAction += onPrevBeginDragAction;
            }
            if (onBeginDragAction != null)
            {
                spriteDrag.OnBeginDragAction -= onBeginDragAction;
                spriteDrag.OnBeginDragAction += onBeginDragAction;
            }
            if (onDragAction != null)
            {
                spriteDrag.OnDragAction -= onDragAction;
                spriteDrag.OnDragAction += onDragAction;
            }
            if (onEndDragAction != null)
            {
                spriteDrag.OnEndDragAction -= onEndDragAction;
                spriteDrag.OnEndDragAction += onEndDragAction;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds the slash-separated hierarchy path from the root down, such as A/B/C for C under B
    /// under A; used only in log output.
    /// </summary>
    private string GetGameObjectPath(Transform transform)
    {
        string path = transform.name;
        while (transform.parent != null)
        {
            transform = transform.parent;
            path = transform.name + "/" + path;
        }
        return path;
    }


    /// <summary>
    /// Called on every drag event, and only people count. A person held just below the slab (0 &lt;
    /// slab.y - y &lt; 0.5) or just above it (0 &lt; y - slab.y &lt; 0.5) adds up Time.deltaTime.
    /// After 1 second in total the camera switches, to GoFloor2 from below and GoFloor1 from above,
    /// and the timer restarts. Slab at y 3 with the person at 2.7 gives a difference of 0.3, so the
    /// time counts toward GoFloor2.
    /// </summary>
    private void GoFloor(Transform item)
    {
        People people = item.GetComponentInChildren<People>();
        if (people != null)
        {
            if (floorslab.transform.position.y - item.position.y > 0)
            {
                if (floorslab.transform.position.y - item.position.y < 0.5f)
                {
                    waitFloorTime += Time.deltaTime;
                    if (waitFloorTime >= 1f)
                    {
                        cameraCon.GoFloor2();
                        waitFloorTime = 0;
                    }
                    // Returning skips the reset below, so the time keeps adding up while the
                    // person stays in the band.
                    return;
                }
            }
            else if (item.position.y - floorslab.transform.position.y > 0)
            {
                if (item.position.y - floorslab.transform.position.y < 0.5f)
                {
                    waitFloorTime += Time.deltaTime;
                    if (waitFloorTime >= 1f)
                    {
                        cameraCon.GoFloor1();
                        waitFloorTime = 0;
                    }
                    return;
                }
            }
            // Reached outside the band or at exactly slab height, which breaks the hover count.
            waitFloorTime = 0;
        }
    }

    /// <summary>
    /// Runs when a person is dropped on stairs: the object holding the person moves to the stair
    /// exit across the slab, and the object linked by the old parent's Place moves to the other
    /// exit.
    /// </summary>
    private void GoFloor(People people)
    {
        Transform parentItem = people.transform.parent;
        // Read before the reparent below, which would otherwise replace the parent whose Place is
        // checked.
        Place newPlace = parentItem.parent.GetComponent<Place>();
        // The side of the slab the object is on picks the destination; at exactly slab height
        // nothing moves.
        if (floorslab.transform.position.y - parentItem.position.y > 0)
        {
            cameraCon.GoFloor2();
            parentItem.parent = dynimicGoods;
            parentItem.position = floor2StairExit.position;
            people.Stand();

            Vector4 pos = Vector4.zero;
            // Grounds are found by path from the exit's grandparent, so the names BedRoom/Ground
            // and ALlivingRoom/Ground must stay as they are.
            Transform ground = floor2StairExit.parent.parent.Find("BedRoom/Ground");
            if (GetPositionInGround(ground, parentItem, out pos))
            {
                SetSortingOrder(parentItem, (int)pos.w);
            }

            //sofa
            if (newPlace != null && newPlace.type != null)
            {
                // The Place's linked object goes to the other stair exit and is sorted against
                // that floor's ground.
                newPlace.type.position = floor1StairExit.position;
                Transform ground1 = floor1StairExit.parent.parent.Find("ALlivingRoom/Ground");
                if (GetPositionInGround(ground1, newPlace.type, out pos))
                {
                    SetSortingOrder(newPlace.type, (int)pos.w);
                }
            }
        }
        else if (parentItem.position.y - floorslab.transform.position.y > 0)
        {
            // Mirror of the branch above with the exits and grounds swapped.
            cameraCon.GoFloor1();
            parentItem.parent = dynimicGoods;
            parentItem.position = floor1StairExit.position;
            people.Stand();

            Vector4 pos = Vector4.zero;
            Transform ground = floor1StairExit.parent.parent.Find("ALlivingRoom/Ground");
            if (GetPositionInGround(ground, parentItem, out pos))
            {
                SetSortingOrder(parentItem, (int)pos.w);
            }

            //sofa
            if (newPlace != null && newPlace.type != null)
            {
                newPlace.type.position = floor2StairExit.position;
                Transform ground1 = floor2StairExit.parent.parent.Find("BedRoom/Ground");
                if (GetPositionInGround(ground1, newPlace.type, out pos))
                {
                    SetSortingOrder(newPlace.type, (int)pos.w);
                }
            }
        }
    }

    /// <summary>
    /// Raycasts straight down from the drop point and walks the hits nearest first. Each branch
    /// either places the item and breaks, or falls through to the next hit. If no hit claims it,
    /// the item stays where it was dropped with the drag order of 20000.
    /// </summary>
    private void GoNewPosition(Transform item)
    {
        Vector4 pos = Vector4.zero;

        Vector3 point = item.transform.position;

        RaycastHit2D[] hits = Physics2D.RaycastAll(point, Vector2.down);
        for (int i = 0; i < hits.Length; i++)
        {
            GameObject gameObj = hits[i].collider.gameObject;
            Debug.Log("gameObj: " + GetGameObjectPath(gameObj.transform));
            // People never go in the trash; they skip on to farther hits.
            if (gameObj.layer == LayerMask.NameToLayer("Trash"))
            {
                if (item.GetComponentInChildren<People>() != null)
                {
                    continue;
                }
                
                item.parent = dynimicGoods;
                item.localScale = Vector3.one;

                // The target is the trash collider's sibling named Place. The item moves there in
                // 0.5 s, then fades over 0.5 s while sliding 1 unit down, and last gets
                // CleanSerialize before it is destroyed.
                Transform place = gameObj.transform.parent.Find("Place");
                pos = place.position;
                Sequence seq = DOTween.Sequence();
                seq.Append(item.transform.DOMove(pos, 0.5f));
                seq.AppendCallback(() =>
                                   Util.FadeItem(item, 0.5f, 0f));

                seq.Append(item.transform.DOBlendableLocalMoveBy(new Vector3(0, -1f, 0), 0.5f));
                seq.AppendCallback(() =>
                                   {
                                       item.GetComponent<Item>().CleanSerialize();
                                       item.gameObject.SetActive(false);
                                       Util.FadeItem(item, 0, 0);
                                       GameObject.Destroy(item.gameObject);
                                   });
                break;
            }
            else if (gameObj.layer == LayerMask.NameToLayer("Container") && gameObj.transform.parent != item && item.GetComponent<Item>() != null)
            {
                // The hit must not be a direct child of the dragged item, so an object cannot be
                // dropped into its own container; a thing without an Item tries farther hits.
                Container container = gameObj.GetComponent<Container>();

                Debug.Log("container: " + container.containerName);
                Debug.Log("container: " + ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName, container.containerName));

                // Accepted only when the container has a name and the relation table scores this
                // item above zero for it; otherwise, or when GetItem returns null, the loop goes
                // on to farther hits.
                if (container.containerName.Length > 0 &&
                    ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName, container.containerName) > 0)//在关系表里
                {
                    Transform parentItem = container.GetItem();
                    if (parentItem != null)
                    {
                        Debug.Log("parentItem: " + parentItem.name);
                        item.parent = parentItem;
                            // Items in the container named peopleCan keep their current local
                            // offset instead of moving to the slot's origin.
                            if(container.containerName != "peopleCan")
                            {
                                item.DOLocalMove(Vector3.zero, 0.5f);
                            }
                        
                        item.localScale = Vector3.one;

                        // Both branches apply the container's order.
                        Place newPlace = parentItem.GetComponent<Place>();
                        if (newPlace != null && newPlace.type != null)
                        {
                            SetSortingOrder(item, container.GetComponent<SpriteRenderer>().sortingOrder);
                        }
                        else{
                            SetSortingOrder(item, container.GetComponent<SpriteRenderer>().sortingOrder);
                        }

                        break;
                    }
                }
                else     //不在关系表里
                {
                }
            }
            else if (gameObj.layer == LayerMask.NameToLayer("Stairs"))
            {
                // Only people use stairs; other items fall through to farther hits.
                People people = item.GetComponentInChildren<People>();
                if (people != null)
                {
                    GoFloor(people);
                    // Runs after GoFloor has set the new ground order, so the tie-break uses the
                    // destination floor.
                    CheckPeopleOrderOffset(item);
                    break;
                }
            }
            else if (gameObj.layer == LayerMask.NameToLayer("Wall"))
            {
                // A wall hit places the item on the first Ground-layer collider below within 1000
                // units, found by a second ray that ignores every other layer.
                RaycastHit2D hit = Physics2D.Raycast(point, Vector3.down, 1000f, 1 << LayerMask.NameToLayer("Ground"));
                if (hit.collider != null)
                {
                    GameObject gameObjH = hit.collider.gameObject;
                    Debug.Log("gameObjH: " + GetGameObjectPath(gameObjH.transform));
                    if (GetPositionInGround(gameObjH.transform, item, out pos))
                    {
                        item.parent = dynimicGoods;
                        item.localScale = Vector3.one;

                        People people = item.GetComponentInChildren<People>();
                        (item.transform.DOMove(new Vector3(pos.x, pos.y, 0), 0.5f)).OnComplete(() => {
                            if (people != null)
                            {
                                people.Stand();
                                CheckPeopleOrderOffset(item);
                            }
                        });
                        // Sorting is applied at once, before the 0.5 s move ends, so the item
                        // already draws at the destination depth while moving.
                        item.GetComponent<SpriteRenderer>().sortingOrder = (int)pos.w;
                        if (people == null)
                        {
                            SetSortingOrder(item, (int)pos.w);
                        }
                        else
                        {
                            SetSortingOrder(item, (int)pos.w);
                            // People are tie-broken now and again on arrival, when their y is
                            // final.
                            CheckPeopleOrderOffset(item);
                        }
                        break;
                    }
                }
            }
            else if (gameObj.layer == LayerMask.NameToLayer("Ground"))
            {
                // A ground with a name accepts only items that the relation table scores above
                // zero; an unnamed ground accepts anything. Rejected items try farther hits.
                if (gameObj.GetComponent<PositionController>().groundName.Length > 0 && (item.GetComponent<Item>() == null ||
                    ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName, gameObj.GetComponent<PositionController>().groundName) <= 0))
                {
                    continue;
                }
                if (GetPositionInGround(gameObj.transform, item, out pos))
                {
                    item.parent = dynimicGoods;
                    item.localScale = Vector3.one;
                    // Unlike wall drops, ground drops also clear the rotation.
                    item.localRotation = Quaternion.Euler(0, 0, 0);

                    People people = item.GetComponentInChildren<People>();
                    (item.transform.DOMove(new Vector3(pos.x, pos.y, 0), 0.5f)).OnComplete(() => {
                        if (people != null)
                        {
                            people.Stand();
                        }

                        // A Ball gets OnFree only once it has reached the ground.
                        Ball ball = item.GetComponent<Ball>();
                        if(ball != null)
                        {
                            ball.OnFree();
                        }
                        if (people != null)
                        {
                            CheckPeopleOrderOffset(item);
                        }
                    });
                    if (people == null)
                    {
                        SetSortingOrder(item, (int)pos.w);
                    }
                    else
                    {
                        SetSortingOrder(item, (int)pos.w);
                    }
                }

                // Breaks even when GetPositionInGround fails, so the first ground that accepts the
                // item ends the search.
                break;
            }
        }
    }

    /// <summary>
    /// Returns false, with pos at zero, when the ground has no PositionController. Otherwise the
    /// item position is made relative to the ground, adapted by the controller and shifted back to
    /// world space, while w gets the ground painter's sortingOrder added (0 without a painter).
    /// Callers cast w to int and use it as the sorting order.
    /// </summary>
    private bool GetPositionInGround(Transform ground, Transform item, out Vector4 pos)
    {
        bool isHandled = false;
        Vector4 resPos = Vector4.zero;

        PositionController positionController = ground.GetComponent<PositionController>();
        RenderTexturePainter painter = ground.GetComponent<RenderTexturePainter>();

        int sortOrder = 0;
        if (painter != null)
        {
            sortOrder = painter.sortingOrder;
        }

        if (positionController != null)
        {
            Vector3 gdPos = positionController.transform.position;
            resPos = positionController.GetAdaptPosition(item.transform.position - gdPos)
                     + new Vector4(gdPos.x, gdPos.y, gdPos.z, sortOrder);
            isHandled = true;
        }
        pos = resPos;
        return isHandled;
    }

    /// <summary>
    /// Applies one order to every sprite and 2D particle system under the item; particle systems
    /// named FoodResidue keep their own order.
    /// </summary>
    private void SetSortingOrder(Transform item, int order)
    {
        SpriteRenderer[] renderers = item.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = order;
        }
        Particle2DSystem[] particles = item.GetComponentsInChildren<Particle2DSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i].name != "FoodResidue")
            {
                particles[i].sortingOrder = order;
            }
        }
    }


    /// <summary>
    /// Claims the drop when the item's handHandled object has a Place whose linked object carries
    /// People; that person gets TakeThing, and GoNewPosition does not run.
    /// </summary>
    private bool HandlePeopleHand(Transform item)
    {
        if (item.GetComponent<Item>() == null ||
            item.GetComponent<Item>().handHandled == null)
        {
            return false;
        }
        Place place = item.GetComponent<Item>().handHandled.GetComponent<Place>();
        if (place != null && place.type != null)
        {
            People people = place.type.GetComponent<People>();
            if (people != null)
            {
                people.TakeThing();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Claims clothes dropped within 1 unit above a collider named Body on the PeopleBody layer
    /// whose parent has People.
    /// </summary>
    private bool HandlePeopleDress(Transform item)
    {

        Debug.Log("HandlePeopleDress item: " + item.name);
        if (item.GetComponent<Clothes>() == null ||
            item.GetComponent<Item>() == null)
        {
            return false;
        }
        Clothes newDress = item.GetComponent<Clothes>();
        Vector4 pos = Vector4.zero;

        Vector3 point = item.transform.position;

        RaycastHit2D hit = Physics2D.Raycast(point, Vector2.down,1f, 1 << LayerMask.NameToLayer("PeopleBody"));
        if (hit.collider != null)
        {
            Debug.Log("HandlePeopleDress: " + hit.collider.name);
            if (hit.collider.name == "Body")
            {
                Debug.Log("hits: " + hit.collider.transform.name);
                People people = hit.collider.transform.parent.GetComponent<People>();
                if (people != null)
                {
                    int idx = newDress.idx;
                    people.Dress(newDress);

                    // After dressing, the dropped piece moves 1.5 units right of the person,
                    // keeping its z, and is then placed by GoNewPosition; a person at x 2 sends it
                    // to x 3.5.
                    people.GetComponentInParent<Dress>().SetDress(idx);
                    (newDress.transform.DOMove(new Vector3(people.transform.position.x + 1.5f, people.transform.position.y, newDress.transform.position.z), 0.5f)).OnComplete(() => GoNewPosition(newDress.transform));
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Stops a running toothbrush and sends it 1 unit right and 1.5 units down before placing it
    /// with GoNewPosition; returns true only for a running toothbrush.
    /// </summary>
    private bool HandlePeopleToothClean(Transform item)
    {
        Debug.Log("HandlePeopleToothClean item: " + item.name);
        ToothBrush tb = item.GetComponent<ToothBrush>();
        if (tb != null && tb.IsOn())
        {
            tb.Stop();
            // Reparented before the local offset is read, so the offset is measured in
            // dynimicGoods space.
            item.transform.parent = dynimicGoods;
            (item.DOLocalMove(new Vector3(item.localPosition.x + 1f, item.localPosition.y - 1.5f, item.localPosition.z), 0.5f)).OnComplete(() => GoNewPosition(item.transform));
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Claims the drop only if the item has an eatHandled object on the Eat layer and the relation
    /// table scores the item against mouth above zero; the person found above eatHandled then eats
    /// it.
    /// </summary>
    private bool HandlePeopleEat(Transform item)
    {
        Debug.Log("HandlePeopleEat item: " + item.name);
        Item thisItem = item.GetComponent<Item>();
        if (thisItem == null ||
            thisItem.eatHandled == null ||
            thisItem.eatHandled.gameObject.layer != LayerMask.NameToLayer("Eat") ||
            ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName, "mouth") <= 0)
        {
            return false;
        }
        People people = thisItem.eatHandled.GetComponentInParent<People>();
        if (people != null)
        {
            people.Eat(item);
            return true;
        }
        return false;
    }
    private bool HandlePeopleSlove(Transform item)
    {
        return false;
    }

    /// <summary>
    /// The argument is the dragged object holding a person. Among all People under this object
    /// whose y is within 0.1 of it, the highest parent sprite order is taken, and the argument's
    /// root order becomes that plus one. Nearby people at orders 5 and 8 give 9; with nobody nearby
    /// the result is 1. Only the root renderer changes, not its children.
    /// </summary>
    private void CheckPeopleOrderOffset(Transform people)
    {
        People[] peoples = GetComponentsInChildren<People>();
        int maxSortingOrder = 0;
        for (int i = 0; i < peoples.Length; i++)
        {
            if (peoples[i].transform.parent != people)
            {
                float yoffset = Mathf.Abs(peoples[i].transform.position.y - people.position.y);
                if (yoffset <= 0.1f)
                {
                    int order = peoples[i].transform.parent.GetComponent<SpriteRenderer>().sortingOrder;
                    if (order > maxSortingOrder)
                    {
                        maxSortingOrder = order;
                    }
                }
            }
        }
        people.transform.GetComponent<SpriteRenderer>().sortingOrder = maxSortingOrder + 1;
        people.GetComponentInChildren<People>().SetSortingOrder(0);
    }

    /// <summary>
    /// Groups all People under this object by exact y and adds each one's index in its group to its
    /// parent sprite's order, so three people sharing order 10 at one y end at 10, 11 and 12. Keys
    /// are exact floats, so y 1 and y 1.0001 form separate groups.
    /// </summary>
    private void CheckPeoplesOrderOffset()
    {
        Dictionary<float, List<People>> peopleDic = new Dictionary<float, List<People>>();
        People[] peoples = GetComponentsInChildren<People>();
        for (int i = 0; i < peoples.Length; i++)
        {
            People people = peoples[i];
            List<People> sameYpeople = null;
            float yoffset = people.transform.position.y;
            if (peopleDic.ContainsKey(yoffset))
            {
                sameYpeople = peopleDic[yoffset];
            }
            else
            {
                sameYpeople = new List<People>();
                peopleDic.Add(yoffset, sameYpeople);
            }
            sameYpeople.Add(people);
        }
        foreach (var kp in peopleDic)
        {
            List<People> sameYpeople = kp.Value;
            Debug.Log("kp.Key: " + kp.Key);
            for (int i = 0; i < sameYpeople.Count; i++)
            {
                People people = sameYpeople[i];
                SpriteRenderer sr = people.transform.parent.GetComponent<SpriteRenderer>();
                sr.sortingOrder = sr.sortingOrder + i;
                // GetComponentInChildren includes the object itself, so this is the same People.
                people.GetComponentInChildren<People>().SetSortingOrder(0);
            }
        }
    }
}
