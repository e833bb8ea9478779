/*
 * Shows the narrator's speech balloon with a line of text and hides it again, either on request or
 * after a delay. The text is looked up by key in an Italian and an English phrase table, or passed
 * in directly. Awake publishes the instance through the static Tempus property, builds both tables
 * and hides the balloon, so callers need Awake to have run before they speak. Every speak call
 * cancels any pending timed exit before showing the new text, and these methods keep isInTheScene
 * in step with the balloon's active state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tempus, il narratore: compare con il suo fumetto, dice una frase in italiano o in inglese e se ne va.
/// Mettere questo componente su un oggetto della scena che resta sempre attivo (non sul fumetto stesso):
/// "balloon" viene acceso e spento, e le attese prima di andarsene sono coroutine di questo componente.
/// </summary>
public class TempusHandler : MonoBehaviour {

    /// <summary>Il Tempus della scena corrente (impostato in Awake).</summary>
    public static TempusHandler Tempus { get; private set; }

    /// <summary>Tempus con il suo fumetto: attivo mentre parla.</summary>
    public GameObject balloon;
    /// <summary>Il testo dentro il fumetto.</summary>
    public Text testo;

    /// <summary>Vero mentre Tempus è in scena (fumetto visibile).</summary>
    public bool isInTheScene;

    /// <summary>
    /// The outer key is a language constant from GameCommonVariables and the inner key is a phrase
    /// id. Both inner tables hold the same ids, so any id that works in one language works in the
    /// other.
    /// </summary>
    protected Dictionary<string, Dictionary<string, string>> dictionary;

    /// <summary>
    /// Both inner tables are filled completely and only then added to the outer table, so
    /// callByDictionary never sees a half-built language.
    /// </summary>
    void Awake()
    {
        // Assigned first, so the static ends up pointing at whichever TempusHandler woke last if a
        // scene holds more than one.
        Tempus = this;

        // Dictionary.Add throws ArgumentException on a repeated key, so a duplicated phrase id
        // stops Awake at that line, before the balloon is hidden.
        dictionary = new Dictionary<string, Dictionary<string, string>>();
        var sub_IT = new Dictionary<string, string>();
        var sub_EN = new Dictionary<string, string>();

        // ---------- Tutorial (con Fulmine) ----------
        sub_IT.Add("Tutorial_Fulmen1", "Ciao! Iniziamo l'allenamento con Fulmine. Trascina il dito sullo schermo per far muovere Fulmine.");
        // Each phrase is added as an Italian line followed at once by the English line with the
        // same key. A new phrase needs both lines, or callByDictionary throws for the language
        // that lacks it. The tutorial ids run from Tutorial_Fulmen1 to Tutorial_Fulmen4 and are
        // meant to be asked for in that order.
        sub_EN.Add("Tutorial_Fulmen1", "Hi! Let's start training with Fulmine. Drag your finger across the screen to make Fulmine move.");
        sub_IT.Add("Tutorial_Fulmen2", "Ora tieni il dito fermo sullo schermo: così Fulmine usa il suo potere!");
        sub_EN.Add("Tutorial_Fulmen2", "Now hold your finger still on the screen to use Fulmine's power!");
        sub_IT.Add("Tutorial_Fulmen3", "Tocca le cose intorno a te e scopri che cosa succede!");
        sub_EN.Add("Tutorial_Fulmen3", "Tap the things around you and see what happens!");
        sub_IT.Add("Tutorial_Fulmen4", "Con questo pulsante cambi eroe. Cerca tutte le MeteoCard!");
        sub_EN.Add("Tutorial_Fulmen4", "Use this button to change hero. Find all the MeteoCards!");

        // ---------- MeteoCard ----------
        sub_IT.Add("primacard", "Guarda, è apparsa la tua prima MeteoCard! Toccala per prenderla.");
        // tuttecard and tuttecardG are two separate ids with different texts; a caller must name
        // the one it wants.
        sub_EN.Add("primacard", "Look, your first MeteoCard has appeared! Tap it to collect it.");
        sub_IT.Add("tuttecard", "Complimenti! Hai trovato tutte le MeteoCard degli eroi!");
        sub_EN.Add("tuttecard", "Well done! You have found all the heroes' MeteoCards!");
        sub_IT.Add("tuttecardG", "Hai raccolto tutte le MeteoCard! Che bel lavoro!");
        sub_EN.Add("tuttecardG", "You have collected every MeteoCard! Great job!");

        // ---------- Hotspot 1: il bosco in fiamme (lo risolve Pioggia) ----------
        sub_IT.Add("HS_1", "Oh no, il bosco va a fuoco! Per spegnere le fiamme serve tanta acqua.");
        // Hotspot keys follow one scheme. HS_n is the problem statement, and HS_n_<hero>_1 and _2
        // are a hero's replies. The hero that solves the hotspot has only _1, and each of the
        // other five heroes has both _1 and _2. So hotspot 1 has HS_1_Pluvia_1 but no
        // HS_1_Pluvia_2, and a caller picking a random reply must not ask the solver for _2. Each
        // hotspot therefore holds twelve ids per language: the statement, one success line and ten
        // wrong-hero lines.
        sub_EN.Add("HS_1", "Oh no, the forest is on fire! We need lots of water to put out the flames.");
        sub_IT.Add("HS_1_Pluvia_1", "Evviva, Pioggia! La tua pioggia ha spento tutto il fuoco. Il bosco è salvo!");
        sub_EN.Add("HS_1_Pluvia_1", "Hooray, Pioggia! Your rain put out all the fire. The forest is safe!");
        sub_IT.Add("HS_1_Fulmen_1", "Fulmine non può spegnere il fuoco: prova con un eroe che porta l'acqua!");
        sub_EN.Add("HS_1_Fulmen_1", "Fulmine can't put out a fire: try a hero who brings water!");
        sub_IT.Add("HS_1_Fulmen_2", "Attenzione! Il fulmine accende ancora più fuoco. Qui serve acqua!");
        sub_EN.Add("HS_1_Fulmen_2", "Careful! Lightning starts even more fire. We need water here!");
        sub_IT.Add("HS_1_Nix_1", "La neve si scioglie subito tra le fiamme. Prova con un eroe che fa piovere!");
        sub_EN.Add("HS_1_Nix_1", "Snow melts at once in the flames. Try a hero who makes it rain!");
        sub_IT.Add("HS_1_Nix_2", "La neve non basta per un fuoco così grande. Serve tanta acqua dal cielo!");
        sub_EN.Add("HS_1_Nix_2", "Snow isn't enough for such a big fire. We need lots of water from the sky!");
        sub_IT.Add("HS_1_Ventum_1", "Il vento soffia sulle fiamme e le fa crescere! Serve un eroe che porta l'acqua.");
        sub_EN.Add("HS_1_Ventum_1", "Wind blows on the flames and makes them bigger! We need a hero who brings water.");
        sub_IT.Add("HS_1_Ventum_2", "Soffiare non spegne questo fuoco. Chi può far cadere tanta pioggia?");
        sub_EN.Add("HS_1_Ventum_2", "Blowing won't put out this fire. Who can make lots of rain fall?");
        sub_IT.Add("HS_1_Thermo_1", "Termo porta caldo, e il fuoco è già caldissimo! Serve acqua fresca.");
        sub_EN.Add("HS_1_Thermo_1", "Termo brings heat, and the fire is already very hot! We need cool water.");
        sub_IT.Add("HS_1_Thermo_2", "Il calore non spegne le fiamme. Prova con un eroe che fa piovere!");
        sub_EN.Add("HS_1_Thermo_2", "Heat can't put out flames. Try a hero who makes it rain!");
        sub_IT.Add("HS_1_Nubes_1", "Le nuvole fanno ombra, ma non spengono il fuoco. Serve la pioggia!");
        sub_EN.Add("HS_1_Nubes_1", "Clouds make shade, but they can't put out fire. We need rain!");
        sub_IT.Add("HS_1_Nubes_2", "Un po' d'ombra non basta contro il fuoco. Serve tanta acqua!");
        sub_EN.Add("HS_1_Nubes_2", "A little shade isn't enough against fire. We need lots of water!");

        // ---------- Hotspot 2: i rovi che bloccano la steppa (li brucia Fulmine) ----------
        sub_IT.Add("HS_2", "Che groviglio di rovi! Bloccano la strada nella steppa. Chi può bruciarli?");
        // Hotspot 2 is solved by Fulmen, which has the single _1 line. Pluvia, Nix, Ventum, Thermo
        // and Nubes each have two replies.
        sub_EN.Add("HS_2", "What a tangle of brambles! They block the path across the steppe. Who can burn them?");
        sub_IT.Add("HS_2_Fulmen_1", "Evviva, Fulmine! I tuoi fulmini hanno bruciato i rovi. La strada è libera!");
        sub_EN.Add("HS_2_Fulmen_1", "Hooray, Fulmine! Your lightning burned the brambles. The path is clear!");
        sub_IT.Add("HS_2_Pluvia_1", "La pioggia bagna i rovi, ma loro restano lì. Serve un eroe che li bruci!");
        sub_EN.Add("HS_2_Pluvia_1", "Rain makes the brambles wet, but they stay there. We need a hero who can burn them!");
        sub_IT.Add("HS_2_Pluvia_2", "Con l'acqua i rovi crescono ancora di più! Prova con un lampo dal cielo.");
        sub_EN.Add("HS_2_Pluvia_2", "Water makes brambles grow even more! Try a flash from the sky.");
        sub_IT.Add("HS_2_Nix_1", "La neve copre i rovi, ma loro restano lì. Bisogna bruciarli!");
        sub_EN.Add("HS_2_Nix_1", "Snow covers the brambles, but they stay there. We need to burn them!");
        sub_IT.Add("HS_2_Nix_2", "Il freddo non fa sparire i rovi. Prova con un eroe che lancia i lampi!");
        sub_EN.Add("HS_2_Nix_2", "Cold won't make the brambles go away. Try a hero who throws lightning bolts!");
        sub_IT.Add("HS_2_Ventum_1", "Il vento scuote i rovi, ma sono troppo forti. Bisogna bruciarli!");
        sub_EN.Add("HS_2_Ventum_1", "Wind shakes the brambles, but they are too strong. We need to burn them!");
        sub_IT.Add("HS_2_Ventum_2", "Soffiare non basta: i rovi sono ben piantati. Prova con un lampo!");
        sub_EN.Add("HS_2_Ventum_2", "Blowing isn't enough: the brambles hold on tight. Try a flash of lightning!");
        sub_IT.Add("HS_2_Thermo_1", "Il caldo di Termo secca i rovi, ma non li brucia. Serve un fulmine!");
        sub_EN.Add("HS_2_Thermo_1", "Termo's heat dries the brambles, but doesn't burn them. We need lightning!");
        sub_IT.Add("HS_2_Thermo_2", "Il calore non basta per togliere i rovi. Prova con un eroe che lancia i lampi!");
        sub_EN.Add("HS_2_Thermo_2", "Heat isn't enough to clear the brambles. Try a hero who throws lightning bolts!");
        sub_IT.Add("HS_2_Nubes_1", "Le nuvole fanno ombra sui rovi, ma loro restano. Serve un lampo che li bruci!");
        sub_EN.Add("HS_2_Nubes_1", "Clouds shade the brambles, but they stay. We need a flash of lightning to burn them!");
        sub_IT.Add("HS_2_Nubes_2", "Con un po' d'ombra i rovi non se ne vanno. Chi può bruciarli?");
        sub_EN.Add("HS_2_Nubes_2", "A little shade won't make the brambles go away. Who can burn them?");

        // ---------- Hotspot 3: i raggi roventi del sole nel deserto (li copre Nuvola) ----------
        sub_IT.Add("HS_3", "Che caldo nel deserto! I raggi del sole bruciano tutto. Bisogna fare un po' d'ombra.");
        // Hotspot 3 is solved by Nubes, so HS_3_Nubes_2 does not exist. The other five tags,
        // Fulmen, Pluvia, Nix, Ventum and Thermo, each have _1 and _2.
        sub_EN.Add("HS_3", "It's so hot in the desert! The sun's rays burn everything. We need to make some shade.");
        sub_IT.Add("HS_3_Nubes_1", "Evviva, Nuvola! Le tue nuvole coprono il sole. Che bella ombra fresca!");
        sub_EN.Add("HS_3_Nubes_1", "Hooray, Nuvola! Your clouds cover the sun. What nice cool shade!");
        sub_IT.Add("HS_3_Fulmen_1", "Un fulmine non ferma i raggi del sole. Serve qualcosa che faccia ombra!");
        sub_EN.Add("HS_3_Fulmen_1", "Lightning can't stop the sun's rays. We need something that makes shade!");
        sub_IT.Add("HS_3_Fulmen_2", "Il fulmine fa ancora più caldo! Prova a mettere qualcosa davanti al sole.");
        sub_EN.Add("HS_3_Fulmen_2", "Lightning makes it even hotter! Try putting something in front of the sun.");
        sub_IT.Add("HS_3_Pluvia_1", "La pioggia si asciuga subito con questo sole! Prova a coprire i raggi.");
        sub_EN.Add("HS_3_Pluvia_1", "The rain dries up at once in this sun! Try covering the rays.");
        sub_IT.Add("HS_3_Pluvia_2", "L'acqua non basta contro questo sole. Serve un eroe che faccia ombra!");
        sub_EN.Add("HS_3_Pluvia_2", "Water isn't enough against this sun. We need a hero who makes shade!");
        sub_IT.Add("HS_3_Nix_1", "Oh, la neve si scioglie subito sotto questo sole! Serve un po' d'ombra.");
        sub_EN.Add("HS_3_Nix_1", "Oh, snow melts at once under this sun! We need some shade.");
        sub_IT.Add("HS_3_Nix_2", "Il freddo della neve dura poco nel deserto. Chi può coprire il sole?");
        sub_EN.Add("HS_3_Nix_2", "The snow's cold doesn't last long in the desert. Who can cover the sun?");
        sub_IT.Add("HS_3_Ventum_1", "Il vento soffia sabbia calda, ma il sole scotta ancora. Serve ombra!");
        sub_EN.Add("HS_3_Ventum_1", "The wind blows hot sand, but the sun still burns. We need shade!");
        sub_IT.Add("HS_3_Ventum_2", "Soffiare non ferma i raggi del sole. Prova con un eroe che porta le nuvole!");
        sub_EN.Add("HS_3_Ventum_2", "Blowing can't stop the sun's rays. Try a hero who brings clouds!");
        sub_IT.Add("HS_3_Thermo_1", "Termo porta altro caldo, e qui fa già caldissimo! Serve ombra.");
        sub_EN.Add("HS_3_Thermo_1", "Termo brings more heat, and it's already very hot here! We need shade.");
        sub_IT.Add("HS_3_Thermo_2", "No, niente altro caldo! Bisogna mettere qualcosa davanti ai raggi.");
        sub_EN.Add("HS_3_Thermo_2", "No more heat, please! We need to put something in front of the rays.");

        // ---------- Hotspot 4: la nebbia al faro sul mare (la soffia via Vento) ----------
        sub_IT.Add("HS_4", "Che nebbia fitta vicino al faro! Non si vede niente. Chi può spazzarla via?");
        // Hotspot 4 is solved by Ventum, which alone has only _1.
        sub_EN.Add("HS_4", "What thick fog by the lighthouse! We can't see a thing. Who can blow it away?");
        sub_IT.Add("HS_4_Ventum_1", "Evviva, Vento! Hai soffiato via la nebbia. Ora il faro si vede benissimo!");
        sub_EN.Add("HS_4_Ventum_1", "Hooray, Vento! You blew the fog away. Now we can see the lighthouse!");
        sub_IT.Add("HS_4_Fulmen_1", "Il lampo illumina per un attimo, ma la nebbia resta. Serve un soffio forte!");
        sub_EN.Add("HS_4_Fulmen_1", "The flash lights things up for a moment, but the fog stays. We need a strong gust!");
        sub_IT.Add("HS_4_Fulmen_2", "La luce del fulmine non basta: la nebbia è ancora lì. Chi può soffiarla via?");
        sub_EN.Add("HS_4_Fulmen_2", "Lightning's light isn't enough: the fog is still there. Who can blow it away?");
        sub_IT.Add("HS_4_Pluvia_1", "La pioggia non toglie la nebbia, anzi la fa più fitta! Prova con un eroe che soffia forte.");
        sub_EN.Add("HS_4_Pluvia_1", "Rain doesn't clear the fog, it makes it thicker! Try a hero who blows hard.");
        sub_IT.Add("HS_4_Pluvia_2", "Con l'acqua la nebbia non se ne va. Serve un soffio forte!");
        sub_EN.Add("HS_4_Pluvia_2", "Water won't make the fog go away. We need a strong gust!");
        sub_IT.Add("HS_4_Nix_1", "La neve cade nella nebbia, ma non la toglie. Serve un soffio forte!");
        sub_EN.Add("HS_4_Nix_1", "Snow falls through the fog, but doesn't clear it. We need a strong gust!");
        sub_IT.Add("HS_4_Nix_2", "Il freddo non fa sparire la nebbia. Chi può spingerla lontano?");
        sub_EN.Add("HS_4_Nix_2", "Cold won't make the fog disappear. Who can push it far away?");
        sub_IT.Add("HS_4_Thermo_1", "Un po' di caldo non basta: la nebbia è troppo grande. Serve il vento!");
        sub_EN.Add("HS_4_Thermo_1", "A little heat isn't enough: the fog is too big. We need wind!");
        sub_IT.Add("HS_4_Thermo_2", "Il calore non toglie tutta questa nebbia. Prova con un eroe che soffia forte!");
        sub_EN.Add("HS_4_Thermo_2", "Heat can't clear all this fog. Try a hero who blows hard!");
        sub_IT.Add("HS_4_Nubes_1", "Altre nuvole? La nebbia è già una nuvola bassa! Serve un soffio forte.");
        sub_EN.Add("HS_4_Nubes_1", "More clouds? Fog is already a low cloud! We need a strong gust.");
        sub_IT.Add("HS_4_Nubes_2", "Le nuvole fanno la nebbia ancora più fitta. Chi può soffiarla via?");
        sub_EN.Add("HS_4_Nubes_2", "Clouds make the fog even thicker. Who can blow it away?");

        // ---------- Hotspot 5: il ghiaccio che blocca il sentiero artico (lo scioglie Termo) ----------
        sub_IT.Add("HS_5", "Il ghiaccio tiene fermi i massi e blocca il sentiero. Bisogna scioglierlo!");
        // Hotspot 5 is solved by Thermo, with HS_5_Thermo_1 only; asking for HS_5_Thermo_2 throws.
        sub_EN.Add("HS_5", "The ice holds the boulders and blocks the path. We need to melt it!");
        sub_IT.Add("HS_5_Thermo_1", "Evviva, Termo! Il tuo calore ha sciolto il ghiaccio. Il sentiero è libero!");
        sub_EN.Add("HS_5_Thermo_1", "Hooray, Termo! Your heat melted the ice. The path is clear!");
        sub_IT.Add("HS_5_Fulmen_1", "Il fulmine non scioglie il ghiaccio. Serve un eroe che porta il caldo!");
        sub_EN.Add("HS_5_Fulmen_1", "Lightning can't melt the ice. We need a hero who brings heat!");
        sub_IT.Add("HS_5_Fulmen_2", "Il ghiaccio è troppo duro per un lampo. Prova a scaldarlo!");
        sub_EN.Add("HS_5_Fulmen_2", "The ice is too hard for a flash of lightning. Try warming it up!");
        sub_IT.Add("HS_5_Pluvia_1", "Con questo freddo la pioggia diventa ghiaccio! Serve tanto calore.");
        sub_EN.Add("HS_5_Pluvia_1", "In this cold, rain turns into ice! We need lots of heat.");
        sub_IT.Add("HS_5_Pluvia_2", "Qui l'acqua gela subito! Prova con un eroe che scalda.");
        sub_EN.Add("HS_5_Pluvia_2", "Water freezes at once here! Try a hero who makes things warm.");
        sub_IT.Add("HS_5_Nix_1", "Altra neve? Così il ghiaccio diventa ancora più grande! Serve il caldo.");
        sub_EN.Add("HS_5_Nix_1", "More snow? That makes the ice even bigger! We need heat.");
        sub_IT.Add("HS_5_Nix_2", "Il freddo tiene i massi ancora più fermi. Prova a sciogliere il ghiaccio!");
        sub_EN.Add("HS_5_Nix_2", "Cold holds the boulders even tighter. Try melting the ice!");
        sub_IT.Add("HS_5_Ventum_1", "Qui il vento è gelido e i massi non si muovono. Serve un eroe che scalda!");
        sub_EN.Add("HS_5_Ventum_1", "The wind is icy here and the boulders won't move. We need a hero who brings heat!");
        sub_IT.Add("HS_5_Ventum_2", "Soffiare non scioglie il ghiaccio. Chi può scaldarlo?");
        sub_EN.Add("HS_5_Ventum_2", "Blowing won't melt the ice. Who can warm it up?");
        sub_IT.Add("HS_5_Nubes_1", "Le nuvole coprono il sole e fa ancora più freddo! Serve il caldo.");
        sub_EN.Add("HS_5_Nubes_1", "Clouds hide the sun and it gets even colder! We need heat.");
        sub_IT.Add("HS_5_Nubes_2", "All'ombra il ghiaccio non si scioglie. Prova con un eroe che scalda!");
        sub_EN.Add("HS_5_Nubes_2", "Ice won't melt in the shade. Try a hero who makes things warm!");

        // ---------- Hotspot 6: il burrone con l'albero secco (Neve fa rotolare una grande palla di neve) ----------
        sub_IT.Add("HS_6", "Che burrone profondo! Qui ci vorrebbe una grande palla di neve che rotoli giù.");
        // Hotspot 6 is solved by Nix, with HS_6_Nix_1 only. The other five heroes have two lines
        // each, which completes the six hotspots.
        sub_EN.Add("HS_6", "What a deep ravine! We need a big snowball to roll down here.");
        sub_IT.Add("HS_6_Nix_1", "Evviva, Neve! La grande palla di neve è rotolata giù. Ora si può passare!");
        sub_EN.Add("HS_6_Nix_1", "Hooray, Neve! The big snowball rolled down. Now we can get across!");
        sub_IT.Add("HS_6_Fulmen_1", "Il fulmine non fa rotolare niente. Serve una grande palla di neve!");
        sub_EN.Add("HS_6_Fulmen_1", "Lightning can't make anything roll. We need a big snowball!");
        sub_IT.Add("HS_6_Fulmen_2", "Un lampo non basta per passare il burrone. Prova con un eroe che fa la neve!");
        sub_EN.Add("HS_6_Fulmen_2", "A flash of lightning won't get us across the ravine. Try a hero who makes snow!");
        sub_IT.Add("HS_6_Pluvia_1", "Con la pioggia non si fa una palla di neve. Serve un eroe del freddo!");
        sub_EN.Add("HS_6_Pluvia_1", "You can't make a snowball with rain. We need a hero of the cold!");
        sub_IT.Add("HS_6_Pluvia_2", "Con l'acqua non si passa il burrone. Serve tanta neve!");
        sub_EN.Add("HS_6_Pluvia_2", "Water won't get us across the ravine. We need lots of snow!");
        sub_IT.Add("HS_6_Ventum_1", "Il vento soffia, ma la palla è troppo piccola. Serve tanta neve per farla grande!");
        sub_EN.Add("HS_6_Ventum_1", "The wind blows, but the ball is too small. We need lots of snow to make it big!");
        sub_IT.Add("HS_6_Ventum_2", "Soffiare non basta qui. Prova con un eroe che fa la neve!");
        sub_EN.Add("HS_6_Ventum_2", "Blowing isn't enough here. Try a hero who makes snow!");
        sub_IT.Add("HS_6_Thermo_1", "Il caldo scioglie la neve! Qui serve il freddo per fare una grande palla.");
        sub_EN.Add("HS_6_Thermo_1", "Heat melts the snow! Here we need cold to make a big snowball.");
        sub_IT.Add("HS_6_Thermo_2", "Niente caldo qui, o la palla di neve si scioglie! Prova con un eroe del freddo.");
        sub_EN.Add("HS_6_Thermo_2", "No heat here, or the snowball will melt! Try a hero of the cold.");
        sub_IT.Add("HS_6_Nubes_1", "Le nuvole non fanno rotolare la palla. Serve tanta neve!");
        sub_EN.Add("HS_6_Nubes_1", "Clouds can't make the ball roll. We need lots of snow!");
        sub_IT.Add("HS_6_Nubes_2", "Un po' d'ombra non aiuta a passare il burrone. Prova con un eroe che fa la neve!");
        sub_EN.Add("HS_6_Nubes_2", "A little shade won't get us across the ravine. Try a hero who makes snow!");

        // Only these two languages exist, and any other lang passed to callByDictionary throws
        // KeyNotFoundException.
        dictionary.Add(GameCommonVariables.LanguageITA, sub_IT);
        dictionary.Add(GameCommonVariables.LanguageENG, sub_EN);

        // All'inizio Tempus non è in scena.
        isInTheScene = false;
        // Needs balloon assigned in the inspector; if it is not, this line throws after the tables
        // and the static are already set.
        balloon.SetActive(false);
    }

    /// <summary>
    /// Tempus dice la frase "key" nella lingua "lang" ("IT"/"EN").
    /// Se leaveAfter è vero se ne va da solo dopo "seconds" secondi.
    /// </summary>
    public void callByDictionary(string lang, string key, bool leaveAfter, float seconds)
    {
        // Both indexers throw KeyNotFoundException for a missing language or id, before
        // callWithMessage runs, so a bad key leaves the balloon and any pending exit untouched.
        // Example: callByDictionary(LanguageENG, "HS_4", true, 3) shows the English fog line and
        // hides it after 3 s.
        callWithMessage(dictionary[lang][key], leaveAfter, seconds);
    }

    /// <summary>
    /// Tempus entra in scena e dice "text".
    /// Se leaveAfter è vero se ne va da solo dopo "seconds" secondi.
    /// </summary>
    public void callWithMessage(string text, bool leaveAfter, float seconds)
    {
        // Una nuova frase annulla un'uscita già programmata.
        StopAllCoroutines();

        // If Tempus is already speaking, only the text is replaced and the balloon stays active.
        testo.text = text;
        balloon.SetActive(true);
        // Set together with the balloon, so other code can test isInTheScene instead of the
        // balloon object.
        isInTheScene = true;

        // With leaveAfter false the balloon stays until sendAway or sendAwayWithDelay, and seconds
        // is ignored.
        if (leaveAfter)
        {
            StartCoroutine(LeaveAfter(seconds));
        }
    }

    /// <summary>Tempus esce subito di scena.</summary>
    public void sendAway()
    {
        // Hides at once but does not stop a pending LeaveAfter. Unless a new phrase cancels it
        // first, that coroutine later calls sendAway again, which only hides an already hidden
        // balloon.
        balloon.SetActive(false);
        isInTheScene = false;
    }

    /// <summary>Tempus esce di scena dopo "seconds" secondi (sostituisce un'uscita già programmata).</summary>
    public void sendAwayWithDelay(float seconds)
    {
        // Replaces any pending exit and works whether or not Tempus is shown. Example:
        // callWithMessage(text, true, 5), then sendAwayWithDelay(2) one second later, hides the
        // balloon at 3 s instead of 5 s.
        StopAllCoroutines();
        StartCoroutine(LeaveAfter(seconds));
    }

    /// <summary>
    /// This is the only coroutine the component starts, which is why the public methods cancel it
    /// with StopAllCoroutines.
    /// </summary>
    private IEnumerator LeaveAfter(float seconds)
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the balloon stays up
        // until sendAway is called directly.
        yield return new WaitForSeconds(seconds);
        // Ends through sendAway, so isInTheScene drops together with the balloon.
        sendAway();
    }
}
