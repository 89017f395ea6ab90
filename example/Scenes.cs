// The scenes of the build, made in code as the engine would load them from the scene files: each
// holds the objects that its scripts look up by name, with the components that they read.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Pixel size used to split the flight tracks' touch zones in halves: with integer division
    /// 1280 / 2 = 640, the left pad covers x 0 to 640 and the right 640 to 1280.
    /// </summary>
    public const int ScreenWidth = 1280;
    public const int ScreenHeight = 720;

    public static void Register()
    {
        // Five indices share one builder; each lambda passes its own index, so FlightTrack can
        // vary the scene by track. Indices 0 and 3 get no builder and load empty.
        foreach (int track in new[] { 1, 6, 8, 11, 12 })
        {
            int index = track;
            Engine.RegisterScene(index, () => FlightTrack(index));
        }
        Engine.RegisterScene(2, StickWizard);
        Engine.RegisterScene(4, DemoOver);
        Engine.RegisterScene(5, StickTrim);
        Engine.RegisterScene(7, LevelEditor);
        Engine.RegisterScene(9, () => Make("Canvas").AddComponent<betaexpiredscript>());
        Engine.RegisterScene(10, Ball);
    }

    /// <summary>
    /// A null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        return made;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>A button with its child Text; clicking it calls the handler.</summary>
    static GameObject Button(string name, Action onClick)
    {
        // The button object carries an Image and a Button whose onClick calls the handler; its
        // label is a child named Text.
        GameObject button = Make(name);
        button.AddComponent<Image>();
        button.AddComponent<Button>().onClick.AddListener(onClick);
        Make<Text>("Text", button.transform);
        return button;
    }

    static Camera CameraWithListener(string name, Transform parent)
    {
        Camera camera = Make<Camera>(name, parent);
        camera.gameObject.AddComponent<AudioListener>();
        return camera;
    }

    static void Sounds(GameObject owner, int count)
    {
        for (int i = 0; i < count; i++)
            owner.AddComponent<AudioSource>();
    }

    /// <summary>Tracks 1, 6 (demo), 8 (night), 11 (custom level) and 12 (high, no gates).</summary>
    static void FlightTrack(int index)
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<CanvasGroup>();
        GUImanager menu = canvas.AddComponent<GUImanager>();
        // Pairs of object name and the id GUImanager.ClickButton receives. "click Racebutton"
        // invokes that button and so ClickButton("race"); "click race" finds no such object and
        // broadcasts ClickButton("race") to all active scripts, reaching the menu too.
        string[] buttons = { "CameraButton", "camera", "stabilizertoggle", "stabtoggle", "ratestoggle", "rates", "lapsbutton", "laps",
            "Racebutton", "race", "Pausbutton", "pause", "Quitbutton", "quit", "recordbutton", "record", "playbutton", "play", "setlosbutton", "setloscamera" };
        for (int i = 0; i < buttons.Length; i += 2)
        {
            // Copied into a local because the lambda would otherwise capture i, which a for loop
            // shares across iterations and which ends at 20.
            string id = buttons[i + 1];
            Button(buttons[i], () => menu.ClickButton(id));
        }
        Make<Text>("Timer");
        Make<Text>("laptimes");
        // Five objects, Lampa 1 to Lampa 5, each with a CanvasGroup, plus Lampa_ljud holding five
        // AudioSources.
        for (int i = 1; i <= 5; i++)
            Make<CanvasGroup>("Lampa " + i);
        Sounds(Make("Lampa_ljud"), 5);
        // Demo text only on track 6, a directional light only on the night track 8.
        if (index == 6)
            Make<Text>("demotext");
        if (index == 8)
            Make<Light>("Directional light");

        Terrain terrain = Make<Terrain>("Terrain");
        // A 1000 by 1000 terrain, 200 high, moved by -500 so it spans -500 to 500 in x and z
        // around the origin.
        terrain.terrainData.size = new Vector3(1000f, 200f, 1000f);
        terrain.transform.position = new Vector3(-500f, 0f, -500f);
        terrain.gameObject.AddComponent<Collider>();
        // Three gates at height 2 and z 20, 40 and 60; the loop condition gives track 12 none. On
        // track 11 the names take a path-like prefix, as "Objects/Game Logic/Gate 1".
        for (int i = 1; i <= 3 && index != 12; i++)
        {
            GameObject gate = Make((index == 11 ? "Objects/Game Logic/Gate " : "Gate ") + i);
            gate.transform.position = new Vector3(0f, 2f, 20f * i);
            gate.AddComponent<Renderer>();
            gate.AddComponent<Collider>();
            Make("Gate light", gate.transform);
            Make("Gate back", gate.transform);
        }
        if (index == 11)
            Make<Collider>("Objects/Decoration/Water");

        // The touchpads sit under an object with a Camera, which CNAbstractController.ParentCamera
        // finds by walking up the parents.
        GameObject touchControls = Make("CNControlCamera");
        touchControls.AddComponent<Camera>();
        CNTouchpad left = Make<CNTouchpad>("CNTouchpad", touchControls.transform);
        left.TouchZone = new Rect(0f, 0f, ScreenWidth / 2, ScreenHeight);
        // The right pad is a CNThrowableTouchpad, held through its CNTouchpad base.
        CNTouchpad right = Make<CNThrowableTouchpad>("CNThrowableTouchpad", touchControls.transform);
        right.TouchZone = new Rect(ScreenWidth / 2, 0f, ScreenWidth / 2, ScreenHeight);

        GameObject quad = Make("qav250");
        quad.AddComponent<Rigidbody>();
        // The flight script gets both pads: left as MovementJoystick, right as
        // MovementJoystickright.
        addforce flight = quad.AddComponent<addforce>();
        flight.MovementJoystick = left;
        flight.MovementJoystickright = right;
        Sounds(quad, 5);
        Camera fpv = CameraWithListener("CameraFPV", quad.transform);
        // FPV camera 0.2 above the quad's origin, carrying both image effects.
        fpv.transform.localPosition = new Vector3(0f, 0.2f, 0f);
        fpv.gameObject.AddComponent<OLDTVScreen>();
        fpv.gameObject.AddComponent<AmplifyMotionEffect>();

        // The ghost has four sounds to the quad's five, and its camera uses the FPV's offset but
        // has no OLDTVScreen.
        GameObject ghost = Make("qav250_ghost");
        ghost.AddComponent<ghostscript>();
        Sounds(ghost, 4);
        Camera ghostFpv = CameraWithListener("CameraFPV_ghost", ghost.transform);
        ghostFpv.transform.localPosition = fpv.transform.localPosition;
        ghostFpv.gameObject.AddComponent<AmplifyMotionEffect>();

        // The ground camera sits at the root, 1.5 up and 8 back from the origin.
        Camera ground = CameraWithListener("CameraGround", null);
        ground.transform.position = new Vector3(0f, 1.5f, -8f);
        ground.gameObject.AddComponent<camera_lookat>();
    }

    static void StickWizard()
    {
        kontrollscript_buttons wizard = Make<kontrollscript_buttons>("Canvas");
        // Relies on bild already existing when the component is made; its length sets how many
        // slots get a sprite named blank.
        for (int i = 0; i < wizard.bild.Length; i++)
            wizard.bild[i] = new Sprite { name = "blank" };
        for (int i = 1; i <= 3; i++)
            Make<Text>("Textlinje " + i);
        Make<Image>("Image");
        Button("Button_ok", () => wizard.ClickButton("ok"));
        Button("Button_cancel", () => wizard.ClickButton("cancel"));
        // Buttons "Button 1" to "Button 20" send ids "1" to "20".
        for (int i = 1; i <= 20; i++)
        {
            string id = i.ToString();
            Button("Button " + id, () => wizard.ClickButton(id));
        }
    }

    static void DemoOver()
    {
        demo_time_limit_script screen = Make<demo_time_limit_script>("Canvas");
        // The CanvasGroup goes on the back button itself, which Button returns.
        Button("backbutton", () => screen.ClickButton("back")).AddComponent<CanvasGroup>();
    }

    static void StickTrim()
    {
        Make<joystick_trim>("Canvas");
        // Eight sliders, a scale and a trim per stick axis, as "lefthorizontalscale" and
        // "lefthorizontaltrim", which the slider command sets.
        foreach (string stick in new[] { "lefthorizontal", "leftvertical", "righthorizontal", "rightvertical" })
        {
            Make<Slider>(stick + "scale");
            Make<Slider>(stick + "trim");
        }
        Make<Image>("leftcircle");
        Make<Image>("rightcircle");
        Make("qav250");
    }

    static void LevelEditor()
    {
        startupscript editor = Make<startupscript>("Canvas");
        // The editor script gets its version number and six skybox materials named skybox1 to
        // skybox6, names that show prints.
        editor.editorversionsnummer = 1;
        editor.skybox1 = new Material { name = "skybox1" };
        editor.skybox2 = new Material { name = "skybox2" };
        editor.skybox3 = new Material { name = "skybox3" };
        editor.skybox4 = new Material { name = "skybox4" };
        editor.skybox5 = new Material { name = "skybox5" };
        editor.skybox6 = new Material { name = "skybox6" };
        editor.gameObject.AddComponent<tryck>();
        Make<Light>("Directional light");
        Make<ReflectionProbe>("Reflection Proben");
        // the editor is a stand-in: its buttons only say that they were pressed
        Button("loadbutton", () => Console.WriteLine("loadbutton pressed"));
        Button("playbutton", () => Console.WriteLine("playbutton pressed"));
    }

    static void Ball()
    {
        GameObject ball = Make("Ball");
        ball.AddComponent<Rigidbody>();
        // A free ball with a Rigidbody and a force script whose speed is 500.
        ball.AddComponent<force>().speed = 500f;
    }
}
