/*
 * Shows one of five tips on a UI Text while a loading screen is up, picking a new one at random
 * about every 10 seconds. Awake builds a table of tips per language and subscribes to
 * SceneLoader.onFinishingLoading, and OnDestroy unsubscribes. Each time a load finishes, the state
 * is reset so the next frame shows a fresh tip. The language comes from the saved "Lingua"
 * preference.
 */
using UnityEngine;
using System.Collections.Generic;
using KetosGames.SceneTransition;
using UnityEngine.UI;

public class LoadingScreenMessageRandom : MonoBehaviour
{

	protected int lockText;
	/// <summary>
	/// The outer key is a language constant and the inner key a tip name; both languages carry the
	/// same five tip keys.
	/// </summary>
	protected Dictionary<string, Dictionary<string, string>> dictionary;
	protected float initialTime;


	void Awake ()
	{
		SceneLoader.onFinishingLoading += LoadingScreenMessageRandom_Reset;
		dictionary = new Dictionary<string, Dictionary<string, string>>();
		Dictionary<string, string> ita = new Dictionary<string, string>();
		Dictionary<string, string> en = new Dictionary<string, string>();

		ita.Add("Acqua", "L’acqua è preziosa e non va mai sprecata! Anche tu nel tuo piccolo puoi fare qualcosa: mentre ti lavi i denti ricordati di chiudere il rubinetto!");
		ita.Add("Energia", "Risparmia l’energia! Per ridurre l’emissione di gas serra e il riscaldamento globale spegni sempre la luce e la tv quando non ne hai bisogno.");
		ita.Add("Sole", "Esiste un’energia che non inquina! Il sole e il vento possono produrre “energia pulita”, senza il consumo di combustibili fossili."); 
		ita.Add("Differenziata", "Combatti l’inquinamento! Fai sempre la raccolta differenziata dei rifiuti. E ricicla tutto ciò che puoi ancora utilizzare.");
		ita.Add("Natura", "Rispetta la natura! Non abbandonare nei boschi e nei prati i tuoi rifiuti, non accendere fuochi, non danneggiare le piante, non disturbare gli animali.");

		en.Add("Acqua", "Never waste water, it's precious! You can help save water too: remember to turn off the tap when you are brushing your teeth, every little helps!");
		en.Add("Energia", "Save energy! You can reduce greenhouse gases and global warming just by turning off lights and the TV when you are not watching.");
		en.Add("Sole", "Non-polluting energy exists! Wind and the Sun are renewable energy sources that produce \"clean\" energy without burning fossil fuels."); 
		en.Add("Differenziata", "Fight pollution! Remember to always sort your garbage separating paper, plastic, glass and so on. Try to recycle as much as you can.");
		en.Add("Natura", "Respect Nature! Don't leave garbage around in woods, beaches and meadows, don't light fires, damage plants or bother the wild animals.");

		dictionary.Add (GameCommonVariables.LanguageITA, ita);
		dictionary.Add (GameCommonVariables.LanguageENG, en);


	}



	void OnDestroy ()
	{
		SceneLoader.onFinishingLoading -= LoadingScreenMessageRandom_Reset;
	}

	/// <summary>
	/// Zeroing both fields makes the next Update pick a tip at once, because lockText == 0 is the
	/// first condition.
	/// </summary>
	void LoadingScreenMessageRandom_Reset()
	{
		lockText = 0;
		initialTime = 0f;
	}


	void Update () {

		// lockText is 0 by default on the first frame. After that, a new tip is chosen once more
		// than 10 s have passed: one picked at 3.0 s is replaced on the first frame past 13.0 s.
		if (lockText == 0 || (Time.time - initialTime > 10f && initialTime != 0f)) {
			initialTime = Time.time;
			lockText = 1;
			// The integer overload of Range excludes its upper bound, so this yields 1 to 5 and
			// the default branch is not reached.
			int randomIndex = UnityEngine.Random.Range(1, 6);
			switch (randomIndex) {
			case 1:
					// A saved language other than the two table keys makes this lookup throw
					// KeyNotFoundException.
					GetComponent<Text>().text = dictionary[PlayerPrefs.GetString("Lingua")]["Acqua"];
				break;
			case 2:
					GetComponent<Text>().text = dictionary[PlayerPrefs.GetString("Lingua")]["Energia"];
				break;
			case 3:
					GetComponent<Text>().text = dictionary[PlayerPrefs.GetString("Lingua")]["Sole"];
				break;
			case 4:
						GetComponent<Text>().text = dictionary[PlayerPrefs.GetString("Lingua")]["Differenziata"];
				break;
			case 5:
					GetComponent<Text>().text = dictionary[PlayerPrefs.GetString("Lingua")]["Natura"];
				break;
			default:
					GetComponent<Text>().text = dictionary[PlayerPrefs.GetString("Lingua")]["Natura"];
				break;
			}
		}
	}
}
