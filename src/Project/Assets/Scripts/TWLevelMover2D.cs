using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TWLevelMover2D : MonoBehaviour
{
    public List<GameObject> currentLevels;

    /// <summary>
    /// float.MinValue lets the first rightward scan accept any near edge.
    /// </summary>
    private float worldStartX = float.MinValue;
    private float farPointX;

    public bool moveToLeft;

    public static TWLevelMover2D Instance { get; private set; }

    private void Awake()
    {
        // There is no duplicate check, so the last instance to wake owns Instance.
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(LoadWorld());
    }

    /// <summary>Brings the world from the trash to the screen</summary>
    private IEnumerator LoadWorld()
    {
        //Update world limits after all goes ok
        UpdateWorldStartX();

        TempusWelcomeMessageHandler.Instance.TempusExitWithMessage();

        AudioManager.Main.PlayNewSound("Sounds/CEM", true, false);

        yield return null;
    }

    /// <summary>
    /// Places the level just past farPointX. This relies on the bounds from the last
    /// UpdateWorldStartX call.
    /// </summary>
    public void MoveToRightLevel(int movingLevelIndex)
    {
        GameObject movingLevel = currentLevels[movingLevelIndex];

        float levelWidth = movingLevel.transform.FindChild("floor").GetComponent<BoxCollider2D>().size.x;
        float levelScale = movingLevel.transform.FindChild("floor").localScale.x;

        // Example: farPointX 111.5 with floor width 223 at scale 1 gives center 223, so the new
        // left edge meets the old right edge.
        float levelCenter = farPointX + (levelWidth * levelScale) * 0.5f;

        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("** TWLevelStreamer2d ** Scala del Prossimo Livello" + levelScale);
            Debug.Log("** TWLevelStreamer2d ** Punto sull'asse X dove inserisco il Livello nuovo = " + farPointX);
            Debug.Log("** TWLevelStreamer2d ** Larghezza del nuovo livello = " + levelWidth);
            Debug.Log("** TWLevelStreamer2d ** Centro del nuovo livello = " + levelCenter);
        }

        //Move into the new position
        movingLevel.transform.position = new Vector3(levelCenter, 0, 0);

        //Lastly update worldStartX
        UpdateWorldStartX();
    }

    public void MoveToLeftLevel(int movingLevelIndex)
    {
        // The bounds are recomputed first, so worldStartX is current before it places the level.
        UpdateWorldStartX(); // the near end, while moving left
        GameObject movingLevel = currentLevels[movingLevelIndex];

        float levelWidth = movingLevel.transform.FindChild("floor").GetComponent<BoxCollider2D>().size.x;
        float levelScale = movingLevel.transform.FindChild("floor").localScale.x;

        float levelCenter = worldStartX - (levelWidth * levelScale) * 0.5f;

        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("** TWLevelStreamer2d ** Scala del Prossimo Livello" + levelScale);
            Debug.Log("** TWLevelStreamer2d ** Punto sull'asse X dove inserisco il Livello nuovo = " + farPointX);
            Debug.Log("** TWLevelStreamer2d ** Larghezza del nuovo livello = " + levelWidth);
            Debug.Log("** TWLevelStreamer2d ** Centro del nuovo livello = " + levelCenter);
        }

        //Move into the new position
        movingLevel.transform.position = new Vector3(levelCenter, 0, 0);

        //Lastly update worldStartX
        UpdateWorldStartX();
    }

    // Update worldStartX and farPointX
    public void UpdateWorldStartX()
    {
        //Reset farPointX and worldStartX for MoveLeft
        if (moveToLeft)
        {
            // The extreme seeds make the first level found replace both bounds.
            farPointX = float.MinValue;
            worldStartX = float.MaxValue;
        }

        foreach (GameObject level in currentLevels)
        {
            float levelWidth = level.transform.FindChild("floor").GetComponent<BoxCollider2D>().size.x;
            float levelScale = level.transform.FindChild("floor").localScale.x;

            // Example: center 0 with floor width 223 at scale 1 gives near edge -111.5 and far
            // edge 111.5.
            float levelNearX = level.transform.position.x - (levelWidth * levelScale) * 0.5f;

            //For finding the id of the name of the new level used to move in that specific point
            //Right and Left in this case means the direction from when we had to move
            if (moveToLeft)
            {
                //check and keep track on the Left - Updated
                if (levelNearX < worldStartX)
                {
                    worldStartX = levelNearX; // This is the landing point of the next level on the farPointX
                }

                if (DebugConstants.Debug.debugUtility)
                {
                    Debug.Log("PUNTO LONTANO a SX (MI MUOVO A SX) =  " + worldStartX);
                }
            }
            else if (!moveToLeft)
            {
                // When moving right, worldStartX keeps the largest near edge, which is the left
                // edge of the rightmost level.
                if (levelNearX > worldStartX)
                {
                    worldStartX = levelNearX; // This is the landing point of the next level on the farPointX
                }

                if (DebugConstants.Debug.debugUtility)
                {
                    Debug.Log("PUNTO LONTANO a SX =  " + worldStartX);
                }
            }

            if (DebugConstants.Debug.debugUtility)
            {
                Debug.Log("** TWLevelStreamer2d ** Lunghezza del Livello = " + levelWidth);
                Debug.Log("** TWLevelStreamer2d ** Scala del Livello = " + levelScale);
                Debug.Log("** TWLevelStreamer2d ** Inizio Livello = " + levelNearX + " Livello " + level.name + " MEMORIZZATO = " + worldStartX);
            }               

            float levelFarX = levelNearX + (levelWidth * levelScale);

            if (DebugConstants.Debug.debugUtility)
            {
                Debug.Log("PUNTO LONTANO a DX =  " + farPointX  + " Alternativa " + levelFarX);
            }

            farPointX = Mathf.Max(farPointX, levelFarX); // This is the landing point of the next level on the worldStartX

            if (DebugConstants.Debug.debugUtility)
            {
                Debug.Log("** TWLevelStreamer2d ** Nuova Fine del Livello = " + farPointX);
            }
        }
    }

    public float GetWorldStartX()
    {
        if (DebugConstants.Debug.debugUtility)
        {
            Debug.Log("** TWLevelStreamer2d ** Return WorldStartX = " + worldStartX);
        }

        return worldStartX;
    }

    public float GetWorldFarXPoint()
    {
        return farPointX;
    }

    public void SetWorldStartX(float value)
    {
        worldStartX = value;
    }

    public void SetWordRightmostPoint(float value)
    {
        farPointX = value;
    }
}
