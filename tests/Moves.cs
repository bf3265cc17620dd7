using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// What a player does with the screen: reads the board, swipes words, gets through the first start.
public static class Moves
{
    // The grid of the host's `board` command, by row and column.
    public static string[][] grid(string board)
    {
        return board.Split('\n').Where(l => l.Length > 8 && l.Substring(0, 7).Trim().All(char.IsDigit) && l.Substring(0, 7).Trim().Length > 0)
            .Select(l => l.Substring(8).Trim().Split(' ')).ToArray();
    }

    // The words still to find, as the board lists them.
    public static List<string> words(string board)
    {
        return board.Split('\n').Where(l => l.StartsWith("word ") && !l.Contains("(found)")).Select(l => l.Substring(5).Trim()).ToList();
    }

    // Where the word lies on the grid, from its first letter to its last.
    public static int[] find(string[][] grid, string word)
    {
        int[][] directions = { new[] { 0, 1 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { -1, 1 }, new[] { 0, -1 }, new[] { -1, 0 }, new[] { -1, -1 }, new[] { 1, -1 } };
        for (int r = 0; r < grid.Length; r++)
            for (int c = 0; c < grid[r].Length; c++)
                foreach (int[] d in directions)
                {
                    int k = 0;
                    while (k < word.Length && inside(grid, r + d[0] * k, c + d[1] * k) && grid[r + d[0] * k][c + d[1] * k] == word[k].ToString()) k++;
                    if (k == word.Length) return new[] { r, c, r + d[0] * (k - 1), c + d[1] * (k - 1) };
                }
        return null;
    }

    static bool inside(string[][] grid, int r, int c) { return r >= 0 && c >= 0 && r < grid.Length && c < grid[r].Length; }

    public static string swipe(Game game, int[] line)
    {
        return game.run($"tap BoardLetter[row={line[0]},col={line[1]}].clickOnWord",
            $"tap BoardLetter[row={line[2]},col={line[3]}].clickOverOnWord",
            $"tap BoardLetter[row={line[0]},col={line[1]}].clickReleased");
    }

    // Finds and swipes the word on the board as it is now.
    public static string swipe(Game game, string word)
    {
        int[] line = find(grid(game.run("board")), word);
        Assert.NotNull(line);
        return swipe(game, line);
    }

    // Swipes every word of the board, one after the other.
    public static string solve(Game game)
    {
        string output = "";
        List<string> left;
        while ((left = words(game.run("board"))).Count > 0) output += swipe(game, left[0]) + game.run("wait 1");
        return output;
    }

    // A new player: accepts privacy and plays the tutorial level through its tutorials; its complete popup stays on screen.
    public static void tutorialBoard(Game game)
    {
        game.run("wait 3", "tap StartPrivacyPanel.onAcceptButtonClicked", "wait 2", "tap TutorialPanel.onContinueButtonClicked", "wait 1");
        swipe(game, "CAT");
        game.run("wait 1", "tap TutorialPanel.onContinueButtonClicked", "wait 1", "tap TutorialPanel.onContinueButtonClicked", "wait 1");
        Assert.Contains("BoardLevelCompletePopUp", solve(game));
    }

    // A new player: plays the tutorial level and goes to the main menu, where it spins and claims the day's roulette
    // (with roulette false, it leaves the roulette open).
    public static void firstStart(Game game, bool roulette = true)
    {
        tutorialBoard(game);
        game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 1", "tap TutorialPanel.onContinueButtonClicked", "wait 1");
        if (roulette) game.run("tap SharedDailyRoulette.OnTapOnContinueButton", "wait 7", "tap SharedDailyRoulette.OnTapOnContinueButton", "wait 3",
            "tap SharedDailyRoulette.OnTapOnContinueButton", "wait 1");
    }

    // From a level's start, plays it again and again (Replay) until the player has played so many boards; the last one
    // stays complete on screen. A sale or a quest completed on the way is closed.
    public static void playBoards(Game game, int boards)
    {
        while (true)
        {
            if (game.run("look").Contains("panel SharedSpecialSalePanel")) game.run("tap SharedSpecialSalePanel.onCloseButtonPressed", "wait 1");
            string output = game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1") + solve(game) + game.run("wait 1");
            if (output.Contains("[show] QuestCompletedPopUp")) output += game.run("tap QuestCompletedPopUp.onOKButtonPressed", "wait 1");
            Assert.Contains("[show] BoardLevelCompletePopUp", output);
            if (game.prefInt("player_numberOfBoardsPlayed") >= boards) return;
            game.run("tap BoardLevelCompletePopUp.onReplayButtonClicked", "wait 1");
        }
    }
}
