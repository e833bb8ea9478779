/*
 * Counts unlocks of a panel spot and sets its destroy flag from the 31st on. DistruggiNebbia then
 * asks the linked fog hotspot to check completion and removes this object.
 */
using UnityEngine;

public class NebbiaPanelloPic : ActivableSpot
{

	public Animator Pannello;

	int pannello_conteggio;

	void Awake()
	{
		spotName = gameObject.name;
	}

	public Nebbia_Hotspot nebbia;

	public void UnlockTapAction()
	{
		pannello_conteggio++;
		isAnimating = false;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
		if (pannello_conteggio > 30)
        {
			Pannello.SetBool("distruggi", true);

		}

	}

	public void DistruggiNebbia()
	{
		nebbia.CheckCompletion();
		Destroy(gameObject);
	}

}
