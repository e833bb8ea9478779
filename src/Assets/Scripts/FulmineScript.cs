/*
 * Drives the Fulmine hero on top of PlayerHandler. Each frame it forwards acceleration and
 * maxSpeed to moveHandler, and while enabled it listens to the base class events for running, main
 * action and trigger reset. A main action plays the action animation, strikes thunder at the
 * touched point through WeatherSystem, then sets a base or outcome pose. CR_isRunning stays raised
 * for the whole coroutine, so further taps are ignored until it ends.
 */
using UnityEngine;
using System.Collections;

public class FulmineScript : PlayerHandler
{
		/// <summary>
		/// True while either action coroutine runs. Both entry points check it before starting
		/// another one.
		/// </summary>
		private bool CR_isRunning = false;
		private Sound audioCorsa;
		private Sound audioPotereCarica;
		
		private Sound corsaMare;
		
		/// <summary>
		/// Raised when a voice clip starts and cleared by IsNotPlaying from that clip's callback,
		/// so only one of the guarded clips starts at a time.
		/// </summary>
		private bool isPlayingSound = false;
		
		public float acceleration = 1.0f;
		public float maxSpeed = 10f;
	
		void Awake ()
		{
				characterName = GameCommonVariables.Fulmine;
		}

		void Update ()
		{
				moveHandler (acceleration, maxSpeed, characterName);
		}

		
		

		void OnEnable ()
		{
				onStopRunning += FulmineScript_onStopRunning;
				onStartRunning += FulmineScript_onStartRunning;
				onMainActionStart += FulmineScript_onMainActionStart;
				
				resetAllTrigger += FulmineScript_resetAllTrigger;
				
				// Both sounds are created on every enable, and OnDisable destroys their sources,
				// so enable and disable must stay paired.
				audioCorsa = AudioManager.Main.NewSound("Sounds/Heroes/Fulmine/Fulmine_Passi", true, false, null);
				audioPotereCarica = AudioManager.Main.NewSound("Sounds/Heroes/Fulmine/Fulmine_Potere carica", false, false, null);
		}
		
		void FulmineScript_resetAllTrigger ()
		{
			
				animator.ResetTrigger (GameCommonVariables.Fulmine_action);
				animator.ResetTrigger (GameCommonVariables.Fulmine_base);
				animator.ResetTrigger (GameCommonVariables.Fulmine_deluso);
				animator.ResetTrigger (GameCommonVariables.Fulmine_fulminato);
				animator.ResetTrigger (GameCommonVariables.Fulmine_imbarazzato);
				animator.ResetTrigger (GameCommonVariables.Fulmine_rutto);
				animator.ResetTrigger ("Arretra");
				animator.ResetTrigger("Frenata");

		}

		
		void OnDisable ()
		{
				onStopRunning -= FulmineScript_onStopRunning;
				onStartRunning -= FulmineScript_onStartRunning;
				onMainActionStart -= FulmineScript_onMainActionStart;
				
				resetAllTrigger -= FulmineScript_resetAllTrigger;
				
				Destroy(audioCorsa.source);
				Destroy(audioPotereCarica.source);
				// The flag is cleared here so actions are accepted again after re-enabling, even
				// if it was still set.
				CR_isRunning = false;
		}

		public override void SetAnimatorBool (string name, bool toggle)
		{
				base.SetAnimatorBool (name, toggle);
		}

		public override void TriggerAnimator (string name)
		{
				base.TriggerAnimator (name);
		}
		
		public override void TriggerMainActionFromSpot_Fulmine(Vector3 touchPosition, int esito)
		{
			// This uses the same guard as the free main action. IsTappingSpot and isAnimating are
			// set only when the action actually starts.
			if(!CR_isRunning)
			{
			IsTappingSpot = true;
			isAnimating = true;
			DirectionCheck(touchPosition);
			StartCoroutine(MainActionSpotAnimation(touchPosition, esito));
			}
		}

		public void StopRunSound ()
		{
				if (audioCorsa.playing) {
						audioCorsa.playing = false;
				}
		}
		
		private void IsNotPlaying()
		{
			isPlayingSound = false;
		}
		
		public void PlayStartPower()
		{
			audioPotereCarica.playing = true;
		}
		
		public void StopStartPower()
		{
			if(audioPotereCarica.playing)
				audioPotereCarica.playing = false;
		}
		
		public void PlayNoSound()
		{
			if(!isPlayingSound)
			{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_No", false, false, new System.Action<Sound>((s) => {IsNotPlaying(); }));
			}
		}
		public void PlayYesSound()
		{
			if(!isPlayingSound)
			{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_Si", false, false, new System.Action<Sound>((s) => {IsNotPlaying(); }));
			}
		}
		public void PlayTrasportoA()
		{
							if(!isPlayingSound)
			{
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_attraversata_in", false, false, new System.Action<Sound>((s) => {IsNotPlaying(); }));
			}
		}
		public void PlayTrasportoB()
		{
			
						// Starts the crossing loop only if none exists or the last one has
						// stopped, so repeated calls do not stack loops. Unlike the other clips,
						// it ignores isPlayingSound.
						if(corsaMare == null || !corsaMare.playing)
			{
			isPlayingSound = true;
			corsaMare = AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_attraversata_loop", true, false, new System.Action<Sound>((s) => {IsNotPlaying(); }));
			}
		}
		public void PlayTrasportoC()
		{
			// Runs when no clip is marked playing or the loop is still on. The loop is switched
			// off before the exit clip starts.
			if(!isPlayingSound || corsaMare.playing)
			{
			corsaMare.playing = false;
			isPlayingSound = true;
			AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_attraversata_out", false, false, new System.Action<Sound>((s) => {IsNotPlaying(); }));
			}
			
		}
		
		void FulmineScript_onMainActionStart (Vector3 touchPosition)
		{
				if (!CR_isRunning) {
						isAnimating = true;
						DirectionCheck (touchPosition);
						StartCoroutine (MainActionAnimation (touchPosition));
				}
		}
	
		void FulmineScript_onStartRunning ()
		{
				if (!audioCorsa.playing) {
						audioCorsa.playing = true;
				}
				SetAnimatorBool (GameCommonVariables.Corre_tuttiPG, true);
		}

		/// <summary>
		/// Only the running animator bool is cleared; footsteps keep going until StopRunSound is
		/// called.
		/// </summary>
		void FulmineScript_onStopRunning ()
		{
				SetAnimatorBool (GameCommonVariables.Corre_tuttiPG, false);
		}

		IEnumerator MainActionAnimation (Vector3 touchPosition)
		{
				CR_isRunning = true;
			
				TriggerAnimator (GameCommonVariables.Fulmine_action);
			
				// Timeline: thunder at 0.3 s, base pose at 0.6 s, then the sound reset and the
				// flag cleared at 1.1 s.
				yield return new WaitForSeconds (0.3f);
				WeatherSystem.Weather.UnleashThunder (touchPosition);
			
				yield return new WaitForSeconds (0.3f);
				TriggerAnimator (GameCommonVariables.Fulmine_base);
			
				yield return new WaitForSeconds (0.5f);
				resetAllSounds();

				CR_isRunning = false;
		}

		IEnumerator MainActionSpotAnimation (Vector3 touchPosition, int esito)
		{
				CR_isRunning = true;
			
				TriggerAnimator (GameCommonVariables.Fulmine_action);
			
				yield return new WaitForSeconds (0.3f);
				WeatherSystem.Weather.UnleashThunder (touchPosition);
			
				yield return new WaitForSeconds (0.1f);
			
				// Counting the 0.4 s already waited, base and fulminato poses fire at 0.4 s, while
				// deluso and imbarazzato fire at 0.9 s. Any other esito triggers no pose but still
				// clears the flag.
				switch (esito) {
				case EsitoHotspot.esitoBase:
						TriggerAnimator (GameCommonVariables.Fulmine_base);
						break;
				case EsitoHotspot.esitoDeluso:
						yield return new WaitForSeconds (0.5f);
						TriggerAnimator (GameCommonVariables.Fulmine_deluso);
						break;
				case EsitoHotspot.esitoImbarazzato:
						yield return new WaitForSeconds (0.5f);
						TriggerAnimator (GameCommonVariables.Fulmine_imbarazzato);
						break;
						
				case EsitoHotspot.fulminato:

						TriggerAnimator (GameCommonVariables.Fulmine_fulminato);
						break;
						
				}
			
				resetAllSounds();
			
				CR_isRunning = false;
		}

		private void resetAllSounds ()
		{
				// Only the charge sound is reset; footsteps and voice clips are left untouched.
				audioPotereCarica.Reset ();
		}
}
