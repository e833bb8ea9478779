/*
 * Acts as a trigger: when a collider enters it outside debug test mode, it works out which side
 * the collider came from and asks TWLevelStreamer2D to remove the named level.
 */
using UnityEngine;

public class RemoveLevel : MonoBehaviour {
	public string levelNameToRemove;
	private bool isMovingLeft =  false;
	
	void OnTriggerEnter(Collider other)
	{
        if (DebugConstants.Debug.test == false)
        {
            // Equal x values leave the direction from the previous entry in place.
            if (transform.position.x > other.transform.position.x)
            {
                isMovingLeft = false;
            }
            else if (transform.position.x < other.transform.position.x)
            {
                isMovingLeft = true;
            }

            TWLevelStreamer2D.Instance.RemoveOldLevel(levelNameToRemove, isMovingLeft); 
        }
	}
}
