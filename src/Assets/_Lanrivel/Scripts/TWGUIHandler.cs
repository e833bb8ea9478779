/*
 * Loads scenes by fixed build index through SceneLoader: 1 from both back methods, 2 for credits
 * and 3 for play. playWithCharacter first saves the hero index, which CharactersGUI later reads.
 */
using UnityEngine;
using KetosGames.SceneTransition;

public class TWGUIHandler : MonoBehaviour
{

	public GameObject loadingScreen;

	public void loadCredits ()
	{
		SceneLoader.LoadScene(2);
	}
	
	
		public void backToCentrale () {
			SceneLoader.LoadScene(1);
	}

	public void backToCentraleFromGame () {
		SceneLoader.LoadScene(1);
	}

	public void playWithCharacter (int MeteoIndex) {

		PlayerPrefs.SetInt("TempusWelcomeMessage", 1);
		PlayerPrefs.SetInt(GameCommonVariables.SelectedHero, MeteoIndex);

		SceneLoader.LoadScene(3);
		
	}

	public void playScene (int sceneIndex) {
		
		PlayerPrefs.SetInt("TempusWelcomeMessage", 1);
		SceneLoader.LoadScene(sceneIndex);
		
	}
	

}
