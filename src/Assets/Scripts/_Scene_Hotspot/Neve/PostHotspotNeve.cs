/*
 * Handles taps on a snow spot and provides methods that play the snowfall. Update forwards a hit
 * on this object's Spot collider to SelectCorrectActionToShow, which starts one coroutine per
 * character behind CR_Action. Only Vento changes the scene: after the player's action it fires the
 * spot's bufera trigger, stops the action with the base outcome, plays Vento_yeah and, if
 * CardPHvento is not saved yet, taps the card. Termo ends embarrassed and the others end
 * disappointed. The public snowfall methods only set animator states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PostHotspotNeve : ActivableSpot
{
	bool CR_Action = false;

	public Animator InnerAnimator;
	public Animator NeveTerreno; //NeveTerreno
	public Animator MassoNeve1;
	public Animator MassoNeve2;
	public Animator MassoNeve3;
	public Animator MassoNeve4;
	public Animator MassoNeve5;
	public Animator MontagnaInnevata;

	public CardScript card;

	/// <summary>
	/// Guards PlayBuferaSound so the sound does not overlap; the audio callback clears it.
	/// </summary>
	bool isPlayingSound = false;

	void Awake()
	{
		spotName = gameObject.name;
	}

	void Start ()
	{

		activePlayer = MainSceneLevelManager.Brain.currentPlayer;

	}
    private void OnEnable()
    {
		MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
	}

    private void OnDisable()
    {
		MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;
	}

	void onChangeCharacter()
    {
		activePlayer = MainSceneLevelManager.Brain.currentPlayer;

	}

	void Update()
	{
        // Update and the switch read the player from the level manager, while the coroutines use
        // activePlayer, which onChangeCharacter keeps pointing at that same player.
        if (!isAnimating && Input.GetButton("Fire1") && !MainSceneLevelManager.Brain.currentPlayer.IsMoving)
		{

			touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

			Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));

			if ((hit) && (hit.tag == "Spot") && (hit.name == spotName) && !MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot)
			{
				MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
				SelectCorrectActionToShow(touchPosition);
			}
		}
	}

	public void UnlockTapAction()
	{
		isAnimating = false;
		CR_Action = false;

		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = false;
	}
	
	protected override void SelectCorrectActionToShow(Vector3 touch)
	{
		touchPosition = touch;
		MainSceneLevelManager.Brain.currentPlayer.IsTappingSpot = true;
		switch (MainSceneLevelManager.Brain.currentPlayer.CharacterName)
		{
			case GameCommonVariables.Termo_Name:
				if (!CR_Action)
				{
					
					StartCoroutine(ActionTermo());
				}
				break;

			case GameCommonVariables.Fulmine_Name:
				if (!CR_Action)
				{
					
					StartCoroutine(ActionFulmine());
				}
				break;

			case GameCommonVariables.Pioggia_Name:
				if (!CR_Action)
				{
					
					StartCoroutine(ActionPioggia());
				}
				break;

			case GameCommonVariables.Neve_Name:
				if (!CR_Action)
				{
					
					StartCoroutine(ActionNeve());
				}
				break;

			case GameCommonVariables.Nuvola_Name:
				if (!CR_Action)
				{
					
					StartCoroutine(ActionNuvola());
				}
				break;

			case GameCommonVariables.Vento_Name:
				if (!CR_Action)
				{
					
					StartCoroutine(ActionVento());
				}
				break;

			// For any other character nothing starts, and IsTappingSpot stays true until
			// UnlockTapAction.
			default:

				break;

		}



	}

	protected override IEnumerator ActionTermo()
	{
		CR_Action = true;

		activePlayer.isCold = false;

		if (!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(3);
		}

		// When the player was idle, the embarrassed stop comes 4 seconds after the tap.
		yield return new WaitForSeconds(1);
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoImbarazzato);
		isAnimating = false;

		CR_Action = false;
		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionNeve()
	{
		
		CR_Action = true;

		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}

		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		CR_Action = false;
		isAnimating = false;

		// Adds one extra frame before the coroutine ends.
		yield return null;
	}

	protected override IEnumerator ActionPioggia()
	{

		CR_Action = true;

		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}

		activePlayer.IsTappingSpot = false;
		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoDeluso);
		CR_Action = false;
		isAnimating = false;
	}

	protected override IEnumerator ActionFulmine()
	{

		CR_Action = true;

		activePlayer.TriggerMainActionFromSpot_Fulmine(touchPosition, EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds(.5f);
		CR_Action = false;
		isAnimating = false;

		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionVento()
	{

		CR_Action = true;

		if(!activePlayer.isAnimating)
		{
			activePlayer.TriggerMainActionFromSpot(touchPosition);
			yield return new WaitForSeconds(2.5f);
		}



		// Fires as soon as the player's action ends, with no further wait.
		animator.SetTrigger("bufera");

		activePlayer.TriggerMainActionStopFromSpot(EsitoHotspot.esitoBase);
		activePlayer.TriggerAnimator(GameCommonVariables.Vento_yeah);

		// The card reacts only while the CardPHvento key is absent, so this step is skipped once
		// the key exists.
		if (!PlayerPrefs.HasKey(GameCommonVariables.CardPHvento))
		{
			card.animator.SetTrigger("tap");
		}
		


		CR_Action = false;
		isAnimating = false;

		activePlayer.IsTappingSpot = false;
	}

	protected override IEnumerator ActionNuvola()
	{

		CR_Action = true;

		activePlayer.TriggerMainActionFromSpot_Nuvola(touchPosition, EsitoHotspot.esitoDeluso);
		yield return new WaitForSeconds(2.5f);
		CR_Action = false;
		isAnimating = false;

		activePlayer.IsTappingSpot = false;
	}

public void EndNevicata()
{
	InnerAnimator.SetBool("nevicata", false);
}
public void StartNevicataNeve()
{
	InnerAnimator.SetBool("nevicata", true);
}
public void StartNevicataHP()
{
	// Fires the snow triggers on the ground, all five rocks and the mountain in one call.
	NeveTerreno.SetTrigger("NeveAttivata");
	MassoNeve1.SetTrigger("innevaMasso");
	MassoNeve2.SetTrigger("innevaMasso");
	MassoNeve3.SetTrigger("innevaMasso");
	MassoNeve4.SetTrigger("innevaMasso");
	MassoNeve5.SetTrigger("innevaMasso");
	MontagnaInnevata.SetTrigger("MontagnaNeve");
}

	void IsNotPlaying()
	{
		isPlayingSound = false;
	}

    public void PlayBuferaSound()
    {
		if (!isPlayingSound)
		{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/SPOT/Bufera", false, false, s => IsNotPlaying());
		}

	}
}
