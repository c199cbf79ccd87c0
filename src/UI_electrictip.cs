/*
 * Offers a choice of power plant. Each of the three plant buttons plays the click sound and loads
 * its scene by name, and the quit button only hides the panel. The listeners are added in Start,
 * so they exist only after the object has first been active. The scene names must match scenes in
 * the build settings for LoadScene to succeed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_electrictip : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        transform.Find("btn_fire").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            SceneManager.LoadScene("firepowerplant");
        });

        transform.Find("btn_water").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            SceneManager.LoadScene("waterpowerplant");
        });

        transform.Find("btn_wind").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            SceneManager.LoadScene("windpowerplant");
        });

        transform.Find("btn_quit").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            this.gameObject.SetActive(false);
        });
    }
}
