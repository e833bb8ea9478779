/*
 * Turns touches into weather powers: lightning, rain, snow, termo, vento and clouds, reached by
 * other scripts through the static Weather instance. A touch's screen height picks one of three
 * depth bands, z 1, 2 or 4, and each band sets the spawn height and the sorting layer:
 * FrontPlayerLevel, PlayerLevel or RearPlayerLevel. Rain and snow each alternate between two
 * prefab instances, and lightning cycles through its list. The current references are filled in
 * Start, so no power call works before Start has run. A character change, received through
 * MainSceneLevelManager.onChangeCharacter, clears touchPosition, stops rain and snow, and destroys
 * the termo, vento and cloud instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherSystem : MonoBehaviour {
    //Weather System:
    public List<ParticleSystem> fulmini;
    /// <summary>
    /// The particle system the next lightning strike uses; indexFulmini is its position in fulmini.
    /// </summary>
    public ParticleSystem fulmine;
    private int indexFulmini;

    /// <summary>
    /// Holds the live instance, or null when none exists; DestroyTermoPower and CallVentoPower test
    /// this null.
    /// </summary>
    public GameObject termoPower;
    public GameObject ventoPower;
    public List<GameObject> nuvolaPower;

    /// <summary>
    /// Index 0 is the cold termo power, 1 the hot termo power, 2 the cloud and 3 the vento.
    /// </summary>
    public GameObject[] MeteoHeroPower;

    /// <summary>
    /// When true, clouds spawn at z 0 instead of at the touch's depth band.
    /// </summary>
    public bool isNuvolaHotspot;

    private TermoPowerController termoPowerController;
    private Sound termoPowerSound;

    private VentoPowerController ventoPowerController;
    private Sound ventoPowerSound;

    //Pioggia
    public List<GameObject> pioggia;

    /// <summary>
    /// rainPlane and rain are children of currentRain and are looked up again whenever currentRain
    /// changes.
    /// </summary>
    private Transform rainPlane;
    private ParticleSystem rain;
    private GameObject currentRain;
    private int indexRain;
    private Sound audioPioggia;

    //Neve
    public List<GameObject> neve;

    /// <summary>
    /// Snow mirrors rain with its own instance index but has no looping sound.
    /// </summary>
    private Transform snowPlane;
    private GameObject currentSnow;
    private int indexSnow;
    private ParticleSystem snow;

    //Touch Position
    private Vector3 touchPosition;


    //REMARK: Provo Singleton
    public static WeatherSystem Weather { get; private set; }

    /// <summary>
    /// Each Awake overwrites Weather, so the last instance to wake is the one other scripts reach.
    /// </summary>
    void Awake()
    {
        Weather = this;
    }


    // Use this for initialization
    void Start()
    {
        // The indices start at 0, so neve, pioggia and fulmini each need at least one entry here;
        // the rain and snow swaps later also use index 1.
        currentSnow = neve[indexSnow];
        currentRain = pioggia[indexRain];

        fulmine = fulmini[indexFulmini];

        snowPlane = currentSnow.transform.FindChild("Collider_PlaneTransform");
        rainPlane = currentRain.transform.FindChild("Collider_PlaneTransform");

        // Both the rain and the snow prefabs must contain a child named "PS_RainStreak" and one
        // named "Collider_PlaneTransform".
        rain = currentRain.transform.FindChild("PS_RainStreak").GetComponent<ParticleSystem>();
        snow = currentSnow.transform.FindChild("PS_RainStreak").GetComponent<ParticleSystem>();

        // A single looping rain sound is created once and reused by every rain cast; OnDisable
        // destroys its source.
        audioPioggia = AudioManager.Main.NewSound("Sounds/Heroes/Pioggia/Pioggia_Potere", loop: true);
    }

    void OnEnable()
    {
        MainSceneLevelManager.onChangeCharacter += onChangeCharacter;
    }

    void OnDisable()
    {
        MainSceneLevelManager.onChangeCharacter -= onChangeCharacter;

        Destroy(audioPioggia.source);
    }



    #region Fulmine -------------------------------------------------------
    /// <summary>
    /// Picks the band from the touch's y. For y ≤ -5 the bolt spawns at height 5.5 and z 1; for -5
    /// &lt; y ≤ -3 at 7 and z 2; for y &gt; -3 at 9 and z 4 with size 38. For example, y = -4 gives
    /// position 2. The final else is reached only when y fails every comparison, such as NaN.
    /// </summary>
    public void UnleashThunder(Vector3 touchPosition)
    {
        AudioManager.Main.PlayNewSound("Sounds/Heroes/Fulmine/Fulmine_Potere");

        // Rounds x to two decimals, so 3.14159 becomes 3.14.
        touchPosition.x = float.Parse(Math.Round(touchPosition.x, 2).ToString());

        if (touchPosition.y <= -5.0f)
        {
            //POSITION 1
            fulmine.startSize = 35;
            fulmine.transform.position = new Vector3(touchPosition.x, 5.5f, 1.0f);
            fulmine.GetComponent<Renderer>().sortingLayerName = "FrontPlayerLevel";
            fulmine.GetComponent<Renderer>().sortingOrder = 600;
            fulmine.Play();
        }
        else if (touchPosition.y > -5 && touchPosition.y <= -3)
        {
            //POSITION 2
            fulmine.startSize = 35;
            fulmine.transform.position = new Vector3(touchPosition.x, 7, 2.0f);
            fulmine.GetComponent<Renderer>().sortingLayerName = "PlayerLevel";
            fulmine.GetComponent<Renderer>().sortingOrder = 600;

            fulmine.Play();
        }
        else if (touchPosition.y > -3)
        {
            //POSITION 3
            fulmine.startSize = 38;
            fulmine.transform.position = new Vector3(touchPosition.x, 9f, 4.0f);
            fulmine.GetComponent<Renderer>().sortingLayerName = "RearPlayerLevel";
            fulmine.GetComponent<Renderer>().sortingOrder = 600;
            fulmine.Play();
        }
        else {
            //POSITION 2
            fulmine.startSize = 35;
            fulmine.transform.position = new Vector3(touchPosition.x, 7, 2.0f);
            fulmine.GetComponent<Renderer>().sortingLayerName = "PlayerLevel";
            fulmine.GetComponent<Renderer>().sortingOrder = 600;

            fulmine.Play();
        }

        // Moves to the next system after playing, so a quick second tap uses a different particle
        // system instead of restarting the one just fired.
        changeThunderActive();
    }

    private void changeThunderActive()
    {
        // Wraps to 0 after the last entry; with three systems the index goes 0, 1, 2, 0.
        if (++indexFulmini > fulmini.Count - 1)
            indexFulmini = 0;

        fulmine = fulmini[indexFulmini];
    }
    #endregion

    #region Pioggia -------------------------------------------------------
    /// <summary>
    /// Runs in three phases: follow the finger while it is held, keep raining at the last spot
    /// while the player animates, then stop and fade the audio over 1.2 seconds.
    /// </summary>
    private IEnumerator LetItRain(Vector3 touch)
    {
        // A cast still running from an earlier call is stopped and the other instance takes over,
        // so the new cast starts with fresh particles.
        if (rain.isPlaying)
        {
            StopRain();
            changeRainActive();
        }

        audioPioggia.volume = 1;
        audioPioggia.playing = true;

        if (Input.GetButton("Fire1"))
        {
            // Each frame the rain follows the pointer until the button is released or the player
            // starts moving.
            while (Input.GetButton("Fire1") && !MainSceneLevelManager.Brain.currentPlayer.isMoving)
            {
                calculateTouchPositionZBased();

                RainMethod();
                yield return null;
            }

            // The last followed position replaces the touch argument. If the button was not held,
            // the caller's touch is used as given, and its z must be exactly 1, 2 or 4 to place
            // the rain.
            touch = touchPosition;
        }

        if (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            // Rounds to two decimals so the exact z comparisons in RainMethod can match.
            touchPosition.x = float.Parse(Math.Round(touch.x, 2).ToString());
            touchPosition.y = float.Parse(Math.Round(touch.y, 2).ToString());
            touchPosition.z = float.Parse(Math.Round(touch.z, 2).ToString());

            while (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
            {
                RainMethod();
                yield return null;
            }
        }

        if (rain.isPlaying)
        {
            StopRain();
            changeRainActive();
        }
        // Volume drops by deltaTime/1.2 each frame, going from 1 to about 0 over 1.2 seconds
        // before playback stops.
        float time = Time.time;
        while (Time.time - time < 1.2f)
        {
             audioPioggia.volume -= Time.deltaTime / 1.2f;
             yield return null;
        }

        audioPioggia.playing = false;
    }

    public void StopAudioPioggia()
    {
        audioPioggia.playing = false;
        audioPioggia.Reset();
    }

    /// <summary>
    /// Places the rain from touchPosition. A z other than exactly 1, 2 or 4 leaves the position
    /// unchanged, but the effect still plays. The rain spawns at heights 8, 9 and 12 for the three
    /// bands.
    /// </summary>
    private void RainMethod()
    {
        if (touchPosition.z == 1)
        {
            //POSITION 1
            currentRain.transform.position = new Vector3(touchPosition.x, 8f, 1);

            rainPlane.transform.position = new Vector3(touchPosition.x, touchPosition.y, 1.0f);
            rain.GetComponent<Renderer>().sortingLayerName = "FrontPlayerLevel";
            rain.GetComponent<Renderer>().sortingOrder = 200;
        }
        else if (touchPosition.z == 2)
        {
            //POSITION 2
            currentRain.transform.position = new Vector3(touchPosition.x, 9f, 2.0f);
            rainPlane.transform.position = new Vector3(touchPosition.x, touchPosition.y, 2.0f);
            rain.GetComponent<Renderer>().sortingLayerName = "PlayerLevel";
            rain.GetComponent<Renderer>().sortingOrder = 200;
        }
        else if (touchPosition.z == 4)
        {
            // In the rear band a y above -3.8 moves the collider plane down to -8, for example y
            // -2 becomes -8. This also overwrites the touchPosition field.
            if (touchPosition.y > -3.8f)
                touchPosition = new Vector3(touchPosition.x, -8.0f, touchPosition.z);
            //POSITION 3
            currentRain.transform.position = new Vector3(touchPosition.x, 12f, 4.0f);
            rainPlane.transform.position = new Vector3(touchPosition.x, touchPosition.y, 4.0f);
            rain.GetComponent<Renderer>().sortingLayerName = "RearPlayerLevel";
            rain.GetComponent<Renderer>().sortingOrder = 200;
        }

        // Play is started only once, because RainMethod runs every frame and calling Play again
        // would restart the system.
        if (!rain.isPlaying)
        {
            rain.Play();
        }
    }


    public void CallbackRain(Vector3 touch)
    {
        StartCoroutine(LetItRain(touch));
    }
    public void StopRain()
    {
        if (rain.isPlaying)
        {
            rain.Stop();
        }
    }
    /// <summary>
    /// Toggles the index between 0 and 1, so pioggia needs at least two entries; the child
    /// references are then refetched from the new instance.
    /// </summary>
    private void changeRainActive()
    {
        indexRain = indexRain == 1 ? indexRain = 0 : indexRain = 1;


        currentRain = pioggia[indexRain];

        rainPlane = currentRain.transform.FindChild("Collider_PlaneTransform");
        rain = currentRain.transform.FindChild("PS_RainStreak").GetComponent<ParticleSystem>();
    }

    public GameObject CurrentRain
    {
        get { return currentRain; }
    }

    public ParticleSystem Rain
    {
        get { return rain; }
    }

    #endregion

    #region Neve ----------------------------------------------------------
    /// <summary>
    /// Follows the same three phases as LetItRain but has no audio or fade.
    /// </summary>
    private IEnumerator LetItSnow(Vector3 touch)
    {
        if (snow.isPlaying)
        {
            StopSnow();
            changeSnowActive();
        }

        if (Input.GetButton("Fire1"))
        {
            while (Input.GetButton("Fire1") && !MainSceneLevelManager.Brain.currentPlayer.isMoving)
            {
                calculateTouchPositionZBased();

                SnowMethod();
                yield return null;
            }

            touch = touchPosition;
        }

        if (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
        {
            touchPosition.x = float.Parse(Math.Round(touch.x, 2).ToString());
            touchPosition.y = float.Parse(Math.Round(touch.y, 2).ToString());
            touchPosition.z = float.Parse(Math.Round(touch.z, 2).ToString());

            while (MainSceneLevelManager.Brain.currentPlayer.isAnimating)
            {
                SnowMethod();
                yield return null;
            }
        }

        if (snow.isPlaying)
        {
            StopSnow();
            changeSnowActive();
        }
    }

    /// <summary>
    /// Works the same as RainMethod, with spawn heights of 10, 11 and 14 for the three bands.
    /// </summary>
    private void SnowMethod()
    {
        if (touchPosition.z == 1)
        {
            //POSITION 1
            currentSnow.transform.position = new Vector3(touchPosition.x, 10f, 1);

            snowPlane.transform.position = new Vector3(touchPosition.x, touchPosition.y, 1.0f);
            snow.GetComponent<Renderer>().sortingLayerName = "FrontPlayerLevel";
            snow.GetComponent<Renderer>().sortingOrder = 200;
        }
        else if (touchPosition.z == 2)
        {
            //POSITION 2
            currentSnow.transform.position = new Vector3(touchPosition.x, 11f, 2.0f);
            snowPlane.transform.position = new Vector3(touchPosition.x, touchPosition.y, 2.0f);
            snow.GetComponent<Renderer>().sortingLayerName = "PlayerLevel";
            snow.GetComponent<Renderer>().sortingOrder = 200;
        }
        else if (touchPosition.z == 4)
        {
            if (touchPosition.y > -3.8f)
                touchPosition = new Vector3(touchPosition.x, -8.0f, touchPosition.z);
            //POSITION 3
            currentSnow.transform.position = new Vector3(touchPosition.x, 14f, 4.0f);
            snowPlane.transform.position = new Vector3(touchPosition.x, touchPosition.y, 4.0f);
            snow.GetComponent<Renderer>().sortingLayerName = "RearPlayerLevel";
            snow.GetComponent<Renderer>().sortingOrder = 200;
        }

        if (!snow.isPlaying)
        {
            snow.Play();
        }
    }

    public void CallbackSnow(Vector3 touch)
    {
        StartCoroutine(LetItSnow(touch));
    }
    public void StopSnow()
    {
        if (snow.isPlaying)
        {
            snow.Stop();
        }
    }
    private void changeSnowActive()
    {
        // Toggles between 0 and 1, so neve needs at least two entries.
        indexSnow = indexSnow == 1 ? indexSnow = 0 : indexSnow = 1;


        currentSnow = neve[indexSnow];

        snowPlane = currentSnow.transform.FindChild("Collider_PlaneTransform");
        snow = currentSnow.transform.FindChild("PS_RainStreak").GetComponent<ParticleSystem>();
    }

    public GameObject CurrentSnow
    {
        get { return currentSnow; }
    }

    public ParticleSystem Snow
    {
        get { return snow; }
    }
    #endregion

    #region ChangeCharacter

    private void onChangeCharacter()
    {
        // Clears the stored touch and removes every active effect, so none of them carry over to
        // the new character.
        touchPosition = Vector3.zero;
        StopSnow();
        StopRain();
        DestroyTermoPower();
        DestroyVentoPower();

        RemoveAllCloud();
    }

    #endregion

    #region Termo

    /// <summary>
    /// Destroys any current termo power first, so only one exists at a time. A type that matches
    /// neither freddo nor caldo leaves no power after the destroy.
    /// </summary>
    public void CallTermoPower(Vector3 touch, int type)
    {
        DestroyTermoPower();

        if (type == TermoPower.freddo)
        {
            termoPowerSound = AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_Potere freddo", true, false);


            // The controller receives the same touch and type right after it is spawned.
            termoPower = Instantiate(MeteoHeroPower[0], new Vector3(touch.x, touch.y, touch.z), Quaternion.Euler(0, 0, 0)) as GameObject;
            termoPowerController = termoPower.GetComponent<TermoPowerController>();
            termoPowerController.Callback(touch, type);

        }
        else if (type == TermoPower.caldo)
        {
            termoPowerSound = AudioManager.Main.PlayNewSound("Sounds/Heroes/Termo/Termo_Potere caldo", true, false);

            termoPower = Instantiate(MeteoHeroPower[1], new Vector3(touch.x, touch.y, touch.z), Quaternion.Euler(0, 0, 0)) as GameObject;
            termoPowerController = termoPower.GetComponent<TermoPowerController>();
            termoPowerController.Callback(touch, type);

        }
    }

    public void DestroyTermoPower()
    {
        // The null test makes repeated calls harmless; the sound is stopped before its source is
        // destroyed.
        if (termoPower != null)
        {
            termoPowerSound.playing = false;

            Destroy(termoPower);
            Destroy(termoPowerSound.source);

            termoPower = null;
            termoPowerController = null;
        }
    }
    #endregion

    #region Vento
    /// <summary>
    /// Only one vento power can exist. A call while one is alive does nothing until
    /// DestroyVentoPower clears ventoPower.
    /// </summary>
    public void CallVentoPower(Vector3 touch)
    {
        if (ventoPower == null)
        {
            ventoPowerSound = AudioManager.Main.PlayNewSound("Sounds/Heroes/Vento/Vento_Potere", true, false);
            
            ventoPower = Instantiate(MeteoHeroPower[3], new Vector3(touch.x, touch.y, touch.z), Quaternion.Euler(0, 0, 0)) as GameObject;
            ventoPowerController = ventoPower.GetComponent<VentoPowerController>();

            ventoPowerController.Callback(touch);
        }
    }

    public void DestroyVentoPower()
    {
        if (ventoPower != null)
        {
            ventoPowerSound.playing = false;

            Destroy(ventoPowerSound.source);            
            Destroy(ventoPower);

            ventoPower = null;
            ventoPowerController = null;
        }
    }
    #endregion

    #region Nuvola
    /// <summary>
    /// The depth band comes from calculateTouchPositionZBased, which reads Input.mousePosition
    /// rather than the touch argument; only x and y come from touch.
    /// </summary>
    public void CallNuvolaPower(Vector3 touch)
    {
        touchPosition = touch;

        calculateTouchPositionZBased();

        float z = 0;
        if (!isNuvolaHotspot)
        {
            z = touchPosition.z;
        }


        // Up to four clouds are added freely. At four or more, the cloud at index 0 is deactivated
        // and a new one is added, but this method does not remove index 0 from the list.
        if (nuvolaPower.Count < 4)
        {
            float y = touch.y;

            // Clamps the spawn height to at least -1.6, so a touch at y -3 spawns at -1.6.
            if (touch.y < -1.6f)
                y = -1.6f;

            GameObject go = Instantiate(MeteoHeroPower[2], new Vector3(touch.x, y, z), Quaternion.Euler(0, 0, 0)) as GameObject;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_Potere");
            // Only clouds from this branch get a random 0–99 suffix on their name.
            go.name = MeteoHeroPower[2].name + UnityEngine.Random.Range(0, 100);
            go.GetComponent<NuvolaPowerController>().ActivatePower();
            nuvolaPower.Add(go);
        }
        else
        {
            float y = touch.y;

            if (touch.y < -1.6f)
                y = -1.6f;

            nuvolaPower[0].GetComponent<NuvolaPowerController>().DeactivatePower();
            GameObject go = Instantiate(MeteoHeroPower[2], new Vector3(touch.x, y, z), Quaternion.Euler(0, 0, 0)) as GameObject;
            AudioManager.Main.PlayNewSound("Sounds/Heroes/Nuvola/Nuvola_Potere");
            go.GetComponent<NuvolaPowerController>().ActivatePower();
            nuvolaPower.Add(go);
        }
    }

    /// <summary>
    /// Removes one cloud by reference; nothing happens if it is not in the list.
    /// </summary>
    public void RemoveCloudFromList(GameObject cloud)
    {
        nuvolaPower.Remove(cloud);
    }

    /// <summary>
    /// Each cloud is flagged removeSafe before it is deactivated, and then the list is replaced
    /// with a new empty one.
    /// </summary>
    public void RemoveAllCloud()
    {
        if (nuvolaPower.Count > 0)
        {
            foreach (GameObject go in nuvolaPower)
            {
                go.GetComponent<NuvolaPowerController>().removeSafe = true;
                go.GetComponent<NuvolaPowerController>().DeactivatePower();
            }

            nuvolaPower = new List<GameObject>();
        }
    }
    #endregion

    #region Utility

    /// <summary>
    /// The first projection, at -10, only decides the band: y ≥ 5 gives z 1, 4.7 ≤ y &lt; 5 gives z
    /// 2, and anything lower gives z 4. The pointer is then projected again at that depth.
    /// </summary>
    private void calculateTouchPositionZBased()
    {
        touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, -10.0f);

        if (touchPosition.y >= 5.0f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 1.0f);
        }
        else if (touchPosition.y < 5 && touchPosition.y >= 4.7f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 2.0f);
        }
        else if (touchPosition.y < 4.7f)
        {
            touchPosition = UsefulFunction.GetWorldPositionOnPlane(Input.mousePosition, 4.0f);
        }

        // Rounding all three components to two decimals lets the z tests in RainMethod and
        // SnowMethod match 1, 2 or 4 exactly.
        touchPosition.x = float.Parse(Math.Round(touchPosition.x, 2).ToString());
        touchPosition.y = float.Parse(Math.Round(touchPosition.y, 2).ToString());
        touchPosition.z = float.Parse(Math.Round(touchPosition.z, 2).ToString());
    }
    #endregion
}
