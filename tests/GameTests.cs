using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void PullDownShootsLandsAndEndsTheRun()
    {
        Start("game");
        Assert.Equal("0", Text("Gold"));
        Commands.Drag(0, -150);
        Commands.Wait(15);
        Assert.True(GameManager.instance.CurrentPlayer._planted);
        Assert.True(Visible("GameOver"));
        Assert.True(Commands.Tap("Collect"));
        Assert.Equal(PlayerPrefsGolds(), int.Parse(Text("Gold")));
        Assert.True(PlayerPrefsGolds() > 0);
    }

    static int PlayerPrefsGolds() => UnityEngine.PlayerPrefs.GetInt("Golds");
}
