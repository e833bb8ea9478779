/*
 * Picks a resource path from indexHeroToLoad when the object starts, then runs a coroutine that
 * hides the changeLevel object again and switches the sound manager on.
 */
using UnityEngine;
using System.Collections;

public class LoadCharacterPrefab : MonoBehaviour
{
	public SoundManager soundManager;
	public int indexHeroToLoad;
	public GameObject changeLevel;
	public TWGUIHandler GUIHandler;
	public GameObject startingLevel;
	// Use this for initialization
	void Start ()
	{
		string pathLoadPrefab = string.Empty;
		changeLevel.SetActive (true);
		// Indices 0 to 5 each give a folder path; any other value leaves the path empty.
		switch (indexHeroToLoad) {
		case 0:
			pathLoadPrefab = "Fulmen/SC_Fulmen-Content";
			break;
		case 1:
			pathLoadPrefab = "Pluvia/SC_Pluvia-Content";
			break;
		case 2:
			pathLoadPrefab = "Ventum/SC_Ventum-Content";
			break;
		case 3:
			pathLoadPrefab = "Nubes/SC_Nubes-Content";
			break;
		case 4:
			pathLoadPrefab = "Thermo/SC_Thermo-Content";
			break;
		case 5:
			pathLoadPrefab = "Nix/SC_Nix-Content";
			break;
		default:
			break;
		}
		StartCoroutine (LoadHero (pathLoadPrefab));
	}

	/// <summary>
	/// StartCoroutine runs this body at once up to the yield, so both steps finish inside the same
	/// Start call.
	/// </summary>
	IEnumerator LoadHero (string path)
	{
		changeLevel.SetActive (false);
		soundManager.isEnabled = true;
		yield return null;
	}
}
