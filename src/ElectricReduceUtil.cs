/*
 * Tries to spend electricity through GameData; on success plays the reduce animation at pos and
 * returns true, otherwise shows a tip and returns false.
 */
using UnityEngine;
public class ElectricReduceUtil
{

    public static bool UseElectric(Vector3 pos)
    {
        if (GameData.instance.GetCurrentElectric())
        {
            ElectricityManager.instance.PlayReduceAnimation(pos);
            return true;

        }
        else
        {
            UITipController.instance.ShowTip();
            return false;

        }

    }
}
