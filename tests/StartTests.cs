using System.Linq;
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
            Assert.Equal(new[] { "CAT", "DOG", "MILK" }, Moves.words(output));
        }
    }

    [Fact]
    public void playerWithTutorialsDoneRestartsOnTheMainMenuWithThePacks()
    {
        Game game = new Game();
        Moves.firstStart(game);
        game = game.restart();
        string output = game.run("wait 3", "look");
        game.Dispose();

        Assert.Single(output.Split('\n'), l => l.StartsWith("[scene] MainMenu"));
        Assert.DoesNotContain("[scene] Board", output);
        Assert.Equal(13, output.Substring(output.IndexOf("panel PackList")).Split('\n').Count(l => l.Contains("titleLabel:")));
    }

    [Fact]
    public void newPlayerWhoHasNotAcceptedPrivacyStaysOnStart()
    {
        Game game = new Game();
        game.run("wait 5");
        game = game.restart();
        string output = game.run("wait 5", "look");
        game.Dispose();

        Assert.Contains("panel StartPrivacyPanel", output);
        Assert.Equal("scene Start", output.Split('\n').First(l => l.StartsWith("scene ")).Trim());
    }
}
