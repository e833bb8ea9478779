/*
 * Shows an information card about a natural phenomenon, or the Gran Sasso massif, in the player's
 * chosen language, and hides it again. Awake fills one text table per language, keyed by strings
 * such as "neve_titolo1", and registers both tables under the language codes from
 * GameCommonVariables. PresentCardsWithImage reads the language from the PlayerPrefs key "Lingua"
 * and loads the card sprite from Resources. It then copies the card's texts and four stat values
 * into the UI fields, activates the panel and sets the animator flag "active" to true. DismissCard
 * sets that flag to false and starts HidePanel, which hides the panel one second later. Both paths
 * write CentraleLevelManager.LevelManager.isShowingCard, which this class keeps true while a card
 * is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Derives from MonoBehaviour through ActivableSpot, since it uses Awake, StartCoroutine and
/// StopAllCoroutines, and it takes the animator it drives from that base. Its Text, panel and
/// scrollbar references are filled for each card. Every lookup goes through dictionary, so Awake
/// must have run before PresentCardsWithImage is called.
/// </summary>
public class CardHandler : ActivableSpot {

    /// <summary>
    /// Receives the card artwork each case loads from Resources. The sprite is replaced on every
    /// successful presentation and is never cleared when the card is dismissed.
    /// </summary>
    public SpriteRenderer cardImage;

    /// <summary>
    /// Shows the synopsis stored under "&lt;card&gt;_sinossi". Every card in both tables defines
    /// this key, so every case sets it without a check.
    /// </summary>
    public Text sinossi;
    /// <summary>
    /// First heading and paragraph. Every case fills them and nothing here ever deactivates them,
    /// so this is the one text section that is always visible on a card.
    /// </summary>
    public Text titolo1, testo1;
    /// <summary>
    /// Second section. PresentCardsWithImage activates it at the start of each call, and only the
    /// arcobaleno, pioggia and uragano cases switch it off again. The gransasso case keeps it
    /// visible and fills it.
    /// </summary>
    public Text titolo2, testo2;
    /// <summary>
    /// Third section. It is activated at the start of each call but filled only by the bufera,
    /// folgorite and fulmine cases; every other case hides it. Bufera and folgorite also hide it
    /// when the current language table has no "&lt;card&gt;_titolo3" key.
    /// </summary>
    public Text titolo3, testo3;
    /// <summary>
    /// Card name, taken from "&lt;card&gt;_titoloCarta". Every case sets it.
    /// </summary>
    public Text titoloCarta;

    /// <summary>
    /// The four stat value texts receive the strings stored under "&lt;card&gt;_potenza",
    /// "_rarita", "_bellezza" and "_velocita". The strings are shown as they are, with no parsing,
    /// and in the tables they are digits from 1 to 5. The gransasso case empties all four, because
    /// its entries hold no stats.
    /// </summary>
    public Text PotenzaVal;
    public Text RaritaVal;
    public Text BellezzaVal;
    public Text VelocitaVal;

    /// <summary>
    /// Labels shown beside the stat values. They are set from the language-level keys "potenza",
    /// "rarita", "bellezza" and "velocita" at the start of every presentation, and only the
    /// gransasso case empties them afterwards.
    /// </summary>
    public Text Potenza;
    public Text Rarita;
    public Text Bellezza;
    public Text Velocita;

    /// <summary>
    /// Root object of the card UI. Every case switches it on as one of its last steps, and
    /// HidePanel switches it off one second after a dismissal.
    /// </summary>
    public GameObject panel;
    /// <summary>
    /// Switched on at the very start of PresentCardsWithImage, before the card name is even
    /// checked, and switched off again only in HidePanel.
    /// </summary>
    public GameObject buttonExit;
    /// <summary>
    /// HidePanel sets it back to 1 while the panel is being hidden, so the next card opens at that
    /// scroll position and not where the previous reader left off.
    /// </summary>
    public Scrollbar scroll;

    /// <summary>
    /// Maps a language code to a table from text key to string. Inside each table, a key is either
    /// one of the four stat labels or "&lt;card&gt;_&lt;field&gt;". In that pattern &lt;card&gt;
    /// matches a case label in PresentCardsWithImage, and &lt;field&gt; is sinossi, titolo1 to
    /// titolo3, testo1 to testo3, titoloCarta or a stat name. The map is empty until Awake has run,
    /// and the two tables do not hold the same set of keys.
    /// </summary>
    protected Dictionary<string, Dictionary<string, string>> dictionary;

    /// <summary>
    /// Unity calls this once when the component is loaded, before Start, so the tables exist before
    /// any presentation. Each Dictionary.Add throws ArgumentException on a key already present, so
    /// any key may appear only once per language, and one repeated key aborts the whole of Awake.
    /// </summary>
    void Awake()
    {
        dictionary = new Dictionary<string, Dictionary<string, string>>();

        // The two tables are built as locals and stored in dictionary only at the end of Awake.
        // Until every Add above has succeeded, dictionary stays empty.
        Dictionary<string, string> dictionaryIta = new Dictionary<string, string>();
        Dictionary<string, string> dictionaryEng = new Dictionary<string, string>();

        // Labels shared by all cards. PresentCardsWithImage looks up these four keys before it
        // even looks at the card name, so both tables must keep them.
        dictionaryIta.Add("potenza", "Potenza");
        dictionaryIta.Add("rarita", "Rarità");
        dictionaryIta.Add("bellezza", "Bellezza");
        dictionaryIta.Add("velocita", "Velocità");

        // Same four keys as in the Italian table, because the label lookups do not depend on the
        // card being shown.
        dictionaryEng.Add("potenza", "Power");
        dictionaryEng.Add("rarita", "Rarity");
        dictionaryEng.Add("bellezza", "Beauty");
        dictionaryEng.Add("velocita", "Speed");

        #region Italiano

        //Gran Sasso
        dictionaryIta.Add("gransasso_sinossi", "Il Gran Sasso d'Italia è il massiccio montuoso più alto degli Appennini continentali (2912 metri slm). " +
            "È situato nell'Appennino centrale, interamente in Abruzzo, e al confine fra le province de L'Aquila, Teramo e Pescara. " +
            "È tutelato dall'istituzione del Parco Nazionale del Gran Sasso e Monti della Laga.");
        // The Gran Sasso entries have a synopsis, two sections and a title, but no stat keys and
        // no third section. The gransasso case reads only these keys and empties the stat texts,
        // so stat keys added here would never appear.
        dictionaryIta.Add("gransasso_titolo1", "Geomorfologia");
        dictionaryIta.Add("gransasso_testo1", "Originatosi 6 milioni di anni fa nel Miocene, presenta scenari paesaggistici diversi nei due versanti: quello aquilano scosceso e quello teramano più aspro e roccioso. Dal punto di vista geologico è un massiccio di origine sedimentaria costituito da calcari, dolomia e marne.");
        dictionaryIta.Add("gransasso_titolo2", "Flora e Fauna");
        dictionaryIta.Add("gransasso_testo2", "Ospita una grande varietà di specie animali e vegetali. Il più imponente è l'orso marsicano, della famiglia dell’orso bruno. Sono presenti esemplari tipici degli Appennini: il lupo appenninico, la volpe, il cinghiale ed il daino. Fra i rapaci troviamo l'aquila reale, il falco, la poiana comune lo sparviero, mentre fra i rettili va segnalata la vipera dell'Orsini. La flora è formata da faggi, pioppi, carpini, cerri. Troviamo inoltre la stella alpina appenninica, rarissima su queste montagne.");
        dictionaryIta.Add("gransasso_titoloCarta", "Il Gran Sasso");

        //Cards Nuvola
        dictionaryIta.Add("arcobaleno_sinossi", "L'arcobaleno è un fenomeno ottico, cioè un gioco del cielo che trasforma in un arco di tanti colori la luce del sole, " +
            "che ci appare bianca, ma è in realtà composta dal rosso, dall'arancione, dal giallo, dal verde, dal blu, dall'indaco e dal violetto.");
        // The Italian rainbow entry has only a first section. The arcobaleno case reads titolo1
        // and testo1 and then hides the second and third sections.
        dictionaryIta.Add("arcobaleno_titolo1", "Un prisma d'acqua");
        dictionaryIta.Add("arcobaleno_testo1", "Una goccia è come un prisma, che divide i raggi di luce bianca nei colori dell'arcobaleno. " +
            "Per questo possiamo ammirare l'arcobaleno quando piove e al tempo stesso c'è il sole.");
        dictionaryIta.Add("arcobaleno_titoloCarta", "L'arcobaleno");
        // Stat values are stored as strings because they go straight into Text.text. All four must
        // exist for every card except gransasso, since each case indexes them with no ContainsKey
        // check, and a missing key throws KeyNotFoundException partway through filling the card.
        dictionaryIta.Add("arcobaleno_potenza", "1");
        dictionaryIta.Add("arcobaleno_rarita", "3");
        dictionaryIta.Add("arcobaleno_bellezza", "5");
        dictionaryIta.Add("arcobaleno_velocita", "1");

        //Bufera di neve
        dictionaryIta.Add("bufera_sinossi", "La tormenta o bufera di neve è una tempesta di neve molto violenta accompagnata da forti venti e nevicate.");
        // The Italian blizzard entry stops at titolo2 and testo2. The bufera case checks for
        // bufera_titolo3, so with this table the third section is hidden rather than read.
        dictionaryIta.Add("bufera_titolo1", "Il cuscinetto d'aria");
        dictionaryIta.Add("bufera_testo1", "Le nevicate più intense si verificano quando una massa d'aria fredda, che fa da \"cuscino\", si va a scontrare con una calda-umida, che scorre in quota sopra quella fredda.");
        dictionaryIta.Add("bufera_titolo2", "La tempesta perfetta");
        dictionaryIta.Add("bufera_testo2", "La bufera di neve più intensa mai registrata si verificò nel 1972 in Iran, colpì la zona dell'Ardakan, nel sud del Paese e causò 4000 vittime.");
        dictionaryIta.Add("bufera_titoloCarta", "La bufera di neve");
        // Stat values match the English bufera entry, like every card's stats in the two tables,
        // so the numbers on a card are the same whichever language is selected.
        dictionaryIta.Add("bufera_potenza", "5");
        dictionaryIta.Add("bufera_rarita", "3");
        dictionaryIta.Add("bufera_bellezza", "2");
        dictionaryIta.Add("bufera_velocita", "2");

        //Correnti
        dictionaryIta.Add("correnti_sinossi", "Una corrente termica è una corrente d’aria che sale verso l’alto. Si forma quando la terra scaldata dal sole cede calore agli strati dell’atmosfera più vicini al suolo. L’aria vicino al terreno diventa così più calda e leggera e tende a salire verso l’alto.");
        // Two sections, as the correnti case expects: it fills sections one and two and hides the
        // third.
        dictionaryIta.Add("correnti_titolo1", "Un aiuto agli alianti");
        dictionaryIta.Add("correnti_testo1", "Gli alianti, cioè gli aerei senza motore, sfruttano le termiche per volare.");
        dictionaryIta.Add("correnti_titolo2", "…e agli uccelli migratori");
        dictionaryIta.Add("correnti_testo2", "Molti uccelli migratori, che devono percorrere migliaia di chilometri, per risparmiare energia preziosa sfruttano nei loro spostamenti in volo le correnti termiche.");
        dictionaryIta.Add("correnti_titoloCarta", "Le correnti termiche");
        // The stat keys are added in a different order here than for the other cards. Order has no
        // effect on Dictionary lookups; only the presence of each key matters.
        dictionaryIta.Add("correnti_rarita", "1");
        dictionaryIta.Add("correnti_bellezza", "1");
        dictionaryIta.Add("correnti_velocita", "3");
        dictionaryIta.Add("correnti_potenza", "3");

        //Folgorite
        dictionaryIta.Add("folgorite_sinossi", "La folgorite è una scultura naturale che si crea quando un fulmine colpisce un terreno sabbioso e ricco di quarzo (un minerale). Il calore della scarica elettrica fonde la sabbia, dando vita a forme bellissime e fragili come il vetro.");
        // Two sections in Italian. The folgorite case checks folgorite_titolo3 before using it, so
        // this table leads to the third section being hidden.
        dictionaryIta.Add("folgorite_titolo1", "Fulmine pietrificato");
        dictionaryIta.Add("folgorite_testo1", "È un altro nome della folgorite, che sembra nata dall'incantesimo di un mago capace di trasformare in pietra la luce del fulmine.");
        dictionaryIta.Add("folgorite_titolo2", "Sculture da museo");
        dictionaryIta.Add("folgorite_testo2", "La più grande folgorite conservata si trova al Museo di Storia Naturale dell'Università di Yale ed è lunga  4,9 metri.");
        dictionaryIta.Add("folgorite_titoloCarta", "La folgorite");
        dictionaryIta.Add("folgorite_potenza", "1");
        dictionaryIta.Add("folgorite_rarita", "5");
        dictionaryIta.Add("folgorite_bellezza", "5");
        dictionaryIta.Add("folgorite_velocita", "1");

        //Fulmine
        dictionaryIta.Add("fulmine_sinossi", "Il fulmine è una scarica di elettricità prodotta durante un temporale.");
        // Fulmine defines titolo3 and testo3 in Italian as well as in English. The fulmine case
        // reads them without a ContainsKey check, so removing either key from either table would
        // make that case throw.
        dictionaryIta.Add("fulmine_titolo1", "Il fratello del fulmine");
        dictionaryIta.Add("fulmine_testo1", "Ogni fulmine è sempre accompagnato da un tuono. Vediamo prima il fulmine e poi sentiamo il tuono perché la luce viaggia ad una velocità superiore a quella del suono.");
        dictionaryIta.Add("fulmine_titolo2", "Cime tempestose");
        dictionaryIta.Add("fulmine_testo2", "Alberi, antenne, ombrelli attirano più facilmente i fulmini. Stai lontano da loro durante i temporali!");
        dictionaryIta.Add("fulmine_titolo3", "That is hot!");
        dictionaryIta.Add("fulmine_testo3", "Un fulmine ha una temperatura di circa 33mila gradi ed è quindi 5 volte più caldo della superficie del sole.");
        dictionaryIta.Add("fulmine_titoloCarta", "Il fulmine");
        dictionaryIta.Add("fulmine_potenza", "5");
        dictionaryIta.Add("fulmine_rarita", "3");
        dictionaryIta.Add("fulmine_bellezza", "4");
        dictionaryIta.Add("fulmine_velocita", "5");

        //Neve
        dictionaryIta.Add("neve_sinossi", "In alcuni casi, il vapore presente nell'aria invece di goccioline di acqua forma piccoli cristalli di ghiaccio che si fondono insieme e formano un fiocco di neve.");
        // Two sections, as the neve case expects: sections one and two are filled and the third is
        // hidden.
        dictionaryIta.Add("neve_titolo1", "Fiocchi che amano la geometria");
        dictionaryIta.Add("neve_testo1", "Non c'è fiocco di neve che sia uguale a un altro. Se li guardassi al microscopio scopriresti che hanno però in comune una forma esagonale. Per fare un fiocco di neve ci vogliono almeno 200 cristalli di ghiaccio.");
        dictionaryIta.Add("neve_titolo2", "Perché la neve è bianca?");
        dictionaryIta.Add("neve_testo2", "La struttura a cristalli della neve riflette tutti i colori di cui la luce è composta, per questo noi la vediamo bianca e ne siamo abbagliati.");
        dictionaryIta.Add("neve_titoloCarta", "La neve");
        dictionaryIta.Add("neve_potenza", "2");
        dictionaryIta.Add("neve_rarita", "2");
        dictionaryIta.Add("neve_bellezza", "4");
        dictionaryIta.Add("neve_velocita", "1");

        //Nuvola
        dictionaryIta.Add("nuvola_sinossi", "L'acqua della terra e dei mari scaldata dal sole diventa vapore, che salendo verso l'alto si raffredda e forma le nuvole, una raccolta di minuscole goccioline di acqua o cristalli di ghiaccio.");
        // nuvola_testo1 is added after the stat keys rather than beside its heading. Insertion
        // order does not affect lookups, so the nuvola case still finds it.
        dictionaryIta.Add("nuvola_titolo1", "Perché le nuvole hanno tanti nomi diversi?");
        dictionaryIta.Add("nuvola_titolo2", "Una nuvola particolare");
        dictionaryIta.Add("nuvola_testo2", "La nebbia è una nuvola che si forma vicino al suolo, riduce la visibilità e non fa quindi vedere gli ostacoli.");
        dictionaryIta.Add("nuvola_titoloCarta", "Le nuvole");
        dictionaryIta.Add("nuvola_potenza", "1");
        dictionaryIta.Add("nuvola_rarita", "1");
        dictionaryIta.Add("nuvola_bellezza", "4");
        dictionaryIta.Add("nuvola_velocita", "2");
        dictionaryIta.Add("nuvola_testo1", "I nomi delle nuvole dipendono dalla forma e dall'altezza a cui si trovano. I cumuli sono grandi e soffici come lo zucchero filato. Gli strati sono piatti e allungati. I cumulonembi sono neri, minacciosi, portano i fulmini e il temporale.");

        //Penitentes
        dictionaryIta.Add("penitentes_sinossi", "I penitentes sono gruppi di colonne di neve appuntite, che possono raggiungere anche i 6 metri di altezza. Si chiamano così perché, messe tutte in fila, ricordano le processioni religiose dei penitenti, vestiti con un cappuccio a punta (in spagnolo penitentes).");
        // Two sections, as the penitentes case expects: it fills the first two and hides the
        // third.
        dictionaryIta.Add("penitentes_titolo1", "Un'origine misteriosa");
        dictionaryIta.Add("penitentes_testo1", "La neve penitente si trova soprattutto in Sud America. Nessuno però ha ancora capito bene quali siano le condizioni perché si formi. Gli abitanti delle Ande tuttora credono che i penitentes siano creati dal vento.");
        dictionaryIta.Add("penitentes_titolo2", "Le fatiche dell'esploratore");
        dictionaryIta.Add("penitentes_testo2", "Uno dei primi a descrivere i penitentes è stato Charles Darwin.");
        dictionaryIta.Add("penitentes_titoloCarta", "I penitentes");
        dictionaryIta.Add("penitentes_potenza", "1");
        dictionaryIta.Add("penitentes_rarita", "5");
        dictionaryIta.Add("penitentes_bellezza", "5");
        dictionaryIta.Add("penitentes_velocita", "1");

        //Pioggia
        dictionaryIta.Add("pioggia_sinossi", "L’acqua della terra e dei mari scaldata dal sole diventa vapore e forma le nuvole. Salendo, il vapore incontra strati di aria più fredda e forma goccioline sempre più grandi e pesanti, che alla fine cadono sulla terra sotto forma di pioggia.");
        // Only one section. The pioggia case reads titolo1 and testo1 and then hides sections two
        // and three.
        dictionaryIta.Add("pioggia_titolo1", "Niente lacrime");
        dictionaryIta.Add("pioggia_testo1", "Non è vero che le gocce di pioggia hanno la forma di una lacrima. Quelle piccole sono quasi sferiche. Le gocce più grandi sono molto appiattite, a forma di panino, quelle più grandi ancora sono a forma di paracadute.");
        dictionaryIta.Add("pioggia_titoloCarta", "La pioggia");
        dictionaryIta.Add("pioggia_potenza", "3");
        dictionaryIta.Add("pioggia_rarita", "1");
        dictionaryIta.Add("pioggia_bellezza", "1");
        dictionaryIta.Add("pioggia_velocita", "3");

        //Termometro
        dictionaryIta.Add("termo_sinossi", "Quando parliamo del tempo che fa, la temperatura è uno degli aspetti di cui ci accorgiamo immediatamente. Misura infatti quanto fa caldo o freddo in un determinato luogo.");
        // Two sections. The termo case fills both and hides the third.
        dictionaryIta.Add("termo_titolo1", "Perché al mare fa più caldo?");
        dictionaryIta.Add("termo_testo1", "Perché l'acqua si raffredda più lentamente della terra e quindi rilascia anche durante l'inverno il calore che ha assorbito durante i caldi mesi estivi.");
        dictionaryIta.Add("termo_titolo2", "Un termometro particolare");
        dictionaryIta.Add("termo_testo2", "Il frinire dei grilli può rivelare la temperatura. Basta contare quanti cri-cri emette il grillo in 8 secondi e poi aggiungere 5.");
        dictionaryIta.Add("termo_titoloCarta", "La temperatura");
        dictionaryIta.Add("termo_potenza", "3");
        dictionaryIta.Add("termo_rarita", "1");
        dictionaryIta.Add("termo_bellezza", "1");
        dictionaryIta.Add("termo_velocita", "1");

        //Uragano
        dictionaryIta.Add("uragano_sinossi", "Un uragano è una violenta tempesta che si forma sopra un oceano, grande fino a 1000 chilometri, con venti che superano i 120 km all'ora. " +
            "Quando raggiunge la terraferma, può sradicare case e alberi e causare allagamenti. I venti ruotano come un vortice intorno a un'area centrale chiamata \"occhio del ciclone\" " +
            "dove stranamente tutto è calmo. Gli uragani si verificano nel periodo tra la fine dell'estate e l'autunno.");
        // Only one section. The uragano case hides sections two and three after filling the first.
        dictionaryIta.Add("uragano_titolo1", "Un fenomeno, tanti nomi");
        dictionaryIta.Add("uragano_testo1", "A seconda dell'area geografica in cui avviene, si parla di uragano, ciclone o tifone... ma si tratta della stessa cosa!");
        dictionaryIta.Add("uragano_titoloCarta", "L'uragano");
        dictionaryIta.Add("uragano_potenza", "5");
        dictionaryIta.Add("uragano_rarita", "3");
        dictionaryIta.Add("uragano_bellezza", "3");
        dictionaryIta.Add("uragano_velocita", "2");

        //Vento
        dictionaryIta.Add("vento_sinossi", "L’atmosfera è lo strato di aria che avvolge la terra, alto 100 chilometri. Quando il sole riscalda il nostro pianeta, si scalda anche l’aria vicina alla terra, che diventa più leggera e sale verso l’alto. Al suo posto scende l’aria fredda, che è più densa e pesante. Il movimento di aria che si crea in questo modo si chiama vento.");
        // Two sections. The vento case fills both and hides the third.
        dictionaryIta.Add("vento_titolo1", "Le autostrade del cielo");
        dictionaryIta.Add("vento_testo1", "Il Jet Stream è un veloce fiume d’aria che scorre nell’atmosfera a 12 chilometri di altezza dalla terra. Gli aerei possono sfruttarlo per andare più veloci.");
        dictionaryIta.Add("vento_titolo2", "I nomi dei venti");
        dictionaryIta.Add("vento_testo2", "Ogni paese ha un nome diverso per i venti. Scopri quelli del posto in cui vivi!");
        dictionaryIta.Add("vento_titoloCarta", "Il vento");
        dictionaryIta.Add("vento_potenza", "5");
        dictionaryIta.Add("vento_rarita", "1");
        dictionaryIta.Add("vento_bellezza", "1");
        dictionaryIta.Add("vento_velocita", "5");
        #endregion

        #region English

        // Gran Sasso
        dictionaryEng.Add("gransasso_sinossi", "The Gran Sasso d'Italia is the highest mountain group of the Appennine chain and reaches 9553 feet above sea level. It is situated in Abruzzo " +
            "between the provinces of L'Aquila, Teramo and Pescara. The whole area is a national park and as such is a protected area.");
        // The English Gran Sasso keys mirror the Italian set exactly: a synopsis, two sections and
        // a title, with no stats. The gransasso case therefore behaves the same in either
        // language.
        dictionaryEng.Add("gransasso_titolo1", "Geography");
        dictionaryEng.Add("gransasso_testo1", "It was formed during the Miocene era over 6 million years ago, presents very different aspects: on the side towards L'Aquila it is a sloping grassland, " +
            "while on the side towards Teramo it is rocky and wild. Geologically it is a massif of sedimentary origin constituted by compact limestone and dolomite.");
        dictionaryEng.Add("gransasso_titolo2", "Fauna and Vegetation");
        dictionaryEng.Add("gransasso_testo2", "It is home to a variety of plants and animals. The largest is the Marsican bear, a type of brown bear. Other animals are the Apennine wolf, the wildcat, the Abruzzo chamois. " +
            "Among the bird in this area there are golden eagles and peregrine falcons. Among the reptiles Orsini's Viper is typical of the Gran Sasso. The woods here are beech, poplars, hornbeam and turkey oak. " +
            "It is also home of the extremely rare Appennine Edelweiss.");
        dictionaryEng.Add("gransasso_titoloCarta", "The Gran Sasso");

        // Cards Nuvola
        dictionaryEng.Add("arcobaleno_sinossi", "Rainbows are optical phenomena, they are a trick the sky plays on us when the sunlight, that we see as white, " +
            "is turned into a semi circular arch of many colors." + 
            "The colors we see are red, orange, yellow, green, blue, indigo and violet. Sunlight is broken down into these colors by the tiny droplets of water that are still in the air during or right after a storm. " +
            "We can see rainbows  when the sun is shining and it's raining at the same time usually in the morning or in the evening.");
        dictionaryEng.Add("arcobaleno_titolo1", "A prism made of water");
        dictionaryEng.Add("arcobaleno_testo1", "A drop is like a prism that breaks down white sunlight into the colors of the rainbow.");
        dictionaryEng.Add("arcobaleno_titolo2", "Double rainbows");
        dictionaryEng.Add("arcobaleno_testo2", "We can often see two rainbows together one inside the other. The outer one is not as bright as the inner one and the colors are arranged the other way around so from violet to red.");
        dictionaryEng.Add("arcobaleno_titoloCarta", "Rainbow");
        dictionaryEng.Add("arcobaleno_potenza", "1");
        dictionaryEng.Add("arcobaleno_rarita", "3");
        dictionaryEng.Add("arcobaleno_bellezza", "5");
        dictionaryEng.Add("arcobaleno_velocita", "1");

        // Bufera di neve
        dictionaryEng.Add("bufera_sinossi", "Blizzards are snowstorms that come with very strong winds and snow or sleet.");
        // The English blizzard entry includes a third section. When the English table is active,
        // the bufera case finds bufera_titolo3 and fills the third section from bufera_titolo3 and
        // bufera_testo3.
        dictionaryEng.Add("bufera_titolo1", "Air cushion");
        dictionaryEng.Add("bufera_testo1", "The heaviest snowfalls happen when a warm, humid mass of air blows over a colder air mass that acts as a sort of \"cushion\"");
        dictionaryEng.Add("bufera_titolo2", "What trouble!");
        dictionaryEng.Add("bufera_testo2", "Blizzards can cause great problems on roads and transportation in general, many towns risk isolation, power cuts and lack of supplies.");
        dictionaryEng.Add("bufera_titolo3", "The perfect storm");
        dictionaryEng.Add("bufera_testo3", "The worst blizzard ever recorded happened in 1972 in Iran. A terrible blizzard hit the area of Ardakan, in the south of the country, and caused 4000 deaths.");
        dictionaryEng.Add("bufera_titoloCarta", "Blizzard");
        dictionaryEng.Add("bufera_potenza", "5");
        dictionaryEng.Add("bufera_rarita", "3");
        dictionaryEng.Add("bufera_bellezza", "2");
        dictionaryEng.Add("bufera_velocita", "2");

        // Correnti
        dictionaryEng.Add("correnti_sinossi", "Convection currents,  more simply called thermals, are rising masses " +
            "of air. These masses form when the sun heats the ground and this heat is released into the surrounding air near the ground. " +
            "This air becomes warm and lighter and rises towards the sky.");
        // Same key set as the Italian entry, including the stat keys listed rarita first.
        dictionaryEng.Add("correnti_titolo1", "Helping gliders");
        dictionaryEng.Add("correnti_testo1", "Gliders, which are aircraft without engines, take advantage of thermals to fly. Their long wings are supported by the warm rising air so they can defy gravity and fly higher and higher.");
        dictionaryEng.Add("correnti_titolo2", "...and migrating birds.");
        dictionaryEng.Add("correnti_testo2", "many migrating birds, who in their travels must fly thousands of miles, can save precious energy using thermals.");
        dictionaryEng.Add("correnti_titoloCarta", "Thermals");
        dictionaryEng.Add("correnti_rarita", "1");
        dictionaryEng.Add("correnti_bellezza", "1");
        dictionaryEng.Add("correnti_velocita", "3");
        dictionaryEng.Add("correnti_potenza", "3");

        // Folgorite
        dictionaryEng.Add("folgorite_sinossi", "When lightning strikes the ground, " +
            "the heat from its electricity melts the sand and the result is a thin tube of melted minerals such as  quartz called a fulgurite." +
            " It is a natural sculpture and very fragile too!");
        // Three sections in English against two in Italian. The folgorite case's ContainsKey test
        // is what lets the same code show three sections in English and two in Italian.
        dictionaryEng.Add("folgorite_titolo1", "Fossil lightning");
        dictionaryEng.Add("folgorite_testo1", "This is another name for fulgurites. They look like lightning bolts turned to stone by a wizard.");
        dictionaryEng.Add("folgorite_titolo2", "Shape");
        dictionaryEng.Add("folgorite_testo2", "Fulgurites look a lot like tree roots, they are irregular and can range from few inches to almost 16 feet long.");
        dictionaryEng.Add("folgorite_titolo3", "Museum sculptures");
        dictionaryEng.Add("folgorite_testo3", "The biggest fulgurite on display is at the Science Museum at the University of Yale and it is 16 feet long. They are hard to preserve whole because they are so fragile.");
        dictionaryEng.Add("folgorite_titoloCarta", "Fulgurite");
        dictionaryEng.Add("folgorite_potenza", "1");
        dictionaryEng.Add("folgorite_rarita", "5");
        dictionaryEng.Add("folgorite_bellezza", "5");
        dictionaryEng.Add("folgorite_velocita", "1");

        // Fulmine
        dictionaryEng.Add("fulmine_sinossi", "Lightning is an electrical discharge created by imbalances between heavy dark storm clouds called  " +
            "cumulonimbus and the ground or within the clouds themselves");
        // The fulmine_titolo3 and fulmine_testo3 keys below are required, because the fulmine case
        // reads them unconditionally.
        dictionaryEng.Add("fulmine_titolo1", "Lightning's brother");
        dictionaryEng.Add("fulmine_testo1", "Whenever lightning strikes there is also thunder. The booming sound you hear " +
            "during storms is caused by the movement of the air crossed by the lightning bolt. Light travels faster than sound so we always see lightning before hearing thunder. " +
            " Since sound travels 0,62 miles in roughly 3 seconds  you can calculate how far a storm is from you by counting the seconds between a flash of lightning and the sound of thunder");
        dictionaryEng.Add("fulmine_titolo2", " Wuthering heights");
        dictionaryEng.Add("fulmine_testo2", "Lightning is attracted by trees, antennas, umbrellas and other tall structures. Stay away from these during a storm, stay safe!");
        dictionaryEng.Add("fulmine_titolo3", "Ouch! That's hot!");
        dictionaryEng.Add("fulmine_testo3", "A lightning bolt's temperature is about 60 thousand degrees Fahrenheit which is five times hotter than the surface of the sun.");
        dictionaryEng.Add("fulmine_titoloCarta", "Lightning");
        dictionaryEng.Add("fulmine_potenza", "5");
        dictionaryEng.Add("fulmine_rarita", "3");
        dictionaryEng.Add("fulmine_bellezza", "4");
        dictionaryEng.Add("fulmine_velocita", "5");

        // Neve
        dictionaryEng.Add("neve_sinossi", "Clouds don't only let rain fall, in some cases the water vapor in the air instead of forming droplets of water, freezes into tiny crystals when the weather " +
            "is cold and when these stick together they form snowflakes that fall slowly to the ground. Snow builds up on the ground forming a soft white blanket only when the temperature is very cold, " +
            "if not snowflakes melt before even reaching the ground.");
        // Same key set as the Italian neve entry: two sections, a title and four stats.
        dictionaryEng.Add("neve_titolo1", "Snowflakes love geometry");
        dictionaryEng.Add("neve_testo1", "There are no two snowflakes that are alike. If you observe them with a microscope you can see though that they all have a basic hexagonal shape. " +
            "It takes at least 200 snow crystals to form one snowflake.");
        dictionaryEng.Add("neve_titolo2", "Why is snow white?");
        dictionaryEng.Add("neve_testo2", "Snow's crystal structure reflects all the colors white light is made of so we see snow as blinding white.");
        dictionaryEng.Add("neve_titoloCarta", "Snow");
        dictionaryEng.Add("neve_potenza", "2");
        dictionaryEng.Add("neve_rarita", "2");
        dictionaryEng.Add("neve_bellezza", "4");
        dictionaryEng.Add("neve_velocita", "1");

        // Nuvola
        dictionaryEng.Add("nuvola_sinossi", "The water vapor that is created when the sun shines on bodies of water rises into the atmosphere and, when it cools, forms clouds." +
            " So clouds are made of tiny drops of water or ice crystals, which can then fall back onto the Earth as rain, snow or hail and go back to being a part of rivers, " +
            "lakes, glaciers, underground reservoirs and oceans.");
        // As in the Italian table, nuvola_testo1 is added at the end of this block. Only its
        // presence matters to the nuvola case.
        dictionaryEng.Add("nuvola_titolo1", "Why do clouds have so many names?");
        dictionaryEng.Add("nuvola_titolo2", "A strange cloud");
        dictionaryEng.Add("nuvola_testo2", "Fog is a cloud that lies close to the  ground, often forming in the evening or early morning. " +
            "Fog is very dangerous for cars and ships because it limits visibility greatly so obstacles aren't seen until one is very close.");
        dictionaryEng.Add("nuvola_titoloCarta", "Cloud");
        dictionaryEng.Add("nuvola_potenza", "1");
        dictionaryEng.Add("nuvola_rarita", "1");
        dictionaryEng.Add("nuvola_bellezza", "4");
        dictionaryEng.Add("nuvola_velocita", "2");
        dictionaryEng.Add("nuvola_testo1", "Cirrus, cumulonimbus, nimbostratus are only three of the names that have been given to the various types of clouds. " +
            "These are divided into types by their form and altitude. Cumulus clouds are big and white and look like cotton candy. Stratus clouds are flat and hide the blue sky from our sight while " +
            "cumulonimbus are giant dark clouds that bring storms and lightning.");

        // Penitentes
        dictionaryEng.Add("penitentes_sinossi", "Penitentes are high-altitude snow formations that are hardened, elongated, closely spaced, sometimes up to 19 feet high and pointing " +
            "towards the general direction of the sun. They have this name (in Spanish) because the groups of these formations look like people in a procession bowing their heads while " +
            "wearing a white cloak with a pointed hood.");
        // Same key set as the Italian penitentes entry: two sections, a title and four stats.
        dictionaryEng.Add("penitentes_titolo1", "A mysterious origin");
        dictionaryEng.Add("penitentes_testo1", "The penitentes snow formations are found principally in " +
            "South America at high altitudes where there are shallow valleys where the sun never shines and the snow is not deep. " +
            "When the snow melts, dirt is mixed with the melt water and this creates deep grooves thus forming columns of snow. Little is known about how exactly they are formed." +
            "but the local populations of the Andes believe that the Penitentes are formed by the wind.");
        dictionaryEng.Add("penitentes_titolo2", "A hard-working explorer");
        dictionaryEng.Add("penitentes_testo2", "One of the first European explorers to describe the penitentes was Charles Darwin, who wrote about the difficulties he encountered when crossing a penitentes formation in Argentina.");
        dictionaryEng.Add("penitentes_titoloCarta", "Penitentes");
        dictionaryEng.Add("penitentes_potenza", "1");
        dictionaryEng.Add("penitentes_rarita", "5");
        dictionaryEng.Add("penitentes_bellezza", "5");
        dictionaryEng.Add("penitentes_velocita", "1");

        // Pioggia
        dictionaryEng.Add("pioggia_sinossi", "Water on Earth's surface is heated by the Sun and becomes water vapor which rises into the atmosphere and at the same time cools off becoming clouds. " +
            "The higher it rises the colder it gets and the tiny droplets clash together becoming bigger and heavier and eventually fall to the ground as rain.");
        dictionaryEng.Add("pioggia_titolo1", "Not tears");
        dictionaryEng.Add("pioggia_testo1", "It's not true that raindrops have the same shape as tears. The smallest raindrops are spherical. " +
            "The larger ones are quite flat like a hamburger bun, the biggest ones look like parachutes.");
        dictionaryEng.Add("pioggia_titolo2", "All the rain in the world");
        dictionaryEng.Add("pioggia_testo2", "If all the water in the atmosphere fell as rain at the same time all over the planet there would be a depth of 1 inch of water, the same as the diameter of a 50 cent dollar coin.");
        dictionaryEng.Add("pioggia_titolo3", "Mugginess");
        dictionaryEng.Add("pioggia_testo3", "When the concentration of water vapor in the air is high and the temperature is warm the atmosphere cannot absorb any more water vapor so our body's sweat does not evaporate making us feel sticky.");
        dictionaryEng.Add("pioggia_titoloCarta", "Rain");
        dictionaryEng.Add("pioggia_potenza", "3");
        dictionaryEng.Add("pioggia_rarita", "1");
        dictionaryEng.Add("pioggia_bellezza", "1");
        dictionaryEng.Add("pioggia_velocita", "3");

        // Termometro
        dictionaryEng.Add("termo_sinossi", "When we talk about the weather the temperature is one of the first things we feel. Temperature is a measurement of how cold or hot it is in a certain place. The Sun does not heat our planet in the same way all over. There are areas that the sun's rays reach more directly like the Equator, here the temperature is higher, and others like the North and South Poles where the rays are more slanted so the temperatures here are colder.");
        dictionaryEng.Add("termo_titolo1", "Why is it cold on top of a mountain?");
        dictionaryEng.Add("termo_testo1", "Because as the altitude increases the temperature decreases (about 43,7°F lower every 3280 feet)");
        dictionaryEng.Add("termo_titolo2", "Why is it warmer at the seaside?");
        dictionaryEng.Add("termo_testo2", "Because water releases heat more slowly that the ground does, so in winter the bodies of water release heat that was absorbed during the warmer months.");
        dictionaryEng.Add("termo_titolo3", "A singular thermometer");
        dictionaryEng.Add("termo_testo3", "Crickets' chirps can tell us what the temperature is. All you need to do is to count how many chirps a cricket makes in 8 seconds and add 5 to this number.");
        dictionaryEng.Add("termo_titoloCarta", "Temperature");
        dictionaryEng.Add("termo_potenza", "3");
        dictionaryEng.Add("termo_rarita", "1");
        dictionaryEng.Add("termo_bellezza", "1");
        dictionaryEng.Add("termo_velocita", "1");

        // Uragano
        dictionaryEng.Add("uragano_sinossi", "A hurricane is a huge storm that forms over open ocean. It can be up to 60 miles across and have strong winds spiraling inward and upward at speeds of 74 mph. " +
            "When they come onto land, the heavy rain, strong winds and large waves can damage buildings, trees and cars and cause floods. Hurricanes rotate in a vortex around an “eye” which strangely is the calmest part. Hurricanes usually form between the end of summer and autumn.");
        dictionaryEng.Add("uragano_titolo1", "One phenomenon, many names");
        dictionaryEng.Add("uragano_testo1", "Depending on the geographical area hurricanes have different names like typhoon or cyclone but they are all the same thing.");
        dictionaryEng.Add("uragano_titolo2", "Cute names");
        dictionaryEng.Add("uragano_testo2", "The World Meteorological Organization uses different sets of names " +
            "depending on the part of the world the storm is in. In the U.S. only women’s names were used until 1979, when it was decided that they should alternate a list that included men’s names too. " +
            "It seams that using names makes it easier to warn populations of thier arrival especially if there are more than one around. The list of names is in alphabetical order too.");
        dictionaryEng.Add("uragano_titoloCarta", "Hurricane");
        dictionaryEng.Add("uragano_potenza", "5");
        dictionaryEng.Add("uragano_rarita", "3");
        dictionaryEng.Add("uragano_bellezza", "3");
        dictionaryEng.Add("uragano_velocita", "2");

        // Vento
        dictionaryEng.Add("vento_sinossi", "The atmosphere is a 62 miles thick layer of air that surrounds the Earth. The weight of the atmosphere on the ground is called air pressure. As the sun warms the Earth’s surface, the atmosphere warms too. Warm air, which weighs less than cold air, rises. Then cool air moves in and replaces the rising warm air. This movement of air is what makes the wind blow.");
        dictionaryEng.Add("vento_titolo1", "Highways in the sky");
        dictionaryEng.Add("vento_testo1", "The Jet Stream is a fast flowing, river of air found in the atmosphere at around 7 miles  above the surface of the Earth. Airplanes can take advantage of this air current to travel faster and reach their destination quicker.");
        dictionaryEng.Add("vento_titolo2", "Names of winds");
        dictionaryEng.Add("vento_testo2", " Every country in the world has different names for the wind depending on the direction it originates from. Learn the names of the winds in your country!");
        dictionaryEng.Add("vento_titolo3", "Energy from the wind");
        dictionaryEng.Add("vento_testo3", "Did you know that wind can be used to produce energy? Once stout windmills were used to harness the wind's power, nowadays more modern and efficient windmills with giant airfoil blades transform movement into electricity.");
        dictionaryEng.Add("vento_titoloCarta", "Wind");
        dictionaryEng.Add("vento_potenza", "5");
        dictionaryEng.Add("vento_rarita", "1");
        dictionaryEng.Add("vento_bellezza", "1");
        dictionaryEng.Add("vento_velocita", "5");

        #endregion

        // Both tables are registered under GameCommonVariables.LanguageITA and LanguageENG.
        // PresentCardsWithImage indexes dictionary with the raw PlayerPrefs "Lingua" string, so
        // that preference must equal one of these two codes exactly, or the first label lookup
        // throws KeyNotFoundException. The sprite paths use the same string, so the card folders
        // under Resources/Cards are named after these codes too.
        dictionary.Add(GameCommonVariables.LanguageITA, dictionaryIta);
        dictionary.Add(GameCommonVariables.LanguageENG, dictionaryEng);
    }

    /// <summary>
    /// Closes the card. It clears isShowingCard on the level manager at once, sets the base
    /// animator's "active" flag to false, and leaves the actual hiding to HidePanel one second
    /// later. If PresentCardsWithImage is called within that second, its StopAllCoroutines cancels
    /// the waiting HidePanel, so the new card is not hidden by it.
    /// </summary>
    public void DismissCard() {
        CentraleLevelManager.LevelManager.isShowingCard = false;
        animator.SetBool("active",false);
        StartCoroutine(HidePanel());
    }

    /// <summary>
    /// Waits one second of scaled game time, then resets the scrollbar, hides the exit button and
    /// deactivates the panel. WaitForSeconds follows Time.timeScale, so with a time scale of 0 the
    /// wait does not end and the panel stays up.
    /// </summary>
    IEnumerator HidePanel(){
        yield return new WaitForSeconds(1f);
        scroll.value = 1;
        buttonExit.SetActive(false);
        panel.SetActive(false);
    }

    /// <summary>
    /// Opens the card named by card, which must be gransasso, arcobaleno, bufera, correnti,
    /// folgorite, fulmine, neve, nuvola, penitentes, pioggia, termo, uragano or vento. Every text
    /// comes from dictionary[language][card + "_" + field], and the language is read again from
    /// PlayerPrefs "Lingua" on each lookup. Any other string matches no case. The exit button, the
    /// TempusHandler calls, the label lookups and the section toggles still run, but the panel is
    /// not shown and isShowingCard keeps its previous value.
    /// </summary>
    public void PresentCardsWithImage(string card) {

        // Turned on before the switch, so it becomes active even for a card name that no case
        // handles.
        buttonExit.SetActive(true);
        // Stops every coroutine running on the TempusHandler.Tempus component and then calls its
        // sendAway method, before anything about this card is read.
        TempusHandler.Tempus.StopAllCoroutines();
        TempusHandler.Tempus.sendAway();

        // The labels are read again on every call because the gransasso case empties them. Without
        // this step, a card opened after the Gran Sasso would show its values with no labels. For
        // example, after gransasso and then neve, these four lines restore the labels before the
        // neve case writes its values.
        Potenza.text = dictionary[PlayerPrefs.GetString("Lingua")]["potenza"];
        Bellezza.text = dictionary[PlayerPrefs.GetString("Lingua")]["bellezza"];
        Rarita.text = dictionary[PlayerPrefs.GetString("Lingua")]["rarita"];
        Velocita.text = dictionary[PlayerPrefs.GetString("Lingua")]["velocita"];

        // Sections two and three start each call visible, so a section hidden by the previous card
        // comes back. Each case then hides only the sections it does not fill.
        titolo3.gameObject.SetActive(true);
        testo3.gameObject.SetActive(true);
        titolo2.gameObject.SetActive(true);
        testo2.gameObject.SetActive(true);

        // Stops this component's own coroutines, which cancels a HidePanel still waiting from a
        // DismissCard less than a second ago. Otherwise that coroutine would deactivate the panel
        // that the case below is about to show.
        StopAllCoroutines();
        // Every case follows the same order: set isShowingCard, load the sprite, throw if it is
        // missing, fill the texts, toggle the sections, then activate the panel and set "active".
        // With language code L, the sprite path is Cards/L/card_<word>_<name>_L. For example, neve
        // loads Cards/L/card_neve_neve_L, while arcobaleno loads Cards/L/card_nuvola_arcobaleno_L.
        switch (card) {
            case "gransasso":
                // The Gran Sasso card has no stats, so labels and values are all emptied below.
                // Its second section stays visible from the reset above; only the third section is
                // hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite gransasso = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_gransasso_" + PlayerPrefs.GetString("Lingua"));
                // Resources.Load returns null when no Sprite exists at the path. The throw ends
                // the method here, after isShowingCard is already true but before any text or the
                // panel changes.
                if (gransasso == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = gransasso;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["gransasso_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["gransasso_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["gransasso_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["gransasso_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["gransasso_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["gransasso_titoloCarta"];
                // The labels are emptied instead of deactivated. The four lines at the top of the
                // method write them back on the next call for any other card.
                Potenza.text = string.Empty;
                Bellezza.text = string.Empty;
                Rarita.text = string.Empty;
                Velocita.text = string.Empty;
                PotenzaVal.text = string.Empty;
		        RaritaVal.text = string.Empty;
		        BellezzaVal.text = string.Empty;
		        VelocitaVal.text = string.Empty;
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                // Activating the panel and setting "active" to true comes after all texts and
                // section toggles in every case, so the card appears already filled.
                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

                case "arcobaleno":
                // Rainbow card: it has one text section, so the second and third sections are both
                // hidden once the texts are written.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                // The sprite name is card_nuvola_arcobaleno_ followed by the language code, not
                // card_arcobaleno_.
                Sprite arcobaleno = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_nuvola_arcobaleno_" + PlayerPrefs.GetString("Lingua"));
                if (arcobaleno == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = arcobaleno;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_testo1"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_titoloCarta"];
                // The values are written after the labels were restored at the top, so from here
                // on both the label and the value of each stat are shown.
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["arcobaleno_velocita"];
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);
                titolo2.gameObject.SetActive(false);
                testo2.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "bufera":
                // The third section is switched on again here, although the top of the method
                // already did so; the ContainsKey branch below then decides. With the Italian
                // table, bufera_titolo3 is absent and the section is hidden; with the English
                // table it is filled.
                titolo3.gameObject.SetActive(true);
                testo3.gameObject.SetActive(true);
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite bufera = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_vento_bufera_" + PlayerPrefs.GetString("Lingua"));
                if (bufera == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = bufera;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_velocita"];
                // Only titolo3 is tested, and testo3 is then read directly. Any table that defines
                // bufera_titolo3 must therefore also define bufera_testo3.
                if (dictionary[PlayerPrefs.GetString("Lingua")].ContainsKey("bufera_titolo3")) {
                    titolo3.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_titolo3"];
                    testo3.text = dictionary[PlayerPrefs.GetString("Lingua")]["bufera_testo3"];
                } else {
                    titolo3.gameObject.SetActive(false);
                    testo3.gameObject.SetActive(false);
                }

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "correnti":
                // Thermals card: the sprite is named card_termo_correnti_ plus the language code.
                // Two sections are filled and the third is hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite correnti = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_termo_correnti_" + PlayerPrefs.GetString("Lingua"));
                if (correnti == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = correnti;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["correnti_velocita"];
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "folgorite":
                // Same pattern as bufera: the third section is switched on and then kept or hidden
                // by the ContainsKey test below.
                titolo3.gameObject.SetActive(true);
                testo3.gameObject.SetActive(true);
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite folgorite = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_fulmine_folgorite_" + PlayerPrefs.GetString("Lingua"));
                if (folgorite == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = folgorite;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_velocita"];
                // As with bufera, this key test covers both third-section fields, so a
                // folgorite_titolo3 without a matching folgorite_testo3 would throw on the next
                // line.
                if (dictionary[PlayerPrefs.GetString("Lingua")].ContainsKey("folgorite_titolo3")) {
                    titolo3.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_titolo3"];
                    testo3.text = dictionary[PlayerPrefs.GetString("Lingua")]["folgorite_testo3"];
                } else {
                    titolo3.gameObject.SetActive(false);
                    testo3.gameObject.SetActive(false);
                }

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "fulmine":
                // Lightning card: it always shows three sections. There is no ContainsKey check,
                // so both tables must keep fulmine_titolo3 and fulmine_testo3.
                titolo3.gameObject.SetActive(true);
                testo3.gameObject.SetActive(true);
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite fulmine = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_fulmine_fulmine_" + PlayerPrefs.GetString("Lingua"));
                if (fulmine == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = fulmine;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_velocita"];
                titolo3.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_titolo3"];
                testo3.text = dictionary[PlayerPrefs.GetString("Lingua")]["fulmine_testo3"];


                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "neve":
                // Snow card: the sprite is card_neve_neve_ plus the language code. Two sections
                // are filled and the third is hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite neve = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_neve_neve_" + PlayerPrefs.GetString("Lingua"));
                if (neve == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = neve;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["neve_velocita"];
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "nuvola":
                // Cloud card: the sprite is card_nuvola_nuvola_ plus the language code. Two
                // sections are filled and the third is hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite nuvola = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_nuvola_nuvola_" + PlayerPrefs.GetString("Lingua"));
                if (nuvola == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = nuvola;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["nuvola_velocita"];
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "penitentes":
                // Penitentes card: the sprite is card_neve_penitentes_ plus the language code. Two
                // sections are filled and the third is hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite penitentes = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_neve_penitentes_" + PlayerPrefs.GetString("Lingua"));
                if (penitentes == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = penitentes;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["penitentes_velocita"];
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "pioggia":
                // Rain card: the sprite is loaded as card_pluvia_pioggia_ plus the language code.
                // Only the first section is filled, and sections two and three are hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Debug.Log("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_pluvia_pioggia" + PlayerPrefs.GetString("Lingua"));
                Sprite pioggia = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_pluvia_pioggia_" + PlayerPrefs.GetString("Lingua"));
                if (pioggia == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = pioggia;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_testo1"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["pioggia_velocita"];
                titolo2.gameObject.SetActive(false);
                testo2.gameObject.SetActive(false);
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "termo":
                // The case label and text keys use termo, while the local variable and the sprite
                // name use temperatura: card_termo_temperatura_ plus the language code.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite temperatura = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_termo_temperatura_" + PlayerPrefs.GetString("Lingua"));
                if (temperatura == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = temperatura;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["termo_velocita"];
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "uragano":
                // Hurricane card: the sprite is card_pluvia_uragano_ plus the language code. Only
                // the first section is filled, and sections two and three are hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite uragano = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_pluvia_uragano_" + PlayerPrefs.GetString("Lingua"));
                if (uragano == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = uragano;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_testo1"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["uragano_velocita"];
                titolo2.gameObject.SetActive(false);
                testo2.gameObject.SetActive(false);
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;

            case "vento":
                // Wind card: the sprite is card_vento_vento_ plus the language code. Two sections
                // are filled and the third is hidden.
                CentraleLevelManager.LevelManager.isShowingCard = true;
                Sprite vento = Resources.Load<Sprite>("Cards/" + PlayerPrefs.GetString("Lingua") + "/card_vento_vento_" + PlayerPrefs.GetString("Lingua"));
                if (vento == null) {
                    throw new Exception("Couldn't find Sprite with name");
                }
                cardImage.sprite = vento;
                sinossi.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_sinossi"];
                titolo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_titolo1"];
                testo1.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_testo1"];
                titolo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_titolo2"];
                testo2.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_testo2"];
                titoloCarta.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_titoloCarta"];
                PotenzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_potenza"];
                RaritaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_rarita"];
                BellezzaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_bellezza"];
                VelocitaVal.text = dictionary[PlayerPrefs.GetString("Lingua")]["vento_velocita"];
                titolo3.gameObject.SetActive(false);
                testo3.gameObject.SetActive(false);

                panel.SetActive(true);
                animator.SetBool("active", true);
                break;
        }
    }

    /// <summary>
    /// Plays the clip at Sounds/Carta_centrale_IN through AudioManager.Main. The trailing false,
    /// false and null are passed to PlayNewSound unchanged, and their meaning is defined there.
    /// </summary>
    public void PlayInSound() {
        AudioManager.Main.PlayNewSound("Sounds/Carta_centrale_IN", false, false, null);
    }

    /// <summary>
    /// Counterpart of PlayInSound, playing Sounds/Carta_centrale_Out with the same three trailing
    /// arguments.
    /// </summary>
    public void PlayOutSound() {
        AudioManager.Main.PlayNewSound("Sounds/Carta_centrale_Out", false, false, null);
    }
}
