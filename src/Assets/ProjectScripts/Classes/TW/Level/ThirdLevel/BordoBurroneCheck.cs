/*
 * Shows the burrone bridge and exit once the saved HotspotBurrone state equals
 * HotspotState.resolved, then deactivates this edge object; the check runs once in Start and again
 * each frame.
 */
using UnityEngine;


public class BordoCheck : MonoBehaviour {
	public GameObject bordoExit;
	public GameObject bridge;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey(GameCommonVariables.HotspotBurrone))
		{
			int status = PlayerPrefs.GetInt(GameCommonVariables.HotspotBurrone);
			if (status == HotspotState.resolved) {
				bridge.SetActive(true);
				bordoExit.SetActive(true);
				gameObject.SetActive(false);
			} 
		}
	}
	
	void Update(){
		// The per-frame check only runs while this object's BoxCollider is enabled, so turning the
		// collider off holds the bridge and exit hidden even after the state is resolved.
		if(gameObject.GetComponent<BoxCollider>().enabled == true){
			if(PlayerPrefs.HasKey(GameCommonVariables.HotspotBurrone))
			{
				int status = PlayerPrefs.GetInt(GameCommonVariables.HotspotBurrone);
				if (status == HotspotState.resolved) {
					bridge.SetActive(true);
					bordoExit.SetActive(true);
					gameObject.SetActive(false);
					
				} 
			}
		}
	}
}
