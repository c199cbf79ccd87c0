/*
 * Drives the on-screen electricity gauge and the flying energy icons that go with spending or
 * gaining electricity. The gauge is the "bg/moveElectric" rect: its anchored x is 0 at full charge
 * and moves 14 pixels left for every 5 units missing, and its green and yellow children are shown
 * only above set levels. Start lays the gauge out from GameData once. Each animation clones a
 * hidden template child and flies it to the "electric" child, then its completion callback slides
 * the gauge and refreshes the colors from the count GameData already holds.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class ElectricityManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; callers such as ElectricReduceUtil reach the gauge through it, so one instance
    /// is expected in the scene.
    /// </summary>
    public static ElectricityManager instance;

    private void Awake()
    {
        instance = this;

    }

    void Start()
    {
        // Integer division counts whole 5-unit steps missing: with 73 units, (100 - 73) / 5 = 5,
        // so the bar starts 70 pixels left of full.
        int temp = (100 - GameData.instance.GetelectricNum()) / 5;
        Vector2 temppos = new Vector2(transform.Find("bg/moveElectric").GetComponent<RectTransform>().anchoredPosition.x - temp * 14, transform.Find("bg/moveElectric").GetComponent<RectTransform>().anchoredPosition.y);

        transform.Find("bg/moveElectric").GetComponent<RectTransform>().anchoredPosition = temppos;
        

        // Below 50 the green segment is hidden, and below 20 the yellow one is hidden too; both
        // thresholds are checked against the same count.
        if (GameData.instance.GetelectricNum() < 50)
        {
            transform.Find("bg/moveElectric/green").gameObject.SetActive(false);
        }
        if (GameData.instance.GetelectricNum() < 20)
        {
            transform.Find("bg/moveElectric/yellow").gameObject.SetActive(false);
        }
    }

    public void PlayReduceAnimation(Vector3 pos)
    {
        // Parenting the clone under this transform puts it in the same space as "electric", whose
        // anchored position is the tween target.
        GameObject go = GameObject.Instantiate(transform.Find("energy1").gameObject);
        go.transform.SetParent(transform);
        go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        go.transform.position = pos;
        go.gameObject.SetActive(true);

        go.GetComponent<RectTransform>().DOAnchorPos(transform.Find("electric").GetComponent<RectTransform>().anchoredPosition, 1.0f).OnComplete(() =>
        {
            // One spend is 5 units, matching the 14-pixel step used in Start. When called from
            // ElectricReduceUtil, GameData has already taken the 5 units, so the color checks
            // below see the new count.
            transform.Find("bg/moveElectric").GetComponent<RectTransform>().DOAnchorPosX(transform.Find("bg/moveElectric").GetComponent<RectTransform>().anchoredPosition.x - 14f, 0.2f);

            go.SetActive(false);
            GameObject.Destroy(go);
            if (GameData.instance.GetelectricNum() < 50)
            {
                transform.Find("bg/moveElectric/green").gameObject.SetActive(false);
            }
            if (GameData.instance.GetelectricNum() < 20)
            {
                transform.Find("bg/moveElectric/yellow").gameObject.SetActive(false);
            }

            AudioPlayer.Instance.PlaySound("power_decrese_sound", 1.0f);
        });
    }

    public void PlayAddAnimation(Vector3 pos)
    {

        GameObject go = GameObject.Instantiate(transform.Find("energy2").gameObject);

        // Five extra clones with random 0.5 to 2 second flights are only visual; each loop
        // iteration declares its own temp, so every callback destroys its own clone.
        for (int i = 0; i < 5; i++)
        {
            GameObject temp = GameObject.Instantiate(transform.Find("energy2").gameObject);
            temp.transform.SetParent(transform);
            temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            temp.transform.position = pos;
            temp.gameObject.SetActive(true);
            float length = UnityEngine.Random.Range(0.5f, 2.0f);
            temp.GetComponent<RectTransform>().DOAnchorPos(transform.Find("electric").GetComponent<RectTransform>().anchoredPosition, length).OnComplete(() =>
            {
                temp.gameObject.SetActive(false);
                GameObject.Destroy(temp.gameObject);
            });
        }

        go.transform.SetParent(transform);
        go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        go.transform.position = pos ;
        go.gameObject.SetActive(true);

        go.GetComponent<RectTransform>().DOAnchorPos(transform.Find("electric").GetComponent<RectTransform>().anchoredPosition, 1.0f).OnComplete(() =>
        {
            go.gameObject.SetActive(false);

            AudioPlayer.Instance.PlaySound("power_increase_sound", 1.0f);

            GameObject.Destroy(go);

            if (GameData.instance.GetelectricNum() < 100)
            {

                // A gain moves the bar 56 pixels right, which is four 14-pixel steps or 20 units,
                // but never past 0: from x = -28, the sum -28 + 56 = 28 is not below 0, so it
                // tweens to 0 instead.
                if (transform.Find("bg/moveElectric").GetComponent<RectTransform>().anchoredPosition.x + 56f < 0)
                {
                    transform.Find("bg/moveElectric").GetComponent<RectTransform>().DOAnchorPosX(transform.Find("bg/moveElectric").GetComponent<RectTransform>().anchoredPosition.x + 56f, 0.2f);
                }
                else
                {
                    transform.Find("bg/moveElectric").GetComponent<RectTransform>().DOAnchorPosX(0, 0.2f);
                }
                AudioPlayer.Instance.PlaySound("power_increase_sound", 1.0f);
            }
            else
            {
               
                // At 100 units the bar snaps straight to full without a tween.
                transform.Find("bg/moveElectric").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                
            }
            if (GameData.instance.GetelectricNum() >= 50)
            {
                transform.Find("bg/moveElectric/green").gameObject.SetActive(true);
            }
            if (GameData.instance.GetelectricNum() >= 20)
            {
                transform.Find("bg/moveElectric/yellow").gameObject.SetActive(true);
                

            }



        });
    }
}
