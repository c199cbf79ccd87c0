/*
 * Lazily created singleton that allows each kind of tip at most three times. Each Get...game call
 * returns true and adds to its counter while tips are enabled and the counter is below three;
 * after that it returns false.
 */
using UnityEngine;

public class TipsManager
{
    private static TipsManager _instance;
    private int startTip = 0;
    private int firePowerTip = 0;
    private int windPowerTip = 0;
    private int waterPowerTip = 0;
    /// <summary>
    /// When false, all four getters return false without counting.
    /// </summary>
    private bool isshowTips = true;
    private bool mainTip = true;


    public TipsManager()
    {
    }

    /// <summary>
    /// Created on first access. The counters live only in this object and are never saved.
    /// </summary>
    public static TipsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TipsManager();
            }
            return _instance;
        }
    }


    public bool GetisShowTips()
    {
        return isshowTips;
    }

    public void SetisShowTips(bool isshow)
    {
        isshowTips = isshow;
    }

    /// <summary>
    /// Example: with tips enabled, the first three calls return true and every later call returns
    /// false.
    /// </summary>
    public bool GetstartTipgame()
    {
        if (isshowTips)
        {
            if (startTip < 3)
            {
                startTip++;
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    public bool GetfirePowergame()
    {
        if (isshowTips)
        {
            if (firePowerTip < 3)
            {
                firePowerTip++;
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    public bool GetwindPowergame()
    {
        if (isshowTips)
        {
            if (windPowerTip < 3)
            {
                windPowerTip++;
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    public bool GetwaterPowergame()
    {
        if (isshowTips)
        {
            if (waterPowerTip < 3)
            {
                waterPowerTip++;
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }
}
