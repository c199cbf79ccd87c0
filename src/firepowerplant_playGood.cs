/*
 * Handles drag and drop for every item under this object: Start hooks the SpriteDrag events on the
 * whole hierarchy and sets sorting orders for the items under dynimicGoods from the ground below
 * them. When a drag ends, an item is handed to a person if it was held; otherwise a ray cast
 * straight down picks a trash bin, mouth, container, wall or floor, and the item is tweened there.
 * ContainerData decides which item names fit which targets.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class firepowerplant_playGood : MonoBehaviour {

	public Transform dynimicGoods;
	public List<Transform> peoples;
	
	float waitFloorTime;
	
	// Use this for initialization
	void Start () {
	    AddDragEvent(transform);
	    InitItem();
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Casts a ray down from each item and uses the first hit, other than the item itself, that
    /// GetPositionInGround accepts, setting only the sorting order from it, not the position.
    /// </summary>
    void InitItem() {
        foreach (Transform item in dynimicGoods) {
        	Vector3 pos = item.transform.position;
        	RaycastHit2D[] hits = Physics2D.RaycastAll (pos, Vector2.down);
        	for (int i = 0; i < hits.Length; i++) {
        		var gameObj = hits [i].collider.gameObject;
        		Debug.Log("gameObj: " + GetGameObjectPath(gameObj.transform));
        		if (item == gameObj.transform) continue;
        	    Vector4 resPos;
        		if (GetPositionInGround(gameObj.transform, item, out resPos)) {
        			SetSortingOrder(item, (int)(resPos.w));
        			break;
        		}
        	}
        }
    }

	void ShowTime() {
		int hour = System.DateTime.Now.Hour;
		int min = System.DateTime.Now.Minute;

		// Rotation 0 points at 3 o'clock for the hour hand and at 15 minutes for the minute hand;
		// e.g. at 15:30 the hour hand gets 0 - 30 * 0.5 = -15 degrees and the minute hand -(30 -
		// 15) * 6 = -90.
		float rotHour = (-((hour - 3 + 12) % 12) * 360 / 12 - min * (30f / 60f));
		transform.Find("Static/Clock/Anchor/Hour").localRotation = Quaternion.Euler(0, 0, rotHour);
		float rotMin = -(min - 15) * 360 / 60;
		transform.Find("Static/Clock/Anchor/Min").localRotation = Quaternion.Euler(0, 0, rotMin);
	}
	
	

    //start
	public void OnPrevBeginDragAction(SpriteDrag spriteDrag) {
		// Any People component in the item is told to fly and leave the bed before dragging
		// starts.
		People people = spriteDrag.GetComponentInChildren<People>();
		if (people != null) {
			people.Fly();
			people.OutBed();
		}
    }
    
    //start
    public void OnBeginDragAction(SpriteDrag spriteDrag) {
        // Order 9999 draws the dragged item and all its children above the scene; the People
        // component is paused until the drop.
        SetSortingOrder(spriteDrag.transform, 9999);
        if (spriteDrag.GetComponentInChildren<People>() != null) {
			spriteDrag.GetComponentInChildren<People>().enabled = false;
		}
        waitFloorTime = 0f;
    }
	
	//update
	public void OnDragAction(SpriteDrag spriteDrag) {
    }
    
    //end
    public void OnEndDragAction(SpriteDrag spriteDrag) {
        if (spriteDrag.GetComponentInChildren<People>() != null) {
			spriteDrag.GetComponentInChildren<People>().enabled = true;
		}
		// A held item given to a person skips placement entirely; only otherwise is a drop target
		// searched.
		if (HandlePeopleHand(spriteDrag.transform)) {
			Debug.Log("HandlePeopleHand");
		} else {
        	GoNewPosition(spriteDrag.transform);
		}
    }

    /// <summary>
    /// Recurses through the whole hierarchy, so every descendant with a SpriteDrag gets the same
    /// handlers, anchored at its origin with a drag offset of -0.5 on x.
    /// </summary>
    void AddDragEvent(Transform item) {
    	SpriteDrag spriteDrag = item.GetComponent<SpriteDrag>();
    	if (spriteDrag != null) {
    	    AddSpriteDragAction(spriteDrag,
    	        OnPrevBeginDragAction,
    	    	OnBeginDragAction,
    	    	OnDragAction,
    	    	OnEndDragAction);
    	    spriteDrag.isDragOriginPoint = true;
    	    spriteDrag.dragOffset = new Vector2(-0.5f, 0);
    	}
    	
    	BoxCollider2D collider = item.GetComponent<BoxCollider2D>();
    	if (collider != null) {
    		Vector2 size = collider.size;
    		// Colliders are enlarged only when both sides are under 0.5, to a 0.5 square; e.g. 0.3
    		// x 0.2 becomes 0.5 x 0.5, while 0.3 x 0.8 stays as it is.
    		if (size.x < 0.5f && size.y < 0.5f) {
    			if (size.x < 0.5f) size.x = 0.5f;
    			if (size.y < 0.5f) size.y = 0.5f;
    			collider.size = size;
    		}
    	}
    	
    	foreach (Transform child in item) {
    		AddDragEvent(child);
    	}
    }
    
	/// <summary>
	/// Adds, never replaces, the given handlers, so calling it twice for one item makes each event
	/// fire twice; null handlers are skipped and the result is always true.
	/// </summary>
	public bool AddSpriteDragAction(SpriteDrag dragItem,
            System.Action<SpriteDrag> onPrevBeginDragAction = null,
	        System.Action<SpriteDrag> onBeginDragAction = null,
	        System.Action<SpriteDrag> onDragAction = null,
	        System.Action<SpriteDrag> onEndDragAction = null) {
        SpriteDrag spriteDrag = dragItem;
        if (spriteDrag != null) {
        	if (onPrevBeginDragAction != null) {
        		spriteDrag.OnPrevBeginDragAction += onPrevBeginDragAction;
        	}
        	if (onBeginDragAction != null) {
        		spriteDrag.OnBeginDragAction += onBeginDragAction;
        	}
        	if (onDragAction != null) {
        		spriteDrag.OnDragAction += onDragAction;
        	}
        	if (onEndDragAction != null) {
        		spriteDrag.OnEndDragAction += onEndDragAction;
        	}
        }
        return true;
    }

    string GetGameObjectPath(Transform transform) {
	    string path = transform.name;
	    while (transform.parent != null) {
	        transform = transform.parent;
	        path = transform.name + "/" + path;
	    }
        return path;
	}
    
	void GoNewPosition(Transform item) {
		Vector4 pos = Vector4.zero;
		Vector3 itemPos = item.transform.position;
    	// Hits are taken in the order RaycastAll returns them; each branch either places the item
    	// and breaks or lets the loop try the next hit.
    	RaycastHit2D[] hits = Physics2D.RaycastAll (itemPos, Vector2.down);
    	for (int i = 0; i < hits.Length; i++) {
    		var gameObj = hits [i].collider.gameObject;
    		Debug.Log("gameObj: " + GetGameObjectPath(gameObj.transform));
    		if (gameObj.layer == LayerMask.NameToLayer ("Trash")) {
    			item.parent = dynimicGoods;
    			item.localScale = Vector3.one;
				// The bin's sibling named Place is the drop point; the item moves there, then
				// fades out while sliding down one unit, and is finally hidden with its alpha left
				// at 0.
				Transform toPlace = gameObj.transform.parent.Find("Place");
				pos = toPlace.position;
    			Sequence seq = DOTween.Sequence();
    			seq.Append(item.transform.DOMove (pos, 0.5f));
    			seq.AppendCallback(delegate() {
    				FadeItem(item, 0.5f, 0);
    			});
    			seq.Append(item.transform.DOBlendableLocalMoveBy (new Vector3 (0, -1f, 0), 0.5f));
    			seq.AppendCallback(delegate() {
    				item.gameObject.SetActive(false);
    				FadeItem(item, 0, 0);
    			});
	            break;
    		} else if (gameObj.layer == LayerMask.NameToLayer ("Eat")) {
    		    // Only items whose relation to mouth is positive are swallowed, with a shorter 0.3
    		    // slide; others fall through to the next hit.
    		    if(item.GetComponent<Item>() != null && ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName,"mouth")>0){  //需要喂食    	    
    			    item.parent = dynimicGoods;
    			    item.localScale = Vector3.one;
				    Transform toPlace = gameObj.transform.parent.Find("Place");
				    pos = toPlace.position;
    			    Sequence seq = DOTween.Sequence();
    			    seq.Append(item.transform.DOMove (pos, 0.5f));
    			    seq.AppendCallback(delegate() {
    			    	FadeItem(item, 0.5f, 0);
    			    });
    			    seq.Append(item.transform.DOBlendableLocalMoveBy (new Vector3 (0, -0.3f, 0), 0.5f));
    			    seq.AppendCallback(delegate() {
    			    	item.gameObject.SetActive(false);
    			    	FadeItem(item, 0, 0);
    			    });
	                break;
                }
    		} else if (gameObj.layer == LayerMask.NameToLayer ("Container") && gameObj.transform.parent != item && item.GetComponent<Item>() != null) {
    			Container container = gameObj.GetComponent<Container>();
                Debug.Log("container: " + ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName,container.containerName));
    			// An unnamed container, a zero relation or a null result from GetItem all leave
    			// the item for the next hit.
    			if (container.containerName.Length > 0 && ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName,container.containerName)>0) {
                    Transform parentItem = container.GetItem();
    			    if (parentItem != null) {
    			    	Debug.Log("parentItem: " + parentItem.name);
    				    item.parent = parentItem;
    				    item.DOLocalMove(Vector3.zero, 0.5f);
	    				item.localScale = Vector3.one;
	                    Place p = parentItem.GetComponent<Place>();
	    				if (p != null && p.type != null) {
                            SetSortingOrder(item, container.GetComponent<SpriteRenderer>().sortingOrder);
	    				} else {
	                        SetSortingOrder(item, container.GetComponent<SpriteRenderer>().sortingOrder);
						}
					    break;
				    }
				} else {
				}
    		} else if (gameObj.layer == LayerMask.NameToLayer ("Wall")) {
				item.parent = dynimicGoods;
				item.localScale = Vector3.one;
				
			    // A second ray starting one unit lower, up to 1000 long, drops the item onto the
			    // first Ground that yields a position; this branch does not break, so the outer
			    // loop goes on to later hits.
			    RaycastHit2D[] hitsExt = Physics2D.RaycastAll (new Vector3(itemPos.x, itemPos.y - 1, itemPos.z), Vector3.down, 1000);
    	        for (int j = 0; j < hitsExt.Length; j++) {
    		        var gameObjH = hitsExt [j].collider.gameObject;
    		    	Debug.Log("gameObjH: " + GetGameObjectPath(gameObjH.transform));
    		    	if (gameObjH.layer == LayerMask.NameToLayer ("Ground")) {
                        if (GetPositionInGround(gameObjH.transform, item, out pos)) {
        	                item.transform.DOMove(new Vector3(pos.x, pos.y, 0), 0.5f);
        	                SetSortingOrder(item, (int)pos.w);
        	                break;
                        }
    		    	}
                }
    		} else if (gameObj.layer == LayerMask.NameToLayer ("Ground")) {
    		    if (gameObj.GetComponent<PositionController>().groundName.Length > 0
                    && (item.GetComponent<Item>() == null || ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName,gameObj.GetComponent<PositionController>().groundName) <= 0)) continue;
				item.parent = dynimicGoods;
				item.localScale = Vector3.one;
				item.localRotation = Quaternion.Euler(0, 0, 0);
                if (GetPositionInGround(gameObj.transform, item, out pos)) {
                	People people = item.GetComponentInChildren<People>();
        	        item.transform.DOMove(new Vector3(pos.x, pos.y, 0), 0.5f).OnComplete(delegate() {
        	        	if (people != null) {
        	        		people.Stand();
							CheckPeopleOrderOffset(item);
						}
        	        	Ball ball = item.GetComponent<Ball>();
        	        	if (ball != null) {
        	        		ball.OnFree();
						}
        	        });
        	        // The sorting order is applied at once rather than after the tween; people are
        	        // lifted above anyone standing at the same height once they stand on the floor.
        	        if (people == null) {
                        SetSortingOrder(item, (int)pos.w);
        	        } else {
                        SetSortingOrder(item, (int)pos.w);
        	        }
        	        
                }
				// Breaks even when no position was found, so a floor hit always ends the search.
				break;
			}
        }
	}

	/// <summary>
	/// Returns the ground's world position plus the offset GetAdaptPosition gives for the item's
	/// offset from it, with w carrying the painter's sortingOrder or 0; without a
	/// PositionController it returns false and a zero vector.
	/// </summary>
	bool GetPositionInGround(Transform ground, Transform item, out Vector4 pos) {
		bool result = false;
		Vector4 resPos = Vector4.zero;
		PositionController positionController = ground.GetComponent<PositionController>();
		RenderTexturePainter renderTexturePainter = ground.GetComponent<RenderTexturePainter>();
		int sortingOrder = 0;
		if (renderTexturePainter != null) sortingOrder = renderTexturePainter.sortingOrder;
		if (positionController != null) {
		    Vector3 gPos = positionController.transform.position;
		    resPos = positionController.GetAdaptPosition(item.transform.position - gPos) + new Vector4(gPos.x, gPos.y, gPos.z, sortingOrder);
		    result = true;
	    }
		
		pos = resPos;
		return result;
	}

	
	
	void FadeItem(Transform item, float time, float fade = 0) {
		SpriteRenderer[] spriteRenderers = item.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < spriteRenderers.Length; i++) {
			spriteRenderers[i].DOFade(fade, time);
		}
	}

	void SetSortingOrder(Transform item, int order) {
		SpriteRenderer[] spriteRenderers = item.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < spriteRenderers.Length; i++) {
			spriteRenderers[i].sortingOrder = order;
		}
	}

	void SetObjectsortingOrder(Transform item, int order) {
		SpriteRenderer[] spriteRenderers = item.GetComponentsInChildren<SpriteRenderer>();
		Debug.Log(spriteRenderers.Length);
		for (int i = 0; i < spriteRenderers.Length; i++) {
			spriteRenderers[i].sortingOrder = order + i;
		}
	}

	
	/// <summary>
	/// True only when the item's handHandled object has a Place whose type carries a People
	/// component, which is then told to take the thing.
	/// </summary>
	bool HandlePeopleHand(Transform item) {
		if (item.GetComponent<Item>() != null && item.GetComponent<Item>().handHandled != null) {
		    Place p = item.GetComponent<Item>().handHandled.GetComponent<Place>();
		    if (p != null && p.type != null) {
			    People people = p.type.GetComponent<People>();
			    if (people != null) {
			    	people.TakeThing();
			    	return true;
			    }
		    }
		}
		return false;
	}

	/// <summary>
	/// A person within 0.1 on y of another listed person is drawn one order above them; e.g.
	/// another at y 2.00 with order 5 and this one at 2.05 gives 6, and a later match overwrites an
	/// earlier one.
	/// </summary>
	void CheckPeopleOrderOffset(Transform people) {
		for (int i = 0; i < peoples.Count; i++) {
			if (peoples[i] != people) {
			    float offset = Mathf.Abs(peoples[i].position.y - people.position.y);
			    if (offset <= 0.1f) {
			    	people.GetComponent<SpriteRenderer>().sortingOrder =
			    	    peoples[i].GetComponent<SpriteRenderer>().sortingOrder + 1;
			    	people.GetComponentInChildren<People>().SetSortingOrder(0);
			    }
			}
		}
	}
}
