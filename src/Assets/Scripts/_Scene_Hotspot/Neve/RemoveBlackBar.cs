/*
 * When a collider in this trigger lies to the right of it while the snowball is activated, removes
 * the cave's black bars and ends the hotspot sound. It then deactivates the snowball, its animator
 * flag and the cave object.
 */
using UnityEngine;

public class RemoveBlackBar : MonoBehaviour 
{
	public PallaDiNeveController pallaDiNeve;

	void OnTriggerEnter(Collider other)
	{
		if (pallaDiNeve.activated)
        {
			if (transform.position.x < other.transform.position.x)
            {
				MainSceneLevelManager.Brain.RemoveBlackBarsToTheScene(Hotspot.grotta, false);
				SoundManager.instance.ExitHotspot();
				pallaDiNeve.activated = false;
				pallaDiNeve.animator.SetBool("active", false);
				pallaDiNeve.grotta.deactivateObject();

			}
		}
	}
}
