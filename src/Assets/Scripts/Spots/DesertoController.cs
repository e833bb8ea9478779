/*
 * Receives a dragged cloud power (a collider tagged "MHPower") over this spot's 3D trigger. Once
 * the cloud is strictly within 2 units of the collider centre on both x and y, it fixes the paired
 * DesertoTapDetect ray. Each fix is counted through Deserto_Hotspot.CheckCompletion, the nuvola
 * object is placed at the collider centre, and both colliders are disabled so the drop fires once.
 * When the count reaches six, the player also plays the "yeah" animation and Tempus shows a
 * message that is sent away 8 seconds later. The player's swipe lock is set on the drop and
 * released one second later.
 */
using UnityEngine;
using System.Collections;

public class DesertoController : ActivableSpot
{
	public bool isFixed = false;


	private Vector3 _firstClickPos, _secondClickPos;
	private Vector2 _currentSwipe;

	public Deserto_Hotspot deserto;
	public GameObject nuvola;
	public BoxCollider myCollider;
	public BoxCollider otherCollider;
	public string triggerText;
	public DesertoTapDetect raysAnimator;

	private Vector3 colliderPosition;

	void Awake ()
	{
		spotName = gameObject.name;

		// The centre is computed once, so moving this object after Awake does not move the ±2
		// window used in OnTriggerStay.
		colliderPosition = this.transform.TransformPoint (myCollider.center);

		// With a resolved save the cloud is shown at start at its scene position, because the code
		// that moves it to the centre runs only on a live drop.
		if (PlayerPrefs.HasKey (GameCommonVariables.HotspotDeserto)) {
			if (PlayerPrefs.GetInt (GameCommonVariables.HotspotDeserto) == HotspotState.resolved) {
				nuvola.SetActive(true);
			}
		}
	}

	void Start()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	void OnEnable()
	{
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}

	void OnDisable()
	{
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}

	void onChangeCharacter()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
	}

	void OnTriggerStay(Collider other){
		switch (other.tag) {
		case "MHPower":
			if (other.transform.position.x < colliderPosition.x + 2) {
				if (other.transform.position.x > colliderPosition.x - 2) {
					if (other.transform.position.y < colliderPosition.y + 2) {
						if (other.transform.position.y > colliderPosition.y - 2) {
							activePlayer.isTappingSwipeHotspot = true;
							raysAnimator.isFixed = true;
							isFixed = true;
							// CheckCompletion increments the count before it is read below, so the
							// first drop sees NuvoleFixed 1 and the sixth sees 6.
							deserto.CheckCompletion();
							if(deserto.NuvoleFixed < 6){
								nuvola.transform.position = this.transform.TransformPoint(myCollider.center);
								nuvola.SetActive(true);
								raysAnimator.launchTrigger(triggerText);
								other.GetComponent<NuvolaPowerController>().DeactivatePower();
									// Disabling both colliders stops OnTriggerStay from running
									// again on later frames for the same cloud.
									myCollider.enabled = false;
									otherCollider.enabled = false;
							}else if(deserto.NuvoleFixed == 6){
								MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
								nuvola.transform.position = this.transform.TransformPoint(myCollider.center);
								nuvola.SetActive(true);
								raysAnimator.launchTrigger(triggerText);
								other.GetComponent<NuvolaPowerController>().DeactivatePower();
									myCollider.enabled = false;
									otherCollider.enabled = false;
								MainSceneLevelManager.Brain.currentPlayer.TriggerAnimator(GameCommonVariables.Nuvola_yeah);

								TempusHandler.Tempus.callByDictionary (PlayerPrefs.GetString ("Lingua"), GameCommonVariables.HS3Nubes1, false, 8.0f);
								// The 8-second wait matches the 8.0f duration passed to
								// callByDictionary just above.
								StartCoroutine(SendAwayTempus());
							}
							StartCoroutine (unlockTap ());
						}
					}
				}
			}
			break;
		}
	}

	private IEnumerator SendAwayTempus(){
		yield return new WaitForSeconds (8.0f);
		TempusHandler.Tempus.sendAway ();
	}

	private IEnumerator unlockTap(){
		yield return new WaitForSeconds (1.0f);
		activePlayer.isTappingSwipeHotspot = false;
	}
}
