/*
 * Static helpers: a 2D proximity test, a projection from screen to a world z plane, and lookups
 * from names or indexes to GameCommonVariables paths and hero names. GetNewWorldEndByLevel reads
 * TWLevelStreamer2D.Instance.moveToLeft, so that singleton must exist when it is called. That
 * method treats the five places as a ring and returns the path two steps away in the current
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UsefulFunction
{
    static Dictionary<string, int> sr; // Dictionary<name, id> to return ID level from name

    /// <summary>
    /// Open-square test: both the x gap and the y gap must be strictly below neighbourhood, and z
    /// is ignored. With b at (0,0) and neighbourhood 1, (0.9,0.5) passes but (1,0) fails. A zero or
    /// negative neighbourhood never passes.
    /// </summary>
    public static bool isInNeighbourhood(Vector3 a, Vector3 b, float neighbourhood)
    {
        if (a.x > b.x - neighbourhood && a.x < b.x + neighbourhood)
        {
            if (a.y > b.y - neighbourhood && a.y < b.y + neighbourhood)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    public static Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        // Casts a ray from the main camera through the screen point and returns where it meets the
        // plane at the given z, whose normal points along +z.
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    /// <summary>
    /// The match is case-sensitive, and any other name returns an empty string.
    /// </summary>
    public static string GetWorldPathFromName(string name)
    {
        string value = string.Empty;
        switch (name)
        {
            case "Bosco":
                value = GameCommonVariables.BoscoPath;
                break;
            case "Steppa":
                value = GameCommonVariables.SteppaPath;
                break;
            case "Mare":
                value = GameCommonVariables.MarePath;
                break;
            case "Artico":
                value = GameCommonVariables.ArticoPath;
                break;
            case "Grotta":
                value = GameCommonVariables.GrottaPath;
                break;
            default:
                break;
        }

        return value;
    }

    public static string GetHeroNameFromIndex(int index)
    {
        string name = string.Empty;

        // Indexes 0 to 5 map to hero names, and any other index returns an empty string.
        switch (index)
        {
            case 0:
                name = GameCommonVariables.Fulmine;
                break;

            case 1:
                name = GameCommonVariables.Pioggia;
                break;

            case 2:
                name = GameCommonVariables.Vento;
                break;

            case 3:
                name = GameCommonVariables.Nuvola;
                break;

            case 4:
                name = GameCommonVariables.Termo;
                break;

            case 5:
                name = GameCommonVariables.Neve;
                break;

            default:
                break;
        }
        return name;
    }

    public static string GetNewWorldEndByLevel(string levelToUnload)
    {
        string returnLevel = string.Empty;

        // The ring order is Grotta, Bosco, Steppa, Mare, Artico, then back to Grotta. Moving
        // right, Bosco gives Mare, two steps right. Moving left, it gives Artico, two steps left
        // through Grotta.
        if (levelToUnload == "Bosco")
        {
            if (TWLevelStreamer2D.Instance.moveToLeft)
            {
                returnLevel = GameCommonVariables.ArticoPath;
            }
            else
            {
                returnLevel = GameCommonVariables.MarePath;
            }

            return returnLevel;
        }

        if (levelToUnload == "Steppa")
        {
            if (TWLevelStreamer2D.Instance.moveToLeft)
            {
                returnLevel = GameCommonVariables.GrottaPath;
            }
            else
            {
                returnLevel = GameCommonVariables.ArticoPath;
            }

            return returnLevel;
        }

        if (levelToUnload == "Mare")
        {
            if (TWLevelStreamer2D.Instance.moveToLeft)
            {
                returnLevel = GameCommonVariables.BoscoPath;
            }
            else
            {
                returnLevel = GameCommonVariables.GrottaPath;
            }

            return returnLevel;
        }

        if (levelToUnload == "Artico")
        {
            if (TWLevelStreamer2D.Instance.moveToLeft)
            {
                returnLevel = GameCommonVariables.SteppaPath;
            }
            else
            {
                returnLevel = GameCommonVariables.BoscoPath;
            }

            return returnLevel;
        }

        if (levelToUnload == "Grotta")
        {
            if (TWLevelStreamer2D.Instance.moveToLeft)
            {
                returnLevel = GameCommonVariables.MarePath;
            }
            else
            {
                returnLevel = GameCommonVariables.SteppaPath;
            }

            return returnLevel;
        }

        // A name outside the ring returns an empty string.
        return returnLevel;
    }
}
