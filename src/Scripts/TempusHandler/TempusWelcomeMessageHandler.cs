using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sulla scena della mappa: al primo arrivo sulla mappa Tempus dà il benvenuto al giocatore.
/// La chiave PlayerPrefs "TempusWelcomeMessage" vale 0 all'avvio del gioco (VideoController)
/// e 1 quando il benvenuto è già stato dato o il giocatore è partito per un mondo (TWGUIHandler):
/// tornando sulla mappa da un mondo Tempus non ripete il benvenuto.
/// </summary>
public class TempusWelcomeMessageHandler : MonoBehaviour {

    private const string WelcomeMessageKey = "TempusWelcomeMessage";
    private const float WelcomeSeconds = 8f;

    public static TempusWelcomeMessageHandler Instance { get; private set; }

    protected Dictionary<string, Dictionary<string, string>> dictionary;

    void Awake()
    {
        // Each Awake overwrites Instance; the handler woken last is the one reached through it.
        Instance = this;

        dictionary = new Dictionary<string, Dictionary<string, string>>();
        var sub_IT = new Dictionary<string, string>();
        var sub_EN = new Dictionary<string, string>();

        sub_IT.Add("Welcome", "Benvenuti! Sono Tempus. Scegliete un eroe e partite per l'allenamento: ci sono tante MeteoCard da trovare!");
        sub_EN.Add("Welcome", "Welcome! I'm Tempus. Pick a hero and start training: there are lots of MeteoCards to find!");

        // Add throws on a repeated key, so the two language constants must differ.
        dictionary.Add(GameCommonVariables.LanguageITA, sub_IT);
        dictionary.Add(GameCommonVariables.LanguageENG, sub_EN);
    }

    /// <summary>
    /// Chiamato da TWLevelMover2D quando la mappa è caricata: al primo arrivo (chiave a 0 o assente)
    /// Tempus entra con il messaggio di benvenuto ed esce da solo; poi la chiave passa a 1.
    /// </summary>
    public void TempusExitWithMessage()
    {
        // Absent or 0 means not yet welcomed; any other value skips the welcome.
        bool alreadyWelcomed = PlayerPrefs.HasKey(WelcomeMessageKey) && PlayerPrefs.GetInt(WelcomeMessageKey) != 0;
        if (alreadyWelcomed)
        {
            return;
        }

        // A "Lingua" outside the two languages added in Awake throws KeyNotFoundException here,
        // before the key is set.
        TempusHandler.Tempus.callWithMessage(dictionary[PlayerPrefs.GetString("Lingua")]["Welcome"], true, WelcomeSeconds);

        PlayerPrefs.SetInt(WelcomeMessageKey, 1);
        // Save writes at once, so the flag survives the app closing.
        PlayerPrefs.Save();
    }
}
