/*
 * Keeps a dress index for an object, saved in PlayerPrefs under its name, and applies it to the
 * People child shortly after Start.
 */
using UnityEngine;

public class Dress : MonoBehaviour
{
    [SerializeField]
    protected int dressIndex = 1;

    void Awake()
    {
    }
    void Start()
    {
        
        int dressIndex = PlayerPrefs.GetInt(transform.name + "_DressIndex",-1);
        Debug.LogFormat("Dress {0} index {1}",transform.name,dressIndex);
        // Only a saved index above zero replaces the serialized default, so a stored 0 or a
        // missing key (-1) keeps the default.
        if(dressIndex > 0){
            this.dressIndex = dressIndex;
        }
        ScheduleManager.Schedule(() => GetComponentInChildren<People>().Dress(this.dressIndex), Time.deltaTime * 2);
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetDress(int dressIdx)
    {
        this.dressIndex = dressIdx;

        PlayerPrefs.SetInt(transform.name + "_DressIndex",dressIndex);
        Debug.LogFormat("SetDress Dress {0} index {1}",transform.name,dressIdx);
    }

    public int GetDress(){
        return dressIndex;
    }
}
