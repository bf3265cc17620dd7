using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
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

    // Where the word may lie as the player reads it: "-" in the list and "." on the grid are letters not shown.
    public static List<int[]> lines(string board, string word)
    {
        string[][] g = grid(board);
        List<int[]> found = new List<int[]>();
        for (int r = 0; r < g.Length; r++)
            for (int c = 0; c < g.Length; c++)
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                    {
                        int k = 0;
                        while ((dr != 0 || dc != 0) && k < word.Length && at(g, r + dr * k, c + dc * k) != null
                            && (g[r + dr * k][c + dc * k] == word[k].ToString() || (word[k] == '-' || g[r + dr * k][c + dc * k] == ".") && g[r + dr * k][c + dc * k] != "+")) k++;
                        if (k == word.Length) found.Add(new[] { r, c, r + dr * (k - 1), c + dc * (k - 1) });
                    }
        return found;
    }

    public static string at(string[][] g, int r, int c) { return r >= 0 && c >= 0 && r < g.Length && c < g.Length ? g[r][c] : null; }
    public static int count(string text, string part) { return text.Split('\n').Count(l => l.Contains(part)); }
    public static bool done(string before, string after) { return count(after, "(found)") > count(before, "(found)") || after.Contains("no board"); }

    public static string swipe(Game game, int[] line)
    {
        return game.run($"tap BoardLetter[row={line[0]},col={line[1]}].clickOnWord",
            $"tap BoardLetter[row={line[2]},col={line[3]}].clickOverOnWord",
            $"tap BoardLetter[row={line[0]},col={line[1]}].clickReleased");
    }

    // Swipes the word where it may lie until the board strikes one more word (or closes); returns what came back.
    public static string swipe(Game game, string word)
    {
        string board = game.run("board"), output = "";
        foreach (int[] line in lines(board, word))
            if (done(board, output = swipe(game, line) + game.run("wait 1", "board"))) break;
        return output;
    }

    // Swipes the board's words until none is left.
    public static string solve(Game game)
    {
        string output = "", board;
        while ((board = game.run("board")).Contains("word "))
        {
            string swiped = words(board).Select(w => swipe(game, w)).FirstOrDefault(s => done(board, s));
            if (swiped == null) break;
            output += swiped;
        }
        return output;
    }

    public static int coins(Game game) { return game.prefInt("player_hardCurrencyBalance"); }

    // The main menu's balances on screen, once a rise has counted up (three seconds).
    public static int menuCoins(Game game) { return menuBalance(game, 2); }
    public static int menuPencils(Game game) { return menuBalance(game, 1); }

    static int menuBalance(Game game, int group)
    {
        Match m = Regex.Match(game.run("wait 3", "look"), @"(?m)^pencils (\d+) coins (\d+)$");
        Assert.True(m.Success, "no balances on screen");
        return int.Parse(m.Groups[group].Value);
    }

    // From the main menu onto the level's board, past its tutorial (the first of its kind) or its start popup,
    // with the tap a level tile makes.
    public static string open(Game game, int level)
    {
        string output = game.run("tap UIManager.getClickFromLevel " + level, "wait 2");
        return output + game.run(output.Contains("[show] TutorialPanel") ? "tap TutorialPanel.onContinueButtonClicked" : "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 2");
    }

    // A new player's game, through the first start and onto the level's board.
    public static Game at(int level)
    {
        Game game = new Game();
        firstStart(game);
        open(game, level);
        return game;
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
