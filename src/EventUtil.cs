/*
 * Singleton helper that finds input components on scene objects and either wires callbacks to them
 * or switches them on and off. Each Transform-based overload first resolves a SpriteDrag,
 * SpriteDragInPolygon, UGUIDrag, TriggerEvent or SpriteTouch through a matching private lookup.
 * That lookup searches the object itself, its parents or its children according to Level, then
 * hands the component to the component-typed overload, skipping objects where nothing is found.
 * Every public method returns true whatever happened, so the return value tells callers nothing
 * about whether a component was found.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class EventUtil {
	/// <summary>
	/// Created on the first Instance() call and shared afterwards; the public constructor still
	/// allows separate instances, which carry no state of their own.
	/// </summary>
	private static EventUtil eu = null;

	public EventUtil()
	{
	}

	public static EventUtil Instance() {
		if (eu == null) {
			eu = new EventUtil();
		}
		
		return eu;
	}


	/// <summary>
	/// Each non-null callback is added with +=, so passing the same delegate twice makes it run
	/// twice per drag event. Null callbacks leave existing subscriptions untouched, and a null
	/// dragItem is ignored.
	/// </summary>
	public bool AddSpriteDragAction(SpriteDrag dragItem,
	                                Action<SpriteDrag> onPrevBeginDragAction = null,
	                                Action<SpriteDrag> onBeginDragAction = null,
	                                Action<SpriteDrag> onDragAction = null,
	                                Action<SpriteDrag> onEndDragAction = null)
	{
		if (dragItem != null) {
			if(null != onDragAction) {
				dragItem.OnDragAction += onDragAction;
			}
			if(null != onBeginDragAction) {
				dragItem.OnBeginDragAction += onBeginDragAction;
			}
			if(null != onEndDragAction) {
				dragItem.OnEndDragAction += onEndDragAction;
			}
			if (null != onPrevBeginDragAction)
			{
				dragItem.OnPrevBeginDragAction += onPrevBeginDragAction;
			}
		}
		return true;
	}
	
	/// <summary>
	/// eInParent and eInChild use Unity's GetComponentInParent and GetComponentInChildren, which
	/// check the object itself first and then walk up or down the hierarchy, returning the first
	/// match. A Level value without a case leaves the result null.
	/// </summary>
	private SpriteDrag GetSpriteDrag(Transform dragItem, Level level = Level.eInSelf)
	{
		SpriteDrag sd = null;
		switch (level) {
		case Level.eInSelf:
			sd = dragItem.GetComponent<SpriteDrag>();
			break;
		case Level.eInParent:
			sd = dragItem.GetComponentInParent<SpriteDrag>();
			break;

		case Level.eInChild:
			sd = dragItem.GetComponentInChildren<SpriteDrag>();
			break;
		}

		return sd;
	}

	private SpriteTouch GetSpriteTouch(Transform touchItem, Level level = Level.eInSelf)
	{
		SpriteTouch st = null;
		switch (level) {
		case Level.eInSelf:
			st = touchItem.GetComponent<SpriteTouch>();
			break;
		case Level.eInParent:
			st = touchItem.GetComponentInParent<SpriteTouch>();
			break;
			
		case Level.eInChild:
			st = touchItem.GetComponentInChildren<SpriteTouch>();
			break;
		}
		
		return st;

	}
	
	/// <summary>
	/// The array and each element must be non-null, since Length and the component lookups are read
	/// on them directly. An element without a SpriteDrag at the chosen level is skipped silently.
	/// </summary>
	public bool AddSpriteDragAction(Transform[] dragItems, 
	                                       Level level = Level.eInSelf,
	                                       Action<SpriteDrag> onPrevBeginDragAction = null,
	                                       Action<SpriteDrag> onBeginDragAction = null,
	                                       Action<SpriteDrag> onDragAction = null,
	                                       Action<SpriteDrag> onEndDragAction = null)
	{
		for (int i = 0; i < dragItems.Length; i++) {
			SpriteDrag sd = GetSpriteDrag (dragItems[i], level);
			if(sd != null)
			{
				AddSpriteDragAction(sd,
				                    onPrevBeginDragAction,
				                    onBeginDragAction,
				                    onDragAction, 
				                    onEndDragAction);
			}
		}
		return true;
	}

	/// <summary>
	/// Mirrors the SpriteDrag overload for polygon-bounded dragging: the same four events, the same
	/// += stacking and the same silent skip of a null component.
	/// </summary>
	public bool AddSpriteDragInPolygonAction(SpriteDragInPolygon dragItem,
	                                Action<SpriteDragInPolygon> onPrevBeginDragAction = null,
	                                Action<SpriteDragInPolygon> onBeginDragAction = null,
	                                Action<SpriteDragInPolygon> onDragAction = null,
	                                Action<SpriteDragInPolygon> onEndDragAction = null)
	{
		if (dragItem != null) {
			if(null != onDragAction) {
				dragItem.OnDragAction += onDragAction;
			}
			if(null != onBeginDragAction) {
				dragItem.OnBeginDragAction += onBeginDragAction;
			}
			if(null != onEndDragAction) {
				dragItem.OnEndDragAction += onEndDragAction;
			}
			if (null != onPrevBeginDragAction)
			{
				dragItem.OnPrevBeginDragAction += onPrevBeginDragAction;
			}
		}
		return true;
	}

	private SpriteDragInPolygon GetSpriteDragInPolygon(Transform touchItem, Level level = Level.eInSelf)
	{
		SpriteDragInPolygon st = null;
		switch (level) {
		case Level.eInSelf:
			st = touchItem.GetComponent<SpriteDragInPolygon>();
			break;
		case Level.eInParent:
			st = touchItem.GetComponentInParent<SpriteDragInPolygon>();
			break;
			
		case Level.eInChild:
			st = touchItem.GetComponentInChildren<SpriteDragInPolygon>();
			break;
		}
		
		return st;
	}
	
	public bool AddSpriteDragInPolygonAction(Transform[] dragItems, 
	                                Level level = Level.eInSelf,
	                                Action<SpriteDragInPolygon> onPrevBeginDragAction = null,
	                                Action<SpriteDragInPolygon> onBeginDragAction = null,
	                                Action<SpriteDragInPolygon> onDragAction = null,
	                                Action<SpriteDragInPolygon> onEndDragAction = null)
	{
		for (int i = 0; i < dragItems.Length; i++) {
			SpriteDragInPolygon sd = GetSpriteDragInPolygon (dragItems[i], level);
			if(sd != null)
			{
				AddSpriteDragInPolygonAction(sd,
				                    onPrevBeginDragAction,
				                    onBeginDragAction,
				                    onDragAction, 
				                    onEndDragAction);
			}
		}
		return true;
	}
	#region UGUI DRAG
	/// <summary>
	/// UGUI drag callbacks also receive the PointerEventData of each event, so handlers can read
	/// the pointer position or button. Subscription follows the same += rules as the sprite
	/// overloads.
	/// </summary>
	public bool AddUGUIDragAction(UGUIDrag dragItem,
	                                Action<UGUIDrag, PointerEventData> onPrevBeginDragAction = null,
	                                Action<UGUIDrag, PointerEventData> onBeginDragAction = null,
	                                Action<UGUIDrag, PointerEventData> onDragAction = null,
	                                Action<UGUIDrag, PointerEventData> onEndDragAction = null)
	{
		if (dragItem != null) {
			if(null != onDragAction) {
				dragItem.OnDragAction += onDragAction;
			}
			if(null != onBeginDragAction) {
				dragItem.OnBeginDragAction += onBeginDragAction;
			}
			if(null != onEndDragAction) {
				dragItem.OnEndDragAction += onEndDragAction;
			}
			if (null != onPrevBeginDragAction)
			{
				dragItem.OnPrevBeginDragAction += onPrevBeginDragAction;
			}
		}
		return true;
	}
	
	private UGUIDrag GetUGUIDrag(Transform dragItem, Level level = Level.eInSelf)
	{
		UGUIDrag sd = null;
		switch (level) {
		case Level.eInSelf:
			sd = dragItem.GetComponent<UGUIDrag>();
			break;
		case Level.eInParent:
			sd = dragItem.GetComponentInParent<UGUIDrag>();
			break;
			
		case Level.eInChild:
			sd = dragItem.GetComponentInChildren<UGUIDrag>();
			break;
		}
		
		return sd;
	}
	
	public bool AddUGUIDragAction(Transform[] dragItems, 
	                                Level level = Level.eInSelf,
	                                Action<UGUIDrag, PointerEventData> onPrevBeginDragAction = null,
	                                Action<UGUIDrag, PointerEventData> onBeginDragAction = null,
	                                Action<UGUIDrag, PointerEventData> onDragAction = null,
	                                Action<UGUIDrag, PointerEventData> onEndDragAction = null)
	{
		for (int i = 0; i < dragItems.Length; i++) {
			UGUIDrag sd = GetUGUIDrag (dragItems[i], level);
			if(sd != null)
			{
				AddUGUIDragAction(sd,
				                    onPrevBeginDragAction,
				                    onBeginDragAction,
				                    onDragAction, 
				                    onEndDragAction);
			}
		}
		return true;
	}
	#endregion

	#region TriggerEvent
	/// <summary>
	/// Unlike the drag overloads, each non-null callback is assigned with =, replacing whatever
	/// handler that TriggerEvent held before instead of adding to it. A null argument keeps the
	/// previous handler.
	/// </summary>
	public bool AddTriggerEvent(TriggerEvent triggerEvent, 
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventEnter = null,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventStay = null,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventExit = null)
	{
		if (triggerEvent != null) {
			if(null != onTriggerEventEnter) {
				triggerEvent.onTriggerEnter2D = onTriggerEventEnter;
			}
			if(null != onTriggerEventExit) {
				triggerEvent.onTriggerExit2D = onTriggerEventExit;
			}
			if (null != onTriggerEventStay)
			{
				triggerEvent.onTriggerStay2D = onTriggerEventStay;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Uses the same self, parent or child search as the drag lookups; with eInChild, a
	/// TriggerEvent on the object itself is returned before any on its children.
	/// </summary>
	private TriggerEvent GetTriggerEvent(Transform triggerItem, Level level = Level.eInSelf)
	{
		TriggerEvent data = null;
		switch (level) {
		case Level.eInSelf:
			data = triggerItem.GetComponent<TriggerEvent>();
			break;
		case Level.eInParent:
			data = triggerItem.GetComponentInParent<TriggerEvent>();
			break;
		case Level.eInChild:
			data = triggerItem.GetComponentInChildren<TriggerEvent>();
			break;
		}
		
		return data;
	}
	
	/// <summary>
	/// Callbacks are taken in Enter, Stay, Exit order, matching the TriggerEvent overload, so
	/// positional calls must pass Stay second.
	/// </summary>
	public bool AddTriggerEvent(Transform[] triggerEvent, 
	                                Level level = Level.eInSelf,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventEnter = null,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventStay = null,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventExit = null)
	{
		for (int i = 0; i < triggerEvent.Length; i++) {
			TriggerEvent sd = GetTriggerEvent (triggerEvent[i], level);
			if(sd != null)
			{
				AddTriggerEvent(sd,
				                 onTriggerEventEnter, onTriggerEventStay, onTriggerEventExit);
			}
		}
		return true;
	}

	/// <summary>
	/// Single-object form of the array overload: resolves one TriggerEvent at the given level and
	/// wires it, doing nothing when none is found.
	/// </summary>
	public bool AddTriggerEvent(Transform triggerEvent, 
	                                Level level = Level.eInSelf,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventEnter = null,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventStay = null,
	                            UnityEngine.Events.UnityAction<TriggerEvent, Collider2D> onTriggerEventExit = null)
	{
			TriggerEvent sd = GetTriggerEvent (triggerEvent, level);
			if(sd != null)
			{
				AddTriggerEvent(sd,
				                 onTriggerEventEnter, onTriggerEventStay, onTriggerEventExit);
			}
		return true;
	}
	#endregion 
	#region EnableDrag
	/// <summary>
	/// Toggles the component's enabled flag; unlike the Transform overloads there is no null check
	/// here, so spriteDrag must be non-null.
	/// </summary>
	public bool EnableSpriteDrag(SpriteDrag spriteDrag, bool enable = true)
	{
		spriteDrag.enabled = enable;
		return true;
	}
	
	/// <summary>
	/// Level comes after enable here, whereas the Add overloads take it second; for example,
	/// EnableSpriteDrag(items, false) disables every SpriteDrag found on the items themselves.
	/// </summary>
	public bool EnableSpriteDrag(Transform[] dragItems, 
	                                       bool enable = true,
	                                       Level level = Level.eInSelf)
	{
		for (int i = 0; i < dragItems.Length; i++) {
			SpriteDrag sd = GetSpriteDrag (dragItems[i], level);
			if(sd != null)
			{
				EnableSpriteDrag(sd, enable);
			}
		}
		return true;
	}

		/// <summary>
		/// Sets enabled directly, so spriteTouch must be non-null because no check is made here.
		/// </summary>
		public bool EnableSpriteTouch(SpriteTouch spriteTouch, bool enable = true)
	{
		spriteTouch.enabled = enable;
		return true;
	}

		/// <summary>
		/// Delegates each element to the single-Transform overload, which does the lookup and the
		/// null check.
		/// </summary>
		public bool EnableSpriteTouch(Transform[] touchItems, 
	                                       bool enable = true, 
	                                       Level level = Level.eInSelf)
	{
		for (int i = 0; i < touchItems.Length; i++) {
			EnableSpriteTouch(touchItems[i], enable, level);
		}
		return true;
	}

	/// <summary>
	/// Resolves the SpriteTouch at the given level and toggles it; an object with no SpriteTouch
	/// there is left unchanged.
	/// </summary>
	public bool EnableSpriteTouch(Transform touchItem, 
	                                       bool enable = true, 
	                                       Level level = Level.eInSelf)
	{
		SpriteTouch sd = GetSpriteTouch (touchItem, level);
		if(sd != null)
		{
			EnableSpriteTouch(sd, enable);
		}
		return true;
	}
}
#endregion 
