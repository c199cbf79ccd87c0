/*
 * Persists across scene loads as a singleton that times play for an eye-rest mode and knows the
 * camera x for each named scene. Update counts play time up to GameTime, then keeps a RelaxPage
 * overlay under the Canvas and feeds it the remaining rest time. After RelaxTime it removes the
 * overlay and restarts both timers. The setters reset the matching timers, and on destroy the
 * shared GameData is saved to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    string currentTransport = string.Empty;
    private bool isKeepEyeMode = true;
    private float GameTime = 3600.0f;
    private float RelaxTime = 120.0f;
    float gametimer = 0.0f;
    private float relaxtimer = 0.0f;
    public bool isDebug = true;
    float adtimer;
    bool isshowAd;
    GameObject relaxG;
    /// <summary>
    /// Keys must match the names passed to SetCurrentScene; GetCameraPos throws for any other name.
    /// </summary>
    Dictionary<string, float> CameraPos = new Dictionary<string, float>{ { "Home", 3.42f },{ "laboratory", 12.57f},{ "windpowerplant", 25.61f},{ "firepowerplant", 34.95f},{ "waterpowerplant", 45.86f} };
    string scenemName = "Home";

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
        if (isKeepEyeMode)
        {
            if (gametimer < GameTime)
            {
                gametimer += Time.deltaTime;
            }
            else
            {
                // The lookup by path works only because the clone is renamed below; Instantiate
                // would otherwise add "(Clone)" to the name, and a new page would be created every
                // frame.
                if (!GameObject.Find("Canvas/RelaxPage"))
                {
                    relaxG = Resources.Load("UIPrefab/RelaxPage") as GameObject;
                    relaxG = GameObject.Instantiate(relaxG, Vector3.zero, Quaternion.identity);
                    relaxG.name = "RelaxPage";
                    relaxG.transform.SetParent(GameObject.Find("Canvas").transform);
                    relaxG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                    // Zero offsets put the page's edges on its anchors, so it fills the Canvas
                    // when the prefab's anchors stretch.
                    relaxG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    relaxG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    relaxG.transform.localScale = new Vector3(1, 1, 1);


                }
                else
                {
                    // Passes the seconds left: with the default 120 and 30 seconds elapsed, it
                    // shows 90.
                    GameObject.Find("Canvas/RelaxPage").GetComponent<UI_relaxpage>().SetTime(RelaxTime - relaxtimer);
                }

                if (relaxtimer < RelaxTime)
                {
                    relaxtimer += Time.deltaTime;
                }
                else
                {
                    GameObject.Destroy(GameObject.Find("Canvas/RelaxPage").gameObject);
                    gametimer = 0;
                    relaxtimer = 0;
                    
                }
            }

        }


    }

    public void SetGameTime(int time)
    {
        GameTime = time;
        // The new interval counts from zero rather than from time already played.
        gametimer = 0.0f;
    }

    public void SetRelaxTime(int time)
    {
        RelaxTime = time;
        relaxtimer = 0.0f;
    }

    public void OpenKeepEyeModel(bool isopen)
    {
        isKeepEyeMode = isopen;
        gametimer = 0;
        relaxtimer = 0;
    }

    public bool GetisOpneKeepEyeMode()
    {
        return isKeepEyeMode;
    }

    public void SetAdisshow(bool showad)
    {
        isshowAd = showad;
    }

    public float GetrelaxTimer()
    {
        return relaxtimer;
    }

    private void OnDestroy()
    {
        GameData.instance.SavePeopleOnExit();
    }

    public float GetCameraPos()
    {
        return CameraPos[scenemName];
    }

    public void SetCurrentScene(string temp)
    {
        scenemName = temp;
    }
}
