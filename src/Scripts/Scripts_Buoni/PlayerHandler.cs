/*
 * Turns one-finger touch input into sideways movement, taps and main actions for a hero that walks
 * along X on a fixed ground height, with Y locked to yValue and Z to 2. A derived hero class calls
 * moveHandler each frame with a damping time, a speed cap and its object name. A swipe longer than
 * 0.5 world units starts MovePlayer_CR, which follows the finger until the run is stopped. A still
 * press starts DoTapAction, and releasing the finger brakes the run. The isAnimating,
 * isBlockedByHotspot, isTappingSpot, mainAction and CR_Move flags decide which path moveHandler
 * takes, and UnlockTapAction clears them together. Sea-edge triggers start a per-character jump
 * that slides the hero 25 units and then loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KetosGames.SceneTransition;
using System;

public class PlayerHandler : MonoBehaviour
{

    /// <summary>
    /// MovePlayer_CR and StepBackAnimation force the hero's Z onto this depth every step, and
    /// moveHandler projects touches onto the same plane so finger and hero positions can be
    /// compared.
    /// </summary>
    private const float zValue = 2f; // Character il cui asse Z è fisso su 2

    // -------------------------------- Public Variables ----------------------------
    public Animator animator;
    /// <summary>
    /// Set only when the Began sphere cast hits the hero itself. It is not cleared when the touch
    /// ends.
    /// </summary>
    public GameObject gameObjectTodrag; // GameObject preso col tocco
    /// <summary>
    /// Set by WorldBound triggers and by BlockByHotspot(true). While true, moveHandler skips its
    /// input branch, StopRunning plays the retreat trigger instead of the brake, and
    /// StepBackAnimation keeps stepping.
    /// </summary>
    public bool isBlockedByHotspot;
    /// <summary>
    /// Set by every TriggerAnimator call and by StopRunning. While true, moveHandler stays in its
    /// restricted branch, so no new drag can start until UnlockTapAction clears it.
    /// </summary>
    public bool isAnimating; // Immagine animata attualmente
    public bool isOnTheBridge;
    public int meteoheroesIndex;
    /// <summary>
    /// World units moved per frame by StepBackAnimation. For example, 0.05 per frame at 60 frames
    /// per second is 3 units per second.
    /// </summary>
    public float stepBackCoeff = 0.05f;

    private Vector3 objectCenter;
    private Vector3 touchPosition;
    /// <summary>
    /// Grab point minus hero center, computed on Began. Each frame MovePlayer_CR subtracts it from
    /// the live finger position.
    /// </summary>
    private Vector3 offset;
    private Vector3 newObjectCenter;
    private RaycastHit hit;

    // LEGATI AI HOTSPOT
    public bool isTappingSwipeHotspot = false; // bloccare il comportamento dragging dei PG per gestire uscita da bosco e steppa fermando stormo
    public bool isTappingSpot = false; // serve a triggerare un comportamento quando il player sta dirigendosi verso uno spot

    public bool draggingMode; // se stiamo trascinando un hero
    public bool isMoving; // true se l'hero si sta muovendo 
    public bool draggingCloud; // serve a impedire al personaggio di spostarsi quando si sta trascinando la nuvola temporale

    // COLD
    public bool isCold; // true quando i character entrano in una zona fredda
    public bool mainAction;

    // FLIPPING
    protected bool isFlipped;

    // TAP ACTION
    public bool TapActionMethod;

    protected string characterName = string.Empty;
    // Player character_name
    // --------------------------- Private Variables ----------------------------
    // Coroutines
    private bool CR_Move; // impedisce trascinamenti durante il move
    /// <summary>
    /// Set at the start of SeaJump_CR. SeaJump ignores any later jump request while it is true.
    /// </summary>
    private bool CR_Jump;

    /// <summary>
    /// Ground height. MovePlayer_CR aims at this Y and snaps the hero up to it when it falls below.
    /// StepBackAnimation writes it on every step.
    /// </summary>
    public float yValue;
    private Vector2 _firstClickPos;
    private Vector2 _secondClickPos;
    private Vector2 _currentSwipe;
    /// <summary>
    /// Running velocity that SmoothDamp carries by ref from frame to frame. It keeps its value
    /// between separate drags.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private Vector3 secondTouchPosition;

    private Touch touch;
    // Final variables
    // Velocità di ogni personaggio durante la corsa delle animazioni di salto mare
    private float velocita_Pioggia = 30;
    private float velocita_Fulmine = 30;
    private float velocita_Vento = 25;
    private float velocita_Termo = 20;
    private float velocita_Nuvola = 15;
    private float velocita_Neve = 30;

    // COROUTINE
    private Coroutine runningCR;
    private Coroutine unlockHeroCR;
    /// <summary>
    /// Time.time of the last Began. Zero means no press is pending, and the Stationary case then
    /// refuses to fire a tap.
    /// </summary>
    private float startPressTime;

    /// <summary>
    /// These events are static, so every subscriber hears the run and main-action changes of
    /// whichever hero instance raises them.
    /// </summary>
    protected static event Action onStopRunning;
    protected static event Action onStartRunning;

    protected static event Action<Vector3> onMainActionStart;

    // evento random per resettare tutti i trigger attivati
    protected static event Action resetAllTrigger;


    private static Dictionary<string, int> sc;


    private static Dictionary<string, int> sd;


    private static Dictionary<string, int> se;


    /// <summary>
    /// A hero created while the hero is being changed marks the GUI open. moveHandler then takes
    /// its restricted branch and ignores drags and taps.
    /// </summary>
    void Awake()
    {
        if (MainSceneLevelManager.Brain.isChangingHero)
        {
            MainSceneLevelManager.Brain.GUIOpen = true;
        }
    }


    protected static event Action<int> onMainActionStopSpot;

    protected static event Action onMainActionStop;

    // -------------- Movimento e interazione HOTSPOT MOBILE ------------------
    protected void moveHandler(float dampTime, float speed, string heroName)
    {
        // Input drives movement only when no animation, hotspot, spot tap, cloud drag, GUI or
        // tutorial holds the hero. Otherwise the else branch only ends main actions on release,
        // turns the hero during animated main actions and stops a run that outlives the touch.
        if (!this.isAnimating && !this.isBlockedByHotspot && !this.isTappingSpot && !this.isTappingSwipeHotspot && !this.draggingCloud && !MainSceneLevelManager.Brain.GUIOpen && !MainSceneLevelManager.Brain.tutorialOn)
        {
            if (Input.touches.Length > 0)
            {
                // Only the first finger is read, and any other touches are ignored.
                this.touch = Input.GetTouch(0);

                switch (this.touch.phase)
                {
                    case TouchPhase.Began: // se il tap è appena iniziato
                        // A new press cancels the 6-second unlockHero check that the previous
                        // release started.
                        if (this.unlockHeroCR != null) StopCoroutine(this.unlockHeroCR);
                        this.startPressTime = Time.time;
                        Ray pointedObject = Camera.main.ScreenPointToRay(this.touch.position);
                        this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, zValue);
                        // The sphere cast has a 0.3 radius, so a touch near the hero can still
                        // grab it. Drag mode starts only if the hit object's name equals heroName.
                        if (Physics.SphereCast(pointedObject, 0.3f, out hit))
                        {

                            if (hit.transform.name == heroName) // se va a colpire l'hero che sto movimentando attivo la modalità drag
                            {
                                this.draggingMode = true;

                                // setto il gameobject come quello che colpisce il raggio 
                                this.gameObjectTodrag = hit.collider.gameObject;
                                // memorizzo il baricentro del gameobject
                                this.objectCenter = this.gameObjectTodrag.transform.position;

                                this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, zValue);

                                // calcolo l'offset tra dove il player ha premuto sul PG e il Baricentro del PG per poterla usare al moveplayer e il PG non "scatti" verso il baricentro
                                this.offset = this.touchPosition - this.objectCenter;
                            }
                        }
                        break;

                    case TouchPhase.Moved: // se il tap del player si sta muovendo
                        if (this.draggingMode && !CR_Move) // se il tap del player si sta muovendo e sto draggando un PG ed infine non è in atto un movendoPlayerCr
                        {
                            this.secondTouchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, zValue); // tocco che sto muovendo attuale

                            // Swipe length is measured in world units from the press point. For
                            // example, a press at x=3 with the finger now at x=3.6 gives 0.6,
                            // which is over 0.5, so running starts.
                            this._currentSwipe = new Vector2(this.secondTouchPosition.x - this.touchPosition.x, this.secondTouchPosition.y - this.touchPosition.y);

                            if (this._currentSwipe.magnitude > 0.5f)
                            {
                                this.isMoving = true;

                                if (onStartRunning != null) onStartRunning();

                                // runningCR keeps only the latest coroutine, and StopRunning stops
                                // that one.
                                this.runningCR = StartCoroutine(this.MovePlayer_CR(dampTime, speed)); // avviare un movimentoPG, anche se non ho cliccato sul PG, basta che ho iniziato a trascinare!

                            }
                        }
                        else if (!CR_Move) // se non sono in dragging mode e non c'è una coroutine in funzione
                        {
                            this.secondTouchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, zValue); // tocco che sto muovendo attuale

                            this._currentSwipe = new Vector2(this.secondTouchPosition.x - this.touchPosition.x, this.secondTouchPosition.y - this.touchPosition.y);

                            if (this._currentSwipe.magnitude > 0.5f && !CR_Move && !draggingMode)
                            {
                                this.isMoving = true;

                                if (onStartRunning != null) onStartRunning();

                                this.runningCR = StartCoroutine(this.MovePlayer_CR(dampTime, speed)); // avviare un movimentoPG, anche se non ho cliccato sul PG, basta che ho iniziato a trascinare!
                            }

                        }
                        break;

                    case TouchPhase.Stationary: // se il tocco è fermo
                        // Example: a press at t=1.000 that is still stationary at t=1.016 gives
                        // 0.016, which is over 0.005. DoTapAction then runs, provided the hero is
                        // not moving or dragged and no tap is in progress.
                        if (!this.isMoving && ((Time.time - startPressTime) > 0.005) && (this.startPressTime != 0) && !this.draggingMode && !this.TapActionMethod)
                        {
                            this.DoTapAction();

                        }
                        break;

                    case TouchPhase.Ended:
                        // On release a running hero brakes, unless a swipe hotspot is being tapped
                        // or the level is exiting.
                        if (this.isMoving && this.animator.GetBool(GameCommonVariables.Corre_tuttiPG) && !this.isTappingSwipeHotspot && !MainSceneLevelManager.Brain.isExitingLevel)
                        {
                            this.StopRunning();
                        }

                        this.ResetPressTime();
                        this.draggingMode = false;
                        this.touchPosition = Vector3.zero;
                        
                        // unlockHero waits 6 seconds after release. The next Began cancels it
                        // through unlockHeroCR.
                        this.unlockHeroCR = StartCoroutine(unlockHero());

                        break;
                }
            }
            else if (Input.touches.Length == 0 && this.mainAction && !isAnimating && !this.isTappingSpot)
            {
                if (onMainActionStop != null) onMainActionStop();
                this.mainAction = false;
            }




            // se non c'è tocco, è in movimento, sta comunque andando e non è bloccato dagli ostacoli
            if (Input.touchCount == 0 && this.isMoving && this.animator.GetBool(GameCommonVariables.Corre_tuttiPG) && !this.isTappingSwipeHotspot && !MainSceneLevelManager.Brain.isExitingLevel)
            {
                this.StopRunning();
                this.ResetPressTime();
                this.draggingMode = false;
            }

            // non è in movimento ma ho ancora il triggerCorsa attivo
            if (Input.touchCount == 0 && !this.isMoving && this.animator.GetBool(GameCommonVariables.Corre_tuttiPG) && !this.isTappingSwipeHotspot && !this.isAnimating && !MainSceneLevelManager.Brain.isExitingLevel)
            {
                this.StopRunning();
                this.ResetPressTime();
                this.draggingMode = false;

            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                // Release handling while input is restricted. Nothing here runs while the hero is
                // being changed.
                if (Input.GetTouch(0).phase == TouchPhase.Ended && !MainSceneLevelManager.Brain.isChangingHero)
                {
                    if (this.mainAction && !this.isTappingSpot) // sono in mainAction e non ho CLICCATO nessuno spot
                    {
                        if (onMainActionStop != null) onMainActionStop();
                        this.mainAction = false;
                    }

                    // Clearing isTappingSpot here lets the next block run in the same frame. If
                    // the hero is idle and unblocked, that block raises onMainActionStop again and
                    // clears mainAction.
                    if (this.mainAction && this.isTappingSpot) // sono in mainAction e HO cliccato nessuno spot
                    {
                        if (onMainActionStop != null) onMainActionStop();
                        this.isTappingSpot = false;
                    }

                    if (!isMoving && !isTappingSpot && !isBlockedByHotspot && !MainSceneLevelManager.Brain.GUIOpen)
                    {
                        // This return also skips the rest of the frame's checks, including the
                        // turning and run-stop blocks below.
                        if (CharacterName == GameCommonVariables.Neve && MainSceneLevelManager.Brain.isDeserto)
                            return;

                        if (onMainActionStop != null) onMainActionStop();

                        if (this.mainAction) { this.mainAction = false; }
                    }

                }

            }


            // se in corsa e ho finalmente toccato cambio flip del personaggio
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
                    if (!MainSceneLevelManager.Brain.isChangingHero && isAnimating && characterName != GameCommonVariables.Termo && this.mainAction) // secondo chat questo è il fix safe-use di not changing hero
                    {
                        // While a non-Termo hero is animating a main action, it turns toward the
                        // finger: a finger left of the hero flips the sprite, and a finger right
                        // of it unflips it.
                        Vector3 tempPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, zValue);

                        if (tempPosition.x < this.transform.position.x && !this.isFlipped)
                        {
                            this.FlipSprite(true);
                        }
                        else if (tempPosition.x > this.transform.position.x && this.isFlipped)
                        {
                            this.FlipSprite(false);
                        }
                    }
                }
            }

            // toccato ma non + in movimento
            if (Input.touchCount == 0 && this.animator.GetBool(GameCommonVariables.Corre_tuttiPG) && !this.isTappingSwipeHotspot && !MainSceneLevelManager.Brain.isExitingLevel)
            {
                this.StopRunning();
                this.ResetPressTime();
                this.draggingMode = false;
            }


            if (Input.touchCount == 0)
            {
                // Fallback that stops the run when the animator is still in the state named
                // characterName + "_Corsa" after the finger lifts, even if the bool checks above
                // did not fire.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName(characterName + "_Corsa") && !this.isTappingSwipeHotspot && !MainSceneLevelManager.Brain.isExitingLevel)
                {
                    this.StopRunning();
                    this.ResetPressTime();
                    this.draggingMode = false;
                }
            }
            
            // non è in movimento ma ho ancora il triggerCorsa attivo
            if (Input.touchCount == 0 && !this.isMoving && this.animator.GetBool(GameCommonVariables.Corre_tuttiPG) && !this.isTappingSwipeHotspot && !this.isAnimating && !MainSceneLevelManager.Brain.isExitingLevel)
            {
                this.StopRunning();
                this.ResetPressTime();
                this.draggingMode = false;

            }
        }
    }

    /// <summary>
    /// Runs 6 seconds after a release. It does anything only if no finger is down: it returns
    /// Nuvola or Termo from their shooting states to base, and for Termo it also destroys the power
    /// object.
    /// </summary>
    private IEnumerator unlockHero()
    {
        yield return new WaitForSeconds(6f);

        if (Input.touchCount == 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Nuvola_Spara_B"))
            {
                TriggerAnimator(GameCommonVariables.Nuvola_base);
            } else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Termo_Spara_Hot_B"))
            {
                TriggerAnimator(GameCommonVariables.Termo_base);
                WeatherSystem.Weather.DestroyTermoPower();
            }
        }
    }

    public void StopCRMovementMobile()
    {
        // This stops every coroutine on the component, including unlockHero, StepBackAnimation and
        // a sea jump. CR_Move is reset because the stopped move loop cannot clear it.
        StopAllCoroutines();
        this.CR_Move = false;
    }

    // --------------------------------------- TAP ACTION -------------------------------------------

    private void DoTapAction()
    {

        // The return comes before TapActionMethod is set, so the next Stationary frame calls this
        // method again.
        if (MainSceneLevelManager.Brain.eventSystem.IsPointerOverGameObject())
        {
            return;
        }

        // The flag is true only while this method runs, because every later return path sets it
        // back to false.
        TapActionMethod = true;

        if (!MainSceneLevelManager.Brain.isChangingHero)
        {
            // touchPosition is replaced with a depth-banded projection, which the 2D overlap test
            // and onMainActionStart then use.
            this.calculateTouchPositionZBased();

            Collider2D spotPoint = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
            if (spotPoint && spotPoint.tag == "Spot")
            {
                Debug.Log("Toccato un Bottone/Spot " + spotPoint.name);
                var spot = GameObject.Find(spotPoint.name);

                // The spot is looked up again by name and receives the world touch position
                // through SendMessage, and the tap ends there.
                spot.SendMessage("SelectCorrectActionToShow", this.touchPosition);

                TapActionMethod = false;

                return;
            }


            Ray pointedObject = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A tap on an object tagged MHPower is used up with no action. This test uses 3D
            // physics, while the spot test above uses 2D.
            if (Physics.Raycast(pointedObject, out hit) && hit.transform.tag == "MHPower")
            {
                TapActionMethod = false;
                return;

            }


            if (!this.mainAction && !this.isMoving)
            {

                // Neve in the desert plays two triggers instead of a main action. Both calls set
                // isAnimating.
                if (CharacterName == GameCommonVariables.Neve && MainSceneLevelManager.Brain.isDeserto)
                {
                    TriggerAnimator(GameCommonVariables.Neve_action);
                    TriggerAnimator(GameCommonVariables.Neve_deluso);
                    TapActionMethod = false;
                    return;
                }

                if (onMainActionStart != null)
                {
                    // mainAction stays true until a release or UnlockTapAction clears it, so
                    // further stationary frames start no second main action.
                    onMainActionStart(this.touchPosition);
                }

                this.mainAction = true;
                

            }
        }

        TapActionMethod = false;
    }

    // ----------------------------------------------- COROUTINES -------------------------------------------

    private IEnumerator MovePlayer_CR(float dampTime, float speed) // dampTime = tempo per arrivare a newPosition, speed = velocità massima della transizione oldPos -> newPos
    {
        // Set before the state checks so that later Moved frames see it at once. Both early exits
        // clear it again.
        this.CR_Move = true;
        // While Nuvola or Termo is shooting, the drag is refused and the drag and move flags are
        // cleared.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Nuvola_Spara_B"))
        {
            this.draggingMode = false;
            this.isMoving = false;
            this.CR_Move = false;
            yield break;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Termo_Spara_Hot_B"))
        {
            this.draggingMode = false;
            this.isMoving = false;
            this.CR_Move = false;
            yield break;
        }

        // A release clears draggingMode but not isMoving, so this loop usually ends when
        // StopRunning stops runningCR.
        while (this.draggingMode || this.isMoving)
        {
            

            this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, zValue);
            Vector3 currentPosition = this.transform.position;

            // The target X follows the finger minus the grab offset. For example, a finger at x=10
            // with offset x=0.4 gives a target of x=9.6, with Y and Z pinned.
            this.newObjectCenter = this.touchPosition - offset;
            this.newObjectCenter.y = this.yValue;
            this.newObjectCenter.z = zValue; // lock, il personaggio deve muoversi solo sull'asse X definito da newObjectCenter

            // player character fixing di sicurezza per non andare sotto yValue
            if (this.transform.position.y < this.yValue)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.yValue, zValue);

            }

            
            
             
            
            // Moves at most speed units per second, reaching the target in about dampTime. The
            // velocity carries over between frames.
            this.transform.position = Vector3.SmoothDamp(this.transform.position, this.newObjectCenter, ref this.velocity, dampTime, speed, Time.deltaTime);

            // Compares the target with the position before this frame's step. An equal X leaves
            // both the facing and the streamer direction unchanged.
            if (this.newObjectCenter.x < currentPosition.x)
            {
                TWLevelStreamer2D.Instance.moveToLeft = true;
                if (!this.isFlipped) { this.FlipSprite(true); }


            }
            else if (this.newObjectCenter.x > currentPosition.x)
            {
                TWLevelStreamer2D.Instance.moveToLeft = false;
                if (this.isFlipped) { this.FlipSprite(false); }


            }

            yield return null;
        }

        // Reached only when the loop ends on its own condition. StopCoroutine skips this line.
        this.CR_Move = false;
    }

    // --------------------------------------- Funzioni Setter per Livello Successivo -----------------------------

    private void SeaJump(string directionToJump)
    {
        PlayerPrefs.SetInt("TransitionMode", TransitionMode.jump); // setta la camera viene usata sia da mare destra che mare sinistra
        Camera.main.GetComponent<CameraController>().target = null; // rimuove camera target un oggetto qualsiasi del livello
        this.SetAnimatorBool(GameCommonVariables.Corre_tuttiPG, false); // tiene fermo PG senza andare più come assonito verso dx
        // Each known character plays its own start trigger and starts SeaJump_CR at its own speed.
        // An unknown name does nothing more, although the run bool and the camera target have
        // already been cleared above.
        switch (this.characterName)
        {
            case "Fulmine":
                if (!this.CR_Jump)
                {
                    this.TriggerAnimator(GameCommonVariables.Fulmine_supercorsaA);
                    
                    StartCoroutine(this.SeaJump_CR(this.velocita_Fulmine, directionToJump));

                }
                break;

            case "Pioggia":
                if (!this.CR_Jump)
                {
                    this.TriggerAnimator(GameCommonVariables.Pioggia_trasportoA);
                    StartCoroutine(this.SeaJump_CR(this.velocita_Pioggia, directionToJump));

                }
                break;

            case "Neve":
                if (!this.CR_Jump)
                {
                    // Neve is the only character that picks a different start trigger for each
                    // direction.
                    if (directionToJump == GameCommonVariables.JumpToRight)
                    {
                        this.TriggerAnimator(GameCommonVariables.Neve_trasportoA);
                        StartCoroutine(this.SeaJump_CR(this.velocita_Neve, directionToJump));
                    }
                    else
                    {
                        this.TriggerAnimator(GameCommonVariables.Neve_trasportoB);
                        StartCoroutine(this.SeaJump_CR(this.velocita_Neve, directionToJump));
                    }
                    
                }
                break;

            case "Nuvola":
                if (!this.CR_Jump)
                {
                    this.TriggerAnimator(GameCommonVariables.Nuvola_trasportoA);
                    StartCoroutine(this.SeaJump_CR(this.velocita_Nuvola, directionToJump));

                }
                break;

            case "Vento":
                if (!this.CR_Jump)
                {
                    this.TriggerAnimator(GameCommonVariables.Vento_tornadoA);
                    StartCoroutine(this.SeaJump_CR(this.velocita_Vento, directionToJump));
                }
                break;

            case "Termo":
                if (!this.CR_Jump)
                {
                    this.TriggerAnimator(GameCommonVariables.Termo_surfA);
                    StartCoroutine(this.SeaJump_CR(this.velocita_Termo, directionToJump));
                }
                break;

            default:

                break;
        }
    }

    // Coroutine animazioni mare
    private IEnumerator SeaJump_CR(float speed, string directionToJump)
    {
        this.CR_Jump = true;

        // Each character waits its own lead time before the slide starts, from 0.48 seconds for
        // Fulmine to 3 seconds for Neve.
        switch (this.characterName)
        {
            case "Fulmine":
                yield return new WaitForSeconds(.48f);
                break;
            case "Pioggia":
                yield return new WaitForSeconds(1.48f);
                break;
            case "Neve":
                yield return new WaitForSeconds(3f);
                break;
            case "Nuvola":
                yield return new WaitForSeconds(2.28f);
                break;
            case "Vento":
                yield return new WaitForSeconds(.76f);
                break;
            case "Termo":
                yield return new WaitForSeconds(2.2f);
                break;
            default:
                break;
        }


        if (directionToJump == GameCommonVariables.JumpToRight)
        {
            var distance = 130f;
            var startPosition = transform.position.x;

            // Slides right until the hero is 25 units from its start. For example, Fulmine at
            // speed 30 takes about 0.83 seconds of frames.
            while (Math.Abs(transform.position.x - startPosition) < 25f)
            {
                // Cleared again on every frame of the slide.
                this.isTappingSpot = false;
                this.transform.Translate(Vector3.right * Time.deltaTime * speed);
                yield return null;
            }

            Debug.Log("Fine");
            // The spawn point key is deleted, then the right-hand next scene is loaded by its
            // index from MainSceneLevelManager.Brain.
            PlayerPrefs.DeleteKey (GameCommonVariables.SpawnPoint);
            SceneLoader.LoadScene((int)MainSceneLevelManager.Brain.nextSceneRight);
            yield break;
        }
        else if (directionToJump == GameCommonVariables.JumpToLeft)
        {
            var distance = 130f;
            var startPosition = transform.position.x;
            // Mirrors the right-hand branch: slides left 25 units, then loads nextSceneLeft.
            while (Math.Abs(startPosition - transform.position.x) < 25f)
            {
                this.isTappingSpot = false;
                this.transform.Translate(Vector3.left * Time.deltaTime * speed);
                yield return null;
            }

            Debug.Log("Fine");
            PlayerPrefs.DeleteKey(GameCommonVariables.SpawnPoint);
            SceneLoader.LoadScene((int)MainSceneLevelManager.Brain.nextSceneLeft);
        }
    }

    public void StopRunning() // stoppare un'animazione dall'hotspot (come ad esempio quando è in mainAction)
    {
        // Setting isAnimating puts moveHandler into its restricted branch until something clears
        // the flag.
        this.isAnimating = true;
        // FERMARE LA CORO DI MOVIMENTO PG
        if (this.runningCR != null)
        {
            StopCoroutine(this.runningCR);
            // Needed because the stopped loop never reaches its own CR_Move reset.
            this.CR_Move = false; // forza il CR_Move a false quando stoppo una coroutine che potrebbe andare sempre...
        }


        // FERMARE IL MOVIMENTO PG
        if (this.isBlockedByHotspot)
        {
            this.TriggerAnimator("Arretra");
        }
        else
        {
            this.TriggerAnimator("Frenata");
        }

        if (onStopRunning != null) onStopRunning();
    }


    private IEnumerator StepBackAnimation()
    {

        // Runs until isBlockedByHotspot turns false. A flipped hero steps toward +X and an
        // unflipped one toward -X.
        while (this.isBlockedByHotspot)
        {
            var newX = 0f;
            if (this.isFlipped)
            {
                newX = transform.position.x + this.stepBackCoeff;
            }
            else
            {
                newX = transform.position.x - this.stepBackCoeff;
            }

            // Y and Z are rewritten on every step, so the hero also snaps to the ground plane.
            this.transform.position = new Vector3(newX, yValue, zValue);
            yield return null;
        }

    }

    private void calculateTouchPositionZBased()
    {
        // Projects first at depth -10 only to read the touch's world height, then projects again
        // at a depth picked by that height. Example: y=4.8 falls in the 4.7 to 5 band, so plane 2
        // is used. y ≥ 5 uses plane 1, and y < 4.7 uses plane 4.
        this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, -10f);

        if (this.touchPosition.y >= 5f)
        {
            this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 1f);
        }
        else if (this.touchPosition.y < 5f && this.touchPosition.y >= 4.7f)
        {
            this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
        }
        else if (this.touchPosition.y < 4.7f)
        {
            this.touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 4f);
        }
        
    }

    private void StopStepBack()
    {
        // StepBackAnimation sees this on its next frame and stops.
        this.isBlockedByHotspot = false;
    }

    private void UnlockTapAction()
    {
        // Clears every gating flag at once so moveHandler returns to its input branch, then raises
        // resetAllTrigger.
        this.isAnimating = false;
        this.isBlockedByHotspot = false;
        this.isTappingSpot = false;
        this.isMoving = false;
        this.mainAction = false;
        TapActionMethod = false;

        if (resetAllTrigger != null) resetAllTrigger();
    }
    
    # region Trigger Check

    private void OnTriggerEnter(Collider other)
    {
        // Triggers are ignored while the level is exiting, so a sea jump already under way is not
        // started again.
        if (!MainSceneLevelManager.Brain.isExitingLevel)
        {
            switch (other.tag)
            {
                case "WorldBound":
                    // The block flag is set before StopRunning, so the hero plays the retreat
                    // trigger rather than the brake.
                    this.isBlockedByHotspot = true;
                    this.draggingMode = false;
                    ResetPressTime();
                    this.StopRunning();
                    break;

                case "SeaLeft":
                    // Termo and Fulmine are excluded here and handled by SeaLeftTermo instead.
                    // Both tags jump to the right.
                    if (!this.isAnimating && this.characterName != GameCommonVariables.Termo && this.characterName != GameCommonVariables.Fulmine)
                    {
                        this.isAnimating = true;
                        draggingMode = false;
                        isTappingSpot = false;
                        isMoving = false;
                        mainAction = false;
                        // All coroutines are stopped and flags cleared before the jump, so no drag
                        // loop moves the hero during the slide.
                        StopAllCoroutines();
                        CR_Move = false;

                        this.SeaJump(GameCommonVariables.JumpToRight); // attivo salto verso mare sinistra o destra a seconda del tag
                    }
                    break;

                case "SeaLeftTermo":
                    if (!this.isAnimating)
                    {
                        if (this.characterName == GameCommonVariables.Termo || this.characterName == GameCommonVariables.Fulmine)
                        {
                            this.isAnimating = true;
                            draggingMode = false;
                            isTappingSpot = false;
                            isMoving = false;
                            mainAction = false;
                            StopAllCoroutines();
                            CR_Move = false;

                            this.SeaJump(GameCommonVariables.JumpToRight); // attivo salto verso mare sinistra o destra a seconda del tag
                        }
                    }
                    break;

                // SeaRight has no character filter and jumps to the left.
                case "SeaRight":
                    if (!this.isAnimating)
                    {
                        this.isAnimating = true;
                        draggingMode = false;
                        isTappingSpot = false;
                        isMoving = false;
                        mainAction = false;
                        StopAllCoroutines();
                        CR_Move = false;

                        this.SeaJump(GameCommonVariables.JumpToLeft); // attivo salto verso mare sinistra o destra a seconda del tag
                    }
                    break;

                default:
                    break;
            }
        }
    }
    #endregion




    public void BlockByHotspot(bool blocked)
    {
        // A blocked hero that is running brakes with the retreat trigger. One that is not running
        // starts stepping back. Passing false only clears the flag, which also ends any step-back
        // loop.
        if (blocked)
        {
            this.isBlockedByHotspot = true;
            this.draggingMode = false;
            this.isMoving = false;


            if (this.animator.GetBool(GameCommonVariables.Corre_tuttiPG))
            {
                this.StopRunning();
            }
            else
            {
                StartCoroutine(this.StepBackAnimation());
            }
        }
        else
        {
            this.isBlockedByHotspot = false;
        }

    }


    public void LockMovement()
    {
        this.isAnimating = true;
    }

    public void finishedChangingHero()
    {
        MainSceneLevelManager.Brain.isChangingHero = false;
    }

    public void StartRunning()
    {
        if (onStartRunning != null) onStartRunning();
    }

    // ----------------------- Setter --------------
    // Flip
    protected void FlipSprite(bool flip)
    {
        // isFlipped is kept in step with flipX because the direction checks read the field, not
        // the sprite.
        SpriteRenderer sprite = this.gameObject.GetComponent<SpriteRenderer>();
        sprite.flipX = flip;
        isFlipped = flip;
    }

    public void Flip(bool flip)
    {
        SpriteRenderer sprite = this.gameObject.GetComponent<SpriteRenderer>();
        sprite.flipX = flip;
        isFlipped = flip;
    }

    private void ResetPressTime()
    {
        this.startPressTime = 0;
    }

    public virtual void SetAnimatorBool(string name, bool toggle)
    {
        // Writes to the animator only when the value changes.
        if (this.animator.GetBool(name) != toggle)
        {
            this.animator.SetBool(name, toggle);
        }
    }

    public virtual void TriggerAnimator(string name)
    {
        // Every trigger marks the hero as animating, which blocks moveHandler's input branch.
        this.isAnimating = true;
        this.animator.SetTrigger(name);
    }

    public virtual void TriggerMainActionFromSpot(Vector3 touchPosition)
    {
        // The base version always throws, so a derived hero that is sent spot actions must
        // override it.
        throw new System.MissingMethodException("Non è stato implementato il metodo TriggerMainActionFromSpot per la classe figlio");
    }

    public virtual void TriggerMainActionStopFromSpot(int endSpot) // passare in @endSpot un valore di EsitoHotspot
    {
    }


    public virtual void TriggerMainActionFromSpot_Fulmine(Vector3 touchPosition, int esito) // passare in @esito un valore di EsitoHotspot
    {
        throw new System.MissingMethodException("Non è stato implementato il metodo TriggerMainActionFromSpot_Fulmine per la classe figlio");
    }

    public virtual void TriggerMainActionFromSpot_Nuvola(Vector3 touchPosition, int esito) // passare in @esito un valore di EsitoHotspot
    {
        throw new System.MissingMethodException("Non è stato implementato il metodo TriggerMainActionFromSpot_Nuvola per la classe figlio");
    }
    protected void DirectionCheck(Vector3 touchPosition)
    {
        // Turns the hero toward touchPosition. An equal X keeps the current facing.
        if (touchPosition.x < this.transform.position.x && !this.isFlipped) // se attivo e volto a sinistra
        {
            FlipSprite(true);
        }
        else if (touchPosition.x > this.transform.position.x && this.isFlipped) // se attivo e volto a destra
        {
            FlipSprite(false);
        }
    }

    // ------------------------------------------ Getters & Setters ---------------------------------------------

    #region Getters setters

    public bool Cr_Jump
    {
        get { return CR_Jump; }
    }

    public string CharacterName
    {
        get { return this.characterName; }
    }

    public bool isInDraggingMode
    {
        get { return this.draggingMode; }
    }
    public bool IsTappingSpot
    {
        get { return this.isTappingSpot; }
        set { isTappingSpot = value; }
    }

    public float YValue
    {
        get { return this.yValue; }
    }

    public bool IsMoving
    {
        get { return this.isMoving; }
    }

    public bool IsFlipped
    {
        get { return this.isFlipped; }
        set { isFlipped = value; }
    }
    #endregion

    // -------------------- RIferimenti audio AI -------------
    public void TeletrasportoArriva()
    {
        AudioManager.Main.PlayNewSound("Sounds/Teletrasporto-arriva", false);
    }

    public void TeletrasportoVa()
    {
        AudioManager.Main.PlayNewSound("Sounds/Teletrasporto-va", false);
    }

}

/// <summary>
/// Marked serializable so Unity can store its six per-area bools.
/// </summary>
[System.Serializable]
public class HotspotSave
{
    public bool bosco;
    public bool steppa;
    public bool deserto;
    public bool mare;
    public bool artico;
    public bool burrone;
}
