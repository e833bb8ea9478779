/*
 * Acts as a character selection button: when a touch begins, it projects the pointer onto this
 * object's depth plane and finds the 2D collider at that point. If the hit is this object, it
 * either switches the character GUI to its index or, when that index is already the saved hero,
 * closes the GUI.
 */
using UnityEngine;

public class BtCharacter : MonoBehaviour
{
    protected string btname;
    protected Vector3 touchPosition;

    public int meteoIndex;
    public CharactersGUI referenceCharacterGUI;

    // Use this for initialization
    void Awake()
    {
        // Hits are matched by this cached name, so renaming the GameObject later stops the button
        // responding.
        btname = gameObject.name;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);
                Collider2D hit = Physics2D.OverlapPoint(new Vector2(touchPosition.x, touchPosition.y));
                if (hit)
                {
                    if (hit.tag == "ActiveObject" && hit.name == btname)
                    {
                        // Example: saved hero 2 and meteoIndex 2 closes the GUI, while meteoIndex
                        // 3 switches instead.
                        if (PlayerPrefs.GetInt(GameCommonVariables.SelectedHero) != meteoIndex)
                        {
                            AudioManager.Main.PlayNewSound("Sounds/Schede/Pulsante");
                            MainSceneLevelManager.Brain.currentPlayer.isAnimating = true;
                            referenceCharacterGUI.switchToCharacter(meteoIndex);
                        }
                        else
                        {
                            AudioManager.Main.PlayNewSound("Sounds/Schede/Pulsante");
                            referenceCharacterGUI.isOpened = false;
                            referenceCharacterGUI.SetAnimatorBool("open", false);
                            // Closing also clears the other button's "active" animator state and
                            // the global GUIOpen flag.
                            referenceCharacterGUI.otherButton.GetComponent<Animator>().SetBool("active", false);
                            MainSceneLevelManager.Brain.GUIOpen = false;
                        }
                    }
                }
            }

        }
    }
}
