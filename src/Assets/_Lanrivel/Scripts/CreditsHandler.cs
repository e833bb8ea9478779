/*
 * Picks the credits sprite at start: Italian when the saved "Lingua" equals the Italian constant,
 * otherwise English.
 */
using UnityEngine;

public class CreditsHandler : MonoBehaviour
{
	public Sprite italianCredits;
	public Sprite englishCredits;



	void Start ()
	{
		if (PlayerPrefs.GetString("Lingua") == GameCommonVariables.LanguageITA)
		{
			GetComponent<SpriteRenderer> ().sprite = italianCredits;
		} else {
			GetComponent<SpriteRenderer> ().sprite = englishCredits;
		}
	}

}
