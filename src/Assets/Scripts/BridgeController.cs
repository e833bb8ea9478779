using UnityEngine;

/// <summary>
/// Rotazione ponte per simulare bilico stile aladdin
/// </summary>
public class BridgeController : MonoBehaviour
{
		private const float approx = 0.35f;
		public GameObject bridgeTransform;
		/// <summary>
		/// distanza dal pg rispetto al padre
		/// </summary>
		private float distanceFromPlayer;
		/// <summary>
		/// Distanza piu lunga del triangolo che si viene a creare tra player e punto max/min inclinazione
		/// </summary>
		private float ipotenusa;
		/// <summary>
		/// Distanza sulla x tra player e bordo del ponte
		/// </summary>
		private float latoLungo;
		/// <summary>
		/// larghezza del ponte
		/// </summary>
		private float width;
		/// <summary>
		/// punto iniziale del ponte sulla x
		/// </summary>
		private float xStartPos;
		/// <summary>
		/// punto finale ponte sulla x
		/// </summary>
		private float xEndPos;
		/// <summary>
		/// valore y degli hero (fixed)
		/// </summary>
		/// <value>The Y hero.</value>
		private float yHero;

		/// <summary>
		/// nome del pg attuale
		/// </summary>
		private string nameHero;
		/// <summary>
		/// The player must be within this x distance of the bridge centre for the bridge to drive
		/// their y; beyond it isOnTheBridge is cleared.
		/// </summary>
		private float minDistanceFromPlayer = 17;

		public float YHero { get{ return yHero; }
				set{ yHero = value; }
		}
	
		// Use this for initialization
		void Start ()
		{
								//prendo larghezza ponte
				width = bridgeTransform.GetComponent<SpriteRenderer> ().sprite.bounds.size.x * bridgeTransform.transform.localScale.x;
								//calcolo i due estremi del ponte, aiuta per sapere quanto tra player e estremo ponte
								//vado a levare 0.5 per evitare qualche issue (default ponte 10x2)
				xStartPos = transform.position.x - (width / 2) + 0.5f;
				// Both ends move 0.5 inward, so with a width of 10 the usable span runs from
				// centre-4.5 to centre+4.5 and latoLungo tops out at 4.5.
				xEndPos = transform.position.x + (width / 2) - 0.5f;
		
				yHero = MainSceneLevelManager.Brain.currentPlayer.YValue;
				nameHero = MainSceneLevelManager.Brain.currentPlayer.CharacterName;

		}
    

		/// <summary>
		/// Runs only while the player is dragged or moving; otherwise the last y written here is
		/// kept.
		/// </summary>
		void FixedUpdate ()
		{
				//se sta draggando....
				if (MainSceneLevelManager.Brain.currentPlayer.isInDraggingMode || MainSceneLevelManager.Brain.currentPlayer.IsMoving) {
						// The y is recomputed from x every physics step and written back, so
						// vertical movement from elsewhere is overwritten near the bridge.
						Vector3 tempPosition = MainSceneLevelManager.Brain.currentPlayer.transform.position;
						//calcolo della distanza della x player da centro ponte
						distanceFromPlayer = this.transform.position.x - tempPosition.x;

						//player abbastanza vicino al ponte?
						if (Mathf.Abs (distanceFromPlayer) < minDistanceFromPlayer) {
								// Stays 0 for a name that matches none of the heroes below, so
								// such a player is placed at y 0.
								float rightY = 0f;
								//triggero flag on the bridge per il bloccaggio in DragController nel caso in cui player esca dal ponte
								MainSceneLevelManager.Brain.currentPlayer.isOnTheBridge = true;
								//distinzione dei Y tra gli hero
								if (nameHero == GameCommonVariables.Fulmine) {
										rightY = BridgeFulmine (tempPosition);
								} else if (nameHero == GameCommonVariables.Pioggia) {
										rightY = BridgePioggia (tempPosition);
								} else if (nameHero == GameCommonVariables.Vento) {
										rightY = BridgeVento (tempPosition);
								} else if (nameHero == GameCommonVariables.Nuvola) {
										rightY = BridgeNuvola (tempPosition);
								} else if (nameHero == GameCommonVariables.Termo) {
										rightY = BridgeTermo (tempPosition);
								} else if (nameHero == GameCommonVariables.Neve) {
										rightY = BridgeNeve (tempPosition);
								}
						
								//aggiorno la posizione
								tempPosition.y = rightY;
								// The returned value is an absolute y, not an offset from yHero.
								MainSceneLevelManager.Brain.currentPlayer.transform.position = tempPosition;

						} else {
								MainSceneLevelManager.Brain.currentPlayer.isOnTheBridge = false;
						}
		
				}
		
		}

		/// <summary>
		/// Height for Fulmine. The base height is sqrt((latoLungo+0.1)^2 - latoLungo^2) =
		/// sqrt(0.2*latoLungo + 0.01): 0.1 at an end, growing toward the centre, about 0.95 at
		/// latoLungo 4.5. The bands below then lower it and clamp it to yHero.
		/// </summary>
		public float BridgeFulmine (Vector3 tempPosition)
		{
				// Positive means the player is left of centre, so latoLungo is measured from the
				// left end; at or right of centre, from the right end. At or past either end the
				// hero's fixed y is returned.
				distanceFromPlayer = this.transform.position.x - tempPosition.x;
				//distinguo player da sx o da dx
				if (distanceFromPlayer > 0) {
						//se player è dentro il ponte dal lato negativo
						if (tempPosition.x > xStartPos)
								latoLungo = tempPosition.x - xStartPos;
						else
								//se no
								return this.yHero;
				} else if (tempPosition.x < xEndPos)
						//player é dentro il ponte dal lato positivo
						latoLungo = (xEndPos - tempPosition.x);
				else
						//se no
						return this.yHero;
	
				//calcolo ipotenusa
				ipotenusa = latoLungo + 0.1f;
		
				//calcolo base del triangolo
				float tempCalc = Mathf.Sqrt (Mathf.Pow (ipotenusa, 2) - Mathf.Pow (latoLungo, 2));
		
				// The bands are separate ifs, not else-if, so once a band shifts or clamps the
				// value, every later band tests the new value. Example: 0.5 falls in the first
				// band, becomes -0.4 and is raised to yHero. A value that matches no band, such as
				// 2.2 or more, is returned without the yHero clamp.
				float tempCalcValues = tempCalc;
				//questi controlli if servono solo per i valori negativi della bilancia, spostandola meno
				if (((float)System.Math.Round (tempCalcValues, 2) < 0.7f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0)) {
						tempCalcValues -= 0.9f;

						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.0f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0.7f)) {
						tempCalcValues -= 0.8f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.3f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.0f)) {
						tempCalcValues -= 0.3f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.6f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.3f)) {
						// From 1.3 up the value is kept and only clamped to yHero.
						tempCalcValues = tempCalcValues;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.9f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.6f)) {
						tempCalcValues = tempCalcValues;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 2.2f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.9f)) {
						tempCalcValues = tempCalcValues;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				return (float)System.Math.Round (tempCalcValues, 2);
		}

		/// <summary>
		/// Same shape as BridgeFulmine, but each band subtracts more, from 2.0 in the lowest band
		/// down to 1.1 in the highest.
		/// </summary>
		public float BridgePioggia (Vector3 tempPosition)
		{
				distanceFromPlayer = this.transform.position.x - tempPosition.x;
		
				//se player è dentro il ponte dal lato negativo
				if (distanceFromPlayer > 0) {
						if (tempPosition.x > xStartPos)
								latoLungo = tempPosition.x - xStartPos;
						else
								return this.yHero;
				} else if (tempPosition.x < xEndPos)
						//player é dentro il ponte dal lato positivo
						latoLungo = (xEndPos - tempPosition.x);
				else
						return this.yHero;
		
				//calcolo ipotenusa
				ipotenusa = latoLungo + 0.1f;
		
				//calcolo base del triangolo
				float tempCalc = Mathf.Sqrt (Mathf.Pow (ipotenusa, 2) - Mathf.Pow (latoLungo, 2));
		
				float tempCalcValues = tempCalc;
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 0.7f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0)) {
						tempCalcValues -= 2.0f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.0f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0.7f)) {
						tempCalcValues -= 1.8f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.3f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.0f)) {
						tempCalcValues -= 1.4f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.6f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.3f)) {
						tempCalcValues -= 1.2f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 1.9f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.6f)) {
						tempCalcValues -= 1.1f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				if (((float)System.Math.Round (tempCalcValues, 2) < 2.2f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.9f)) {
						tempCalcValues -= 1.1f;
			
						if (tempCalcValues < this.yHero)
								tempCalcValues = this.yHero;
				}
		
				return (float)System.Math.Round (tempCalcValues, 2);
		}

		/// <summary>
		/// Vento adds 0.2 to latoLungo, so the height is sqrt(0.4*latoLungo + 0.04): 0.2 at an end
		/// and about 1.36 at latoLungo 4.5. It has one extra band, up to 2.7.
		/// </summary>
		public float BridgeVento (Vector3 tempPosition)
		{
		distanceFromPlayer = this.transform.position.x - tempPosition.x;
		
		//se player è dentro il ponte dal lato negativo
		if (distanceFromPlayer > 0) {
			if (tempPosition.x > xStartPos)
				latoLungo = tempPosition.x - xStartPos;
			else
			return this.yHero;
		} else if (tempPosition.x < xEndPos)
			//player é dentro il ponte dal lato positivo
			latoLungo = (xEndPos - tempPosition.x);
		else
			return this.yHero;
		
		//calcolo ipotenusa
		ipotenusa = latoLungo + 0.2f;
		
		//calcolo base del triangolo
		float tempCalc = Mathf.Sqrt (Mathf.Pow (ipotenusa, 2) - Mathf.Pow (latoLungo, 2));
		
		float tempCalcValues = tempCalc;        
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 0.7f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0)) {
			tempCalcValues -= 1.9f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.0f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0.7f)) {
			tempCalcValues -= 1.8f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.3f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.0f)) {
			tempCalcValues -= 1.3f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.6f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.3f)) {
			tempCalcValues -= 1.1f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.9f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.6f)) {
			tempCalcValues -= 1;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 2.2f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.9f)) {
			tempCalcValues -= 1;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 2.7f) && ((float)System.Math.Round (tempCalcValues, 2) >= 2.2f)) {
			tempCalcValues -= 1;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		return (float)System.Math.Round (tempCalcValues, 2);
	}

		/// <summary>
		/// Nuvola adds 1.2 and has no bands and no yHero clamp: sqrt(2.4*latoLungo + 1.44) gives
		/// 1.2 at an end and about 3.5 at latoLungo 4.5.
		/// </summary>
		public float BridgeNuvola (Vector3 tempPosition)
		{
		distanceFromPlayer = this.transform.position.x - tempPosition.x;
		
		//se player è dentro il ponte dal lato negativo
		if (distanceFromPlayer > 0) {
			if (tempPosition.x > xStartPos)
				latoLungo = tempPosition.x - xStartPos;
			else
			return this.yHero;
		} else if (tempPosition.x < xEndPos)
			//player é dentro il ponte dal lato positivo
			latoLungo = (xEndPos - tempPosition.x);
		else
			return this.yHero;
				
		//calcolo ipotenusa
		ipotenusa = latoLungo + 1.2f;
		
		//calcolo base del triangolo
		float tempCalc = Mathf.Sqrt (Mathf.Pow (ipotenusa, 2) - Mathf.Pow (latoLungo, 2));

		float tempCalcValues = tempCalc;
		
		return (float)System.Math.Round (tempCalcValues, 2);
		}

		/// <summary>
		/// The lower bands subtract, while from 1.3 up the value is raised by 0.1.
		/// </summary>
		public float BridgeTermo (Vector3 tempPosition)
				{
		distanceFromPlayer = this.transform.position.x - tempPosition.x;
		
		//se player è dentro il ponte dal lato negativo
		if (distanceFromPlayer > 0) {
			if (tempPosition.x > xStartPos)
				latoLungo = tempPosition.x - xStartPos;
			else
			return this.yHero;
		} else if (tempPosition.x < xEndPos)
			//player é dentro il ponte dal lato positivo
			latoLungo = (xEndPos - tempPosition.x);
		else
			return this.yHero;
				
				
				
		//calcolo ipotenusa
		ipotenusa = latoLungo + 0.1f;
		
		//calcolo base del triangolo
		float tempCalc = Mathf.Sqrt (Mathf.Pow (ipotenusa, 2) - Mathf.Pow (latoLungo, 2));
		
		float tempCalcValues = tempCalc;
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 0.7f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0)) {
			tempCalcValues -= 0.8f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.0f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0.7f)) {
			tempCalcValues -= 0.6f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.3f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.0f)) {
			tempCalcValues -= 0.2f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.6f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.3f)) {
			// From here the bands are chained with else-if, so a value pushed into the next band
			// is not raised again: 1.55 becomes 1.65, not 1.75.
			tempCalcValues += 0.1f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		else if (((float)System.Math.Round (tempCalcValues, 2) < 1.9f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.6f)) {
			tempCalcValues += 0.1f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		else if (((float)System.Math.Round (tempCalcValues, 2) < 2.2f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.9f)) {
			tempCalcValues += 0.1f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		return (float)System.Math.Round (tempCalcValues, 2);
		}

		/// <summary>
		/// Same bands and drops as BridgePioggia.
		/// </summary>
		public float BridgeNeve (Vector3 tempPosition)
		{
		distanceFromPlayer = this.transform.position.x - tempPosition.x;
		//se player è dentro il ponte dal lato negativo
		if (distanceFromPlayer > 0) {
			if (tempPosition.x > xStartPos)
				latoLungo = tempPosition.x - xStartPos;
			else
			return this.yHero;
		} else if (tempPosition.x < xEndPos)
			//player é dentro il ponte dal lato positivo
			latoLungo = (xEndPos - tempPosition.x);
		else
			return this.yHero;
		
		//calcolo ipotenusa
		ipotenusa = latoLungo + 0.1f;
		
		//calcolo base del triangolo
		float tempCalc = Mathf.Sqrt (Mathf.Pow (ipotenusa, 2) - Mathf.Pow (latoLungo, 2));
		
		float tempCalcValues = tempCalc;
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 0.7f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0)) {
			tempCalcValues -= 2.0f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.0f) && ((float)System.Math.Round (tempCalcValues, 2) >= 0.7f)) {
			tempCalcValues -= 1.8f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.3f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.0f)) {
			tempCalcValues -= 1.4f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.6f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.3f)) {
			tempCalcValues -= 1.2f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 1.9f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.6f)) {
			tempCalcValues -= 1.1f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		if (((float)System.Math.Round (tempCalcValues, 2) < 2.2f) && ((float)System.Math.Round (tempCalcValues, 2) >= 1.9f)) {
			tempCalcValues -= 1.1f;
			
			if (tempCalcValues < this.yHero) {
				tempCalcValues = this.yHero;
			}
		}
		
		return (float)System.Math.Round (tempCalcValues, 2);
	}

				void OnEnable ()
				{
						MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
				}

				/// <summary>
				/// Start caches the hero's y and name only once; they are refreshed here, or the
				/// bridge would keep using the previous hero's values.
				/// </summary>
				void onChangeCharacter ()
				{
						yHero = MainSceneLevelManager.Brain.currentPlayer.YValue;
						nameHero = MainSceneLevelManager.Brain.currentPlayer.CharacterName;
				}

}
