/*
 * Exercises the timed race on track 1. StartRace applies any given commands, loads scene 1,
 * presses T and runs 116 frames, which the first test shows ends on GO. FlyForwardThrough reports
 * a gate trigger while the quad moves along +z. The tests then read gate activity, lap texts,
 * button labels, the race and laps preferences and the light sounds. They also cover wrong-order
 * and backward passes, aborts, false starts, a track without gates and scene 11's gates.
 */
using UnityEngine;
using Xunit;

/// <summary>The timed race through the gates.</summary>
public class RaceTests : GameTest
{
    /// <summary>Starts a race on track 1 and runs the count-down up to GO.</summary>
    static void StartRace(params string[] before)
    {
        Run(before);
        // The passed commands run before the scene loads, so preferences such as laps are in
        // place. T plus 1 + 115 frames is the 116-frame count-down that ends on GO.
        Run("scene 1", "key T", "frames 1", "frames 115");
    }

    static void FlyForwardThrough(string gate)
    {
        // The sign of z velocity decides direction: OnlyTheNextGateFlownForwardsCounts shows that
        // -5 leaves Gate 1 active. The 30 frames after each trigger are part of the timed laps.
        Get<Rigidbody>("qav250").velocity = new Vector3(0f, 0f, 5f);
        Run("trigger qav250 " + gate, "frames 30");
    }

    [Fact]
    public void RaceCountsDownThenTimesTheLapsThroughTheGates()
    {
        StartRace("pref laps 3");
        Assert.Equal(1, PlayerPrefs.GetInt("aktivkamera"));
        Assert.Equal("GO!", TextOf("Timer"));
        Assert.Equal("Abort Race", TextOf("Racebutton"));
        // By the end of the third lap, the first sound of these lights has played three times and
        // the second once during the count-down, and the fifth once.
        AudioSource[] lights = Find("Lampa_ljud").GetComponents<AudioSource>();
        Assert.Equal(3, lights[0].timesPlayed);
        Assert.Equal(1, lights[1].timesPlayed);
        Assert.Equal(1f, Get<CanvasGroup>("Lampa 4").alpha);
        // Each gate must be active just before it is flown, for 3 laps of 3 gates. After the ninth
        // pass, Timer starts with "Time: 4.", the button is back to Timed race and the race
        // preference is 0.
        for (int lap = 1; lap <= 3; lap++)
            for (int gate = 1; gate <= 3; gate++)
            {
                Assert.True(Find("Gate " + gate).activeSelf);
                FlyForwardThrough("Gate " + gate);
            }
        string laps = Get<UnityEngine.UI.Text>("laptimes").text;
        Assert.Contains("Lap 1: 1.04s", laps);
        Assert.Contains("Lap 3: 1.50s", laps);
        Assert.StartsWith("Time: 4.", TextOf("Timer"));
        Assert.Equal("Timed race", TextOf("Racebutton"));
        Assert.Equal(0, PlayerPrefs.GetInt("race"));
        Assert.Equal(1, lights[4].timesPlayed);
    }

    [Theory]
    [InlineData("Gate 1", -5f, false)]
    [InlineData("Gate 2", 5f, false)]
    [InlineData("Gate 1", 5f, true)]
    public void OnlyTheNextGateFlownForwardsCounts(string gate, float speed, bool counts)
    {
        // Rows: Gate 1 flown backwards and Gate 2 flown first both leave Gate 1 active and Gate 2
        // inactive. Only Gate 1 flown forwards swaps the two.
        StartRace();
        Get<Rigidbody>("qav250").velocity = new Vector3(0f, 0f, speed);
        Run("trigger qav250 " + gate);
        Assert.Equal(!counts, Find("Gate 1").activeSelf);
        Assert.Equal(counts, Find("Gate 2").activeSelf);
    }

    [Theory]
    [InlineData(false, "")]
    [InlineData(true, "False start")]
    public void AbortOrFalseStartEndsTheRace(bool moveEarly, string timer)
    {
        // This stops 40 frames into the 116-frame count-down. Moving the quad 2 units along z
        // gives "False start", and pressing T again aborts with an empty Timer. Both leave the
        // race preference at 0.
        Run("scene 1", "key T", "frames 1", "frames 40");
        if (moveEarly)
            Find("qav250").transform.position = new Vector3(0f, 0f, 2f);
        else
            Run("key T", "frames 1");
        Run("frames 1");
        Assert.Equal(timer, TextOf("Timer"));
        Assert.Equal("Timed race", TextOf("Racebutton"));
        Assert.Equal(0, PlayerPrefs.GetInt("race"));
    }

    [Fact]
    public void NoRaceOnATrackWithoutGates()
    {
        // Scene 12 has no gates, so after T the race preference stays 0 and racingcounter is never
        // raised.
        Run("scene 12", "frames 60", "key T", "frames 2");
        Assert.Equal(0, PlayerPrefs.GetInt("race"));
        Assert.Equal(0, Find("qav250").GetComponent<addforce>().racingcounter);
    }

    [Fact]
    public void CustomLevelGatesAreFoundLate()
    {
        // After 40 frames in scene 11, three gates have been counted, and Gate 2 is already
        // inactive.
        Run("scene 11", "frames 40");
        Assert.Equal(3, Find("qav250").GetComponent<addforce>().numgates);
        Assert.False(Find("Objects/Game Logic/Gate 2").activeSelf);
    }

    [Theory]
    [InlineData(1, 0, 3)]
    [InlineData(3, 0, 5)]
    [InlineData(5, 0, 1)]
    [InlineData(3, 1, 3)]
    public void LapsCycleExceptDuringARace(int laps, int race, int next)
    {
        // The race preference is written after the scene loads. With race 0, clicks step laps 1 to
        // 3, 3 to 5 and 5 to 1, while with race 1 the value stays at 3.
        Run("pref laps " + laps, "scene 1", "pref race " + race, "click laps");
        Assert.Equal(next, PlayerPrefs.GetInt("laps"));
        // During a race the label must keep the old count. In that row next equals laps, so both
        // read "3 laps".
        int shown = race == 0 ? next : laps;
        // Only a count of 1 takes the singular "lap".
        Assert.Equal(shown == 1 ? "1 lap" : shown + " laps", TextOf("lapsbutton"));
    }
}
