/*
 * Loads the scene named in scenename and hides the newbie-guide finger, doing nothing when the
 * name is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGameScene : MonoBehaviour {
    public string scenename;

    public void LoadScene()
    {
        if (scenename!=string.Empty)
        {
            SceneManager.LoadScene(scenename);
            NewbieGuide.instance.HideFinger();
        }
    }
}
