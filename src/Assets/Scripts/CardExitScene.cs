using UnityEngine;
using Prime31.TransitionKit;

public class CardExitScene : ActivableSpot
{
		/// <summary>
		/// indice della scena da caricare
		/// </summary>
		public int nextSceneIndex;

		void Awake ()
		{
				spotName = (gameObject.name);
		}

		void Update ()
		{
			//controllo se ci sono tocchi su schermo
				if (Input.touchCount > 0) {
						Touch touch = Input.GetTouch (0);

					//controllo se il tocco é effettivamente entrato
						if (touch.phase == TouchPhase.Began) {
								touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
				//lancio raycast sulla posizione del tocco
								Collider2D hit = Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y));

								// Only the first touch counts, on the frame it begins. The hit
								// collider must carry the ActiveObject tag and the name set in
								// Awake, so another spot's collider under the touch does not start
								// this transition.
								if (hit && hit.tag == "ActiveObject" && hit.name == spotName) {
										FadeTransition vft = new FadeTransition () {
												nextScene = nextSceneIndex,
												fadedDelay = 0.2f,
												fadeToColor = Color.black
										};
					
										TransitionKit.instance.transitionWithDelegate (vft);
								}
						}
			
				}
		}

}
