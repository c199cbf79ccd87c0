/*
 * Plays a one-shot hint animation on three sprites when the object starts. First click3 fades in,
 * then click2 and click1 fade toward 0.8 alpha while they grow, and finally all three fade out and
 * are reset. Each stage is chained through DOTween OnComplete callbacks, so every step waits for
 * the tween before it to finish.
 */
using DG.Tweening;
using UnityEngine;

public class TipAnimation : MonoBehaviour {

    public Transform click3;
    public Transform click2;
    public Transform click1;

    // Use this for initialization
    void Start () {
        PlayClickAnimation();
    }

    void PlayClickAnimation()
    {
        // The first stage lasts 2 seconds at a linear rate, and the nested callbacks start only
        // after it ends.
        click3.GetComponent<SpriteRenderer>().DOFade(1, 2.0f).SetEase(Ease.Linear).OnComplete(() =>
        {
            click2.GetComponent<SpriteRenderer>().DOFade(0.8f, 2);
            click1.GetComponent<SpriteRenderer>().DOFade(0.8f, 2);
            click2.transform.DOScale(1.2f, 3).SetEase(Ease.Linear);
            // Only click1's scale tween carries the next callback. Fading out begins after its 3
            // seconds, and click2's tween of the same length ends at the same moment.
            click1.transform.DOScale(1.5f, 3).SetEase(Ease.Linear).OnComplete(() =>
            {
                click3.GetComponent<SpriteRenderer>().DOFade(0, 0.5f) ;
                click2.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
                click1.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(() =>
                {
                    // Alpha is forced to 0 once the fades end. click2's scale goes back to 0.5,
                    // while click1 keeps its 1.5 scale.
                    click3.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
                    click2.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
                    click1.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
                    click2.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                });
            });
        });
    }
}
