/*
 * Static helpers for scene hierarchy paths, drag event wiring, sprite fading, goods root lookup
 * and sorting order.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class Util : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Walks up parents until reaching root, prepending names: C under B under A gives "A/B/C".
    /// With a null root it stops at the scene's top level, so root must be an ancestor or null.
    /// </summary>
    public static string GetGameObjectPath(Transform transform, Transform root= null){
        string path = transform.name;
        while(transform.parent != root){
            transform = transform.parent;
            path = transform.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// Only non-null handlers are subscribed. The result is always true, even when dragItem is
    /// null.
    /// </summary>
    public static bool AddSpriteDragAction(SpriteDrag dragItem, System.Action<SpriteDrag> onPrevBeginDragAction=null, System.Action<SpriteDrag> onBeginDragAction=null, System.Action<SpriteDrag> onDragAction=null, System.Action<SpriteDrag> onEndDragAction=null){
        if(dragItem != null){
            if(onPrevBeginDragAction != null)
                dragItem.OnPrevBeginDragAction += onPrevBeginDragAction;
            if(onBeginDragAction != null)
                dragItem.OnBeginDragAction += onBeginDragAction;
            if(onDragAction != null)
                dragItem.OnDragAction += onDragAction;
            if(onEndDragAction != null)
                dragItem.OnEndDragAction += onEndDragAction;
        }
        return true;
    }

    /// <summary>
    /// Starts a separate DOTween fade on every SpriteRenderer in the hierarchy and does not wait
    /// for them.
    /// </summary>
    public static void FadeItem(Transform item, float time, float fade=0){
        var imgs = item.GetComponentsInChildren<SpriteRenderer>();
        for(int i=0; i<imgs.Length; ++i){
            imgs[i].DOFade(fade, time);
        }
    }

    /// <summary>
    /// Tries the exact path first, then "Dynimic" and then "Static" in place of the
    /// "PeopleChoose/Container/Place/1" prefix, so "PeopleChoose/Container/Place/1/Bed" becomes
    /// "Dynimic/Bed". Returns null when none of them exist.
    /// </summary>
    public static Transform GetGoodsRootNode(string parentPath){
        if(GameObject.Find(parentPath) != null){
            return GameObject.Find(parentPath).transform;
        }
        var names = new string[]{"Dynimic", "Static"};
        for(int i=0; i<names.Length; ++i){
            var tempPath = parentPath.Replace("PeopleChoose/Container/Place/1", names[i]);
            if(GameObject.Find(tempPath) != null){
                return GameObject.Find(tempPath).transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets one order on every SpriteRenderer and Particle2DSystem in the hierarchy, including the
    /// item itself.
    /// </summary>
    public static void SetSortingOrder(Transform item, int order){
        var images = item.GetComponentsInChildren<SpriteRenderer>();
        for(int i=0; i<images.Length; ++i){
            images[i].sortingOrder = order;
        }
        var particles = item.GetComponentsInChildren<Particle2DSystem>();
        for(int i=0; i<particles.Length; ++i){
            particles[i].sortingOrder = order;
        }
    }
}
