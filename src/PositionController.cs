/*
 * Snaps a dropped item to the nearest preset spot taken from checkData and gives it a draw order
 * by row. Both Awake and Start build a sorted list of the distinct y values of those spots.
 * GetAdaptPosition uses that list's index to work out a sorting order for the chosen spot.
 */
using UnityEngine;
using System.Collections.Generic;

public class PositionController : MonoBehaviour {
    public string groundName;
    [Header("Check Data File")]
    public ScribbleCheckData checkData;
    List<Vector2> emptyPostions;
    List<Vector2> usedPostions;
    List<float> yPositions;

    void Awake()
    {
        yPositions = new List<float>();
        usedPostions = new List<Vector2>();
        // The list is checkData's own list, not a copy, so any change to it also changes the data
        // asset's list.
        emptyPostions = checkData.checkPoints;
        for (int i = 0; i < emptyPostions.Count; i++)
        {
            float y = emptyPostions[i].y;
            if (!yPositions.Contains(y))
                yPositions.Add(y);
        }
        // Sorting by ascending y makes each distinct y value's index its row number, counted from
        // the lowest row up.
        yPositions.Sort();
    }
    // Use this for initialization
    void Start () {
        yPositions = new List<float>();
        usedPostions = new List<Vector2>();
        emptyPostions = checkData.checkPoints;
        for (int i = 0; i < emptyPostions.Count;i++)
        {
            float y = emptyPostions[i].y;
            if(!yPositions.Contains(y))
              yPositions.Add(y);
        }
        yPositions.Sort();

    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 计算离当前点最近的点
    /// </summary>
    /// <returns></returns>
    public Vector4 GetAdaptPosition(Vector3 pos)
    {
        int minIndex = -1;
        float minDis = float.MaxValue;
        // Returned unchanged as (MaxValue, MaxValue, 0, 0) when there are no check points.
        Vector4 curPos = new Vector4(float.MaxValue,float.MaxValue,0,0);
        for (int i = 0; i < emptyPostions.Count; i++)
        {
            Vector2 temp = emptyPostions[i];
            // The 3D position is turned into a Vector2, so z is ignored when measuring distance.
            float dis = Vector2.Distance(pos, temp);
            if (dis < minDis)
            {
                minDis = dis;
                float y = temp.y;
                if (yPositions.Contains(y))
                {
                    int sortingOrder = yPositions.IndexOf(y)*10;
                    // w holds the sorting order, 3000 minus ten times the row index. For example,
                    // row index 2 gives 2980, so higher rows get lower orders and are drawn behind
                    // lower ones.
                    curPos = new Vector4(temp.x, temp.y, 0, 3000-sortingOrder);
                }

                minIndex = i;
            }
        }
        return curPos;
    }
}
