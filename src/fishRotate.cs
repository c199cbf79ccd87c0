/*
 * Each RotateFish call flips the fish between 180 degrees about Y and no rotation; any other
 * rotation also becomes 180.
 */
using UnityEngine;

public class fishRotate : MonoBehaviour
{
    public void RotateFish()
    {
        if (transform.rotation== Quaternion.Euler(0f, 180f, 0f))
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }
}
