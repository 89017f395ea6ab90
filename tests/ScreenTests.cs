/*
 * Checks the menu and setup screens by scene number: the demo-over screen (4), the beta-expired
 * screen (9), the stick trim screen (5), the axis wizard (2), the level editor (7) and the ball
 * scene (10). Each test loads a scene through Run and drives it with clicks, sliders, axes, keys
 * and frames. It then asserts on UI components, PlayerPrefs, RenderSettings, the opened URL and
 * the Scene number reached.
 */
using System.Collections.Generic;
using LE_LevelEditor.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The screens, the stick trim and wizard, the level editor and the ball.</summary>
public class ScreenTests : GameTest
{
    [Fact]
    public void DemoOverScreenShowsTheBackButtonAfter500Frames()
    {
        // After 499 frames, one short of 500, the back button is still invisible (alpha 0) and
        // clicking it leaves scene 4 in place. Clicking the full-version button plus one more
        // frame reaches 500. That opens the store address and makes the button interactable, so
        // the next click returns to scene 0.
        Run("scene 4", "frames 499", "click backbutton");
        Assert.Equal(0f, Get<CanvasGroup>("backbutton").alpha);
        Assert.Equal(4, Scene);
        Run("click getthefullversion", "frames 1");
        Assert.Equal("http://store.example/full-version", Application.openedURL);
        Assert.True(Get<Button>("backbutton").interactable);
        Run("click backbutton");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void BetaExpiredScreenWipesSettingsAndQuits()
    {
        // Laps is stored as 3 before scene 9 loads. After F12, reading it with a default of 1
        // gives 1, so the stored 3 is gone. The quit happens only on escape.
        Run("pref laps 3", "scene 9", "key F12", "frames 1");
        Assert.Equal(1, PlayerPrefs.GetInt("laps", 1));
        Assert.False(Engine.HasQuit);
        Run("key escape", "frames 1");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void TrimScreenFollowsTheSticksAndSavesOnOk()
    {
        // The trim and scale preferences, the rightverticalscale slider and two stick values
        // together produce these exact circle positions and quad height.
        Run("pref leftvert_multiplicera 50", "pref lefthoriz_trim 20", "scene 5", "slider rightverticalscale 50", "axis joyaxis02 -0.25", "axis joyaxis05 0.5", "frames 2");
        Assert.Equal(new Vector3(-295f, 152.5f, 0f), Find("leftcircle").transform.localPosition);
        Assert.Equal(new Vector3(340f, -185f, 0f), Find("rightcircle").transform.localPosition);
        // Precision 3 rounds both sides, so the height must round to 334.900.
        Assert.Equal(334.9f, Find("qav250").transform.position.y, 3);
        // OK stores the right vertical trim and scale from their sliders, keeps the left vertical
        // scale at its preset 50 and returns to scene 0.
        Run("slider rightverticaltrim 50", "frames 1", "click OK");
        Assert.Equal(50, PlayerPrefs.GetInt("rightvert_trim"));
        Assert.Equal(50, PlayerPrefs.GetInt("rightvert_multiplicera"));
        Assert.Equal(50, PlayerPrefs.GetInt("leftvert_multiplicera"));
        Assert.Equal(0, Scene);
    }

    [Theory]
    [InlineData("lefthoriz_inverse", "lefthorizontaltrim", "lefthoriz", -30f, 0)]
    [InlineData("rightvert_inverse", "rightverticaltrim", "rightvert", -30f, 0)]
    [InlineData("reset", "lefthorizontaltrim", "lefthoriz", 30f, 1)]
    public void InvertingAStickFlipsItsTrim(string button, string slider, string stick, float trim, int inverse)
    {
        // Both trims start at 30, and the left slider is moved to 5 before the button is clicked.
        // The rows still expect -30 after an inverse button and 30 after reset, so that 5 does not
        // survive the click. OK then saves the whole-number trim and the invert flag, which is 1
        // only in the reset row.
        Run("pref lefthoriz_trim 30", "pref rightvert_trim 30", "scene 5", "frames 1", "slider lefthorizontaltrim 5", "click " + button);
        Assert.Equal(trim, Get<Slider>(slider).value);
        Run("frames 1", "click OK");
        Assert.Equal(inverse, PlayerPrefs.GetInt(stick + "_invertera"));
        Assert.Equal((int)trim, PlayerPrefs.GetInt(stick + "_trim"));
    }

    /// <summary>
    /// Rounds the red channel of the axis button's text colour to a byte and zeroes the rest, so
    /// only red is compared. For example, r = 111/255 gives 111.0 + 0.5, which truncates to 111.
    /// </summary>
    static Color32 Lit(int axis)
    {
        Color c = Find("Button " + axis).transform.FindChild("Text").GetComponent<Text>().color;
        return new Color32((byte)(c.r * 255 + 0.5f), 0, 0, 0);
    }

    [Fact]
    public void WizardPicksTheMostMovedAxisForEachStick()
    {
        // The preset lefthoriz 9 survives the first ok and 20 frames. The four moves, each
        // followed by 2 frames and ok, are then assigned in order: joyaxis03 becomes lefthoriz
        // with scale 50 from its 0.5, and the negative joyaxis07 becomes leftvert inverted.
        Run("pref lefthoriz 9", "scene 2", "click ok", "frames 20", "click ok");
        Assert.Equal(9, PlayerPrefs.GetInt("lefthoriz"));
        string[] moves = { "joyaxis03 0.5", "joyaxis07 -0.8", "joyaxis01 0.9", "joyaxis02 0.6" };
        foreach (string move in moves)
            Run("axis " + move, "frames 2", "click ok");
        Assert.Equal(3, PlayerPrefs.GetInt("lefthoriz"));
        Assert.Equal(7, PlayerPrefs.GetInt("leftvert"));
        Assert.Equal(1, PlayerPrefs.GetInt("leftvert_invertera"));
        Assert.Equal(0, PlayerPrefs.GetInt("lefthoriz_invertera"));
        Assert.Equal(50, PlayerPrefs.GetInt("lefthoriz_multiplicera"));
        Assert.Equal(55, Lit(2).r);
        Assert.Equal("thr", Find("Button 7").transform.FindChild("Text").GetComponent<Text>().text);
        Assert.False(Find("Button_ok").activeSelf);
        // The ok button is hidden after the last assignment, and 59 more frames reach scene 3.
        Run("frames 59");
        Assert.Equal(3, Scene);
    }

    [Theory]
    [InlineData("joyaxis04 0.1", 4, 20, 0, 0)]
    [InlineData("joyaxis04 -0.6", 4, 60, 1, 0)]
    [InlineData("joyaxis06 -0.5", 6, 60, 1, -16)]
    public void WizardScaleHasAFloorOf20AndInvertedAxesFlipTheTrim(string move, int pressed, int scale, int inverted, int trim)
    {
        // Joyaxis06 is already at 0.1 before the scene loads. Rows: 0.1 on axis 4 gives the floor
        // scale of 20, -0.6 on axis 4 gives 60 inverted with no trim, and axis 6 moved to -0.5
        // gives 60 inverted with trim -16. Clicking the axis number stores it as lefthoriz.
        Run("axis joyaxis06 0.1", "scene 2", "click ok", "frames 20", "axis " + move, "frames 2", "click " + pressed);
        Assert.Equal(pressed, PlayerPrefs.GetInt("lefthoriz"));
        Assert.Equal(scale, PlayerPrefs.GetInt("lefthoriz_multiplicera"));
        Assert.Equal(inverted, PlayerPrefs.GetInt("lefthoriz_invertera"));
        Assert.Equal(trim, PlayerPrefs.GetInt("lefthoriz_trim"));
    }

    [Fact]
    public void WizardLightsOnlyMovedAxes()
    {
        // Axis 5 is held at 1 from before the scene and never changes, so it stays at the 111
        // shade. Axis 8 moves from -0.5 to -0.95 and reaches 222.
        Run("axis joyaxis05 1", "scene 2", "frames 30", "axis joyaxis08 -0.5", "frames 1", "axis joyaxis08 -0.95", "frames 1");
        Assert.Equal(111, Lit(5).r);
        Assert.Equal(222, Lit(8).r);
    }

    [Fact]
    public void WizardCancelGoesBackToSettings()
    {
        Run("scene 2", "click cancel", "frames 1");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void WizardCancelCantBeClickedOnceHidden()
    {
        // After the second Button_ok, clicking Button_cancel must do nothing: the scene stays 2
        // and leftvert is never written, so it reads its default -1.
        Run("scene 2", "click Button_ok", "frames 20", "axis joyaxis03 0.5", "frames 2", "click Button_ok", "click Button_cancel", "frames 1");
        Assert.Equal(2, Scene);
        Assert.Equal(-1, PlayerPrefs.GetInt("leftvert", -1));
    }

    [Fact]
    public void LevelEditorSetsTheSkyAndSavesItsMetadata()
    {
        // Clicking skybox5 sets the sky, the fog density, the light colour (50/255 red) and the
        // ambient colour (15/255 red), and renders the probe once. Both colours are checked to
        // four decimals.
        Run("scene 7", "frames 1");
        Assert.IsType<LE_LevelDatabase_SteamWorkshop>(LE_ExtensionInterface.FileSelectionInstance.LevelDB);
        Run("click skybox5");
        Assert.Equal("skybox5", RenderSettings.skybox.name);
        Assert.Equal(0.0045f, RenderSettings.fogDensity);
        Assert.Equal(50f / 255f, Get<Light>("Directional light").color.r, 4);
        Assert.Equal(15f / 255f, RenderSettings.ambientSkyColor.r, 4);
        Assert.Equal(1, Get<ReflectionProbe>("Reflection Proben").timesRendered);
        // The metadata is cleared and seeded first, so the saved result depends only on these two
        // entries. Saving raises Version from 0 to 1, keeps Author and adds Skybox 5.
        Commands.LevelMetaData.Clear();
        Commands.LevelMetaData["Version"] = "0";
        Commands.LevelMetaData["Author"] = "me";
        Run("save");
        Assert.Equal(new Dictionary<string, string> { { "Version", "1" }, { "Author", "me" }, { "Skybox", "5" } }, Commands.LevelMetaData);
        Run("click exittomainmenu");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void SkyNumberOutsideOneToSixOnlyRendersTheProbe()
    {
        Run("scene 7", "click skybox2");
        // Setskybox is called directly with 7, outside 1 to 6. The sky stays skybox2 and only the
        // probe renders again, to a count of 2, yet skyboxnummer still becomes 7.
        Get<startupscript>("Canvas").Setskybox(7);
        Assert.Equal("skybox2", RenderSettings.skybox.name);
        Assert.Equal(2, Get<ReflectionProbe>("Reflection Proben").timesRendered);
        Assert.Equal(7, Get<startupscript>("Canvas").skyboxnummer);
    }

    [Fact]
    public void LevelEditorPressesLoadOnTheTenthFrameAndPlayWhileZIsHeld()
    {
        int loads = 0, plays = 0;
        Run("scene 7");
        // The listeners are added after the scene loads, so they count only the clicks that happen
        // later.
        Get<Button>("loadbutton").onClick.AddListener(() => loads++);
        Get<Button>("playbutton").onClick.AddListener(() => plays++);
        // Nine frames bring no load and the tenth brings exactly one. Holding Z for 3 frames gives
        // 3 plays, and 20 more frames after release add neither plays nor loads.
        Run("frames 9");
        Assert.Equal(0, loads);
        Run("frames 1");
        Assert.Equal(1, loads);
        Run("hold Z", "frames 3", "release Z", "frames 20");
        Assert.Equal(1, loads);
        Assert.Equal(3, plays);
    }

    [Fact]
    public void BallIsPushedByTheAxes()
    {
        // Horizontal 1 and Vertical -1 held for 30 frames must push the ball faster than 1 toward
        // +x and faster than 1 toward -z.
        Run("scene 10", "axis Horizontal 1", "axis Vertical -1", "frames 30");
        Vector3 velocity = Get<Rigidbody>("Ball").velocity;
        Assert.True(velocity.x > 1f && velocity.z < -1f);
    }
}
