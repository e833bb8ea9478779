/*
 * Shows a localized explanation of the map screen when another collider enters this trigger from
 * the chosen side. Awake fills a per-language table, and OnTriggerEnter2D compares x positions
 * before passing the text to the shared TempusHandler.
 */
using UnityEngine;
using System.Collections.Generic;

public class MappaTempusHandler : MonoBehaviour {

    /// <summary>
    /// When true, the message fires only for colliders to the left of this object; when false, only
    /// for those to the right.
    /// </summary>
    public bool left;
    /// <summary>
    /// Language key to a table of message id to text; it is filled once in Awake before any trigger
    /// can fire.
    /// </summary>
    protected Dictionary<string, Dictionary<string, string>> dictionary;
    
    void Awake()
    {
        dictionary = new Dictionary<string, Dictionary<string, string>>();
        var sub_IT = new Dictionary<string, string>();
        var sub_EN = new Dictionary<string, string>();

        sub_IT.Add("MapExpl", "Con questo terminale potete accedere alle zone di allenamento, e leggere le speciali card che avete trovato!");
        sub_EN.Add("MapExpl", "From this screen you can access the training zones and read the special cards you find!");

        dictionary.Add(GameCommonVariables.LanguageITA, sub_IT);
        dictionary.Add(GameCommonVariables.LanguageENG, sub_EN);
    }
	
	void OnTriggerEnter2D(Collider2D other)
    {        
        // The check uses positions at the moment of entry; a collider at exactly the same x fires
        // neither branch.
        if (left)
        {
            if (transform.position.x > other.transform.position.x)
            {
                // The saved Lingua string must match one of the two language keys added in Awake;
                // any other value makes the indexer throw KeyNotFoundException.
                TempusHandler.Tempus.callWithMessage(dictionary[PlayerPrefs.GetString("Lingua")]["MapExpl"], true,8);
            }
        }
        if (!left)
        {
            if (transform.position.x < other.transform.position.x)
            {
                TempusHandler.Tempus.callWithMessage(dictionary[PlayerPrefs.GetString("Lingua")]["MapExpl"], true,8);
            }
        }
    }
}
