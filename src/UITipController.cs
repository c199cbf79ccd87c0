/*
 * Singleton MonoBehaviour that shows the shop page or the electric tip page under the scene object
 * named Canvas. It reuses an existing child of that name, or else instantiates the prefab from
 * Resources and stretches it over the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipController : MonoBehaviour
{
    private static UITipController _instance;

    private string shopPath = "UIPrefab/UI_shoppage";
    private string tipPath = "UIPrefab/UI_electricTip";

    public UITipController()
    {
    }

    /// <summary>
    /// On first access, creates a new GameObject carrying this component. If that object is
    /// destroyed, Unity's overloaded null check makes the next access create another.
    /// </summary>
    public static UITipController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("UITipController").AddComponent<UITipController>();
            }
            return _instance;
        }
    }

    public void ShowShop()
    {
        // Canvas is looked up by name on each call; Transform.Find also finds inactive children,
        // so a hidden page is reused and activated.
        if (GameObject.Find("Canvas").transform.Find("UI_shoppage") != null)
        {
            GameObject.Find("Canvas").transform.Find("UI_shoppage").gameObject.SetActive(true);
        }
        else
        {
            GameObject _shopPage = Resources.Load(shopPath) as GameObject;
            _shopPage = Instantiate(_shopPage);
            _shopPage.name = "UI_shoppage";
            // Zero offsetMin and offsetMax make the rect match its anchors, so it fills the canvas
            // when the prefab's anchors stretch. Scale is reset because reparenting keeps the
            // world scale.
            _shopPage.transform.SetParent(GameObject.Find("Canvas").transform);
            _shopPage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            _shopPage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            _shopPage.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            _shopPage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        }

    }
    public void ShowTip()
    {
        if (GameObject.Find("Canvas").transform.Find("UI_electricTip") != null)
        {
            GameObject.Find("Canvas").transform.Find("UI_electricTip").gameObject.SetActive(true);
        }
        else
        {
            // Same reuse-or-create flow as ShowShop, for the tip page.
            GameObject tipPage = Resources.Load(tipPath) as GameObject;
            tipPage = Instantiate(tipPage);
            tipPage.name = "UI_electricTip";
            tipPage.transform.SetParent(GameObject.Find("Canvas").transform);
            tipPage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            tipPage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tipPage.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            tipPage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        }

    }
}
