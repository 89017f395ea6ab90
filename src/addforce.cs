/*
 * Flies a rigidbody craft from joystick, touch-stick or keyboard input, and runs a timed gate race
 * around it. Start reads tuning, camera, audio and axis settings from PlayerPrefs once. On each
 * physics step FixedUpdate reads the sticks, shapes them with a precomputed expo table, and turns
 * them into lift, ground-effect, wall-push and torque forces before setting the engine and wind
 * audio. The PlayerPrefs key "race" is state shared with the UI: 1 runs the start sequence in
 * race, and 3 makes FixedUpdate reset to free flight. Collisions call die, which starts a
 * countdown that FixedUpdate runs down before reloading the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs a Rigidbody and at least four AudioSources on the same object, five if water crashes can
/// happen, because Start and FixedUpdate index the sources by position.
/// </summary>
public class addforce : MonoBehaviour
{
    /// <summary>
    /// Touch sticks, read only when keyboardinput is 1; which stick drives which axis depends on
    /// the mode_touch pref.
    /// </summary>
    public CNAbstractController MovementJoystick;// publik, tilldelas i inspector
    public CNAbstractController MovementJoystickright;

    /// <summary>
    /// Picks the factor that turns Time.deltaTime into deltatid: 1 multiplies by 60, 2 by 120.
    /// Start forces it to 2.
    /// </summary>
    int tidsskala = 2;
    float throttlerate;
    float yawrate;
    float cyclicrate;
    float selflevelingmaxangle;
    float cameraangle;
    float camerafov;
    float mass;
    float drag;
    float angulardrag;
    float gravity;
    int ceiling;
    /// <summary>
    /// Per-step scale applied to every force and torque. Inside FixedUpdate, Time.deltaTime equals
    /// fixedDeltaTime, so with 0.01 and tidsskala 2 it is 0.01 * 120 = 1.2.
    /// </summary>
    float deltatid;
    float yaw;
    float pitch;
    float aileron;

    /// <summary>
    /// PlayerPrefs key prefixes for the four stick axes. Start also reads each one with the
    /// suffixes _invertera, _multiplicera and _trim.
    /// </summary>
    string[] joystick_spak_namn = new string[4] { "lefthoriz", "leftvert", "righthoriz", "rightvert" };
    string lefthoriz;
    string leftvert;
    string righthoriz;
    string rightvert;

    /// <summary>
    /// A value of 1 flips the axis sign. The pref default is 1, so axes start inverted unless
    /// configured otherwise.
    /// </summary>
    int lefthoriz_inverse;
    int leftvert_inverse;
    int righthoriz_inverse;
    int rightvert_inverse;
    /// <summary>
    /// Percent divisor for the raw axis: 100 leaves it unchanged, 50 doubles it.
    /// </summary>
    int lefthoriz_mul;
    int leftvert_mul;
    int righthoriz_mul;
    int rightvert_mul;
    /// <summary>
    /// Trim in hundredths, added after inversion and before the clamp to -1..1.
    /// </summary>
    int lefthoriz_trim;
    int leftvert_trim;
    int righthoriz_trim;
    int rightvert_trim;
    int i;

    /// <summary>
    /// Death countdown in physics steps. 0 means alive; die sets it to 190; FixedUpdate decrements
    /// it and reloads the scene when it reaches 1.
    /// </summary>
    int diecounter;
    /// <summary>
    /// Physics steps since load. It drives the one-off actions in FixedUpdate at counts 19, 21 and
    /// 49.
    /// </summary>
    int counter;

    // racing related
    public int racingcounter;
    /// <summary>
    /// Laps completed in the current race; reset to 0 at GO.
    /// </summary>
    int lapcounter;
    /// <summary>
    /// Whole seconds since GO. lasttime keeps the previous step's value, so the timer text is
    /// rewritten only when the second changes.
    /// </summary>
    int currenttime;
    int lasttime;
    string laptimestext;
    GameObject timerobject;
    /// <summary>
    /// Time.time at GO, subtracted for the finish and crash times.
    /// </summary>
    float racingtimer;
    /// <summary>
    /// Time.time at the last lap boundary, used for per-lap times.
    /// </summary>
    float lastlaptime;
    
    /// <summary>
    /// Start lights. Alpha 0 hides them, 0.2 shows them dim and 1 shows them lit.
    /// </summary>
    GameObject lampa1;
    GameObject lampa2;
    GameObject lampa3;
    GameObject lampa4;
    GameObject lampa5;
    /// <summary>
    /// Position captured at race step 20. Moving more than 0.8 from it before step 180 counts as a
    /// false start.
    /// </summary>
    Vector3 gamm_position;

    /// <summary>
    /// Name prefix searched by detectgates. FixedUpdate switches it at step 49 if no gate was
    /// found.
    /// </summary>
    private string gatenamn = "Gate";
    /// <summary>
    /// Number of detected gates. They occupy indices 1..numgates; index 0 is unused.
    /// </summary>
    public int numgates;
    /// <summary>
    /// 33 slots hold up to 32 gates, because index 0 is skipped and the detection loop stops at 32.
    /// </summary>
    GameObject[] gate = new GameObject[33];
    GameObject[] gatelight = new GameObject[33];
    GameObject[] gateback = new GameObject[33];
    /// <summary>
    /// Index of the gate that must be flown next. Only this gate, its light and its back are
    /// active.
    /// </summary>
    private int currentgate;

    /// <summary>
    /// Multiplies all thrust. A value of 0 keeps the craft unpowered in 3D mode until FixedUpdate
    /// sees a positive throttle.
    /// </summary>
    public float armed3d = 1f;
    GameObject fpvkamera;
    GameObject groundkamera;
    GameObject ghostfpvkamera;
    float distamount;
    float verticaldistposition;
    float throttle;
    float oldthrottle;
    /// <summary>
    /// Stays false until the throttle stick differs by more than 0.1 from its reading at step 19.
    /// Until then throttle is held at 0, so a stick resting off-centre does not launch the craft.
    /// </summary>
    bool throttlemoved;

    int stabbe;
    int rates;
    float rate;

    int keyb_input;

    // kontrollkurva på/av
    float[] expovalue = new float[2012];
    /// <summary>
    /// Blend weights for precalculate_expo, stored in PlayerPrefs as hundredths.
    /// </summary>
    float expo_ny = 0.5f;
    float superexpo = 0.5f;
    /// <summary>
    /// Scratch index into expovalue, reused in turn for yaw, pitch and aileron.
    /// </summary>
    int expovalueindex;

    /// <summary>
    /// 0 means no deadzone. 1, 2 and 3 zero stick values inside ±0.09, ±0.05 and ±0.02
    /// respectively.
    /// </summary>
    int deadzone;

    /// <summary>
    /// Physics steps since the mouse last moved or was clicked. At exactly 800 the cursor hides,
    /// and the canvas fades unless a race is running.
    /// </summary>
    int muscounter = 1;
    Vector3 musposition;
    Vector3 gamlamusposition;
    /// <summary>
    /// Terrain extent and origin on x and z. These defaults stay in use when no object named
    /// Terrain exists; the values are refreshed at step 19.
    /// </summary>
    private float txsize = 15000f;
    private float tzsize = 15000f;
    private float txpos = -5000f;
    private float tzpos = -5000f;

    /// <summary>
    /// Must be set before die is called so that the extra sound source 4 plays.
    /// </summary>
    bool vattenkollision;

    GameObject kanvasen;

    /// <summary>
    /// Angular velocity this step and the previous one; their difference feeds the turbulence part
    /// of the wind noise.
    /// </summary>
    Vector3 ang_vel;
    Vector3 ang_vel_old;

    /************************************************************************/
    void Awake()
    {
    }


    /************************************************************************/
    void Start()
    {
        ang_vel = ang_vel_old = new Vector3(0f, 0f, 0f);
        throttle = 0f;

        // Lift is applied only while the craft is below this height. Scene build index 12 raises
        // it to 250.
        ceiling = 170;
        if (SceneManager.GetActiveScene().buildIndex == 12) // HJÄLTAR AV HELOS
            ceiling = 250;

        // The same stabilizer pref is read again every step in FixedUpdate. 0 selects autolevel,
        // nonzero applies stick torque directly, and 2 additionally allows reverse thrust but
        // starts disarmed.
        stabbe = PlayerPrefs.GetInt("stabilizer", 1);
        if (stabbe == 2)
        {
            armed3d = 0f;
        }
        else
        {
            armed3d = 1f;
        }

        // Running the physics step at 0.01 means FixedUpdate runs about 100 times per second.
        // Every step-count threshold here (190, 300, 800) is measured in these steps.
        Time.timeScale = 1.0F;
        Time.fixedDeltaTime = 0.01f; //default 0.02f
        tidsskala = 2;// Def 2

        musposition = Input.mousePosition;
        kanvasen = GameObject.Find("Canvas");
        GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;  // kollar alla positioner helicoptern kan ha, glider inte igenom något

        // Settings are stored as integers in hundredths. For example, the default 5000 gives a
        // throttlerate of 50. selflevelingmaxangle is read as whole degrees.
        throttlerate = PlayerPrefs.GetInt("throttlerate", 5000) / 100f;
        yawrate = PlayerPrefs.GetInt("yawrate", 1350) / 100f;
        cyclicrate = PlayerPrefs.GetInt("cyclicrate", 1679) / 100f;
        selflevelingmaxangle = PlayerPrefs.GetInt("selflevelingmaxangle", 45);
        cameraangle = PlayerPrefs.GetInt("cameraangle", 33000) / 100f;
        camerafov = PlayerPrefs.GetInt("cameraFOV", 7000) / 100f;

        mass = PlayerPrefs.GetInt("mass", 50) / 100f;
        drag = PlayerPrefs.GetInt("drag", 80) / 100f;
        angulardrag = PlayerPrefs.GetInt("angulardrag", 3000) / 100f;
        gravity = PlayerPrefs.GetInt("gravity", 4000) / 100f;

        expo_ny = PlayerPrefs.GetInt("expo_ny", 50) / 100f;
        superexpo = PlayerPrefs.GetInt("superexpo", 50) / 100f;
        precalculate_expo();

        deadzone = PlayerPrefs.GetInt("deadzone", 0);


        GetComponent<Rigidbody>().mass = mass;
        GetComponent<Rigidbody>().drag = drag;
        // Angular drag grows quadratically. The default 30 becomes 30 + 900/73 ≈ 42.3.
        GetComponent<Rigidbody>().angularDrag = angulardrag + angulardrag*angulardrag/73f;

        // These three camera objects must exist in the scene. GameObject.Find returns null
        // otherwise, and the GetComponent calls that follow would throw.
        fpvkamera = GameObject.Find("CameraFPV");
        ghostfpvkamera = GameObject.Find("CameraFPV_ghost");
        groundkamera = GameObject.Find("CameraGround");
        fpvkamera.GetComponent<Camera>().fieldOfView = camerafov;
        // Only the x angle of the FPV camera is replaced; the other axes keep their scene values.
        // The default 33000 gives 330 degrees, which is -30.
        Vector3 v3 = fpvkamera.GetComponent<Camera>().transform.localEulerAngles;
        v3.x = cameraangle;
        fpvkamera.GetComponent<Camera>().transform.localEulerAngles = v3;

        ghostfpvkamera.GetComponent<Camera>().fieldOfView = camerafov;
        Vector3 v3ghost = ghostfpvkamera.GetComponent<Camera>().transform.localEulerAngles;
        v3ghost.x = cameraangle;
        ghostfpvkamera.GetComponent<Camera>().transform.localEulerAngles = v3ghost;

        // The static effect stays enabled only when the pref is on. FixedUpdate calls videostatic
        // only when the same pref is 1.
        if (PlayerPrefs.GetInt("videostatic", 0) == 0)
            fpvkamera.GetComponent<OLDTVScreen>().enabled = false;

        if (PlayerPrefs.GetInt("motionblur", 1) == 0)
            fpvkamera.GetComponent<AmplifyMotionEffect>().enabled = false;

        if (PlayerPrefs.GetInt("motionblur", 1) == 0)
            ghostfpvkamera.GetComponent<AmplifyMotionEffect>().enabled = false;

        // Physics.gravity is global, so it affects every rigidbody in the scene. The default pref
        // gives a downward pull of 40.
        Physics.gravity = new Vector3(0.0F, -gravity, 0.0F);
        GetComponent<Rigidbody>().maxAngularVelocity = 55F;   // default 7

        // keyboardinput 0 reads joystick axes, 1 reads the on-screen sticks (their camera object
        // is enabled), and 2 reads keyboard keys and named axes.
        keyb_input = PlayerPrefs.GetInt("keyboardinput", 0);
        if (keyb_input == 1)
            GameObject.Find("CNControlCamera").SetActive(true);
        else
            GameObject.Find("CNControlCamera").SetActive(false);

        // Sources 0, 1 and 3 start silent, and FixedUpdate sets their volume every step. Source 2
        // is played by die. Source 1 starts 0.3 s after source 0.
        GetComponents<AudioSource>()[0].volume = 0f;
        GetComponents<AudioSource>()[1].volume = 0f;
        GetComponents<AudioSource>()[2].volume = 0.3f;
        GetComponents<AudioSource>()[3].volume = 0f;
        GetComponents<AudioSource>()[0].Play();
        GetComponents<AudioSource>()[1].PlayDelayed(0.3f);
        GetComponents<AudioSource>()[3].Play();

        vattenkollision = false;

        // joystick
        i = PlayerPrefs.GetInt(joystick_spak_namn[0], 1);
        // Axis names are built as "joyaxis0" plus a number, defaulting to axes 1, 2, 4 and 5.
        // Input.GetAxis throws if the name is not defined in the Input Manager.
        lefthoriz = "joyaxis0" + i.ToString();  // swritch vänster hoirz
        i = PlayerPrefs.GetInt(joystick_spak_namn[1], 2);
        leftvert = "joyaxis0" + i.ToString();  // switch vänster vert / throttle
        i = PlayerPrefs.GetInt(joystick_spak_namn[2], 4);
        righthoriz = "joyaxis0" + i.ToString();  // switch höger horiz
        i = PlayerPrefs.GetInt(joystick_spak_namn[3], 5);
        rightvert = "joyaxis0" + i.ToString();  // switch höger vert
        lefthoriz_inverse = PlayerPrefs.GetInt(joystick_spak_namn[0] + "_invertera", 1);
        leftvert_inverse = PlayerPrefs.GetInt(joystick_spak_namn[1] + "_invertera", 1);
        righthoriz_inverse = PlayerPrefs.GetInt(joystick_spak_namn[2] + "_invertera", 1);
        rightvert_inverse = PlayerPrefs.GetInt(joystick_spak_namn[3] + "_invertera", 1);
        lefthoriz_mul = PlayerPrefs.GetInt(joystick_spak_namn[0] + "_multiplicera", 100);
        leftvert_mul = PlayerPrefs.GetInt(joystick_spak_namn[1] + "_multiplicera", 100);
        righthoriz_mul = PlayerPrefs.GetInt(joystick_spak_namn[2] + "_multiplicera", 100);
        rightvert_mul = PlayerPrefs.GetInt(joystick_spak_namn[3] + "_multiplicera", 100);
        lefthoriz_trim = PlayerPrefs.GetInt(joystick_spak_namn[0] + "_trim", 0);
        leftvert_trim = PlayerPrefs.GetInt(joystick_spak_namn[1] + "_trim", 0);
        righthoriz_trim = PlayerPrefs.GetInt(joystick_spak_namn[2] + "_trim", 0);
        rightvert_trim = PlayerPrefs.GetInt(joystick_spak_namn[3] + "_trim", 0);

        // Scene 12 skips detection here, but FixedUpdate still retries at step 49 with another
        // prefix while numgates is 0.
        if (SceneManager.GetActiveScene().buildIndex != 12)   // inte hjältar av helos
            detectgates();

        // The start lights stay hidden until race step 20.
        lampa1 = GameObject.Find("Lampa 1");
        lampa2 = GameObject.Find("Lampa 2");
        lampa3 = GameObject.Find("Lampa 3");
        lampa4 = GameObject.Find("Lampa 4");
        lampa5 = GameObject.Find("Lampa 5");
        lampa1.GetComponent<CanvasGroup>().alpha = 0f;
        lampa2.GetComponent<CanvasGroup>().alpha = 0f;
        lampa3.GetComponent<CanvasGroup>().alpha = 0f;
        lampa4.GetComponent<CanvasGroup>().alpha = 0f;
        lampa5.GetComponent<CanvasGroup>().alpha = 0f;

        timerobject = GameObject.Find("Timer");

        // Scene 8 dims its directional light at quality level 0 or 1.
        if (SceneManager.GetActiveScene().buildIndex == 8)
            if (QualitySettings.GetQualityLevel() <= 1)
                GameObject.Find("Directional light").GetComponent<Light>().intensity = 0.2f;

    } //start



    /************************************************************************/
    void die()
    {
        // While the countdown runs, further calls do nothing, so repeated collisions cannot
        // restart it.
        if (diecounter == 0)
        {
            GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
            GetComponents<AudioSource>()[3].volume = 0f;
            // In a race, the timer shows the time since GO with two decimals as the crash time.
            if (PlayerPrefs.GetInt("race", 0) == 1)
                timerobject.GetComponent<Text>().text = "Crashed (" + (Time.time - racingtimer).ToString("F") + "s)";

            GetComponents<AudioSource>()[0].volume = 0f;
            GetComponents<AudioSource>()[1].volume = 0f;
            GetComponents<AudioSource>()[2].Play();
            if (vattenkollision)
                GetComponents<AudioSource>()[4].Play();

            // At 0.01 s per step, the countdown lasts about 1.9 s before FixedUpdate reloads the
            // scene.
            diecounter = 190;

            // The angular velocity cap is raised and drag cut to 0.1, so the wreck keeps tumbling
            // and sliding until the reload.
            GetComponent<Rigidbody>().maxAngularVelocity = 99f;
            GetComponent<Rigidbody>().drag = 0.1f;
            GetComponent<Rigidbody>().angularDrag = 0.1f;
        }
    }


    /************************************************************************/
    void OnCollisionEnter(Collision collision)
    {
        // Collisions are ignored while the death countdown runs.
        if (diecounter != 0) { return; }

        // heli-heli?  heli-bord?  heli-skorsten?  heli-gate?

        if (collision.collider.name == "Objects/Decoration/Water")
        {
            // Touching the water object kills regardless of angle or speed, and flags the splash
            // sound for die.
            vattenkollision = true;
            die();
        }
        else
        {
            // Both vectors have unit length, so the squared difference is 2 − 2cos θ, where θ is
            // the tilt between the contact normal and the craft's up. It is 0 for a level landing,
            // 2 at 90° and 4 upside down.
            Vector3 heliheightvector = collision.contacts[0].normal;
            Vector3 helivec = transform.up;
            Vector3 diffvec = (heliheightvector - helivec);
            float diffvecsqr = diffvec.sqrMagnitude;
            // 1.9 means cos θ ≤ 0.05, about 87° or more. Side or top hits kill at any speed.
            if (diffvecsqr >= 1.9)
            {
                die();
            }
            else
            {
                // Between 1.2 (about 66°) and 1.9, the craft dies only if the horizontal impact
                // speed on x or z exceeds 25. Tilted touches at lower speed are survived.
                if (diffvecsqr >= 1.2)
                {
                    float impactvel_x = collision.relativeVelocity.x;
                    if (impactvel_x < 0) { impactvel_x = -impactvel_x; }
                    float impactvel_z = collision.relativeVelocity.z;
                    if (impactvel_z < 0) { impactvel_z = -impactvel_z; }
                    if (impactvel_x > 25 || impactvel_z > 25)
                    {
                        die();
                    }
                }
            }
        }
    }


    /************************************************************************/
    void OnCollisionStay(Collision collision)
    {
        // detta kan slå till under en kollision, kan vara bra för radion
        // i kajen och i kollisioner med sidan av heliporten

        float dot = transform.up.y;
        // transform.up.y is the cosine of the tilt from vertical. At 0.1 or less, about 84° or
        // more, the craft dies while resting on its side or upside down against anything.
        if (dot <= 0.1) { die(); }
    }


    /************************************************************************/
    void OnTriggerEnter(Collider trigger)
    {
        // Gates are ignored only when race is 0.
        if (PlayerPrefs.GetInt("race", 0) == 0)
            return;

        // Only the current gate counts; any other trigger the craft enters is ignored.
        if (trigger.gameObject == gate[currentgate])
        {
            Vector3 tempvelo = GetComponent<Rigidbody>().velocity;
            Vector3 gateforward = gate[currentgate].transform.forward;
            // The angle is 0 when flying along the gate's forward axis. Above 90° the craft is
            // passing the wrong way, so the gate stays armed.
            float vinkel = Vector3.Angle(tempvelo, gateforward); // anger hur mycket deras avvikelase är, är 0 om de är parallella
            if (vinkel > 90)
                return;

            // The passed gate, its light and its back are switched off before the next gate is
            // armed.
            gatelight[currentgate].SetActive(false);
            if (gateback[currentgate])
                gateback[currentgate].SetActive(false);

            gate[currentgate].SetActive(false);

            // Passing the last gate completes a lap.
            if (currentgate == numgates)
            {
                lapcounter++;


                // Per-lap times are listed only for races with more than one lap.
                if (PlayerPrefs.GetInt("laps", 1) > 1)
                {
                    laptimestext = laptimestext + "Lap " + lapcounter.ToString() + ": " + (Time.time - lastlaptime).ToString("F") + "s\r\n";
                    GameObject.Find("laptimes").GetComponent<Text>().text = laptimestext;
                }
                lastlaptime = Time.time;

                // After the final lap, the total time is shown, the button text is reset and race
                // is set to 0. The early return leaves no gate armed.
                if (lapcounter == PlayerPrefs.GetInt("laps", 1))
                {
                    GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[4].Play();
                    timerobject.GetComponent<Text>().text = "Time: " + (Time.time - racingtimer).ToString("F") + "s";
                    GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Timed race";
                    PlayerPrefs.SetInt("race", 0);

                    // muscounter is reset so the canvas stays visible until the mouse has been idle
                    muscounter = 0;

                    return;
                }
                else
                    currentgate = 0;
            }
            // On a lap wrap, currentgate was set to 0 so the increment below arms gate 1 again.
            // With 5 gates, passing gate 5 on lap 1 of 3 goes 5 → 0 → 1.
            GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[3].Play();

            // Arms the next gate as the only active trigger.
            currentgate = currentgate + 1;
            gatelight[currentgate].SetActive(true);
            if (gateback[currentgate])
                gateback[currentgate].SetActive(true);

            gate[currentgate].SetActive(true);
        }
    }


    /************************************************************************/
    void race()
    {
        // Runs once per physics step while race is 1 and the craft is alive. FixedUpdate resets
        // racingcounter to 0 on abort.
        racingcounter++;

        // After step 300, the timer text shows whole seconds since GO and is rewritten only when
        // the second changes.
        currenttime = (int)(Time.time - racingtimer);
        if (racingcounter > 300)
            if (currenttime != lasttime)
                timerobject.GetComponent<Text>().text = currenttime.ToString();

        lasttime = (int)(Time.time - racingtimer);

        // Past step 301 the start sequence is finished and only the clock above keeps running.
        if (racingcounter > 301)
            return;

        // Step 20 turns the button into Abort, shows all five lamps dim and makes the canvas
        // visible.
        if (racingcounter == 20)
        {
            GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Abort Race";
            timerobject.GetComponent<Text>().text = "Get ready";

            lampa1.GetComponent<CanvasGroup>().alpha = 0.2f;
            lampa2.GetComponent<CanvasGroup>().alpha = 0.2f;
            lampa3.GetComponent<CanvasGroup>().alpha = 0.2f;
            lampa4.GetComponent<CanvasGroup>().alpha = 0.2f;
            lampa5.GetComponent<CanvasGroup>().alpha = 0.2f;
            kanvasen.GetComponent<CanvasGroup>().alpha = 1f;
        }

        // Step 301 hides the lamps again, and lasttime is reset so the first whole second is
        // written.
        if (racingcounter == 301)
        {
            lampa1.GetComponent<CanvasGroup>().alpha = 0f;
            lampa2.GetComponent<CanvasGroup>().alpha = 0f;
            lampa3.GetComponent<CanvasGroup>().alpha = 0f;
            lampa4.GetComponent<CanvasGroup>().alpha = 0f;
            lampa5.GetComponent<CanvasGroup>().alpha = 0f;

            lasttime = 0;
        }

        // Beeps sound at steps 20, 76 and 132, each 56 steps apart; the GO sound follows at 188.
        if (racingcounter == 20 || racingcounter == 76 || racingcounter == 132)
            GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[0].Play();

        if (racingcounter == 188)
        {
            timerobject.GetComponent<Text>().text = "GO!";
            GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[1].Play();
        }

        // Lamp 1 is lit for steps 20–75, lamp 2 for 77–131, lamp 3 for 133–187 and lamp 4 for
        // 189–243. The boundary steps 76, 132 and 188 keep the previous state.
        if (racingcounter > 19 && racingcounter < 76)
            lampa1.GetComponent<CanvasGroup>().alpha = 1f;
        if (racingcounter > 76 && racingcounter < 132)
        {
            lampa1.GetComponent<CanvasGroup>().alpha = 0.2f;
            lampa2.GetComponent<CanvasGroup>().alpha = 1f;
        }

        if (racingcounter > 132 && racingcounter < 188)
        {
            lampa2.GetComponent<CanvasGroup>().alpha = 0.2f;
            lampa3.GetComponent<CanvasGroup>().alpha = 1f;
        }

        if (racingcounter > 188 && racingcounter < 244)
        {
            lampa3.GetComponent<CanvasGroup>().alpha = 0.2f;
            lampa4.GetComponent<CanvasGroup>().alpha = 1f;
        }

        // GO starts the race and lap clocks, zeroes the laps and arms gate 1.
        if (racingcounter == 188)
        {
            racingtimer = Time.time;
            lastlaptime = Time.time;
            lapcounter = 0;
            currentgate = 1;
            gatelight[currentgate].SetActive(true);
            if (gateback[currentgate])
                gateback[currentgate].SetActive(true);
            gate[currentgate].SetActive(true);
        }

        if (racingcounter == 20)
            gamm_position = GetComponent<Rigidbody>().transform.position;

        Vector3 currposition = GetComponent<Rigidbody>().transform.position;
        // Between steps 21 and 179, moving more than 0.8 from the step-20 position is a false
        // start. Race becomes 3, which FixedUpdate turns into a reset on the next step. The window
        // closes before GO at 188.
        if (racingcounter > 20 && racingcounter < 180)
            if ((currposition - gamm_position).magnitude > 0.8)
            {
                timerobject.GetComponent<Text>().text = "False start";
                GameObject.Find("Lampa_ljud").GetComponents<AudioSource>()[2].Play();
                lampa1.GetComponent<CanvasGroup>().alpha = 0.2f;
                lampa2.GetComponent<CanvasGroup>().alpha = 0.2f;
                lampa3.GetComponent<CanvasGroup>().alpha = 0.2f;
                lampa4.GetComponent<CanvasGroup>().alpha = 0.2f;
                lampa5.GetComponent<CanvasGroup>().alpha = 1f;
                PlayerPrefs.SetInt("race", 3);
            }
    }


    /************************************************************************/
    void detectgates()
    {
        GameObject detected_gate;
        numgates = 0;
        // Scans the names "Gate 1" to "Gate 32" so numbering may skip, and renames the found gates
        // consecutively. For example, Gate 1, Gate 4 and Gate 9 become Gate 1, 2 and 3 at indices
        // 1 to 3.
        for (int i = 1; i <= 32; i++)
        {
            detected_gate = GameObject.Find(gatenamn + " " + i);
            if (detected_gate)  // hittade nästa gate, behöver detta i och med man kan hoppa några gates
            {
                numgates++;
                detected_gate.name = gatenamn + " " + numgates;
                gate[numgates] = detected_gate;
            }
        }

        // Each gate's renderer is hidden. Child 0 is its light, and child 1, if present, is its
        // back. Everything starts inactive so no gate triggers before GO.
        for (int i = 1; i <= numgates; i++)
        {
            gate[i].GetComponent<Renderer>().enabled = false;

            gatelight[i] = gate[i].transform.GetChild(0).gameObject;  // lamporna sitter längs gatet med från luften och ovanifrån
            gatelight[i].SetActive(false);

            gateback[i] = null;
            if (gate[i].transform.childCount > 1)
            {
                gateback[i] = gate[i].transform.GetChild(1).gameObject;  // backen som speglar ljuset
            }
            if (gateback[i])
                gateback[i].SetActive(false);

            gate[i].SetActive(false);
        }
    }


    /************************************************************************/
    void videostatic()
    {
        // The line of sight runs from 0.2 above the craft to the ground camera.
        Vector3 fpvpos = GetComponent<Rigidbody>().transform.position;
        fpvpos.y = fpvpos.y + 0.2f;  // FPV kancken under antennen
        Vector3 kiktornpos = groundkamera.transform.position;
        float distance = Vector3.Distance(fpvpos, kiktornpos);
        bool blocked = Physics.Linecast(fpvpos, kiktornpos);

        // Static strength is distance/1500, plus 0.3 if the line is blocked, capped at 1. For
        // example, 750 away and blocked gives 0.8.
        float distancemax = distance / 1500f;
        if (blocked)
            distancemax = distancemax + 0.3f;
        if (distancemax > 1f)
            distancemax = 1f;

        // One random draw serves two purposes. Below 0.1 (10% of steps) it picks a new glitch
        // amount and vertical position. A draw below distancemax selects the heavy branch, so the
        // chance of heavy static equals distancemax.
        float chansdistchange = UnityEngine.Random.value;
        if (chansdistchange <= 0.1f)
        {
            distamount = UnityEngine.Random.value * distancemax;
            verticaldistposition = UnityEngine.Random.value;
        }

        // The mild branch sets saturation to 0 and scales noise and static down by 1/40.
        if (chansdistchange >= distancemax)
        {
            fpvkamera.GetComponent<OLDTVScreen>().screenSaturation = 0f;
            fpvkamera.GetComponent<OLDTVScreen>().noiseMagnetude = distamount / 40f + 0.03f;
            fpvkamera.GetComponent<OLDTVScreen>().staticVertical = verticaldistposition;
            fpvkamera.GetComponent<OLDTVScreen>().staticMagnetude = distamount / 40f;
        }
        else
        {
            fpvkamera.GetComponent<OLDTVScreen>().screenSaturation = distamount * 0.6f + 0.1f;
            fpvkamera.GetComponent<OLDTVScreen>().noiseMagnetude = distamount * 0.6f + 0.1f;
            fpvkamera.GetComponent<OLDTVScreen>().staticVertical = verticaldistposition;
            fpvkamera.GetComponent<OLDTVScreen>().staticMagnetude = distamount;
        }
    }


    /************************************************************************/
    void precalculate_expo()
    {
        // Fills indices 0..2000 for stick values -1..1 in 0.001 steps, using index = x*1000 +
        // 1000. The cubic/linear blend by expo_ny is divided by 1 − |x|·superexpo, which steepens
        // the ends while full deflection still gives ±1. With the defaults, x = 0.5 gives 0.2083
        // and x = 1 gives 1.
        for (int i = 0; i <= 2000; i++)
        {
            float x = ((i - 1000) / 1000f);
            float y = (x * x * x * expo_ny + x * (1f - expo_ny)) * (1f - superexpo) / (1f - Mathf.Abs(x) * superexpo);
            expovalue[i] = y;
        }
    }


    /************************************************************************/
    void FixedUpdate()
    {
        // Any mouse move or click shows the cursor and the canvas and restarts the idle count.
        gamlamusposition = musposition;
        musposition = Input.mousePosition;
        if (gamlamusposition != musposition || Input.GetMouseButtonDown(0))
        {
            muscounter = 0;
            Cursor.visible = true;
            kanvasen.GetComponent<CanvasGroup>().alpha = 1f;
        } else
        {
            muscounter++;
        }

        // The test is equality, so hiding happens once per idle period.
        if (muscounter == 800)
        {
            Cursor.visible = false;
            if (PlayerPrefs.GetInt("race", 0) != 1)  // race 1
                kanvasen.GetComponent<CanvasGroup>().alpha = 0f;
        }

        if (PlayerPrefs.GetInt("videostatic", 0) == 1)
            videostatic();

        // Race value 3 (false start or abort) restores the button and lap text, clears the lap
        // list, turns the gate lights off and returns to free flight.
        if (PlayerPrefs.GetInt("race", 0) == 3)   // falskstart eller avbrutet race
        {
            // återgick till vanlig flygning
            GameObject.Find("Racebutton").transform.FindChild("Text").GetComponent<Text>().text = "Timed race";
            GameObject.Find("laptimes").GetComponent<Text>().text = string.Empty;
            laptimestext = string.Empty;
            PlayerPrefs.SetInt("race", 0);
            racingcounter = 0;
            for (int i = 1; i <= numgates; i++)
            {
                gatelight[i].SetActive(false);
                if (gateback[i])
                    gateback[i].SetActive(false);
            }
            muscounter = 0;
        }

        // Race steps advance only while the craft is alive.
        if (PlayerPrefs.GetInt("race", 0) == 1)
            if (diecounter < 1)
                race();

        // While dying, throttle is zeroed and the rest of the step is skipped. At 1 the scene
        // reloads, which resets all of this object's state.
        if (diecounter > 0)
        {
            diecounter--;
            throttle = 0f;
            if (diecounter == 1)
                // reload the scene when the death timer runs out
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            return;
        }

        if (tidsskala == 1)
            deltatid = Time.deltaTime * 60F;

        if (tidsskala == 2)
            deltatid = Time.deltaTime * 120F;

        // Prefs are read every step so changes from the menu apply at once. rates 1 gives a
        // multiplier of 1, 2 gives 1.5 and 0 gives 0.5.
        int stabilizeron = PlayerPrefs.GetInt("stabilizer", 1);
        int ratesoff = PlayerPrefs.GetInt("rates", 1);
        float ratemultiplierreceiver = (ratesoff + 1f) / 2;

        // If no gates were found under the first prefix, detection is retried once with the longer
        // path-style name.
        if (counter == 49 && numgates == 0)  // lite senkommen gatenamnsbyta
        {
            gatenamn = "Objects/Game Logic/Gate";
            detectgates();
        }

        // Reads the terrain bounds once; the defaults remain if there is no Terrain object.
        if (counter == 19) // detekterar terrängstorlek och offsets
        {
            txsize = 15000;
            tzsize = 15000;
            txpos = -5000;
            tzpos = -5000;
            GameObject tempter = GameObject.Find("Terrain");
            if (tempter != null)
            {
                Vector3 currsize = tempter.GetComponent<Terrain>().terrainData.size;
                Vector3 currpos = tempter.transform.position;
                txsize = currsize.x;
                tzsize = currsize.z;
                txpos = currpos.x;
                tzpos = currpos.z;
            }
        }


        // The checks above see the value before this increment, so they fire on the 20th and 50th
        // calls.
        counter++;
        if (keyb_input == 0)
        {
            // Throttle stays 0 for the first 20 steps. The resting stick position is sampled as
            // oldthrottle on step 19.
            if (counter < 21)   // allt ska resettas utan att motorljudet  lyssnar på joystickarna
            {
                throttle = 0f;
                if (counter == 19)
                    oldthrottle = Input.GetAxis(leftvert) / (leftvert_mul / 100f);
            }
            else
            {
                // The movement test uses the scaled raw value, the same form as oldthrottle,
                // before inversion and trim.
                throttle = Input.GetAxis(leftvert) / (leftvert_mul / 100f);
                if (throttle >= oldthrottle + 0.1f || throttle <= oldthrottle - 0.1f)
                    throttlemoved = true;

                if (leftvert_inverse == 1)
                    throttle = -throttle;

                throttle = throttle + leftvert_trim / 100f;
                if (throttle > 1)
                    throttle = 1;
                if (throttle < -1)
                    throttle = -1;

                // With throttlezero 1 or in 3D mode, -1..1 is mapped to 0..1, so -1 → 0 and 0 →
                // 0.5. Otherwise the lower half is clipped to 0.
                int autolevelwantsthrottle = PlayerPrefs.GetInt("throttlezero", 1);
                if (autolevelwantsthrottle == 1 || stabilizeron == 2)
                {
                    throttle = throttle * 0.5f + 0.5f;
                }
                if (autolevelwantsthrottle == 0 && stabilizeron != 2)  // annars kapas negativa throttlevärden
                {
                    if (throttle <= 0f)
                        throttle = 0f;
                }

                if (throttlemoved == false)
                    throttle = 0f;

            }
        }


        // mobil throttle---------------------
        if (keyb_input == 1)
        {
           // precise & hardcore
            if (PlayerPrefs.GetInt("mode_touch", 2) == 2 || PlayerPrefs.GetInt("mode_touch", 2) == 4)
                throttle = MovementJoystick.GetAxis("Vertical");
            else  // Easy & Easy&Hardcore
                throttle= MovementJoystickright.GetAxis("Vertical");

            // Touch throttle is clamped, then mapped to 0..1. For example, -1 → 0 and 0.4 → 0.7.
            if (throttle>1)
                throttle = 1;
            if (throttle< -1)
                throttle = -1;

            throttle = throttle / 2 + 0.5f;
        }


        // 2 = 3d-läge
        if (stabilizeron == 2)
            throttle = throttle * 2f - 1f;


        // In 3D mode the line above maps 0..1 back to -1..1, so mid-stick gives zero thrust and
        // the lower half reverses it. The first positive throttle arms the craft, and it stays
        // armed.
        if (stabilizeron == 2 && throttle > 0)
            armed3d = 1f;


        // Keyboard mode ramps throttle by 0.02 per step with W and S.
        if (keyb_input == 2)
        {
            if (Input.GetKey(KeyCode.W) && throttle < 1f)
                throttle = throttle + 0.02f;

            if (Input.GetKey(KeyCode.S) && throttle > 0f)
                throttle = throttle - 0.02f;
        }


        // i tak
        if (GetComponent<Rigidbody>().transform.position.y < ceiling)
            GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * armed3d * throttle * throttlerate * deltatid);


        // nära mark jetar kisen en aning till sidan
        // rayen börjar 0.1 ovanför origo i Unity
        Vector3 rayvec = GetComponent<Rigidbody>().transform.position;
        // A ray is cast from 0.1 above the origin along the craft's down axis. Within 1 unit of a
        // hit, extra thrust scaled by (1 − distance)^5 is added: 0.5 gives 0.031 and 0 gives 1.
        // The hit normal is passed to AddRelativeForce, so it is taken in the craft's local axes.
        Vector3 rayretur = -GetComponent<Rigidbody>().transform.up;
        rayvec.y = rayvec.y + 0.1f;
        Ray ray = new Ray(rayvec, rayretur);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            float distance = hit.distance;
            Vector3 groundnormal = hit.normal;

            if (distance <= 1)
            {
                float tempscale = 1 - distance;
                tempscale = tempscale * tempscale * tempscale * tempscale * tempscale;
                GetComponent<Rigidbody>().AddRelativeForce(groundnormal * armed3d * throttle * throttlerate * deltatid * tempscale);
            }
        }


        // lite enklare försök till att levitera kisen mot väggarna på om den är nära
        float tempxpos = GetComponent<Rigidbody>().transform.position.x;
        // Within 10 units of any terrain edge, a constant world force of 100 pushes inward with 10
        // upward on every step.
        float tempzpos = GetComponent<Rigidbody>().transform.position.z;

        if (tempxpos <= txpos + 10f)
            GetComponent<Rigidbody>().AddForce(100f, 10f, 0f);
        if (tempxpos >= txpos + txsize - 10f)
            GetComponent<Rigidbody>().AddForce(-100f, 10f, 0f);
        if (tempzpos <= tzpos + 10f)
            GetComponent<Rigidbody>().AddForce(0f, 10f, 100f);
        if (tempzpos >= tzpos + tzsize - 10f)
            GetComponent<Rigidbody>().AddForce(0f, 10f, -100f);

        if (keyb_input == 0)
        {
            // The leading negation and the default inverse of 1 cancel each other.
            yaw = -Input.GetAxis(lefthoriz) / (lefthoriz_mul / 100f);
            if (lefthoriz_inverse == 1)
                yaw = -yaw;
            yaw = yaw + lefthoriz_trim / 100f;
            if (yaw > 1)
                yaw = 1;
            if (yaw < -1)
                yaw = -1;

            // The deadzone is applied after clamping. Pitch and aileron repeat the same rule
            // below.
            if (deadzone == 1)
                if (yaw > -0.09 && yaw < 0.09)
                    yaw = 0;
            if (deadzone == 2)
                if (yaw > -0.05 && yaw < 0.05)
                    yaw = 0;
            if (deadzone == 3)
                if (yaw > -0.02 && yaw < 0.02)
                    yaw = 0;
        }


        // tele
        if (keyb_input == 1)
        {
            // touch easy og precise
            if (PlayerPrefs.GetInt("mode_touch", 2) == 1 || PlayerPrefs.GetInt("mode_touch", 2) == 2)
                yaw = MovementJoystick.GetAxis("Horizontal");
            else          // Easy & Easy&Hardcore
                yaw = MovementJoystickright.GetAxis("Horizontal");

            // In touch modes 1 and 2, yaw comes from the left stick; other modes use the right
            // stick.
            if (yaw > 1)
                yaw = 1;
            if (yaw < -1)
                yaw = -1;
        }


        if (keyb_input == 2)
        {
            // The keyboard's named axes are not clamped here; the index clamp below bounds them.
            yaw = Input.GetAxis("LeftHorizontal");
        }


        // Maps the stick to a table index. For example, yaw 0.25 gives 1250, and anything beyond
        // ±1 is pinned to 0 or 2000.
        expovalueindex = (int)(yaw * 1000) + 1000;
        if (expovalueindex < 0)
        { expovalueindex = 0; }
        if (expovalueindex > 2000)
        { expovalueindex = 2000; }
        float value = expovalue[expovalueindex];

        // Yaw torque acts about the local up axis. At full stick with defaults it is 1 × 13.5 × 1
        // × 1.2 = 16.2.
        GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * value * yawrate * ratemultiplierreceiver * deltatid);

        // pitch switch
        if (keyb_input == 0)
        {
            // Pitch follows the same divide, invert, trim, clamp and deadzone steps as yaw,
            // without the leading negation.
            pitch = Input.GetAxis(rightvert) / (rightvert_mul / 100f);
            if (rightvert_inverse == 1)
                pitch = -pitch;
            pitch = pitch + rightvert_trim / 100f;
            if (pitch > 1)
                pitch = 1;
            if (pitch < -1)
                pitch = -1;

            if (deadzone == 1)
                if (pitch > -0.09 && pitch < 0.09)
                    pitch = 0;
            if (deadzone == 2)
                if (pitch > -0.05 && pitch < 0.05)
                    pitch = 0;
            if (deadzone == 3)
                if (pitch > -0.02 && pitch < 0.02)
                    pitch = 0;
        }


        if (keyb_input == 1)
        {
            // touch precise & hardcore
            if (PlayerPrefs.GetInt("mode_touch", 2) == 2 || PlayerPrefs.GetInt("mode_touch", 2) == 4)
                pitch = MovementJoystickright.GetAxis("Vertical");
            else          // Easy & Easy&Hardcore
                pitch = MovementJoystick.GetAxis("Vertical");

            if (pitch > 1)
                pitch = 1;
            if (pitch < -1)
                pitch = -1;
        }


        if (keyb_input == 2)
        {
            pitch = Input.GetAxis("RightVertical");
        }


        // ALERON switch
        if (keyb_input == 0)
        {
            // Aileron uses the same pipeline, read from the right horizontal axis.
            aileron = Input.GetAxis(righthoriz) / (righthoriz_mul / 100f);
            if (righthoriz_inverse == 1)
                aileron = -aileron;
            aileron = aileron + righthoriz_trim / 100f;
            if (aileron > 1)
                aileron = 1;
            if (aileron < -1)
                aileron = -1;

            if (deadzone == 1)
                if (aileron > -0.09 && aileron < 0.09)
                    aileron = 0;
            if (deadzone == 2)
                if (aileron > -0.05 && aileron < 0.05)
                    aileron = 0;
            if (deadzone == 3)
                if (aileron > -0.02 && aileron < 0.02)
                    aileron = 0;
        }


        if (keyb_input == 1)
        {
            // touch easy och precise
            if (PlayerPrefs.GetInt("mode_touch", 2) == 1 || PlayerPrefs.GetInt("mode_touch", 2) == 2)
                aileron = -MovementJoystickright.GetAxis("Horizontal");
            else          // Easy & Easy&Hardcore
                aileron = -MovementJoystick.GetAxis("Horizontal");

            if (aileron > 1)
                aileron = 1;
            if (aileron < -1)
                aileron = -1;
        }


        if (keyb_input == 2)
        {
            aileron = -Input.GetAxis("RightHorizontal");
        }


        // stabilize
        // 0 = autolevel
        if (stabilizeron != 0)
        {
            // Outside autolevel, shaped pitch and aileron become direct torques at 0.4 of
            // cyclicrate. At full stick with defaults: 1 × 0.4 × 16.79 × 1 × 1.2 ≈ 8.06.
            expovalueindex = (int)(pitch * 1000) + 1000;
            if (expovalueindex < 0)
            { expovalueindex = 0; }
            if (expovalueindex > 2000)
            { expovalueindex = 2000; }
            float valuepitch = expovalue[expovalueindex];

            expovalueindex = (int)(aileron * 1000) + 1000;
            if (expovalueindex < 0)
            { expovalueindex = 0; }
            if (expovalueindex > 2000)
            { expovalueindex = 2000; }
            float valueailer = expovalue[expovalueindex];

            GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * valuepitch * 0.4f * cyclicrate * ratemultiplierreceiver * deltatid);
            GetComponent<Rigidbody>().AddRelativeTorque(Vector3.forward * valueailer * 0.4f * cyclicrate * ratemultiplierreceiver * deltatid);
        }


        if (stabilizeron == 0)  // autolevel
        {
            // Autolevel turns the stick into a target angle and applies torque proportional to the
            // angle error. Pitch 0.5 gives a target of 22.5°. A current euler x of 350 is
            // unwrapped to -10, so the error is 32.5 and the torque is 32.5 × 0.15 × 1 × 1.2 =
            // 5.85.
            float tmpwantedpitchangle = pitch * selflevelingmaxangle;
            float tmpwantedaileronangle = aileron * selflevelingmaxangle;

            float realpitchangle = transform.localEulerAngles.x;
            float realaileronangle = transform.localEulerAngles.z;

            if (realpitchangle > 180)
                realpitchangle = realpitchangle - 360f;

            if (realaileronangle > 180)
                realaileronangle = realaileronangle - 360f;

            float addtopitch = tmpwantedpitchangle - realpitchangle;
            float addtoaileron = tmpwantedaileronangle - realaileronangle;

            float ratemultiplierautolevel = 0.15f * ratemultiplierreceiver;
            GetComponent<Rigidbody>().AddRelativeTorque(addtopitch * ratemultiplierautolevel * deltatid, 0f, 0f);
            GetComponent<Rigidbody>().AddRelativeTorque(0f, 0f, addtoaileron * ratemultiplierautolevel * deltatid);
        }



        // ljud

        float tempthrottle = throttle * armed3d;
        // Reverse thrust in 3D mode sounds the same as forward thrust.
        if (stabilizeron == 2 && tempthrottle <= 0)
            tempthrottle = -tempthrottle;

        // main engine sounds
        float autothrottlefaker = tempthrottle;
        float hthrottlefaker = 0;
        float vthrottlefaker = 0;
        // Positive yaw raises the pitch of source 0 by yaw × 0.3; negative yaw raises source 1
        // instead.
        if (yaw > 0)
        {
            hthrottlefaker = yaw * 0.3f;
            vthrottlefaker = 0;
        }
        else
        {
            hthrottlefaker = 0;
            vthrottlefaker = -yaw * 0.3f;
        }

        // Pitch stick magnitude feeds source 0. For example, pitch -0.5 gives 0.2, so the mix is
        // 0.6 and the volume is throttle × 0.6 + 0.1.
        float powerbokmix = pitch * 0.4f;
        if (powerbokmix < 0)
            powerbokmix = -powerbokmix;
        float powerextramix = powerbokmix;
        powerbokmix = powerbokmix * 0.5f + 0.5f;

        GetComponents<AudioSource>()[0].volume = autothrottlefaker * powerbokmix + powerextramix * 0.5f;
        GetComponents<AudioSource>()[0].pitch = 0.7f + tempthrottle * 2 * powerbokmix + hthrottlefaker + powerextramix * 0.7f;

        // Aileron feeds source 1 with the same formula.
        powerbokmix = aileron * 0.4f;
        if (powerbokmix < 0)
            powerbokmix = -powerbokmix;
        powerextramix = powerbokmix;
        powerbokmix = powerbokmix * 0.5f + 0.5f;

        GetComponents<AudioSource>()[1].volume = autothrottlefaker * powerbokmix + powerextramix * 0.5f;
        GetComponents<AudioSource>()[1].pitch = 0.8f + tempthrottle * 1.9f * powerbokmix + vthrottlefaker + powerextramix * 0.7f;


        // wind noise, större vinkel mellan fart och lyftriktning ger högre volym
        float ljudvol = 0f;
        Vector3 tempspeed = GetComponent<Rigidbody>().velocity; 
        Vector3 tempheliup = transform.up * throttle * 10f; // att rita en vektor ur nosen funkar inte riktigt eftersom man då får vindljud bakifrån
        // The angle between velocity and thrust direction is in degrees (0–180). Times 0.01 it
        // gives up to 1.8, which is then weighted by throttle squared.
        float tempcos = Vector3.Angle(tempspeed, tempheliup); // anger hur mycket deras avvikelase är, är 0 om de är parallella
        // Near-hover, with both vectors short, the angle is treated as 0 so the wind noise stays
        // quiet.
        if (tempspeed.magnitude <= 0.7 && tempheliup.magnitude <= 0.7) // heli står i stabilt mht hastighet och lutning
            tempcos = 0f;

        // turbulane, extra vindljud i kurvan
        ang_vel_old = ang_vel;
        ang_vel = GetComponent<Rigidbody>().angularVelocity;
        // The per-step change in angular velocity is capped at 3. Turbulence is 0.2 × change +
        // 0.03 × |ω|; for example, a change of 3 with |ω| of 10 gives 0.9.
        float ang_vars = (ang_vel_old - ang_vel).magnitude;
        if (ang_vars > 3)
            ang_vars = 3f; // max
        float wind_noise_turb = ang_vars * 0.2f + ang_vel.magnitude * 0.03f;

        ljudvol = tempcos * 0.01f;
        if (ljudvol < 0) { ljudvol = 0; }
        float tempthrottlesqr = tempthrottle * tempthrottle;
        // Wind volume and pitch combine the angle term, scaled by throttle squared, with
        // turbulence, which sounds even at zero throttle.
        GetComponents<AudioSource>()[3].volume = ljudvol * tempthrottlesqr + wind_noise_turb;
        GetComponents<AudioSource>()[3].pitch = 0.3f + ljudvol * tempthrottlesqr * 0.5f + wind_noise_turb * 1.1f;
    }// FixedUpdate

} // class addforce
