/*
 * Keeps the current sticker name in a lazily created singleton and can tell whether a stored date
 * string lies less than a day in the past.
 */
using UnityEngine;

public class LevelManager
{
    static LevelManager _instance;

    string currentsticker = string.Empty;

    public static LevelManager instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = new LevelManager();

            }
            return _instance;
        }
    }

    public void Setcurrentsticker(string name)
    {
        currentsticker = name;
    }

    public void IsBuyFullVersion()
    {
        
    }

    private bool CalculateTime(string time)
    {
        if (time == string.Empty)
        {
            return false;
        }
       
        System.TimeSpan temp = System.DateTime.Now - System.Convert.ToDateTime( time) ;
       
        // Days truncates toward zero: 30 hours ago gives 1 and false, 20 hours ago gives 0 and
        // true, and so does any future time.
        if (temp.Days < 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
