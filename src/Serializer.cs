/*
 * Saves an object's local position and, if it has a SpriteRenderer, its sorting order and layer to
 * PlayerPrefs, under keys prefixed with its hierarchy path. Start builds that path before
 * restoring, so Serialize and Deserialize need Start to have run; nothing here calls Serialize.
 */
using UnityEngine;

public class Serializer : MonoBehaviour
{
    private string path;
    private const string PositionKey = "Position";
    private const string OrderInLayerKey = "OrderInLayer";
    private const string SortingLayerKey = "SortingLayer";

    private void Start()
    {
        path = GetGameObjectPath(transform);
        Deserialize();
    }

    private void Update()
    {
    }

    public void Serialize()
    {
        PlayerPrefsX.SetVector3(path + PositionKey, transform.localPosition);
        
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            PlayerPrefs.SetInt(path + OrderInLayerKey, spriteRenderer.sortingOrder);
            PlayerPrefs.SetInt(path + SortingLayerKey, spriteRenderer.sortingLayerID);
        }
    }

    public void Deserialize()
    {
        // A max-valued vector marks a missing entry: getting it back means no position was saved,
        // so the current position stays.
        Vector3 defaultValue = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 position = PlayerPrefsX.GetVector3(path + PositionKey, defaultValue);
        if (position != defaultValue)
        {
            transform.localPosition = position;
        }

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            // int.MaxValue marks a missing sorting value in the same way.
            int orderInLayer = PlayerPrefs.GetInt(path + OrderInLayerKey, int.MaxValue);
            if (orderInLayer != int.MaxValue)
            {
                spriteRenderer.sortingOrder = orderInLayer;
            }

            int sortingLayerID = PlayerPrefs.GetInt(path + SortingLayerKey, int.MaxValue);
            if (sortingLayerID != int.MaxValue)
            {
                spriteRenderer.sortingLayerID = sortingLayerID;
            }
        }
    }

    /// <summary>
    /// Walks up to the root, putting each parent's name in front, giving e.g. Root/Panel/Item;
    /// same-named siblings share one path and so share saved values.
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
}
