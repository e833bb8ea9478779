/*
 * Ends a level when something enters this trigger. The current player is turned to face away from
 * the edge and set running, a coroutine walks it 25 units out past the side it came from, and then
 * the scene stored for that side is loaded. The shared isExitingLevel flag on
 * MainSceneLevelManager.Brain is raised before the walk starts, so the sequence runs once. The
 * walk direction is saved in PlayerPrefs under "TransitionMode" before the load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KetosGames.SceneTransition;

public class BordoExit : MonoBehaviour
{
		private void OnTriggerEnter(Collider other)
		{
				// Only the first qualifying entry counts: both branches raise isExitingLevel, so
				// entering again during the walk does nothing.
				if (!MainSceneLevelManager.Brain.isExitingLevel) {
						// The trigger is right of the entering collider, so the player is
						// unflipped to face right and walks right. If both x values are equal,
						// neither branch runs and the flag stays false.
						if (this.transform.position.x > other.transform.position.x) {
								Debug.Log("Da sinistra");
								if (MainSceneLevelManager.Brain.currentPlayer.IsFlipped) {
										MainSceneLevelManager.Brain.currentPlayer.IsFlipped = false;

								}
								MainSceneLevelManager.Brain.isExitingLevel = true;
								MainSceneLevelManager.Brain.currentPlayer.animator.ResetTrigger("Arretra");
								MainSceneLevelManager.Brain.currentPlayer.animator.ResetTrigger("Frenata");
								MainSceneLevelManager.Brain.currentPlayer.StartRunning();
								MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
								Camera.main.GetComponent<CameraController>().target = null;
								MainSceneLevelManager.Brain.currentPlayer.StopCRMovementMobile();
								StartCoroutine(moveAndLoad());
								
						}
						// This is the mirror case: the collider entered from the right, so the
						// player is flipped and walks left.
						if (this.transform.position.x < other.transform.position.x) {
								Debug.Log("Da Destra");
								if (!MainSceneLevelManager.Brain.currentPlayer.IsFlipped) {
										MainSceneLevelManager.Brain.currentPlayer.IsFlipped = true;

								}
								MainSceneLevelManager.Brain.isExitingLevel = true;
								MainSceneLevelManager.Brain.currentPlayer.animator.ResetTrigger("Arretra");
								MainSceneLevelManager.Brain.currentPlayer.animator.ResetTrigger("Frenata");
								MainSceneLevelManager.Brain.currentPlayer.StartRunning();
								MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
								Camera.main.GetComponent<CameraController>().target = null;
								MainSceneLevelManager.Brain.currentPlayer.StopCRMovementMobile();
								StartCoroutine(moveAndLoadSx());
						}
				}
		}

		IEnumerator moveAndLoad()
		{
				Debug.Log("muovo e carico 1");
				float startingX = MainSceneLevelManager.Brain.currentPlayer.transform.position.x;
				// At 8 units per second, the 25-unit walk takes about 3.1 seconds (25 / 8), moving
				// once per frame scaled by Time.deltaTime.
				while (Mathf.Abs(MainSceneLevelManager.Brain.currentPlayer.transform.position.x - startingX) < 25) {
						MainSceneLevelManager.Brain.currentPlayer.isMoving = true;
						MainSceneLevelManager.Brain.currentPlayer.transform.Translate(Vector3.right * Time.deltaTime * 8f);
						yield return null;
				}
				Debug.Log("Fine");
				PlayerPrefs.SetInt("TransitionMode", TransitionMode.walkRight);
				StartCoroutine(LoadNextScene(false));

		}
	
		IEnumerator moveAndLoadSx()
		{
				Debug.Log("muovo e carico 2");
				float startingX = MainSceneLevelManager.Brain.currentPlayer.transform.position.x;
				while (Mathf.Abs(startingX - MainSceneLevelManager.Brain.currentPlayer.transform.position.x) < 25) {
						MainSceneLevelManager.Brain.currentPlayer.isMoving = true;
						MainSceneLevelManager.Brain.currentPlayer.transform.Translate(Vector3.left * Time.deltaTime * 8f);
						yield return null;
				}	
				Debug.Log("Fine");
				PlayerPrefs.SetInt("TransitionMode", TransitionMode.walkLeft);
				StartCoroutine(LoadNextScene(true));
		}

		
		IEnumerator LoadNextScene(bool left)
		{
				// The 9 is always overwritten: left takes nextSceneLeft and right takes
				// nextSceneRight.
				int nextSceneIndex = 9;
				
				if (left) {
						nextSceneIndex = (int)MainSceneLevelManager.Brain.nextSceneLeft;
				} else {
						nextSceneIndex = (int)MainSceneLevelManager.Brain.nextSceneRight;
				}
				
				PlayerPrefs.DeleteKey(GameCommonVariables.SpawnPoint);
				SceneLoader.LoadScene(nextSceneIndex);
				yield return null;
		}
}
