/*
 * Turns a collectible card spot into the card view. A press on it only counts while the player is
 * not moving, not in a main action and not already tapping a spot. The press records the card in
 * PlayerPrefs under TriggerPotere, sets GUIOpen, plays "rivela" and opens CardsView with a
 * language-specific bool. Start looks up CardsView and its animators under "CanvasGameUI" at
 * runtime, replacing any inspector values. The player's IsTappingSpot acts as a lock shared with
 * other spots, and UnlockTapAction releases it.
 */
using UnityEngine;

public class CardScript : ActivableSpot {

	public Animator CartaSmall;
	public GameObject ObjCardsView;
	public Animator CaricaCarta;
	public Animator ViewCarta;
	public string TriggerPotere;

	private void Awake ()
	{
		spotName = gameObject.name;
	}

	void Start()
	{
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;
		// GameObject.Find only returns active objects, so CanvasGameUI must be active when Start
		// runs, or these lookups throw.
		ObjCardsView = GameObject.Find ("CanvasGameUI").transform.FindChild ("CardsView").gameObject;
		CaricaCarta = GameObject.Find ("CanvasGameUI").transform.FindChild ("CardsView").GetComponent<Animator> ();
		ViewCarta = GameObject.Find ("CanvasGameUI").transform.FindChild ("CardsView").transform.FindChild ("C_Card").GetComponent<Animator> ();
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
	
	void Update () {
		if (!isAnimating)
		{
			if (Input.GetButton ("Fire1"))
			{
				if(!activePlayer.isMoving && !activePlayer.mainAction && !activePlayer.isTappingSpot)
				{
					touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

					Collider2D colliderSpot = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

					if(colliderSpot != null)
						if(colliderSpot.tag == "Spot" && colliderSpot.name == spotName)
						{
							// The lock is taken before the action runs, so holding the button over
							// later frames does not reopen the card.
							if(!activePlayer.IsTappingSpot)
							{
								activePlayer.IsTappingSpot = true;
								SelectCorrectActionToShow(touchPosition);
							}
						}
				}
			}
		}
	}
	
	public void UnlockTapAction()
	{
		isAnimating = false;
		activePlayer.IsTappingSpot = false;
	}

	public void DisattivaGameObject(){
		// Deactivates this spot itself, whereas CardBigScript's method of the same name hides the
		// card view.
		gameObject.SetActive (false);
	}
	
	protected override void SelectCorrectActionToShow(Vector3 touch){
		PlayerPrefs.SetInt (TriggerPotere, 1);
		// Saved right away so the card stays collected even if no later save happens.
		PlayerPrefs.Save();
		MainSceneLevelManager.Brain.GUIOpen = true;
		touchPosition = touch;
		activePlayer.IsTappingSpot = true;
		
		TriggerAnimator("rivela");
		ObjCardsView.SetActive(true);
		// The bool name joins the power key and the language, so TriggerPotere "X" with Lingua
		// "EN" sets "XEN". The CardsView animator needs a parameter with exactly that name.
		string s = TriggerPotere + PlayerPrefs.GetString ("Lingua");
		CaricaCarta.SetBool (s, true);
		ViewCarta.SetTrigger ("active");
	}

	public void PlayJumpSound(){
		AudioManager.Main.PlayNewSound ("Sounds/Carta_salta", false, false, null);

	}
}
