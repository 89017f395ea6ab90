using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void Flies()
    {
        Run("scene 1", "axis joyaxis02 1", "frames 30", "axis joyaxis02 -1", "frames 120");
        Assert.True(Find("qav250").transform.position.y > 5f);
    }
}
