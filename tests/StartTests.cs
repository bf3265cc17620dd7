using Xunit;

public class StartTests
{
    [Fact]
    public void newPlayerAcceptsPrivacyAndReachesTheTutorialBoard()
    {
        using (Game game = new Game())
        {
            Assert.Contains("[show] StartPrivacyPanel", game.run("wait 3"));
            string output = game.run("tap StartPrivacyPanel.onAcceptButtonClicked", "wait 2", "board");
            Assert.Contains("[scene] Board", output);
            Assert.Contains("word CAT", output);
        }
    }
}
