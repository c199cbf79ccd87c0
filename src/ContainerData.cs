/*
 * Reads the bundled ObjRelation text asset as JSON and answers which containers accept which
 * objects. Each method loads and caches the first element of the "Language" array on first use, so
 * any method can be called first. That element maps object names to a one-element array whose
 * object maps container names to numbers.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class ContainerData : MonoBehaviour {

    static private ContainerData _instance;
    static public ContainerData instance
    {
        get {
            if (_instance == null) {
                _instance = new ContainerData();
            }
            return _instance;
        }
    }

    LitJson.JsonData json;
    LitJson.JsonData UIjd;
    /// <summary>
    /// Returns the stored value parsed as an int, so an entry "2" for a cup in a box gives 2. An
    /// unknown object or container gives -1.
    /// </summary>
    public int GetObjsRelation(string objname, string containername) {
        if (json == null) {
            string text = Resources.Load<TextAsset>("Language/ObjRelation").text;
            UIjd = LitJson.JsonMapper.ToObject(text);
            json = UIjd["Language"][0];
        }
        if (json.ContainsKey(objname)) {
            if (json[objname][0].ContainsKey(containername)) {
                string ret = json[objname][0][containername].ToString();
                return int.Parse(ret);
            }
            else {
                return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Collects objects whose people, head or eye value is 1, tested in that order so later keys
    /// are read only when earlier ones are not 1. The empty key is skipped and duplicates are not
    /// added.
    /// </summary>
    public List<string> GettakeChild() {
        List<string> childs = new List<string>();
        string i = string.Empty;
        if (json == null) {
            string text = Resources.Load<TextAsset>("Language/ObjRelation").text;
            UIjd = LitJson.JsonMapper.ToObject(text);
            json = UIjd["Language"][0];
        }
        foreach (var objs in json.Keys) {
            if (objs == string.Empty) {
                continue;
            }
            i = json[objs][0]["people"].ToString();
            if (int.Parse(i) == 1) {
                if (!childs.Contains(objs)) {
                    childs.Add(objs);
                }
            }
            else {
                i = json[objs][0]["head"].ToString();
                if (int.Parse(i) == 1) {
                    if (!childs.Contains(objs)) {
                        childs.Add(objs);
                    }
                }
                else {
                    i = json[objs][0]["eye"].ToString();
                    if (int.Parse(i) == 1) {
                        if (!childs.Contains(objs)) {
                            childs.Add(objs);
                        }
                    }
                }
            }
        }
        return childs;
    }


    public List<string> GetAllContainer() {
        List<string> containers = new List<string>();
        string i = string.Empty;
        if (json == null) {
            string text = Resources.Load<TextAsset>("Language/ObjRelation").text;
            UIjd = LitJson.JsonMapper.ToObject(text);
            json = UIjd["Language"][0];
        }
        // Container names come from the first object's entry only.
        foreach (var cname in json[0][0].Keys) {
            containers.Add(cname);
        }

        return containers;
    }

}
