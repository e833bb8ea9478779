/*
 * Moves this power object with the pointer, or holds it at a given point while the current player
 * animates. Callback sets it to NearLevel order 600 and starts TermoPowerCR; a second start during
 * a run exits at once because isAnimating is set. While the fire button is held, the object
 * follows the pointer on a depth plane chosen from the pointer height. Otherwise it is placed at
 * the passed touch point every frame until the player stops animating.
 */
using System.Collections;
using UnityEngine;


public class TermoPowerController : MeteoHeroPower {



    protected override IEnumerator TermoPowerCR(Vector3 touch,int type)
    {
        // isAnimating marks a run in progress, so a coroutine started during a run ends
        // immediately.
        if (!isAnimating)
        {
           

            transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
            transform.GetComponent<Renderer>().sortingOrder = 600;
            isAnimating = true;
            // The button state at the start decides the mode. Held means follow the pointer,
            // released means track the given touch while the player animates, and if neither
            // applies the run ends at once.
            if (Input.GetButton("Fire1"))
            {


                while (Input.GetButton("Fire1"))
                {
                    calculateTouchPositionZBased();
                    PowerMethod();
                    yield return null;
                }
            }
            else if (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
            {
                touchPosition = touch;
        

                // touchPosition does not change inside this loop, so PowerMethod places the object
                // at the same point every frame.
                while (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
                {
                    
                    PowerMethod();
                    yield return null;
                }
                
            }
            // Cleared only after a loop ends, which reopens the object for the next Callback.
            isAnimating = false;
        }
    }


    public void Callback(Vector3 touch,int type)
    {
       
        transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
        transform.GetComponent<Renderer>().sortingOrder = 600;
        // The type argument is passed through unchanged to TermoPowerCR.
        StartCoroutine(TermoPowerCR(touch,type));

    }

    void PowerMethod()
    {
        // At z 1 the object moves without its sorting being reset. At 2 and 4 it moves and its
        // sorting is set, and any other z only resets sorting.
        if (touchPosition.z == 1)
        {
            transform.position = new Vector3(touchPosition.x, touchPosition.y, 1);
          
        }
        else if (touchPosition.z == 2)
        {
            transform.position = new Vector3(touchPosition.x, touchPosition.y, 2);

            transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
            transform.GetComponent<Renderer>().sortingOrder = 600;
        }
        else if (touchPosition.z == 4)
        {
            transform.position = new Vector3(touchPosition.x, touchPosition.y, 4);
            transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
            transform.GetComponent<Renderer>().sortingOrder = 600;
        }
        else
        {
            transform.GetComponent<Renderer>().sortingLayerName = "NearLevel";
            transform.GetComponent<Renderer>().sortingOrder = 600;
        }
    }


    void calculateTouchPositionZBased()
    {
        // Same height-based plane choice as the cloud power: for example, a height of 4.8 on plane
        // -10 selects plane 2. No rounding follows, so PowerMethod compares the z returned for
        // that plane directly.
        touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, -10f);


        if (touchPosition.y >= 5f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 1f);
        }
        else if (touchPosition.y < 5f && touchPosition.y >= 4.7f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2f);
        }
        else if (touchPosition.y < 4.7f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 4f);
        }

    }


}
