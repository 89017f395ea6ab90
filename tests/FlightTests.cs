/*
 * Drives the flight scenes through command strings handed to Run (preferences, scene loads, axis
 * values, keys, touches, clicks, frame counts and reported collisions), then asserts on the quad's
 * rigid body and transform, its AudioSource list, on-screen text and stored PlayerPrefs. Most
 * tests write their preferences before the scene command, and a few set the quad's pose or
 * velocity directly between Run calls. Each theory row ties one combination of settings to one
 * expected outcome.
 */
using UnityEngine;
using Xunit;

/// <summary>Flying with a joystick, the keyboard or touch sticks, modes and crashes.</summary>
public class FlightTests : GameTest
{
    /// <summary>
    /// Evaluated on every access rather than stored, so after a scene reload it resolves against
    /// whatever Get&lt;Rigidbody&gt; then returns for qav250.
    /// </summary>
    static Rigidbody Quad { get { return Get<Rigidbody>("qav250"); } }

    [Fact]
    public void JoystickThrottleLiftsTheQuadOnceTheStickHasMoved()
    {
        Run("scene 1", "axis joyaxis02 1", "frames 30");
        // An exact 0 holds because Rigidbody.Step clamps any body at or below the ground to y 0.
        // Axis value 1 therefore gives no lift at all, while -1 must climb above 5 units within
        // 120 frames.
        Assert.Equal(0f, Quad.transform.position.y);
        Run("axis joyaxis02 -1", "frames 120");
        Assert.True(Quad.transform.position.y > 5f);
        Assert.True(Quad.GetComponents<AudioSource>()[0].volume > 0.4f);
    }

    [Theory]
    [InlineData(2, 1, 0, true)]
    [InlineData(2, 0, 0, false)]
    [InlineData(3, 1, 0, false)]
    [InlineData(2, 1, -200, false)]
    public void ThrottleAxisIsPickedInvertedAndTrimmed(int axis, int inverse, int trim, bool rises)
    {
        // Rows: axis 2, inverted and untrimmed, climbs past 1 unit on joyaxis02 -1. The same axis
        // not inverted, axis 3 chosen so that joyaxis02 is not the throttle, or a trim of -200
        // each keep the quad below 1 unit.
        Run("pref leftvert " + axis, "pref leftvert_invertera " + inverse, "pref leftvert_trim " + trim);
        Run("scene 1", "frames 30", "axis joyaxis02 -1", "frames 60");
        Assert.Equal(rises, Quad.transform.position.y > 1f);
    }

    /// <summary>
    /// Each call reloads scene 1 with its own deadzone and expo settings, sets joyaxis01, runs 30
    /// frames and returns angularVelocity.y. The two calls in a test are therefore separate runs.
    /// </summary>
    static float YawRate(int deadzone, int expo, int superexpo, float stick)
    {
        Run("pref deadzone " + deadzone, "pref expo_ny " + expo, "pref superexpo " + superexpo, "scene 1", "axis joyaxis01 " + stick, "frames 30");
        return Quad.angularVelocity.y;
    }

    [Theory]
    [InlineData(0, 50, 50, 0.5f, 0.2083f)]
    [InlineData(1, 0, 0, 0.08f, 0f)]
    [InlineData(3, 0, 0, 0.08f, 0.08f)]
    public void DeadzoneAndExpoShapeTheStick(int deadzone, int expo, int superexpo, float stick, float expected)
    {
        // Dividing by the full-stick rate turns each expected value into a fraction of full
        // deflection. A 0.08 stick passes unchanged with deadzone 3 and is zeroed with deadzone 1,
        // and 50 expo with 50 superexpo turns a half stick into about 0.2083. Precision 2 rounds
        // both sides, so 0.2083 is compared as 0.21.
        float full = YawRate(0, 0, 0, 1f);
        Assert.Equal(expected, YawRate(deadzone, expo, superexpo, stick) / full, 2);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(12, true)]
    public void NoThrustAboveTheCeiling(int scene, bool climbs)
    {
        // The height is set after the scene loads. At y 200, full throttle must lift the quad
        // above 200 in scene 12 but must not in scene 1.
        Run("scene " + scene);
        Quad.transform.position = new Vector3(0f, 200f, 0f);
        Run("frames 30", "axis joyaxis02 -1", "frames 60");
        Assert.Equal(climbs, Quad.transform.position.y > 200f);
    }

    [Fact]
    public void TerrainEdgePushesTheQuadBack()
    {
        Run("scene 1");
        // The quad is placed at x -495 on the ground. After 30 frames it must be moving in +x
        // faster than 1 unit per second.
        Quad.transform.position = new Vector3(-495f, 0f, 0f);
        Run("frames 30");
        Assert.True(Quad.velocity.x > 1f);
    }

    [Fact]
    public void FlightModeKeysCycleAndLabelTheButton()
    {
        Run("scene 1");
        string[] labels = { "3D Mode is on", "Self-Leveling is on", "Acro Mode is on" };
        foreach (string label in labels)
        {
            Run("key L", "frames 1");
            Assert.Equal(label, TextOf("stabilizertoggle"));
        }
        Run("key O", "frames 1");
        Assert.Equal(2, PlayerPrefs.GetInt("stabilizer"));
        Run("key U", "frames 1");
        Assert.Equal(0, PlayerPrefs.GetInt("stabilizer"));
        Run("key I", "frames 1");
        Assert.Equal("Acro Mode is on", TextOf("stabilizertoggle"));
    }

    [Theory]
    [InlineData(0, 0, 2)]
    [InlineData(2, 0, 0)]
    [InlineData(0, 1, 0)]
    public void ThreeDModeIsRefusedWithKeyboardOrInTheDemo(int keyboard, int demo, int mode)
    {
        // From the default mode, clicking stabtoggle reaches mode 2 only with keyboardinput 0 and
        // demoversion 0. Keyboard input 2 or demo version 1 leave the stored mode at 0.
        Run("pref keyboardinput " + keyboard, "pref demoversion " + demo, "scene 1", "click stabtoggle");
        Assert.Equal(mode, PlayerPrefs.GetInt("stabilizer"));
    }

    [Theory]
    [InlineData(0, 20f, 23f)]
    [InlineData(1, 30f, 80f)]
    public void SelfLevelingHoldsTheStickAngleWhileAcroKeepsTurning(int mode, float least, float most)
    {
        // The pitch stick is held at half for 1800 frames. In mode 0 the pitch must settle between
        // 20 and 23 degrees, while mode 1 only has to land anywhere between 30 and 80.
        Run("pref stabilizer " + mode, "scene 1", "axis joyaxis05 -0.5", "frames 1800");
        float pitch = Quad.transform.eulerAngles.x;
        Assert.InRange(pitch, least, most);
    }

    [Fact]
    public void ThreeDModeReversesThrust()
    {
        // The velocity must fall by more than 20 within 10 frames of the opposite stick, so the
        // thrust reverses rather than simply cutting out.
        Run("pref stabilizer 2", "scene 1", "frames 30", "axis joyaxis02 -1", "frames 60");
        float climbing = Quad.velocity.y;
        Run("axis joyaxis02 1", "frames 10");
        Assert.True(climbing - Quad.velocity.y > 20f);
    }

    [Fact]
    public void KeyboardFliesWithKeysAndAxes()
    {
        // With keyboardinput 2, holding W gives lift. After W is released, the three named axes
        // must each turn the quad about its own axis by more than 0.001.
        Run("pref keyboardinput 2", "scene 1", "hold W", "frames 60");
        Assert.True(Quad.transform.position.y > 1f);
        Run("release W", "axis LeftHorizontal 1", "axis RightVertical 1", "axis RightHorizontal 1", "frames 5");
        Vector3 turn = Quad.angularVelocity;
        Assert.True(Mathf.Abs(turn.x) > 0.001f && Mathf.Abs(turn.y) > 0.001f && Mathf.Abs(turn.z) > 0.001f);
    }

    [Fact]
    public void DraggedTouchStickLiftsTheQuad()
    {
        // The finger starts at (300, 100) and moves 10 pixels up per frame for 40 frames, ending
        // at y 500. Vertical reads exactly 1 at that point. On the next frame, with no touch
        // command given, it reads 0.
        Run("pref keyboardinput 1", "scene 1", "touch 0 300 100", "frames 1");
        for (int i = 1; i <= 40; i++)
            Run("touch 0 300 " + (100 + i * 10), "frames 1");
        Assert.Equal(1f, Get<CNTouchpad>("CNTouchpad").GetAxis("Vertical"));
        Assert.True(Quad.transform.position.y > 0.5f);
        Run("frames 1");
        Assert.Equal(0f, Get<CNTouchpad>("CNTouchpad").GetAxis("Vertical"));
    }

    [Theory]
    [InlineData("CNTouchpad", 300, 0f)]
    [InlineData("CNThrowableTouchpad", 900, 0.9f)]
    public void ThrownTouchpadCoastsAfterLiftingThenStops(string pad, int x, float coasting)
    {
        // Finger 3 drags 50 pixels to the right and lifts. On the frame after lifting, the pad at
        // x 300 already reads 0, while the throwable pad at x 900 still reads 0.9 to three
        // decimals. Both must read 0 after 60 more frames.
        Run("pref keyboardinput 1", "scene 1", "touch 3 " + x + " 300", "frames 1", "touch 3 " + (x + 50) + " 300", "frames 1", "lift 3", "frames 1");
        CNTouchpad touchpad = Get<CNTouchpad>(pad);
        Assert.Equal(coasting, touchpad.GetAxis("Horizontal"), 3);
        Run("frames 60");
        Assert.Equal(0f, touchpad.GetAxis("Horizontal"));
    }

    [Fact]
    public void CrashInARaceShowsTheTimeAndReloads()
    {
        // The race preference is set after the scene loads. A collision against Terrain with
        // normal (1, 0, 0) plays the third sound once and puts a Crashed text on the timer. After
        // 120 frames, qav250 must be a different object than the saved reference.
        Run("scene 1", "pref race 1", "frames 10", "collide qav250 Terrain 1 0 0");
        GameObject crashed = Find("qav250");
        Assert.Equal(1, crashed.GetComponents<AudioSource>()[2].timesPlayed);
        Assert.StartsWith("Crashed (", TextOf("Timer"));
        Run("frames 120");
        Assert.NotSame(crashed, Find("qav250"));
    }

    [Theory]
    [InlineData(11, "Objects/Decoration/Water", 0f, 0f, true, 1)]
    [InlineData(1, "Terrain", 180f, 0f, true, 0)]
    [InlineData(1, "Terrain", 0f, 0f, false, 0)]
    [InlineData(1, "Gate 1", 0f, 30f, true, 0)]
    [InlineData(1, "Gate 1", 0f, 5f, false, 0)]
    public void WhatEndsTheFlight(int scene, string other, float roll, float speed, bool crashes, int splashes)
    {
        // Rows: water in scene 11 crashes and plays the fifth sound once. Ground contact rolled
        // 180 degrees crashes, while contact upright does not. Gate 1 hit at speed 30 crashes, but
        // at 5 it does not. A moving quad hits along the nearly unit normal (0.95, 0.31, 0), since
        // 0.9025 + 0.0961 is about 1, and a still one hits along straight up.
        Run("scene " + scene, "frames 1");
        Quad.transform.eulerAngles = new Vector3(0f, 0f, roll);
        Quad.velocity = new Vector3(speed, 0f, 0f);
        Run("collide qav250 " + other + (speed > 0f ? " 0.95 0.31 0" : " 0 1 0"));
        AudioSource[] sounds = Quad.GetComponents<AudioSource>();
        Assert.Equal(crashes ? 1 : 0, sounds[2].timesPlayed);
        Assert.Equal(splashes, sounds[4].timesPlayed);
    }
}
