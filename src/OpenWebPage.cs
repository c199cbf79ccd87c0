/*
 * Wraps browser links and native platform calls in a lazily created singleton. OpenPage uses
 * Unity's Application.OpenURL. ShowRestoreBox and OpenAppstore call functions bound from
 * "__Internal", which resolve only in builds where that native code is linked into the player, as
 * on iOS.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using LitJson;
public class OpenWebPage
{
    private static OpenWebPage _instance;

    [DllImport("__Internal")]private static extern void _showWebPage(string str);

    [DllImport("__Internal")]private static extern void _ViewINS();
    [DllImport("__Internal")]private static extern void _ViewTwitter();
    [DllImport("__Internal")] private static extern void _ViewYoutube();
    [DllImport("__Internal")]private static extern void _ViewFaceBook();
    [DllImport("__Internal")]private static extern void _ViewWeibo();
    [DllImport("__Internal")] private static extern void _ViewEvaluationAppstore();
    [DllImport("__Internal")] private static extern void PopAlert(string message);
    [DllImport("__Internal")]private static extern void _ViewAppstore();
    [DllImport("__Internal")] private static extern void _ShareImageToAll_Ext(string message, byte[] imageBytes, long lenth);

    public static OpenWebPage instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = new OpenWebPage();

            }
            return _instance;
        }
    }

    public void OpenPage(string url)
    {
        // Null is dropped here, but an empty string still reaches OpenURL.
        if (url == null)
        {
            return;
        }
        Application.OpenURL(url);
        
    }

    public void OpenINS()
    {
        

    }

    public void OpenTwitter()
    {
        
    }

    public void OpenYoutube()
    {
        

    }
    public void OpenFacebook()
    {
        

    }

    public void OpenWeibo()
    {
        

    }
    public void OpenEvaluationAppstore()
    {
        
    }

    public void ShowRestoreBox()
    {
        // Needs LanguageManager to have a current language; the message is read from that table's
        // "restoreMessage" entry and shown by the native alert.
        JsonData jd = LanguageManager.instance.GetUILanguage();
        string message = jd["restoreMessage"].ToString();
        PopAlert(message);
    }

    public void OpenAppstore()
    {
        _ViewAppstore();
    }

    
    public void ShareToAll(string message, byte[] imgBytes)
    {

        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform == RuntimePlatform.Android)
        {
        }
    }

}
