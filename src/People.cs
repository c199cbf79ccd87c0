/*
 * Drives one draggable character made of sprite parts: it loads the sprites, poses the character
 * for wherever it is dropped, makes it blink, sleep and eat, and lets it hold items and wear
 * clothes. Start builds the sprite folder from the object's name and its container's name, reloads
 * every child sprite from it, wires the trigger colliders on the arms, head and mouth to the enter
 * and exit handlers, and restores the saved pose from PlayerPrefs. Unity's parent-change callbacks
 * choose a pose from the type of the Place it lands in and copy the container's sorting order onto
 * every part. Dragged items are grabbed through the arm triggers, eaten through the mouth trigger
 * or used as a toothbrush, with DOTween animating the moves.
 */
using UnityEngine;
using DG.Tweening;
using LantatecNamespace;
using UnityEngine.Events;

public class People : MonoBehaviour {

    /// <summary>
    /// Parent given to items when they leave a hand, are eaten or are swapped for clothes, so they
    /// stop following the character.
    /// </summary>
    public Transform dynimicGoods;

	/// <summary>
	/// Frame counter for blinking; Update does not advance it while sleeping.
	/// </summary>
	private int time;
	private State state;
	private SpriteRenderer root;

	/// <summary>
	/// Folder prefix for Resources.Load, such as "&lt;name&gt;/&lt;container name&gt;/"; Start
	/// overwrites any value set in the Inspector.
	/// </summary>
	public string imgPath;

	public Transform leftArm;
    public Transform rightArm;

    public Transform leftHandPlace;
    public Transform rightHandPlace;

    public Transform leftLeg;
	public Transform rightLeg;

    public Transform leftLegCloth;
    public Transform rightLegCloth;

    public Transform eye;
	public Transform mouth;
	public Transform head;
    /// <summary>
    /// Local z given to an item once it sits in a hand.
    /// </summary>
    public float handZ;
    /// <summary>
    /// Start replaces this with a random 4 to 7, since Random.Range with ints excludes the upper
    /// bound.
    /// </summary>
    public int blindTime = 5;

    public string sleepSoundName;

    /// <summary>
    /// Place type name captured just before a reparent, read right after it to tell whether the
    /// character left the closestool.
    /// </summary>
    private string beforeParentName = string.Empty;

    /// <summary>
    /// The container the character sits in; Sleep and Wake rotate it, and sorting orders are read
    /// from its SpriteRenderer.
    /// </summary>
    private Transform parentNode {
		get {
			return transform.parent; 
		}
	}

    /// <summary>
    /// Z angles the arms turn to while holding or reaching for an item; release turns them back to
    /// 0.
    /// </summary>
    private float leftArmAngle = -30;
    private float rightArmAngle = 30;

    /// <summary>
    /// The value is cast to int and saved in PlayerPrefs, so changing the member order changes what
    /// saved numbers mean.
    /// </summary>
    private enum State {
		eStand,
		eDrag,
		eSleep,
		eSit,
	}

    /// <summary>
    /// Items grabbed by each arm; set by the pick-up methods or ShowTakeThing and cleared by the
    /// release methods.
    /// </summary>
    private Transform leftTakeItem;
    private Transform rightTakeItem;

    private bool  dressing;

	void Start () {
        blindTime = Random.Range(4, 8);
        string containerName = transform.parent.name;
        // imgPath must be set before Init, which reloads every child sprite from this folder using
        // each sprite's current name.
        imgPath = name + "/" + containerName + "/";
		Init ();
		root = GetComponent<SpriteRenderer> ();
		int sortGoodsingOrder = root.sortingOrder;
		int sortOrder = parentNode.GetComponent<SpriteRenderer>().sortingOrder;

		// SetSortingOrder copies the container's sorting order onto every child sprite.
		SetSortingOrder (sortOrder+1);

		state = State.eStand;

        //listen Event OnTriggerEventEnter
        TriggerEvent leftArmEvent = leftArm.Find("Arm").GetComponent<TriggerEvent>();
        leftArmEvent.onTriggerEnter2D += OnTriggerEventEnter;

        TriggerEvent rightArmEvent = rightArm.Find("Arm").GetComponent<TriggerEvent>();
        rightArmEvent.onTriggerEnter2D += OnTriggerEventEnter;

        TriggerEvent headEvent = head.Find("Head").GetComponent<TriggerEvent>();
        headEvent.onTriggerEnter2D += OnTriggerEventEnter;

        TriggerEvent toothEvent = head.Find("Mouth/Tooth").GetComponent<TriggerEvent>();
        toothEvent.onTriggerEnter2D += OnTriggerEventEnter;

        TriggerEvent mouthEvent = head.Find("Mouth/Eat").GetComponent<TriggerEvent>();
        mouthEvent.onTriggerEnter2D += OnTriggerEventEnter;


        //listen Event OnTriggerEventExit
        TriggerEvent leftArmExitEvent = leftArm.Find("Arm").GetComponent<TriggerEvent>();
        leftArmExitEvent.onTriggerExit2D += OnTriggerEventExit;

        TriggerEvent rightArmExitEvent = rightArm.Find("Arm").GetComponent<TriggerEvent>();
        rightArmExitEvent.onTriggerExit2D += OnTriggerEventExit;

        TriggerEvent headExitEvent = head.Find("Head").GetComponent<TriggerEvent>();
        headExitEvent.onTriggerExit2D += OnTriggerEventExit;

        TriggerEvent toothExitEvent = head.Find("Mouth/Tooth").GetComponent<TriggerEvent>();
        toothExitEvent.onTriggerExit2D += OnTriggerEventExit;

        TriggerEvent mouthExitEvent = head.Find("Mouth/Eat").GetComponent<TriggerEvent>();
        mouthExitEvent.onTriggerExit2D += OnTriggerEventExit;

        // The saved pose is applied later through ScheduleManager rather than at once; a missing
        // key reads as 0, which is eStand.
        ScheduleManager.Schedule(() =>
        {
            // The key depends only on the container's name, so characters in containers with the
            // same name share one saved state.
            state = (State)PlayerPrefs.GetInt(transform.parent.name + "People_State");
            CheckState();
        }, Time.deltaTime, false, 1);
    }

	/// <summary>
	/// Swaps each child sprite for the asset of the same name under imgPath, e.g. sprite "mouth"
	/// loads "&lt;imgPath&gt;mouth"; renderers with no sprite are left as they are.
	/// </summary>
	private void Init() {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i] != null && sprites[i].sprite != null)
            {
				string path = imgPath+sprites [i].sprite.name;
				sprites [i].sprite = Resources.Load<Sprite> (path);
			}
		}
	}
		
	void Update () {
		if (state == State.eSleep) {
			return;
		}

		time++;
		// Blinks on every (30 * blindTime)th frame, so with blindTime 5 that is every 150th frame;
		// the rate follows the frame rate.
		if (time % (30*blindTime) == 0) {
			Blink ();
		}
	}

	void OnDestroy() {
        // The sleep sound is looping music, so it is stopped here or it would keep playing after
        // the character is gone.
        AudioPlayer.Instance.StopMusicByPath(sleepSoundName);
	}

	/// <summary>
	/// Stores the current pose under the same container-based key that Start reads back.
	/// </summary>
	public void Serialize() {
		int temp = (int)state;
        Debug.Log ("SetState: " + transform.parent.name + ", " + temp);
        PlayerPrefs.SetInt (transform.parent.name + "People_State", temp);
        PlayerPrefs.Save ();
    }

	private void OnTransformChildrenChanged() {
		Debug.Log ("OnTransformChildrenChanged");
	}

    /// <summary>
    /// Unity calls this before the parent changes, while GetComponentInParent still finds the old
    /// Place.
    /// </summary>
    private void OnBeforeTransformParentChanged()
    {
        Place place = this.GetComponentInParent<Place>();
        if (null != place)
        {
            beforeParentName = place.type.name;
        }
    }

    private void OnTransformParentChanged() {
        // Leaving a Place whose type is named closestool plays the flush sound; the name is
        // cleared so the next move does not play it again.
        if (beforeParentName == "closestool")
        {
            beforeParentName = string.Empty;
            AudioPlayer.Instance.PlaySound("flush_sound");
        }

		Place place = GetComponentInParent<Place>();
		// Outside any Place, only a container named Dynimic resets the pose; any other parent
		// keeps the current pose and sorting.
		if (null == place) {
			switch (parentNode.name) {
				case ("Dynimic"): {
						Stand ();
						int sortinggoodsOrder = GetComponentInParent<SpriteRenderer> ().sortingOrder;
						SetSortingOrder (sortinggoodsOrder + 1);
					}
					break;
			}
		}
        else
        {
            // The container is raised one above the Place type, and SetSortingOrder then copies
            // that to the parts: a type at order 5 gives the container and every part order 6.
            int sortOrder = place.type.GetComponent<SpriteRenderer>().sortingOrder;
            SpriteRenderer spr = parentNode.GetComponent<SpriteRenderer>();
            spr.sortingOrder = sortOrder+1;

			switch (place.type.name) {
            case ("bed"): {
                    // InBed runs before Sleep so the quilt is told first; Sleep then turns the
                    // container on its side.
                    InBed();
                    Sleep();
                    SetSortingOrder(sortOrder+1);
                }
				break;
			case ("bathtub"): {
					Stand ();
					SetSortingOrder(sortOrder+1);
				}
				break;
			case ("scooter"): {
					Stand ();
					SetSortingOrder(sortOrder+1);
				}
				break;
			case ("airbed"): {
					Sit ();
					SetSortingOrder(sortOrder+1);
				}
				break;
            case ("stump"):
                {
                    Sit();
                    SetSortingOrder(sortOrder + 1);
                }
                break;
            case ("bedroom_chair"):
                {
                    Sit();
                    SetSortingOrder(sortOrder + 1);
                }
                break;
            case ("closestool_close"):
                {
                    Sit();
                    SetSortingOrder(sortOrder + 1);
                }
                break;
            case ("LeftTableSit"):
                {
                    Sit();
                    SetSortingOrder(sortOrder + 1);
                }
                break;
            case ("RightTableSit"):
                {
                    Sit();
                    SetSortingOrder(sortOrder + 1);
                }
                break;
                case ("boat"):
                {
                    Stand();
                    SetSortingOrder(sortOrder + 1);
                }
                break;
                case ("peopleCan"):
                {
                    Stand();
                    SetSortingOrder(sortOrder + 1);
                }
                break;
			}
		}
	}

	/// <summary>
	/// Applies the restored state through the matching pose method; eDrag has no case, so nothing
	/// is applied for it.
	/// </summary>
	private void CheckState () {
		switch (state) {
			case (State.eSleep): {
					Sleep ();
				}
				break;
			case (State.eSit): {
					Sit ();
				}
				break;
			case (State.eStand): {
					Stand ();
				}
				break;
		}
	}

	private void Sleep () {
		state = State.eSleep;
        eye.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "eyes_close");

        // Rotates the container rather than this object, so the whole container lies at 90
        // degrees; Wake sets it back to 0.
        parentNode.localRotation = Quaternion.Euler(0, 0, 90);

        transform.Find("Sleeping").GetComponent<Particle2DSystem>().Play();

        AudioPlayer.Instance.PlayMusic(sleepSoundName);
     }

	/// <summary>
	/// Reverses each effect of Sleep: open eyes, upright container, particles and sleep music
	/// stopped.
	/// </summary>
	public void Wake () {
		state = State.eStand;
        eye.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "eyes_open");
        parentNode.localRotation = Quaternion.Euler(0, 0, 0);

        transform.Find("Sleeping").GetComponent<Particle2DSystem>().Stop();

        AudioPlayer.Instance.StopMusicByPath(sleepSoundName);
    }

	/// <summary>
	/// Only a Place with a type that has a Quilt among its children is told; any other Place is
	/// ignored.
	/// </summary>
	private void InBed() {
		Place place = GetComponentInParent<Place> ();
		if (place && place.type) {
			Quilt quilt = place.type.GetComponentInChildren<Quilt> ();
			if (quilt != null) {
				quilt.Inbed ();
			}
		}
	}

	public void OutBed() {
		// Does nothing unless the character is asleep, so a call on a standing or sitting
		// character leaves the quilt alone.
		if (state == State.eSleep) {
            Place place = GetComponentInParent<Place>();
            if (place && place.type) {
                Quilt quilt = place.type.GetComponentInChildren<Quilt>();
                if (quilt != null) {
                    quilt.OutBed();
                }
            }

            Wake ();
		}
	}

	public void Sit () {
		state = State.eSit;

        // Sitting swaps in bent-leg sprites and turns the legs out to -21 and 21 degrees over 0.1
        // seconds.
        leftLeg.Find("Leg").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "leg_left_sit");
        rightLeg.Find("Leg").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "leg_right_sit");

        float angle = 21;
        leftLeg.DOLocalRotate(new Vector3(0, 0, -angle), 0.1f);
        rightLeg.DOLocalRotate(new Vector3(0, 0, angle), 0.1f);
    }

	public void Laugh () {
        // Shows the laughing mouth for 0.2 seconds, then restores the normal mouth sprite.
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() => {
            mouth.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "mouth_laugh");
        });
        seq.AppendInterval(0.2f);
        seq.AppendCallback(() =>
        {
            mouth.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "mouth");
        });
    }

	public void Blink () {
        // Closes the eyes for 0.5 seconds; Sleep sets the same closed sprite without a timed
        // reopen.
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() => {
            eye.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "eyes_close");
        });
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            eye.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "eyes_open");
        });
    }

    public void Stand () {
		state = State.eStand;
        // Restores the straight-leg sprites that Sit replaced and turns both legs back to 0 over
        // 0.5 seconds.
        leftLeg.Find("Leg").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "leg_left");
        rightLeg.Find("Leg").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "leg_right");

        float angle = 0;
		leftLeg.DOLocalRotate (new Vector3(0, 0, angle), 0.5f);
        rightLeg.DOLocalRotate (new Vector3(0, 0, angle), 0.5f);
	}

	/// <summary>
	/// Marks the drag state and spreads the legs to -15 and 15 degrees; the leg sprites are not
	/// swapped.
	/// </summary>
	public void Fly () {
		state = State.eDrag;

        float angle = 15;
        leftLeg.DOLocalRotate(new Vector3(0, 0, -angle), 0.5f);
        rightLeg.DOLocalRotate(new Vector3(0, 0, angle), 0.5f);
    }

    /// <summary>
    /// Attaches a reached-for item to the hand only when its Item.handHandled equals that hand's
    /// place transform, which the pick-up methods take from the arm container's GetItem.
    /// </summary>
    public void TakeThing () {
        if (leftTakeItem != null && leftTakeItem.GetComponent<Item>() != null && leftTakeItem.GetComponent<Item>().handHandled == leftHandPlace)
        {
            leftTakeItem.parent = leftHandPlace;
            leftTakeItem.localScale = Vector3.one;

            int sortOrder = leftArm.Find("Container").GetComponent<SpriteRenderer>().sortingOrder;
            SetHandItemSortOrder(leftTakeItem, sortOrder);

            // The item eases to the hand's origin at depth handZ over 0.5 seconds after being
            // reparented.
            leftTakeItem.DOLocalMove(new Vector3(0, 0, handZ), 0.5f);
        }


        if (rightTakeItem != null && rightTakeItem.GetComponent<Item>() != null && rightTakeItem.GetComponent<Item>().handHandled == rightHandPlace)
        {
            rightTakeItem.parent = rightHandPlace;
            rightTakeItem.localScale = Vector3.one;

            int sortOrder = leftArm.Find("Container").GetComponent<SpriteRenderer>().sortingOrder;
            SetHandItemSortOrder(rightTakeItem, sortOrder);

            rightTakeItem.DOLocalMove(new Vector3(0, 0, handZ), 0.5f);
        }
    }

    /// <summary>
    /// Adopts anything already parented under a hand place as the held item and turns the arm to
    /// its holding angle at once, with a zero-length tween.
    /// </summary>
    public void ShowTakeThing()
    {
        if (leftHandPlace.childCount > 0)
        {
            leftTakeItem = leftHandPlace.GetChild(0);
            leftTakeItem.localScale = Vector3.one;
            leftTakeItem.localPosition = Vector3.zero;
            leftArm.DOLocalRotate(new Vector3(0, 0, leftArmAngle), 0f);
        }

        if (rightHandPlace.childCount > 0)
        {
            rightTakeItem = rightHandPlace.GetChild(0);
            rightTakeItem.localScale = Vector3.one;
            rightTakeItem.localPosition = Vector3.zero;
            rightArm.DOLocalRotate(new Vector3(0, 0, rightArmAngle), 0f);
        }
    }

    public void BrushTeeth(ToothBrush toothBrush)
    {
         // Starts the toothpaste bubble particles and tells the brush to run; StopBrushTeeth
         // undoes both.
         transform.Find("Head/Mouth/Tooth/ToothpasteBubble1").GetComponent<Particle2DSystem>().Play();
        toothBrush.Use();
    }

    public void StopBrushTeeth(ToothBrush toothBrush)
    {
        transform.Find("Head/Mouth/Tooth/ToothpasteBubble1").GetComponent<Particle2DSystem>().Stop();
        toothBrush.Stop();
    }

	/// <summary>
	/// Moves the item into the mouth, fades it while sliding it down 0.3 units, waits 0.5 seconds,
	/// then destroys it and laughs; the whole sequence lasts about 1.5 seconds.
	/// </summary>
	public void Eat (Transform item) {

        mouth.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath+"mouth_laugh");

        // Reparented to the free items so it keeps its place while the tween moves it in world
        // space.
        item.parent = dynimicGoods;
        item.localScale = Vector3.one;

        Transform pos = mouth.Find ("Place");
        // The mouth position is read once here, so the item flies to where the mouth was when Eat
        // was called.
        Vector3 oldPos = pos.position;
		Sequence seq = DOTween.Sequence ();
		seq.Append (item.DOMove(oldPos, 0.5f));
		seq.AppendCallback (() => {
			Util.FadeItem(item, 0.5f, 0f);
		});
		seq.Append (item.DOBlendableLocalMoveBy(new Vector3(0, -0.3f, 0), 0.5f));
		seq.AppendCallback (() => {
            mouth.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imgPath + "mouth");
        });

        seq.AppendInterval (0.5f);

        seq.AppendCallback (() => {
			Item itemScript = item.GetComponent<Item>();

            // CleanSerialize runs before the object is deactivated and destroyed.
            itemScript.CleanSerialize();
            item.gameObject.SetActive(false);
            Util.FadeItem(item, 0f, 0f);
            Destroy(item.gameObject);

            Laugh();
        });

        // Crumbs and sound start at once, together with the first move, not when the item
        // disappears.
        mouth.Find("Eat/FoodResidue").GetComponent<Particle2DSystem>().Play();
        AudioPlayer.Instance.PlaySound("eat_sound");
    }

    private void OnAnimationEnd(AnimationEvent animationEvent)
    {
        switch (animationEvent.stringParameter)
        {
            case "laugh":
                break;
            case "action2":
                break;
            case "take_things":
                break;
            case "blink":
                break;
        }
    }

	/// <summary>
	/// Every child sprite, held items included, gets the container's current sorting order.
	/// </summary>
	public void SetSortingOrder(int order) {
        int containerOrder = parentNode.GetComponent<SpriteRenderer>().sortingOrder;

        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].sortingOrder = containerOrder;
		}
	}

    public void LeftHandPickUp(Transform item, Transform arm)
    {

        // An item already claimed by a container is not picked up again.
        if(item.GetComponent<Item>().handHandled)
        {
            return;
        }

        Container container = arm.Find("Container").GetComponent<Container>();

       

       // Pick-up needs a named arm container and a positive relation in ContainerData between the
       // item's name and that container's name.
       if (container.containerName.Length == 0 || ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName, container.containerName) <= 0)
        {
            return;
        }

        // A hand that already holds a child item reaches for nothing else.
        if (leftHandPlace.childCount >= 1) return;

        if (arm.name == "LeftArm") {
            leftTakeItem = item;
        }

        arm.transform.DOLocalRotate(new Vector3(0, 0, leftArmAngle), 1f);

        // Stores the container's item on the Item so TakeThing can check whether it matches this
        // hand's place.
        Transform parentItem = container.GetItem();
        if (parentItem != null)
        {
            item.GetComponent<Item>().handHandled = parentItem;
        }
    }

    public void RightHandPickUp(Transform item, Transform arm)
    {
        if (item.GetComponent<Item>().handHandled)
        {
            return;
        }
        Container container = arm.Find("Container").GetComponent<Container>();


        // Same rules as the left hand: named container, positive relation, and an empty hand
        // place.
        if (container.containerName.Length == 0 || ContainerData.instance.GetObjsRelation(item.GetComponent<Item>().itemName, container.containerName) <= 0)
        {
            return;
        }

        if (rightHandPlace.childCount >= 1) return;

        if (arm.name == "RightArm")
        {
            rightTakeItem = item;
        }

        arm.transform.DOLocalRotate(new Vector3(0, 0, rightArmAngle), 1f);

        Transform parentItem = container.GetItem();
        if (parentItem != null)
        {
            Debug.Log("parentItem: " + parentItem.name);
            item.GetComponent<Item>().handHandled = parentItem;
        }
    }

    /// <summary>
    /// Releases only the item this arm is recorded as taking; any other item leaving the arm
    /// trigger is ignored.
    /// </summary>
    public void LeftHandRelease(Transform item, Transform arm) {

        float angle = 0;

        if (arm.name == "LeftArm" && item == leftTakeItem)
        {
            leftTakeItem = null;
            item.parent = dynimicGoods;
            item.localScale = Vector3.one;
            item.localRotation = Quaternion.Euler(0, 0, 0);
            // Clearing handHandled lets the item be picked up again, since the pick-up methods
            // reject items where it is set.
            item.GetComponent<Item>().handHandled = null;

            arm.transform.DOLocalRotate(new Vector3(0, 0, angle), 1f);
        }
    }

    public void RightHandRelease(Transform item, Transform arm)
    {

        float angle = 0;

        if (arm.name == "RightArm" && item == rightTakeItem)
        {

            rightTakeItem = null;
            item.parent = dynimicGoods;
            item.localScale = Vector3.one;
            item.localRotation = Quaternion.Euler(0, 0, 0);
            item.GetComponent<Item>().handHandled = null;

            arm.transform.DOLocalRotate(new Vector3(0, 0, angle), 1f);
        }
    }

    /// <summary>
    /// Runs for every trigger hooked up in Start; te is the trigger that fired, and its name tells
    /// arm, head, tooth and mouth apart.
    /// </summary>
    public void OnTriggerEventEnter(TriggerEvent te, Collider2D collider) {
       if (!this.isActiveAndEnabled) return;

        // Reacts only to objects on the SpriteDrag layer that are not this character's own
        // container, and only to triggers belonging to this character.
        if (collider.gameObject.layer == LayerMask.NameToLayer("SpriteDrag") && collider.gameObject.transform != parentNode && te.GetComponentInParent<People>() == this) {
            // A dragged collider that carries a People, such as another character's container, is
            // ignored.
            if (collider.GetComponentInChildren<People>() != null) {
                return;
            }

            // Only items that are being dragged count, so items at rest touching the body do
            // nothing.
            if (collider.GetComponent<Item>() && collider.GetComponent<Item>().draged) {
                if (te.name == "Eat") {
                    Item itemScript = collider.transform.GetComponent<Item>();

                    if (itemScript != null)
                    {
                        // The item records the mouth trigger it is over, and the exit handler
                        // clears it.
                        itemScript.eatHandled = te.transform;
                    }
                }
                else
                if (te.name == "Arm") {

                    if (te.transform.parent == leftArm)
                    {
                        LeftHandPickUp(collider.transform, te.transform.parent);
                    }
                    else if (te.transform.parent == rightArm) {
                        RightHandPickUp(collider.transform, te.transform.parent);
                    }

                }
                else
                if (te.name == "Head") {
                }else
                {
                    // The last branch is reached through the Tooth trigger; only colliders whose
                    // name contains toothbrush start brushing.
                    if(collider.name.Contains("toothbrush"))
                    {
                        BrushTeeth(collider.GetComponent<ToothBrush>());
                    }
                }
            }
        }

	}

    public void OnTriggerEventExit(TriggerEvent te, Collider2D collider)
    {
        if (!this.isActiveAndEnabled) return;

        // Ownership is checked here through the trigger's grandparent, not GetComponentInParent as
        // on enter.
        if (collider.gameObject.layer == LayerMask.NameToLayer("SpriteDrag") && collider.gameObject.transform != parentNode && te.transform.parent.parent == transform)
        {
          
            if (te.transform.parent == leftArm)
            {
                LeftHandRelease(collider.transform, te.transform.parent);
            }
            else if (te.transform.parent == rightArm)
            {
                RightHandRelease(collider.transform, te.transform.parent);
            }
        }

        // Brushing is stopped and eatHandled cleared for any leaving collider with the matching
        // name, without the layer check above.
        if (collider.name.Contains("toothbrush"))
        {
            StopBrushTeeth(collider.GetComponent<ToothBrush>());
        }

        if(te.name == "Eat")
        {
            Item itemScript = collider.transform.GetComponent<Item>();
            if(itemScript != null)
            {
                itemScript.eatHandled = null;
            }
        }

    }

    /// <summary>
    /// Loads five clothing sprites from the set's folder, e.g. idx 2 loads
    /// "Dress/2/arm_left_clothes" through "Dress/2/torso_clothes".
    /// </summary>
    public void Dress(int idx) {
		transform.Find ("LeftArm/ArmCloth").GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Dress/" + idx + "/arm_left_clothes");
        transform.Find ("RightArm/ArmCloth").GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Dress/" + idx + "/arm_right_clothes");
        transform.Find ("LeftLeg/LegCloth").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite> ("Dress/" + idx + "/leg_left_clothes");
        transform.Find ("RightLeg/LegCloth").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite> ("Dress/" + idx + "/leg_right_clothes");
        transform.Find("Body/Cloth").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dress/" + idx + "/torso_clothes");

        AudioPlayer.Instance.PlaySound("clothes_change_sound");
    }
	
	public void Dress(Clothes clothes) {
		// idx is read before ChangeDisplay runs, so the set put on is the one the clothes held
		// when dropped.
		int idx = clothes.idx;

        clothes.transform.parent = dynimicGoods;
		clothes.transform.localScale = Vector3.one;
		// The dropped clothes move 2 units to the right of the character over 0.5 seconds.
		clothes.transform.DOMove (transform.position + new Vector3(2, 0, 0), 0.5f).OnComplete (() => {
		});

		// The value from the parent's Dress component is passed to the clothes so they can change
		// how they look.
		int sex = GetComponentInParent<Dress>().GetDress();
		clothes.ChangeDisplay(sex);
		Dress(idx);
	}

	private void SetHandItemSortOrder(Transform item, float z)
	{
        // Puts the item at depth handZ and gives all its sprites the container's sorting order,
        // matching the character's parts.
        item.localPosition = new Vector3(item.localPosition.x, item.localPosition.y, handZ);

        int sortOrder = parentNode.GetComponent<SpriteRenderer>().sortingOrder;

        SpriteRenderer[] sprites = item.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingOrder = sortOrder;
        }
    }
}
