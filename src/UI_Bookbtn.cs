/*
 * Replays a set of DOTween editor animations on this object and its three star children every
 * totaltime seconds. Start hooks each star's completion to hide that star. After the timer runs
 * out, Update re-enables the stars and restarts all four tweens, so the stars are visible only
 * while they animate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Bookbtn : MonoBehaviour {
    /// <summary>
    /// Seconds counted since the last replay. It goes back to 0 on each replay, so the first replay
    /// comes about 10 seconds after start.
    /// </summary>
    private float timer = 0;
    private float totaltime = 10;
    // Use this for initialization
    void Start () {
        transform.Find("star").GetComponent<DOTweenAnimation>().onComplete.AddListener(delegate
        {
            transform.Find("star").gameObject.SetActive(false);
        });
        transform.Find("star1").GetComponent<DOTweenAnimation>().onComplete.AddListener(delegate
        {
            transform.Find("star1").gameObject.SetActive(false);
        });
        transform.Find("star2").GetComponent<DOTweenAnimation>().onComplete.AddListener(delegate
        {
            transform.Find("star2").gameObject.SetActive(false);
        });


    }
	
	// Update is called once per frame
	void Update () {
		if(timer<totaltime)
            {
            timer += Time.deltaTime;
            }
        else
        {
            Debug.Log("PlayAnimation");
            timer = 0;
            // The stars are switched on before DORestart because each one was hidden by its
            // completion listener.
            transform.Find("star").gameObject.SetActive(true);
            transform.Find("star1").gameObject.SetActive(true);
            transform.Find("star2").gameObject.SetActive(true);
            transform.Find("star").GetComponent<DOTweenAnimation>().DORestart(false);
            transform.Find("star1").GetComponent<DOTweenAnimation>().DORestart(false);
            transform.Find("star2").GetComponent<DOTweenAnimation>().DORestart(false);
            GetComponent<DOTweenAnimation>().DORestart(false);
        }
    }
}
