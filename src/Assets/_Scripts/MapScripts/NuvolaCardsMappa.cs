/*
 * Makes a map spot that shows the "nuvola" card when it is tapped, once the PlayerPrefs value
 * under CardNuvola equals 1. Start reads that value a single time and sets both the animator and
 * isActive. Update checks the first touch on every frame and passes the card name to the shared
 * CardHandler.
 */
using UnityEngine;

public class NuvolaCardsMappa : ActivableSpot {

    private TargetScript target;
    private bool isActive;
    private CardHandler card;

    /// <summary>
    /// Stores the object's name in Awake so Update can match it against the collider hit by a tap.
    /// </summary>
    private void Awake()
    {
        spotName = gameObject.name;
    }

    void Start()
    {
        card = GameObject.Find("Canvas").transform.FindChild("SchedaCard").GetComponent<CardHandler>();
        target = GameObject.Find("Target").GetComponent<TargetScript>();
        
        // A missing key leaves isActive at its default of false and the animator untouched. Any
        // value other than 1, such as 0 or 2, turns the spot off.
        if (PlayerPrefs.HasKey(GameCommonVariables.CardNuvola))
        {
            int key = PlayerPrefs.GetInt(GameCommonVariables.CardNuvola);
            if (key == 1)
            {
                SetAnimatorBool("active", true);
                isActive = true;
            }
            else
            {
                SetAnimatorBool("active", false);
                isActive = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Taps are ignored while the target moves, while a card is on screen or while the parental
        // gate is open.
        if (!target.isMoving && isActive && !CentraleLevelManager.LevelManager.isShowingCard && !CentraleLevelManager.LevelManager.isParentalGateOn)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended && !CentraleLevelManager.LevelManager.cameraCentrale.CameraMoving)
                {
                    touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

                    Collider2D objectHit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
                    // Because all spots read the same touch, the name test makes only the touched
                    // spot react.
                    if (objectHit && objectHit.tag == "ActiveObject" && objectHit.name == spotName)
                    {   
                        card.PresentCardsWithImage("nuvola");
                    }
                }
            }
        }
    }
}
