/*
 * Stores the selected continent's name; whichever instance wakes last becomes the static instance.
 */
using UnityEngine;

/**洲锁脚本*/
public class ContinentLockManager : MonoBehaviour {

	public static ContinentLockManager instance;
	private string CurrentContinent;
	void Awake()
	{
		instance = this;
	}
	/**显示锁*/
	public void ShowLock(){
		
	}
	
	public void SetCurrentContinent(string Continentname)
	{
		CurrentContinent = Continentname;
	}
}
