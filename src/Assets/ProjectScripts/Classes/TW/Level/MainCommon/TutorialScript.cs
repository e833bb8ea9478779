using UnityEngine;


/// <summary>
/// Runs the tutorial through its animator and shows each phrase in turn.
/// </summary>
public class TutorialScript : ActivableSpot{
	public Animator TutorialAnimatore;
    public GameObject ButtonChanger;
	
	public TutorialScript ()
	{
	}

	void Awake()
    {
		// A stored value of 1 means the tutorial was already shown, so the object turns itself
		// off. A missing key or any other value leaves it active.
		if(PlayerPrefs.HasKey ("Tutorial")) {
			int tutorial = PlayerPrefs.GetInt ("Tutorial");

			if(tutorial == 1) {
				gameObject.SetActive(false);
			}
		}
	}
	
    /// <summary>
    /// Lancio Tutorial.
    /// </summary>
	public void LaunchTutorial()
	{
		fraseTutorial1 ();
	}
	
    /// <summary>
    /// Passo alla pagina successiva del Tutorial.
    /// </summary>
	public void nextTutorialPage () {
		TriggerAnimator("tap");
	}
	
    /// <summary>
    /// Prima frase del Tutorial.
    /// </summary>
	public void fraseTutorial1()
	{ 
        // Saved at the very start, so leaving midway still skips the tutorial on the next load.
        PlayerPrefs.SetInt("Tutorial", 1);
		TriggerAnimator("enabled");
		// While true, every spot's Update ignores taps, until endTutorial clears it.
		MainSceneLevelManager.Brain.tutorialOn = true;
		
        TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"),GameCommonVariables.Tutorial_Frase1, false, 8f);
	}
	
    /// <summary>
    /// Seconda frase del Tutorial.
    /// </summary>
	public void fraseTutorial2()
	{ 
        // The current message is dismissed before the next one is shown.
        TempusHandler.Tempus.sendAway();
		TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"),GameCommonVariables.Tutorial_Frase2, false, 8f);
	}

    /// <summary>
    /// Terza frase del Tutorial.
    /// </summary>
	public void fraseTutorial3()
	{
        TempusHandler.Tempus.sendAway();
		TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"),GameCommonVariables.Tutorial_Fulmen3, false, 8f);
	}

    /// <summary>
    /// Quarta frase del Tutorial.
    /// </summary>
	public void fraseTutorial4()
	{
        TempusHandler.Tempus.sendAway();
        TempusHandler.Tempus.callByDictionary(PlayerPrefs.GetString("Lingua"), GameCommonVariables.Tutorial_Fulmen4, true, 4f);
        ButtonChanger.GetComponent<Animator>().SetTrigger("change");
	}	

    /// <summary>
    /// Fine del Tutorial.
    /// </summary>
	public void endTutorial() 
	{
		MainSceneLevelManager.Brain.tutorialOn=false;

		// A reminder is shown only when at least one card is missing and FromButton is set.
		if(MainSceneLevelManager.Brain.MissingCards > 0 && TWLevelStreamer2D.Instance.FromButton)
		{
			string missingCardsMessage = string.Empty;
			// Example: 1 missing gives "C'è ancora 1 MeteoCard"; 3 gives the plural "Ci sono
			// ancora 3".
			if(MainSceneLevelManager.Brain.MissingCards == 1)
			{
				// Any language other than LanguageITA gets the English text.
				if(PlayerPrefs.GetString("Lingua") == GameCommonVariables.LanguageITA)
				{
					missingCardsMessage = "Forza con l’allenamento! C'è ancora " + MainSceneLevelManager.Brain.MissingCards + " MeteoCard da scoprire.";
				}
				else
				{
					missingCardsMessage = "Keep up with the training! There’s still " + MainSceneLevelManager.Brain.MissingCards + " MeteoCard to find.";
				}
			}
			else if(MainSceneLevelManager.Brain.MissingCards > 1)
			{
				if(PlayerPrefs.GetString("Lingua") == GameCommonVariables.LanguageITA)
				{
					missingCardsMessage = "Forza con l’allenamento! Ci sono ancora " + MainSceneLevelManager.Brain.MissingCards + " MeteoCard da scoprire.";
				}
				else
				{
					missingCardsMessage = "Keep up with the training! There are still " + MainSceneLevelManager.Brain.MissingCards + " MeteoCards to find.";
				}
			}

			TempusHandler.Tempus.callWithMessage(missingCardsMessage, true, 8f);
		}
		
		// Turned off last. Because the key is already 1, Awake also turns it off on later loads.
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Eseguo l'animazione quando tocco avanti
    /// </summary>
    public void PlayTapSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/Schede/Pulsante", false, false, null);
    }

    /// <summary>
    /// Eseguo l'animazione quando lancio il fulmine con il tocco
    /// </summary>
    public void PlayFulmineSound()
    {
        AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_Potere", false, false, null);
    }

    /// <summary>
    /// Eseguo l'animazione quando il fulmine cammina.
    /// </summary>
	public void PlayCamminaFulmineSound()
	{
        AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_Passi", false, false, null);
	}

    /// <summary>
    /// Eseguo l'animazione quando lancio la pioggia con il tocco
    /// </summary>
	public void PlayPioggiaSound()
	{
        AudioManager.Main.PlayNewSound("Sounds/Heroes/Pioggia/Pioggia_potere", false, false, null);
	}

    /// <summary>
    /// Eseguo l'animazione quando lancio la nuvola con il tocco
    /// </summary>
	public void PlayNuvolaSound()
	{
        AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_potere", false, false, null);
	}
}
