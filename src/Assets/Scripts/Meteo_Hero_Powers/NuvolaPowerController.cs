/*
 * Draggable cloud power that lives for ten seconds after Start, once ActivatePower has marked it
 * alive. A touch that begins on this object, matched by name and the MHPower tag, turns on
 * draggingMode and records the offset from the touch to the object's center. Once the finger has
 * moved more than one unit, MovePlayer_CR follows it every frame until the touch ends. Removal, by
 * timeout or DeactivatePower, goes through RemoveAndDestroy, which plays the Off trigger and
 * destroys the object. The current player's draggingCloud flag follows the drag.
 */
using System;
using System.Collections;
using UnityEngine;

public class NuvolaPowerController : MeteoHeroPower {

    public GameObject gameObjectTodrag;
    /// <summary>
    /// Running velocity that SmoothDamp updates and reuses between frames.
    /// </summary>
    Vector3 velocity = Vector3.zero;
    Vector3 objectCenter;
    /// <summary>
    /// Touch point minus object center at grab time, so the object keeps the same position relative
    /// to the finger.
    /// </summary>
    Vector3 offset;
    Vector3 newObjectCenter;
    RaycastHit hit;


    Vector2 _currentSwipe;
    Vector2 _firstClickPos;
    Vector2 _secondClickPos;

    /// <summary>
    /// True while MovePlayer_CR runs, which stops Moved and Stationary frames from starting a
    /// second copy.
    /// </summary>
    bool CR_Move=false;


    Touch touch;
    public bool draggingMode = false;
    

    Vector3 secondTouchPosition;
    


    /// <summary>
    /// When true, RemoveAndDestroy leaves the weather system's cloud list untouched.
    /// </summary>
    public bool removeSafe;
    float startTime;
    bool isAlive;
    void Start()
    {
        // The ten-second lifetime is counted from Start, not from ActivatePower.
        startTime = Time.time;
        

    }

    void Update()
    {
        if(isAlive)
        {
            // After 10 s the object stops reading touches and begins removal. isAlive is cleared
            // first, so this branch runs only once.
            if (Time.time - startTime > 10)
            {

                isAlive = false;
                StartCoroutine(RemoveAndDestroy());
                return;
            }


            // Only the first touch is read.
            if (Input.touches.Length > 0)
            {
                touch = Input.GetTouch(0);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        Ray ray = Camera.main.ScreenPointToRay(touch.position);


                        touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
                        // A sphere cast of radius 0.3 along the camera ray lets a touch slightly
                        // off the collider still grab the object.
                        if (Physics.SphereCast(ray, 0.3f, out hit))
                        {
                            if (hit.transform.name == powerName && hit.transform.tag == "MHPower")
                            {
                                MainSceneLevelManager.Brain.currentPlayer.draggingCloud = true;
                                gameObjectTodrag = hit.collider.gameObject;
                                objectCenter = gameObjectTodrag.transform.position;
                                touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
                                // The offset is taken on plane 2, and MovePlayer_CR subtracts it
                                // from later touch positions.
                                offset = touchPosition - objectCenter;
                                draggingMode = true;
                            }

                        }

                        break;

                    case TouchPhase.Moved:
                        if (draggingMode && !CR_Move)
                        {
                            
                            secondTouchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
                            _currentSwipe = new Vector2(secondTouchPosition.x - touchPosition.x, secondTouchPosition.y - touchPosition.y);
                            // The drag starts only after the finger has moved more than one world
                            // unit from the grab point. For example, moving from (0, 0) to (0.8,
                            // 0.7) gives about 1.06 and starts it.
                            if (_currentSwipe.magnitude > 1)
                            {
                                StartCoroutine(MovePlayer_CR());
                            }
                        }
                        break;

                    // Repeats the Moved check, so a finger that moved over one unit and then held
                    // still also starts the drag.
                    case TouchPhase.Stationary:
                        if (draggingMode && !CR_Move)
                        {

                            secondTouchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
                            _currentSwipe = new Vector2(secondTouchPosition.x - touchPosition.x, secondTouchPosition.y - touchPosition.y);
                            if (_currentSwipe.magnitude > 1)
                            {
                                StartCoroutine(MovePlayer_CR());
                            }
                        }
                        break;

                    case TouchPhase.Ended:
                        // Ending the touch lets the drag loop exit on its next frame.
                        draggingMode = false;
                        MainSceneLevelManager.Brain.currentPlayer.draggingCloud = false;
                        break;
                }



            }
        }
    }

    IEnumerator MovePlayer_CR()
    {
        CR_Move = true;
        while (draggingMode)
        {

            // Over a Nuvola hotspot the position is read on plane 2 only, without the depth choice
            // or the snap done by PowerMethod.
            if (WeatherSystem.Weather.isNuvolaHotspot)
            {
                touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
            }
            else
            {
                calculateTouchPositionZBased();
                // Otherwise the depth plane is picked from the pointer height, and PowerMethod
                // snaps the object to that point before smoothing begins.
                PowerMethod();
            }
            newObjectCenter = touchPosition - offset;
            // Keeps the target at y = -1.9 or above. For example, a touch at y = -1 with an offset
            // y of 1.5 gives -2.5, which becomes -1.9.
            if (newObjectCenter.y < -1.9f)
            {
                newObjectCenter.y = -1.9f;
            }
            // SmoothDamp with a 0.4 s smooth time covers part of the distance each frame, carrying
            // velocity across frames.
            transform.position = Vector3.SmoothDamp(transform.position, newObjectCenter, ref velocity,0.4f);
            yield return null;
        }
        CR_Move = false;
    }
    public void ActivatePower()
    {
        // powerName must equal the object's name for the grab test in Update to match.
        powerName = gameObject.name;
        isAlive = true;
    }

    public void DeactivatePower()
    {
        isAlive = false;
        StartCoroutine(RemoveAndDestroy());
    }
    IEnumerator RemoveAndDestroy()
    {
        if (!removeSafe)
        {
            WeatherSystem.Weather.RemoveCloudFromList(gameObject);
        }
        // Plays the Off trigger and waits 0.25 s before clearing draggingCloud and destroying the
        // object.
        animator.SetTrigger("Off");
        yield return new WaitForSeconds(0.25f);
        MainSceneLevelManager.Brain.currentPlayer.draggingCloud = false;
        Destroy(gameObject);
    }


    void PowerMethod()
    {
        // Only depths 1, 2 and 4 move the object and set it to NearLevel order 200; any other z
        // leaves it unchanged.
        if (touchPosition.z == 1)
        {
            transform.position = new Vector3(touchPosition.x, touchPosition.y, 1);
            transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
            transform.GetComponent<Renderer>().sortingOrder = 200;



        }
        else if (touchPosition.z == 2)
        {
            transform.position = new Vector3(touchPosition.x, touchPosition.y, 2);
            transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
            transform.GetComponent<Renderer>().sortingOrder = 200;
        }
        else if (touchPosition.z == 4)
        {
            transform.position = new Vector3(touchPosition.x, touchPosition.y, 4);
            transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
            transform.GetComponent<Renderer>().sortingOrder = 200;
        }
    }

    void calculateTouchPositionZBased()
    {
        // The first projection onto plane -10 only reads the pointer height, which then picks the
        // real plane. Height 5 or above uses plane 1, from 4.7 up to 5 uses plane 2, and below 4.7
        // uses plane 4.
        touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, -10f);


        if (touchPosition.y >= 5f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 1f);
        }
        else if (touchPosition.y< 5f && touchPosition.y >= 4.7f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
        }
        else if (touchPosition.y < 4.7f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 4f);
        }

        // Each coordinate is rounded to two places through a string round trip, so 4.836 becomes
        // 4.84. PowerMethod compares the rounded z with 1, 2 and 4.
        touchPosition.x = float.Parse(Math.Round(touchPosition.x, 2).ToString());
        touchPosition.y = float.Parse(Math.Round(touchPosition.y, 2).ToString());
        touchPosition.z = float.Parse(Math.Round(touchPosition.z, 2).ToString());








    }
    

}
