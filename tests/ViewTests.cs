/*
 * Drives the game through commands, then inspects named objects to check camera switching and
 * listeners, ghost recording and replay, LOS camera placement, menu keys and buttons, idle hiding,
 * video static, motion blur, lighting and demo mode. Scenes, prefs set with "pref" commands and
 * recorded ghosts carry over between command batches. For that reason most tests set their prefs
 * and load a scene before running frames. Record and MostStatic are helpers shared by several
 * tests.
 */
using UnityEngine;
using Xunit;

/// <summary>Cameras, the menu, the ghost replay, video static and the demo.</summary>
public class ViewTests : GameTest
{
    /// <summary>
    /// A camera counts as the active view only when both its Camera and its AudioListener are
    /// enabled.
    /// </summary>
    static bool Viewing(string camera)
    {
        return Get<Camera>(camera).enabled && Get<AudioListener>(camera).enabled;
    }

    static string Ghost { get { return Get<ghostscript>("qav250_ghost").ghostmode; } }

    /// <summary>Records two seconds of a climb on track 1, then stops.</summary>
    static void Record()
    {
        // F1 brackets 150 frames: 30 at rest, then 120 with joyaxis02 at -1. The extra frame after
        // the second F1 lets it take effect.
        Run("scene 1", "key F1", "frames 30", "axis joyaxis02 -1", "frames 120", "key F1", "frames 1");
    }

    [Fact]
    public void CameraKeysCycleTheViews()
    {
        Run("scene 1", "frames 1");
        Assert.True(Viewing("CameraGround"));
        // C moves from the ground camera to FPV. Both the label and the two Viewing checks confirm
        // the switch.
        Run("key C", "frames 1");
        Assert.Equal("FPV view", TextOf("CameraButton"));
        Assert.True(Viewing("CameraFPV") && !Viewing("CameraGround"));
        Run("key space", "frames 1");
        Assert.Equal("LOS view", TextOf("CameraButton"));
        // Alpha2 followed by Alpha3 ends on the FPV camera, and Alpha1 returns to the ground
        // camera.
        Run("key Alpha2", "frames 1", "key Alpha3", "frames 1");
        Assert.True(Viewing("CameraFPV"));
        Run("key Alpha1", "frames 1");
        Assert.True(Viewing("CameraGround"));
    }

    [Fact]
    public void GroundSoundKeepsTheListenerOnTheGroundCamera()
    {
        // The pref is set before the scene loads. The click shows the FPV picture while the
        // listener stays on the ground camera.
        Run("pref groundsound 1", "scene 1", "click camera");
        Assert.True(Get<Camera>("CameraFPV").enabled);
        Assert.True(Get<AudioListener>("CameraGround").enabled);
        Assert.False(Get<AudioListener>("CameraFPV").enabled);
    }

    [Fact]
    public void GhostReplaysTheRecordedFlightInRealTime()
    {
        Record();
        Run("scene 1", "key F2", "frames 1");
        Assert.Equal("playing", Ghost);
        Assert.Equal("Playing", TextOf("playbutton"));
        // Two clicks reach the ghost's FPV view. After 60 frames the ghost counter must lie within
        // two of 60.
        Run("click camera", "click camera", "frames 60");
        Assert.Equal("Ghost FPV view", TextOf("CameraButton"));
        Assert.True(Viewing("CameraFPV_ghost"));
        Assert.InRange(Get<ghostscript>("qav250_ghost").counter, 58, 62);
        Assert.True(Find("qav250_ghost").transform.position.y > 1f);
        Transform ground = Find("CameraGround").transform;
        // The ground camera must be aimed at the ghost to within 0.1 degrees.
        Assert.True(Vector3.Angle(ground.forward, Find("qav250_ghost").transform.position - ground.position) < 0.1f);
        // 60 + 130 = 190 frames passes the end of the 150-frame recording, so playback stops and
        // the view falls back to FPV.
        Run("frames 130");
        Assert.Equal("stopped", Ghost);
        Assert.Equal("FPV view", TextOf("CameraButton"));
    }

    [Fact]
    public void GhostRecordedInARaceKeepsPaceWithTheSameFlightInTheNextRace()
    {
        // First race: T, then after 61 frames F1 records 60 frames at axis 1 and 60 at axis -1.
        Run("scene 1", "axis joyaxis02 1", "key T", "frames 61", "key F1", "frames 60", "axis joyaxis02 -1", "frames 60", "key F1", "frames 1");
        // Second race repeats the same inputs with F2 replaying the ghost. After 60 + 20 frames
        // the quad and ghost positions must match exactly.
        Run("axis joyaxis02 1", "key T", "frames 1", "key T", "frames 61", "key F2", "frames 60", "axis joyaxis02 -1", "frames 20");
        Assert.True(Find("qav250").transform.position.y > 1f);
        Assert.Equal(Find("qav250").transform.position, Find("qav250_ghost").transform.position);
    }

    [Theory]
    [InlineData(8, false)]
    [InlineData(1, true)]
    public void ReplayIsRefusedOnAnotherTrackOrWhenCleared(int scene, bool cleared)
    {
        Record();
        // Track 8 is not the track the ghost was recorded on. On track 1 the ghost is cleared with
        // cleara_ghost. In both cases Play is refused.
        Run("scene " + scene, cleared ? "click cleara_ghost" : "frames 1", "click play", "frames 2");
        Assert.Equal("stopped", Ghost);
        Assert.Equal("Play", TextOf("playbutton"));
    }

    [Theory]
    [InlineData(1, 55.93f)]
    [InlineData(0, 40f)]
    public void GroundCameraLooksAtTheQuadAndZooms(int autozoom, float fieldOfView)
    {
        // On scene 12, autozoom 1 gives a field of view of 55.93 and autozoom 0 keeps 40. The
        // comparison uses two decimal places.
        Run("pref autozoom " + autozoom, "scene 12", "frames 2");
        Transform ground = Find("CameraGround").transform;
        Assert.True(Vector3.Angle(ground.forward, Find("qav250").transform.position - ground.position) < 0.1f);
        Assert.Equal(fieldOfView, Get<Camera>("CameraGround").fieldOfView, 2);
    }

    [Fact]
    public void LosCameraIsSetBehindTheQuadAndKeptForThatTrack()
    {
        // S stores (0, 1, -1) for track 8. Loading track 1 moves the camera, and R on track 8
        // restores the stored position.
        Run("scene 8", "frames 1", "key S", "frames 1");
        Vector3 behind = new Vector3(0f, 1f, -1f);
        Assert.Equal(behind, Find("CameraGround").transform.position);
        Run("scene 1", "frames 1");
        Assert.NotEqual(behind, Find("CameraGround").transform.position);
        Run("scene 8", "frames 1", "key R", "frames 2");
        Assert.Equal(behind, Find("CameraGround").transform.position);
    }

    [Fact]
    public void MenuButtonsRatesPauseAndQuit()
    {
        // soundvolume 50 reappears as listener volume 0.5 after unpausing. While paused, timeScale
        // and volume are 0 and the quad stays still for 10 frames.
        Run("pref soundvolume 50", "scene 1", "click rates");
        Assert.Equal("Low rates are on", TextOf("ratestoggle"));
        Run("key P", "frames 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Vector3 frozen = Find("qav250").transform.position;
        Run("frames 10");
        Assert.Equal(frozen, Find("qav250").transform.position);
        Run("click pause");
        Assert.Equal("Pause", TextOf("Pausbutton"));
        Assert.Equal(0.5f, AudioListener.volume);
        // Escape returns to scene 0.
        Run("key escape", "frames 1");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void ResetReloadsTheTrackAndEndsTheRace()
    {
        Run("scene 1", "pref race 1", "frames 1");
        GameObject quad = Find("qav250");
        // R replaces the quad with a new object and sets race back to 0.
        Run("key R", "frames 1");
        Assert.NotSame(quad, Find("qav250"));
        Assert.Equal(0, PlayerPrefs.GetInt("race"));
    }

    [Fact]
    public void HiddenMenuStaysHiddenAcrossReloads()
    {
        Run("scene 1", "key V", "frames 1");
        float hidden = Get<CanvasGroup>("Canvas").alpha;
        Run("scene 1");
        Assert.Equal(hidden, Get<CanvasGroup>("Canvas").alpha);
        // A second V restores the other alpha, 1 minus the hidden value.
        Run("key V", "frames 1");
        Assert.Equal(1f - hidden, Get<CanvasGroup>("Canvas").alpha);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void IdleMouseHidesTheMenuAndCursorExceptInARace(int race, bool menuShown)
    {
        // The cursor is still visible after 470 idle frames but hidden after 490. The menu stays
        // visible only when race is 1.
        Run("scene 1", "pref race " + race, "mouse 10 10", "frames 470");
        Assert.True(Cursor.visible);
        Run("frames 20");
        Assert.False(Cursor.visible);
        Assert.Equal(menuShown, Get<CanvasGroup>("Canvas").alpha == 1f);
        Run("mouse 20 20", "frames 1");
        Assert.True(Cursor.visible);
    }

    [Theory]
    [InlineData(9, 7)]
    [InlineData(10, 0)]
    public void TenF12PressesWipeTheSettings(int presses, int left)
    {
        // Nine F12 presses leave laps at 7. The tenth wipes it, so GetInt returns 0.
        Run("scene 1", "pref laps 7");
        for (int i = 0; i < presses; i++)
            Run("key F12", "frames 1");
        Assert.Equal(left, PlayerPrefs.GetInt("laps"));
    }

    static float MostStatic(Vector3 groundCamera)
    {
        // The position is set again before each of the 120 frames so it holds however the scene
        // moves the camera. The result is the largest staticMagnetude seen.
        Run("pref videostatic 1", "scene 12", "frames 1");
        OLDTVScreen screen = Get<OLDTVScreen>("CameraFPV");
        float most = 0f;
        for (int i = 0; i < 120; i++)
        {
            Find("CameraGround").transform.position = groundCamera;
            Run("frames 1");
            most = System.Math.Max(most, screen.staticMagnetude);
        }
        Assert.True(screen.enabled);
        return most;
    }

    [Fact]
    public void VideoStaticGrowsWithDistanceAndWhenBlocked()
    {
        // At 10 units the static stays under 0.01 and at 1400 units it exceeds 0.3. At 10 units
        // with y at -2 it exceeds 0.1.
        Assert.True(MostStatic(new Vector3(0f, 2f, -10f)) < 0.01f);
        Assert.True(MostStatic(new Vector3(0f, 2f, -1400f)) > 0.3f);
        Assert.True(MostStatic(new Vector3(0f, -2f, -10f)) > 0.1f);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void CameraEffectsCanBeSwitchedOff(int videostatic, int motionblur)
    {
        // The two rows use opposite values, so each effect is seen both on and off. Motion blur is
        // checked on both FPV cameras.
        Run("pref videostatic " + videostatic, "pref motionblur " + motionblur, "scene 1", "frames 1");
        Assert.Equal(videostatic == 1, Get<OLDTVScreen>("CameraFPV").enabled);
        Assert.Equal(motionblur == 1, Get<AmplifyMotionEffect>("CameraFPV").enabled);
        Assert.Equal(motionblur == 1, Get<AmplifyMotionEffect>("CameraFPV_ghost").enabled);
    }

    [Fact]
    public void NightTrackDimsTheLightOnLowQuality()
    {
        // Quality level 1 on track 8 gives the directional light an intensity of 0.2.
        Run("quality 1", "scene 8", "frames 1");
        Assert.Equal(0.2f, Get<Light>("Directional light").intensity);
    }

    [Fact]
    public void DemoHidesButtonsAndEndsAfterSixMinutes()
    {
        // Buttons hidden by demo mode are moved to y 10000. With time at -359, scene 6 is still
        // active after 51 frames, and 10 frames later scene 4 is loaded.
        Run("pref demoversion 1", "pref time -359", "scene 6", "frames 1");
        Assert.Equal(10000f, Find("recordbutton").transform.position.y);
        Assert.Equal(10000f, Find("setlosbutton").transform.position.y);
        Assert.True(Find("demotext").activeSelf);
        Run("frames 50");
        Assert.Equal(6, Scene);
        Run("frames 10");
        Assert.Equal(4, Scene);
    }

    [Theory]
    [InlineData("F1")]
    [InlineData("F2")]
    [InlineData("S")]
    [InlineData("O")]
    public void DemoRefusesTheKeysOfHiddenButtons(string key)
    {
        // Pressing a hidden button's key has no effect: the ghost stays stopped, the ground camera
        // keeps (0, 1.5, -8) and stabilizer stays at 1, which is also the default passed to
        // GetInt.
        Run("pref demoversion 1", "scene 1", "frames 1", "key " + key, "frames 1");
        Assert.Equal("stopped", Ghost);
        Assert.Equal(new Vector3(0f, 1.5f, -8f), Find("CameraGround").transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("stabilizer", 1));
    }

    [Theory]
    [InlineData(1, 499, true)]
    [InlineData(1, 500, false)]
    [InlineData(0, 1, false)]
    public void DemoTextIsHiddenAfterAWhile(int demo, int frames, bool shown)
    {
        // With demo on, demotext is still active after 499 frames and inactive after 500. With
        // demo off it is inactive after the first frame.
        Run("pref demoversion " + demo, "scene 6", "frames " + frames);
        Assert.Equal(shown, Find("demotext").activeSelf);
    }
}
