/*
 * Holds shared game state in a lazily created singleton: the electricity count and a map from each
 * of eight character names to the scene they were left in. The first access to instance loads both
 * from PlayerPrefs. Other classes read and change them during play, and SavePeopleOnExit writes
 * them back.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData
{

    public List<string> peopleNames;
    public Dictionary<string, string> peopleRelations;
    private int electricNum;
    private bool isfirstgame;
    public float cameraPosX;
    public GameData()
    {
        peopleNames = new List<string>(new string[] { "boy1", "boy2", "girl1", "girl2", "koala-boy", "koala-girl", "pig-boy", "sheep-girl" });
        peopleRelations = new Dictionary<string, string>();
        isfirstgame = true;
        cameraPosX = 3.42f;
    }
    private static GameData _inst = null;

    public static GameData instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = new GameData();
                // Initialize runs exactly once here; it uses Dictionary.Add, so a second call
                // would throw on the names already present.
                _inst.Initialize();
            }
            return _inst;
        }
    }

    public bool GetCurrentElectric()
    {
        // Each spend costs 5 units: with 7 the count drops to 2 and true is returned; with 4
        // nothing changes and false is returned.
        if (electricNum >= 5)
        {

            electricNum = electricNum - 5;
         
            return true;

        }
        else
        {
            return false;
        }



    }

    public void AddElectricNum(int tempNum)
    {

        electricNum = electricNum + tempNum;
        // Only the upper end is clamped, so 98 + 5 stores 100.
        if (electricNum > 100)
        {
            electricNum = 100;
        }

        Debug.Log("-------------" + electricNum);
    }
    public int GetelectricNum()
    {

        return electricNum;
    }

    public bool getIsfirstGame()
    {
        // Returns true on the first call of the session only; the flag is not saved to
        // PlayerPrefs.
        if (isfirstgame)
        {
            isfirstgame = false;
            return true;
        }
        else
        {
            return false;
        }
        
    }

    public Dictionary<string, string> GetPeopleRelation()
    {
        return peopleRelations;
    }

    public List<string> GetPeopleInScene(string sceneName)
    {
        List<string> peopleinscene = new List<string>();
        foreach(string name in peopleRelations.Keys)
        {
            if(peopleRelations[name]== sceneName)
            {
                peopleinscene.Add(name);
            }
        }

        return peopleinscene;
    }

    public void SavePeopleInscene(List<string> peoples,string sceneName)
    {
        // The names passed in are the ones left out: with peoples = ["boy1"] and scene "Home", the
        // other seven names are mapped to "Home" and boy1 keeps its old scene.
        List<string> temppeoples = new List<string>(new string[] { "boy1", "boy2", "girl1", "girl2", "koala-boy", "koala-girl", "pig-boy", "sheep-girl" });
        for (int i=0;i< peoples.Count;i++)
        {
            temppeoples.Remove(peoples[i]);
        }

        for(int i=0;i< temppeoples.Count; i++)
        {
            if (peopleRelations.ContainsKey(temppeoples[i]))
            {
                peopleRelations[temppeoples[i]] = sceneName;
            }
            else
            {
                peopleRelations.Add(temppeoples[i], sceneName);
            }

            Debug.Log("PeopleRelations---------------" + temppeoples[i]+","+ sceneName);
        }
    }

    public void SavePeopleOnExit()
    {
        for(int i=0;i< peopleNames.Count; i++)
        {
            // Needs every name in peopleRelations. Initialize and RefreshPoepleRelation both add
            // all eight; if a name were missing, the indexer would throw KeyNotFoundException.
            PlayerPrefs.SetString(peopleNames[i] + "_initial", peopleRelations[peopleNames[i]]);
        }

        PlayerPrefs.SetInt("ElectricNum", electricNum);
    }


    public void Initialize()
    {
        // Missing keys come back as 0 and as an empty string, so a first run starts with no
        // electricity and no scene for anyone.
        electricNum = PlayerPrefs.GetInt("ElectricNum");
        for (int i=0;i< peopleNames.Count; i++)
        {
            peopleRelations.Add(peopleNames[i], PlayerPrefs.GetString(peopleNames[i] + "_initial"));
        }

    }

    public void RefreshPoepleRelation()
    {
        peopleRelations.Clear();
        for (int i = 0; i < peopleNames.Count; i++)
        {
            peopleRelations.Add(peopleNames[i], string.Empty);
        }
    }
}
