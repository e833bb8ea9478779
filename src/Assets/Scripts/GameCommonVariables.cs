/*
 * Holds the fixed strings the game looks things up by: hero sprite and animation names, language
 * codes, the HS_ and tutorial keys under the FRASI heading, info-card names, world object paths,
 * position keys for the Centrale and MainScene controllers, hotspot storage keys, scene names and
 * spawn point names. Each value is declared in a private const or private static field and handed
 * out unchanged through a read-only static property, so callers can read it but never reassign it.
 * Six hero names are also published as public constants, which, unlike the properties, can be used
 * where C# needs a compile-time constant, such as a switch case label. No member computes
 * anything, and none needs another to be called first.
 */
using UnityEngine;


/// <summary>
/// Static, so it cannot be instantiated and every caller shares one copy of each string. The const
/// fields are fixed at compile time. The static string fields take their values from their
/// initializers before first use. They are private and no member here writes to them, so the
/// getters keep returning those initial values.
/// </summary>
public static class GameCommonVariables {

	//SPRITE NAMES -ONLY HEROS 
	private const string fulmine = "Fulmine";
	private const string pioggia = "Pioggia";
	private const string neve = "Neve";
	private const string vento = "Vento";
	private const string nuvola = "Nuvola";
	private const string termo = "Termo";
	/// <summary>
	/// Public aliases of the private hero names. Because they are const, code in another assembly
	/// compiled against them gets the literal copied in, so a changed value reaches it only after
	/// it is rebuilt. The properties Fulmine to Termo further down return the same strings through
	/// a getter instead.
	/// </summary>
	public const string Fulmine_Name = fulmine;
	public const string Pioggia_Name = pioggia;
	public const string Neve_Name = neve;
	public const string Vento_Name = vento;
	public const string Nuvola_Name = nuvola;
	public const string Termo_Name = termo;
	/// <summary>
	/// This block holds a mix of values: the selectedHero key, which is spelled like its field, the
	/// two jump directions Left and Right, and the two names read through Corre_tuttiPG and
	/// FineSaltoAndroid. None of them is one of the six hero sprite names, despite the heading
	/// above.
	/// </summary>
	private const string selectedHero = "selectedHero";
	private const string jumpToLeft = "Left";
	private const string jumpToRight = "Right";
	private const string corre_tuttiPG = "Corre";
	private const string fineSaltoAndroid = "TrasportoTransizione";

	//ANIMATION HEROS
	private const string fulmine_rutto = "Rutto";
	/// <summary>
	/// Animation names for the Fulmine hero. These are plain strings, so a misspelling compiles
	/// without error and only shows up when something looks the name up at runtime. Keep each value
	/// spelled exactly as the name it has to match, case included.
	/// </summary>
	private const string fulmine_action = "Fulmina";
	private const string fulmine_yeah = "Fulmina_Yeah";
	private const string fulmine_imbarazzato = "Fulmina_Imbarazzato";
	private const string fulmine_base = "Fulmina_Base";
	private const string fulmine_deluso = "Fulmina_Deluso";
	private const string fulmine_fulminato = "Fulminato";
	private const string fulmine_supercorsaA = "SuperCorsaA";
	private const string fulmine_supercorsaC = "SuperCorsaC";

	/// <summary>
	/// This action name is the same text as the hero's sprite name "Pioggia". The Vento, Nuvola and
	/// Neve action names also equal their sprite names. Fulmine's action is "Fulmina", and Termo
	/// has separate hot and cold actions instead, so text alone cannot tell a sprite name from an
	/// action name for those four heroes.
	/// </summary>
	private const string pioggia_action = "Pioggia";
	private const string pioggia_yeah = "Pioggia_Yeah";
	private const string pioggia_imbarazzato = "Pioggia_Imbarazzato";
	private const string pioggia_base = "Pioggia_Base";
	private const string pioggia_deluso = "Pioggia_Deluso";
	private const string pioggia_ghiaccio = "Pioggia_Ghiaccio";
	/// <summary>
	/// Pioggia's two transport names hold exactly the same strings as Neve's (Trasporto_A and
	/// Trasporto_B), so both heroes resolve to one pair of names. Editing one pair without the
	/// other makes them diverge.
	/// </summary>
	private const string pioggia_trasportoA = "Trasporto_A";
	private const string pioggia_trasportoB = "Trasporto_B";
	private const string pioggia_eco = "Pioggia_Eco";

	private const string vento_scoreggia = "Scoreggia";
	private const string vento_action = "Vento";
	private const string vento_yeah = "Vento_Yeah";
	private const string vento_imbarazzato = "Vento_Imbarazzato";
	private const string vento_base = "Vento_Base";
	private const string vento_deluso = "Vento_Deluso";
	/// <summary>
	/// Vento and Nuvola pair an A clip with a C clip (TornadoA/TornadoC, NuvolaA/NuvolaC), as
	/// Fulmine and Termo do, while Pioggia and Neve pair A with B.
	/// </summary>
	private const string vento_tornadoA = "TornadoA";
	private const string vento_tornadoC = "TornadoC";
	private const string vento_eco = "Vento_Eco";

	/// <summary>
	/// Nuvola has no imbarazzato name, unlike Fulmine, Pioggia, Vento and Termo, and no
	/// Nuvola_imbarazzato getter exists further down. Neve has the same gap.
	/// </summary>
	private const string nuvola_forbici = "Forbici";
	private const string nuvola_action = "Nuvola";
	private const string nuvola_yeah = "Nuvola_Yeah";
	private const string nuvola_base = "Nuvola_Base";
	private const string nuvola_deluso = "Nuvola_Deluso";
	/// <summary>
	/// The field names say trasporto, but the values are NuvolaA and NuvolaC; any lookup sees only
	/// the values.
	/// </summary>
	private const string nuvola_trasportoA = "NuvolaA";
	private const string nuvola_trasportoC = "NuvolaC";
	private const string nuvola_drago = "Drago";
	private const string nuvola_eco = "Nuvola_Eco";

	/// <summary>
	/// Termo is the only hero with two action names, Termo_Hot and Termo_Cold, plus
	/// Passaggio_Potere under termo_change_state. This class holds no state that chooses between
	/// them.
	/// </summary>
	private const string termo_action_hot = "Termo_Hot";
	private const string termo_action_cold = "Termo_Cold";
	private const string termo_yeah = "Termo_Yeah";
	private const string termo_imbarazzato = "Termo_Imbarazzato";
	private const string termo_base = "Termo_Base";
	private const string termo_deluso = "Termo_Deluso";
	private const string termo_surfA = "SurfA";
	private const string termo_surfC = "SurfC";
	private const string termo_change_state = "Passaggio_Potere";
	private const string termo_eco = "Termo_Eco";

	/// <summary>
	/// Neve has no imbarazzato name but has Neve_Sotterrata, which no other hero shares.
	/// </summary>
	private const string neve_action = "Neve";
	private const string neve_yeah = "Neve_Yeah";
	private const string neve_base = "Neve_Base";
	private const string neve_deluso = "Neve_Deluso";
	private const string neve_trasportoA = "Trasporto_A";
	private const string neve_trasportoB = "Trasporto_B";
	private const string neve_sotterrata = "Neve_Sotterrata";
	private const string neve_eco = "Neve_Eco";

	//LANGUAGE
	private const string languageITA = "IT";
	/// <summary>
	/// Two-letter language codes, IT and EN, exposed as LanguageITA and LanguageENG. They are the
	/// only language values defined here.
	/// </summary>
	private const string languageENG = "EN";

	//FRASI
	private const string hS1Fulmen1 = "HS_1_Fulmen_1";
	/// <summary>
	/// These keys follow one pattern, HS_&lt;group&gt;_&lt;name&gt;_&lt;index&gt;, with groups 1 to
	/// 6 and index 1 or 2. Each field name is the key without underscores and with its first letter
	/// lowered. Each of the six groups declares eleven keys: two for five of the names and one for
	/// the remaining name. In group 1 that single name is Pluvia (only HS_1_Pluvia_1). Field name
	/// and value must be kept in step by hand when a key is added.
	/// </summary>
	private const string hS1Fulmen2 = "HS_1_Fulmen_2";
	private const string hS1Pluvia1 = "HS_1_Pluvia_1";
	private const string hS1Nix1 = "HS_1_Nix_1";
	private const string hS1Nix2 = "HS_1_Nix_2";
	private const string hS1Ventum1 = "HS_1_Ventum_1";
	private const string hS1Ventum2 = "HS_1_Ventum_2";
	private const string hS1Thermo1 = "HS_1_Thermo_1";
	private const string hS1Thermo2 = "HS_1_Thermo_2";
	private const string hS1Nubes1 = "HS_1_Nubes_1";
	private const string hS1Nubes2 = "HS_1_Nubes_2";

	/// <summary>
	/// In group 2 the single name is Fulmen (only HS_2_Fulmen_1). Pluvia_2 is declared before
	/// Pluvia_1 here, which changes nothing, since each key is a separate field.
	/// </summary>
	private const string hS2Fulmen1 = "HS_2_Fulmen_1";
	private const string hS2Pluvia2 = "HS_2_Pluvia_2";
	private const string hS2Pluvia1 = "HS_2_Pluvia_1";
	private const string hS2Nix1 = "HS_2_Nix_1";
	private const string hS2Nix2 = "HS_2_Nix_2";
	private const string hS2Ventum1 = "HS_2_Ventum_1";
	private const string hS2Ventum2 = "HS_2_Ventum_2";
	private const string hS2Thermo1 = "HS_2_Thermo_1";
	private const string hS2Thermo2 = "HS_2_Thermo_2";
	private const string hS2Nubes1 = "HS_2_Nubes_1";
	private const string hS2Nubes2 = "HS_2_Nubes_2";

	/// <summary>
	/// In group 3 the single name is Nubes: HS_3_Nubes_1 has no second key.
	/// </summary>
	private const string hS3Fulmen1 = "HS_3_Fulmen_1";
	private const string hS3Fulmen2 = "HS_3_Fulmen_2";
	private const string hS3Pluvia1 = "HS_3_Pluvia_1";
	private const string hS3Pluvia2 = "HS_3_Pluvia_2";
	private const string hS3Nix1 = "HS_3_Nix_1";
	private const string hS3Nix2 = "HS_3_Nix_2";
	private const string hS3Ventum1 = "HS_3_Ventum_1";
	private const string hS3Ventum2 = "HS_3_Ventum_2";
	private const string hS3Thermo1 = "HS_3_Thermo_1";
	private const string hS3Thermo2 = "HS_3_Thermo_2";
	private const string hS3Nubes1 = "HS_3_Nubes_1";

	/// <summary>
	/// In group 4 the single name is Ventum: only HS_4_Ventum_1 exists.
	/// </summary>
	private const string hS4Fulmen1 = "HS_4_Fulmen_1";
	private const string hS4Fulmen2 = "HS_4_Fulmen_2";
	private const string hS4Pluvia1 = "HS_4_Pluvia_1";
	private const string hS4Pluvia2 = "HS_4_Pluvia_2";
	private const string hS4Nix1 = "HS_4_Nix_1";
	private const string hS4Nix2 = "HS_4_Nix_2";
	private const string hS4Ventum1 = "HS_4_Ventum_1";
	private const string hS4Thermo1 = "HS_4_Thermo_1";
	private const string hS4Thermo2 = "HS_4_Thermo_2";
	private const string hS4Nubes1 = "HS_4_Nubes_1";
	private const string hS4Nubes2 = "HS_4_Nubes_2";

	/// <summary>
	/// In group 5 the single name is Thermo: only HS_5_Thermo_1 exists.
	/// </summary>
	private const string hS5Fulmen1 = "HS_5_Fulmen_1";
	private const string hS5Fulmen2 = "HS_5_Fulmen_2";
	private const string hS5Pluvia1 = "HS_5_Pluvia_1";
	private const string hS5Pluvia2 = "HS_5_Pluvia_2";
	private const string hS5Nix1 = "HS_5_Nix_1";
	private const string hS5Nix2 = "HS_5_Nix_2";
	private const string hS5Ventum1 = "HS_5_Ventum_1";
	private const string hS5Ventum2 = "HS_5_Ventum_2";
	private const string hS5Thermo1 = "HS_5_Thermo_1";
	private const string hS5Nubes1 = "HS_5_Nubes_1";
	private const string hS5Nubes2 = "HS_5_Nubes_2";

	/// <summary>
	/// In group 6 the single name is Nix: only HS_6_Nix_1 exists.
	/// </summary>
	private const string hS6Fulmen1 = "HS_6_Fulmen_1";
	private const string hS6Fulmen2 = "HS_6_Fulmen_2";
	private const string hS6Pluvia1 = "HS_6_Pluvia_1";
	private const string hS6Pluvia2 = "HS_6_Pluvia_2";
	private const string hS6Nix1 = "HS_6_Nix_1";
	private const string hS6Ventum1 = "HS_6_Ventum_1";
	private const string hS6Ventum2 = "HS_6_Ventum_2";
	private const string hS6Thermo1 = "HS_6_Thermo_1";
	private const string hS6Thermo2 = "HS_6_Thermo_2";
	private const string hS6Nubes1 = "HS_6_Nubes_1";
	private const string hS6Nubes2 = "HS_6_Nubes_2";

	/// <summary>
	/// Four tutorial keys, all for Fulmen. The first two are read through properties named
	/// Tutorial_Frase1 and Tutorial_Frase2, while the last two are read through properties that
	/// keep their field names.
	/// </summary>
	private const string tutorial_Fulmen1 = "Tutorial_Fulmen1";
	private const string tutorial_Fulmen2 = "Tutorial_Fulmen2";
	private const string tutorial_Fulmen3 = "Tutorial_Fulmen3";
	private const string tutorial_Fulmen4 = "Tutorial_Fulmen4";

	//Info_Card
	private static string cardFulmine = "Fulmine";
	/// <summary>
	/// From here on the values are static fields rather than const, so they cannot serve as
	/// compile-time constants. The card names equal the hero sprite names exactly, so CardFulmine,
	/// Fulmine and Fulmine_Name all return "Fulmine".
	/// </summary>
	private static string cardPioggia = "Pioggia";
	private static string cardNeve = "Neve";
	private static string cardVento = "Vento";
	private static string cardNuvola = "Nuvola";
	private static string cardTermo = "Termo";
	/// <summary>
	/// Each PH card name is the plain card name with a PH prefix. The two are independent fields,
	/// so renaming a card means editing both.
	/// </summary>
	private static string cardPHfulmine = "PHFulmine";
	private static string cardPHpioggia = "PHPioggia";
	private static string cardPHneve = "PHNeve";
	private static string cardPHvento = "PHVento";
	private static string cardPHnuvola = "PHNuvola";
	private static string cardPHtermo = "PHTermo";

	//World Object
	private static string boscoPath = "World/Bosco";
	/// <summary>
	/// Each path is World, a slash, and a place name. The getters do no joining, so the full path,
	/// prefix and separator included, is stored here.
	/// </summary>
	private static string steppaPath = "World/Steppa";
	private static string marePath = "World/Mare";
	private static string articoPath = "World/Artico";
	private static string grottaPath = "World/Grotta";

	// Centrale Controller
	private static string centraleCurrentRightLevel = "centraleCurrentRightLevel";
	/// <summary>
	/// Keys for the Centrale controller, each spelled exactly like its field. Renaming a field
	/// leaves its key unchanged. Editing a value changes the key that every reader and writer of it
	/// uses, so anything stored under the old text no longer matches.
	/// </summary>
	private static string centraleCurrentLeftLevel = "centraleCurrentLeftLevel";
	private static string cameraCentralePositionX = "cameraCentralePositionX";
	private static string targetCentralePositionX = "targetCentralePositionX";
	private static string centraleCurrentWorldStartX = "centraleCurrentWorldStartX";
	private static string centraleCurrentFarPointX = "centraleCurrentFarPointX";

	// MainScene Controller
	private static string mainSceneCurrentRightLevel = "mainSceneCurrentRightLevel";
	/// <summary>
	/// The same kinds of key for the MainScene controller, plus targetMainScenePositionY, which has
	/// no Centrale counterpart. It is the only Y key in the class.
	/// </summary>
	private static string mainSceneCurrentLeftLevel = "mainSceneCurrentLeftLevel"; 
	private static string cameraMainScenePositionX = "cameraMainScenePositionX";
	private static string targetMainScenePositionX = "targetMainScenePositionX"; 
	private static string targetMainScenePositionY = "targetMainScenePositionY";
	private static string mainSceneCurrentWorldStartX = "mainSceneCurrentWorldStartX";
	private static string mainSceneCurrentFarPointX = "mainSceneCurrentFarPointX";

	// Storage PlayerPrefs -> Hotspot
	private static string hotspotBosco = "hotspotBosco";
	/// <summary>
	/// The heading marks these as PlayerPrefs keys. Each is "hotspot" followed by a place name.
	/// Changing a value here leaves any entry already stored under the old key unreachable through
	/// this name.
	/// </summary>
	private static string hotspotRovi = "hotspotRovi";
	private static string hotspotDeserto = "hotspotDeserto";
	private static string hotspotFaro = "hotspotFaro";
	private static string hotspotArtico = "hotspotArtico";
	private static string hotspotBurrone = "hotspotBurrone";

	// Scene
	private static string mainScene = "mainScene";
	/// <summary>
	/// Scene names; each value is spelled like its own field.
	/// </summary>
	private static string leftScene = "leftScene";
	private static string rightScene = "rightScene";

	/// <summary>
	/// Unlike the keys above, most of these names start with a capital (MainLoopBkg, NearLeft,
	/// NearRight, CenterSpawn); spawnPoint is the exception.
	/// </summary>
	private static string spawnPoint = "spawnPoint";
	private static string musicBkg = "MainLoopBkg";
	private static string nearLeft = "NearLeft";
	private static string nearRight = "NearRight";
	private static string centerSpawn = "CenterSpawn";

	/// <summary>
	/// Each Mappa key is the matching hotspot key above with Mappa appended, so the two sets never
	/// share a string. Keep the six pairs in step when adding a place.
	/// </summary>
	private static string hotspotBoscoMappa = "hotspotBoscoMappa";
	private static string hotspotRoviMappa = "hotspotRoviMappa";
	private static string hotspotDesertoMappa = "hotspotDesertoMappa";
	private static string hotspotFaroMappa = "hotspotFaroMappa";
	private static string hotspotArticoMappa = "hotspotArticoMappa";
	private static string hotspotBurroneMappa = "hotspotBurroneMappa";

	/// <summary>
	/// Spelled like its field, and read through CenterOfLevel.
	/// </summary>
	private static string centerOfLevel = "centerOfLevel";

	/// <summary> 
	/// GETTERS
	/// </summary>
	public static string CardPHtermo {
		// The getters start here. Each one only returns its backing field, and none has a setter,
		// which keeps the values fixed for the whole run. Their order does not follow the field
		// order above, so search by name.
		get {
			return cardPHtermo;
		}
	}

	public static string CardPHnuvola {
		get {
			return cardPHnuvola;
		}
	}

	public static string CardPHvento {
		get {
			return cardPHvento;
		}
	}

	public static string CardPHneve {
		get {
			return cardPHneve;
		}
	}

	public static string CardPHpioggia {
		get {
			return cardPHpioggia;
		}
	}

	public static string CardPHfulmine {
		get {
			return cardPHfulmine;
		}
	}

	public static string CardTermo {
		get {
			return cardTermo;
		}
	}

	public static string CardNuvola {
		get {
			return cardNuvola;
		}
	}

	public static string CardVento {
		get {
			return cardVento;
		}
	}

	public static string CardNeve {
		get {
			return cardNeve;
		}
	}

	public static string CardPioggia {
		get {
			return cardPioggia;
		}
	}

	public static string CardFulmine {
		get {
			return cardFulmine;
		}
	}

	/// <summary>
	/// The world paths come back with the World/ prefix already included.
	/// </summary>
	public static string GrottaPath {
		get {
			return grottaPath;
		}
	}

	public static string ArticoPath {
		get {
			return articoPath;
		}
	}

	public static string MarePath {
		get {
			return marePath;
		}
	}

	public static string SteppaPath {
		get {
			return steppaPath;
		}
	}

	public static string BoscoPath {
		get {
			return boscoPath;
		}
	}

	public static string CentraleCurrentRightLevel {
		get {
			return centraleCurrentRightLevel;
		}
	}

	public static string CentraleCurrentLeftLevel {
		get {
			return centraleCurrentLeftLevel;
		}
	}

	public static string CameraCentralePositionX {
		get {
			return cameraCentralePositionX;
		}
	}

	public static string TargetCentralePositionX {
		get {
			return targetCentralePositionX;
		}
	}

	public static string CentraleCurrentWorldStartX {
		get {
			return centraleCurrentWorldStartX;
		}
	}

	public static string CentraleCurrentFarPointX {
		get {
			return centraleCurrentFarPointX;
		}
	}

	/// <summary>
	/// The Mappa hotspot getters run from Burrone back to Bosco, the reverse of their field order.
	/// </summary>
	public static string HotspotBurroneMappa {
		get {
			return hotspotBurroneMappa;
		}
	}

	public static string HotspotArticoMappa {
		get {
			return hotspotArticoMappa;
		}
	}

	public static string HotspotFaroMappa {
		get {
			return hotspotFaroMappa;
		}
	}

	public static string HotspotDesertoMappa {
		get {
			return hotspotDesertoMappa;
		}
	}

	public static string HotspotRoviMappa {
		get {
			return hotspotRoviMappa;
		}
	}

	public static string HotspotBoscoMappa {
		get {
			return hotspotBoscoMappa;
		}
	}

	public static string CenterSpawn {
		get {
			return centerSpawn;
		}
	}

	public static string NearRight {
		get {
			return nearRight;
		}
	}

	public static string NearLeft {
		get {
			return nearLeft;
		}
	}

	public static string MusicBkg {
		get {
			return musicBkg;
		}
	}

	public static string SpawnPoint {
		get {
			return spawnPoint;
		}
	}

	public static string RightScene {
		get {
			return rightScene;
		}
	}

	public static string LeftScene {
		get {
			return leftScene;
		}
	}

	public static string MainScene {
		get {
			return mainScene;
		}
	}

	public static string HotspotBurrone {
		get {
			return hotspotBurrone;
		}
	}

	public static string HotspotArtico {
		get {
			return hotspotArtico;
		}
	}

	public static string HotspotFaro {
		get {
			return hotspotFaro;
		}
	}

	public static string HotspotDeserto {
		get {
			return hotspotDeserto;
		}
	}

	public static string HotspotRovi {
		get {
			return hotspotRovi;
		}
	}

	public static string HotspotBosco {
		get {
			return hotspotBosco;
		}
	}

	/// <summary>
	/// MainScene key getters; TargetMainScenePositionY below returns the only Y key defined here.
	/// </summary>
	public static string MainSceneCurrentRightLevel {
		get {
			return mainSceneCurrentRightLevel;
		}
	}

	public static string MainSceneCurrentLeftLevel {
		get {
			return mainSceneCurrentLeftLevel;
		}
	}

	public static string CameraMainScenePositionX {
		get {
			return cameraMainScenePositionX;
		}
	}

	public static string TargetMainScenePositionX {
		get {
			return targetMainScenePositionX;
		}
	}

	public static string TargetMainScenePositionY {
		get {
			return targetMainScenePositionY;
		}
	}

	public static string MainSceneCurrentWorldStartX {
		get {
			return mainSceneCurrentWorldStartX;
		}
	}

	public static string MainSceneCurrentFarPointX {
		get {
			return mainSceneCurrentFarPointX;
		}
	}

	

	/// <summary>
	/// FineSaltoAndroid and Corre_tuttiPG are declared in the block near the hero sprite names, but
	/// their getters sit here, apart from the rest of that block.
	/// </summary>
	public static string FineSaltoAndroid {
		get {
			return fineSaltoAndroid;
		}
	}

	public static string Corre_tuttiPG {
		get {
			return corre_tuttiPG;
		}
	}

	public static string CenterOfLevel {
		get {
			return centerOfLevel;
		}
	}

	//SPRITE NAMES -ONLY HEROS 
	public static string Fulmine {
		// These six return the same strings as the public constants Fulmine_Name to Termo_Name.
		// Either form reads the same text, but only the constants fit a switch case label.
		get {
			return fulmine;
		}
	}

	public static string Pioggia {
		get {
			return pioggia;
		}
	}

	public static string Neve {
		get {
			return neve;
		}
	}

	public static string Vento {
		get {
			return vento;
		}
	}

	public static string Nuvola {
		get {
			return nuvola;
		}
	}

	public static string Termo {
		get {
			return termo;
		}
	}

	/// <summary>
	/// Returns the key text selectedHero, not the name of any hero; this class does not hold which
	/// hero is chosen.
	/// </summary>
	public static string SelectedHero {
		get {
			return selectedHero;
		}
	}

	public static string JumpToLeft {
		get {
			return jumpToLeft;
		}
	}

	public static string JumpToRight {
		get {
			return jumpToRight;
		}
	}

	// ANIMATION HEROS
	public static string Fulmine_supercorsaC {
		// The animation getters are grouped by hero, and within each hero they mostly run in
		// reverse field order.
		get {
			return fulmine_supercorsaC;
		}
	}

	public static string Fulmine_supercorsaA {
		get {
			return fulmine_supercorsaA;
		}
	}

	public static string Fulmine_fulminato {
		get {
			return fulmine_fulminato;
		}
	}

	public static string Fulmine_deluso {
		get {
			return fulmine_deluso;
		}
	}

	public static string Fulmine_base {
		get {
			return fulmine_base;
		}
	}

	public static string Fulmine_imbarazzato {
		get {
			return fulmine_imbarazzato;
		}
	}

	public static string Fulmine_yeah {
		get {
			return fulmine_yeah;
		}
	}

	public static string Fulmine_action {
		get {
			return fulmine_action;
		}
	}

	public static string Fulmine_rutto {
		get {
			return fulmine_rutto;
		}
	}

	public static string Pioggia_eco {
		get {
			return pioggia_eco;
		}
	}

	/// <summary>
	/// Returns Trasporto_B, the same string Neve_trasportoB returns; Pioggia_trasportoA and
	/// Neve_trasportoA likewise share Trasporto_A.
	/// </summary>
	public static string Pioggia_trasportoB {
		get {
			return pioggia_trasportoB;
		}
	}

	public static string Pioggia_trasportoA {
		get {
			return pioggia_trasportoA;
		}
	}

	public static string Pioggia_ghiaccio {
		get {
			return pioggia_ghiaccio;
		}
	}

	public static string Pioggia_deluso {
		get {
			return pioggia_deluso;
		}
	}

	public static string Pioggia_base {
		get {
			return pioggia_base;
		}
	}

	public static string Pioggia_imbarazzato {
		get {
			return pioggia_imbarazzato;
		}
	}

	public static string Pioggia_yeah {
		get {
			return pioggia_yeah;
		}
	}

	public static string Pioggia_action {
		get {
			return pioggia_action;
		}
	}

	public static string Vento_eco {
		get {
			return vento_eco;
		}
	}

	public static string Vento_tornadoC {
		get {
			return vento_tornadoC;
		}
	}

	public static string Vento_tornadoA {
		get {
			return vento_tornadoA;
		}
	}

	public static string Vento_deluso {
		get {
			return vento_deluso;
		}
	}

	public static string Vento_base {
		get {
			return vento_base;
		}
	}

	public static string Vento_imbarazzato {
		get {
			return vento_imbarazzato;
		}
	}

	public static string Vento_yeah {
		get {
			return vento_yeah;
		}
	}

	public static string Vento_action {
		get {
			return vento_action;
		}
	}

	public static string Vento_scoreggia {
		get {
			return vento_scoreggia;
		}
	}

	public static string Nuvola_eco {
		get {
			return nuvola_eco;
		}
	}

	public static string Nuvola_drago {
		get {
			return nuvola_drago;
		}
	}

	public static string Nuvola_trasportoC {
		get {
			return nuvola_trasportoC;
		}
	}

	public static string Nuvola_trasportoA {
		get {
			return nuvola_trasportoA;
		}
	}



	public static string Nuvola_deluso {
		get {
			return nuvola_deluso;
		}
	}

	public static string Nuvola_base {
		get {
			return nuvola_base;
		}
	}

	public static string Nuvola_yeah {
		get {
			return nuvola_yeah;
		}
	}

	public static string Nuvola_action {
		get {
			return nuvola_action;
		}
	}

	public static string Nuvola_forbici {
		get {
			return nuvola_forbici;
		}
	}

	public static string Termo_eco {
		get {
			return termo_eco;
		}
	}

	/// <summary>
	/// Returns Passaggio_Potere. It is only a name and switches nothing by itself.
	/// </summary>
	public static string Termo_change_state {
		get {
			return termo_change_state;
		}
	}

	public static string Termo_surfC {
		get {
			return termo_surfC;
		}
	}

	public static string Termo_surfA {
		get {
			return termo_surfA;
		}
	}

	public static string Termo_deluso {
		get {
			return termo_deluso;
		}
	}

	public static string Termo_base {
		get {
			return termo_base;
		}
	}

	public static string Termo_imbarazzato {
		get {
			return termo_imbarazzato;
		}
	}

	public static string Termo_yeah {
		get {
			return termo_yeah;
		}
	}

	public static string Termo_action_hot {
		get {
			return termo_action_hot;
		}
	}

	public static string Termo_action_cold {
		get {
			return termo_action_cold;
		}
	}

	public static string Neve_eco {
		get {
			return neve_eco;
		}
	}

	public static string Neve_sotterrata {
		get {
			return neve_sotterrata;
		}
	}

	public static string Neve_trasportoB {
		get {
			return neve_trasportoB;
		}
	}

	public static string Neve_trasportoA {
		get {
			return neve_trasportoA;
		}
	}

	public static string Neve_deluso {
		get {
			return neve_deluso;
		}
	}

	public static string Neve_base {
		get {
			return neve_base;
		}
	}

	public static string Neve_yeah {
		get {
			return neve_yeah;
		}
	}

	public static string Neve_action {
		get {
			return neve_action;
		}
	}





	/// <summary>
	/// The HS getters run from group 6 down to group 1, and within a group mostly from Nubes back
	/// to Fulmen. The tutorial and language getters are mixed into and after the group 1 run.
	/// </summary>
	public static string HS6Nubes2 {
		get {
			return hS6Nubes2;
		}
	}

	public static string HS6Nubes1 {
		get {
			return hS6Nubes1;
		}
	}

	public static string HS6Thermo2 {
		get {
			return hS6Thermo2;
		}
	}

	public static string HS6Thermo1 {
		get {
			return hS6Thermo1;
		}
	}

	public static string HS6Ventum2 {
		get {
			return hS6Ventum2;
		}
	}

	public static string HS6Ventum1 {
		get {
			return hS6Ventum1;
		}
	}

	public static string HS6Nix1 {
		get {
			return hS6Nix1;
		}
	}

	public static string HS6Pluvia2 {
		get {
			return hS6Pluvia2;
		}
	}

	public static string HS6Pluvia1 {
		get {
			return hS6Pluvia1;
		}
	}

	public static string HS6Fulmen2 {
		get {
			return hS6Fulmen2;
		}
	}

	public static string HS6Fulmen1 {
		get {
			return hS6Fulmen1;
		}
	}

	public static string HS5Nubes2 {
		get {
			return hS5Nubes2;
		}
	}

	public static string HS5Nubes1 {
		get {
			return hS5Nubes1;
		}
	}

	public static string HS5Thermo1 {
		get {
			return hS5Thermo1;
		}
	}

	public static string HS5Ventum2 {
		get {
			return hS5Ventum2;
		}
	}

	public static string HS5Ventum1 {
		get {
			return hS5Ventum1;
		}
	}

	public static string HS5Nix2 {
		get {
			return hS5Nix2;
		}
	}

	public static string HS5Nix1 {
		get {
			return hS5Nix1;
		}
	}

	public static string HS5Pluvia2 {
		get {
			return hS5Pluvia2;
		}
	}

	public static string HS5Pluvia1 {
		get {
			return hS5Pluvia1;
		}
	}

	public static string HS5Fulmen2 {
		get {
			return hS5Fulmen2;
		}
	}

	public static string HS5Fulmen1 {
		get {
			return hS5Fulmen1;
		}
	}

	public static string HS4Nubes2 {
		get {
			return hS4Nubes2;
		}
	}

	public static string HS4Nubes1 {
		get {
			return hS4Nubes1;
		}
	}

	public static string HS4Thermo2 {
		get {
			return hS4Thermo2;
		}
	}

	public static string HS4Thermo1 {
		get {
			return hS4Thermo1;
		}
	}

	public static string HS4Ventum1 {
		get {
			return hS4Ventum1;
		}
	}

	public static string HS4Nix2 {
		get {
			return hS4Nix2;
		}
	}

	public static string HS4Nix1 {
		get {
			return hS4Nix1;
		}
	}

	public static string HS4Pluvia2 {
		get {
			return hS4Pluvia2;
		}
	}

	public static string HS4Pluvia1 {
		get {
			return hS4Pluvia1;
		}
	}

	public static string HS4Fulmen2 {
		get {
			return hS4Fulmen2;
		}
	}

	public static string HS4Fulmen1 {
		get {
			return hS4Fulmen1;
		}
	}

	public static string HS3Nubes1 {
		get {
			return hS3Nubes1;
		}
	}

	public static string HS3Thermo2 {
		get {
			return hS3Thermo2;
		}
	}

	public static string HS3Thermo1 {
		get {
			return hS3Thermo1;
		}
	}

	public static string HS3Ventum2 {
		get {
			return hS3Ventum2;
		}
	}

	public static string HS3Ventum1 {
		get {
			return hS3Ventum1;
		}
	}

	public static string HS3Nix2 {
		get {
			return hS3Nix2;
		}
	}

	public static string HS3Nix1 {
		get {
			return hS3Nix1;
		}
	}

	public static string HS3Pluvia2 {
		get {
			return hS3Pluvia2;
		}
	}

	public static string HS3Pluvia1 {
		get {
			return hS3Pluvia1;
		}
	}

	public static string HS3Fulmen2 {
		get {
			return hS3Fulmen2;
		}
	}

	public static string HS3Fulmen1 {
		get {
			return hS3Fulmen1;
		}
	}

	public static string HS2Nubes2 {
		get {
			return hS2Nubes2;
		}
	}

	public static string HS2Nubes1 {
		get {
			return hS2Nubes1;
		}
	}

	public static string HS2Thermo2 {
		get {
			return hS2Thermo2;
		}
	}

	public static string HS2Thermo1 {
		get {
			return hS2Thermo1;
		}
	}

	public static string HS2Ventum2 {
		get {
			return hS2Ventum2;
		}
	}

	public static string HS2Ventum1 {
		get {
			return hS2Ventum1;
		}
	}

	public static string HS2Nix2 {
		get {
			return hS2Nix2;
		}
	}

	public static string HS2Nix1 {
		get {
			return hS2Nix1;
		}
	}

	public static string HS2Pluvia1 {
		get {
			return hS2Pluvia1;
		}
	}

	public static string HS2Pluvia2 {
		get {
			return hS2Pluvia2;
		}
	}

	public static string HS2Fulmen1 {
		get {
			return hS2Fulmen1;
		}
	}

	/// <summary>
	/// Placed between the group 2 and group 1 getters, and returns the last of the four tutorial
	/// keys.
	/// </summary>
	public static string Tutorial_Fulmen4 {
		get {
			return tutorial_Fulmen4;
		}
	}

	public static string HS1Nubes2 {
		get {
			return hS1Nubes2;
		}
	}

	public static string HS1Nubes1 {
		get {
			return hS1Nubes1;
		}
	}

	public static string HS1Thermo2 {
		get {
			return hS1Thermo2;
		}
	}

	public static string Tutorial_Fulmen3 {
		get {
			return tutorial_Fulmen3;
		}
	}

	public static string HS1Thermo1 {
		get {
			return hS1Thermo1;
		}
	}

	public static string HS1Ventum2 {
		get {
			return hS1Ventum2;
		}
	}

	public static string HS1Ventum1 {
		get {
			return hS1Ventum1;
		}
	}

	public static string HS1Nix2 {
		get {
			return hS1Nix2;
		}
	}

	public static string HS1Nix1 {
		get {
			return hS1Nix1;
		}
	}

	/// <summary>
	/// The language code getters sit among the group 1 getters and return IT and EN.
	/// </summary>
	public static string LanguageENG {
		get {
			return languageENG;
		}
	}

	public static string LanguageITA {
		get {
			return languageITA;
		}
	}

	public static string HS1Pluvia1 {
		get {
			return hS1Pluvia1;
		}
	}

	public static string HS1Fulmen2 {
		get {
			return hS1Fulmen2;
		}
	}

	public static string HS1Fulmen1 {
		get {
			return hS1Fulmen1;
		}
	}

	/// <summary>
	/// Returns the Tutorial_Fulmen1 key under the name Tutorial_Frase1; there is no property called
	/// Tutorial_Fulmen1.
	/// </summary>
	public static string Tutorial_Frase1 {
		get {
			return tutorial_Fulmen1;
		}
	}

	/// <summary>
	/// Likewise returns the Tutorial_Fulmen2 key under the name Tutorial_Frase2.
	/// </summary>
	public static string Tutorial_Frase2 {
		get {
			return tutorial_Fulmen2;
		}
	}





}
