using System.Collections.Generic;
using System.Linq;
using Xunit;

// Playing a level: start, swipe, complete and go on; each board type and variant by its own rule; resume.
// Each test plays after the first start (Moves.firstStart) and reaches its level with the tap a level tile
// makes: UIManager.getClickFromLevel <id>.
public class BoardTests
{
    static Game play(int level)
    {
        Game game = new Game();
        Moves.firstStart(game);
        open(game, level);
        return game;
    }

    // Onto the level's board, past its tutorial (the first of its kind) or its start popup.
    static void open(Game game, int level)
    {
        string output = game.run("tap UIManager.getClickFromLevel " + level, "wait 2");
        game.run(output.Contains("[show] TutorialPanel") ? "tap TutorialPanel.onContinueButtonClicked" : "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 2");
    }

    // Where the word may lie as the player reads it: "-" in the list and "." on the grid are letters not shown.
    static List<int[]> lines(string board, string word)
    {
        string[][] g = Moves.grid(board);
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

    static string at(string[][] g, int r, int c) { return r >= 0 && c >= 0 && r < g.Length && c < g.Length ? g[r][c] : null; }
    static int count(string text, string part) { return text.Split('\n').Count(l => l.Contains(part)); }
    static string[] shown(string text, string what) { return text.Split('\n').First(l => l.StartsWith(what + " ")).Trim().Split(' '); }
    static string cells(string board) { return string.Concat(Moves.grid(board).SelectMany(row => row)); }
    static bool done(string before, string after) { return count(after, "(found)") > count(before, "(found)") || after.Contains("no board"); }

    // Swipes the word where it may lie until the board strikes one more word (or closes); returns what came back.
    static string swipe(Game game, string word)
    {
        string board = game.run("board"), output = "";
        foreach (int[] line in lines(board, word))
            if (done(board, output = Moves.swipe(game, line) + game.run("wait 1", "board"))) break;
        return output;
    }

    static string solve(Game game)
    {
        string output = "", board;
        while ((board = game.run("board")).Contains("word "))
        {
            string swiped = Moves.words(board).Select(w => swipe(game, w)).FirstOrDefault(s => done(board, s));
            if (swiped == null) break;
            output += swiped;
        }
        return output;
    }

    static int clock(string board)
    {
        string[] time = board.Split('\n').Last(l => l.StartsWith("time ")).Split(' ')[1].Split(':');
        return int.Parse(time[0]) * 60 + int.Parse(time[1]);
    }

    [Fact]
    public void aLevelStartsFromItsPopUpAndAListedWordSwipedIsStruck()
    {
        using (Game game = new Game())
        {
            Moves.firstStart(game);
            string output = game.run("tap UIManager.getClickFromLevel 1001", "wait 2", "board");
            Assert.Contains("[show] BoardLevelStartPopUp", output);
            Assert.Contains("no board", output);

            string size = output.Split('\n').First(l => l.Contains("sizeAmount: ")).Split("sizeAmount: ")[1].Trim();
            output = game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 3", "board");
            Assert.Equal(size, Moves.grid(output).Length + "x" + Moves.grid(output)[0].Length);
            Assert.Equal(3, Moves.words(output).Count);
            Assert.Contains("time 00:03", output);
            string word = Moves.words(output)[0];
            Assert.Contains("word " + word + " (found)", swipe(game, word));
            Assert.Equal("01001", game.prefString("board_current_levelInformation"));
        }
    }

    [Fact]
    public void aSwipeThatSpellsNoListedWordIsRefused()
    {
        using (Game game = play(1001))
        {
            string board = game.run("board");
            string word = Moves.words(board)[0];
            int[] line = Moves.find(Moves.grid(board), word);
            string output = game.run($"tap BoardLetter[row={line[2]},col={line[3]}].clickOnWord", $"tap BoardLetter[row={line[0]},col={line[1]}].clickOverOnWord", "board");
            Assert.Contains("selected " + new string(word.Reverse().ToArray()), output);

            output = game.run($"tap BoardLetter[row={line[2]},col={line[3]}].clickReleased", "wait 1", "board");
            Assert.DoesNotContain("(found)", output);
            Assert.DoesNotContain("selected", output);
            Assert.Equal("", game.prefString("board_current_levelInformation"));
        }
    }

    [Fact]
    public void theLastWordCompletesTheLevelWithItsRewardAndNextReplayAndQuitGoOn()
    {
        using (Game game = play(1001))
        {
            int coins = game.prefInt("player_softCurrencyBalance");
            string output = solve(game);
            Assert.Contains("[show] BoardLevelCompletePopUp", output);
            Assert.Contains("[social] achievement achievement_10_normal 20%", output);
            Assert.Equal(coins + 1, game.prefInt("player_softCurrencyBalance"));
            Assert.Matches(@"^01001;\d+;1$", game.prefString("progression_en_01001"));

            // the same board anew, and no second reward for a level already done
            output = game.run("tap BoardLevelCompletePopUp.onReplayButtonClicked", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1", "board");
            Assert.Contains("shapeTextField: 2", output);
            Assert.DoesNotContain("(found)", output);
            solve(game);
            Assert.Equal(coins + 1, game.prefInt("player_softCurrencyBalance"));

            Assert.Contains("shapeTextField: 3", game.run("tap BoardLevelCompletePopUp.onNextButtonClicked", "wait 2"));
            game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1");
            if (solve(game).Contains("[show] QuestCompletedPopUp")) game.run("tap QuestCompletedPopUp.onOKButtonPressed", "wait 2");
            output = game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            Assert.Contains("[scene] MainMenu", output);
            Assert.Contains("[show] LevelList", output);
            Assert.Matches(@"^01002;\d+;1$", game.prefString("progression_en_01002"));
        }
    }

    [Fact]
    public void aShuffleBoardReLettersItselfAfterEachWord()
    {
        using (Game game = play(1003))
        {
            string before = game.run("board");
            string word = Moves.words(before)[0];
            string after = swipe(game, word);
            Assert.Contains("word " + word + " (found)", after);
            Assert.NotEqual(cells(before), cells(after));
            Assert.All(Moves.words(after), w => Assert.NotNull(Moves.find(Moves.grid(after), w)));
            Assert.Contains("[show] BoardLevelCompletePopUp", solve(game));
        }
    }

    [Fact]
    public void rushWordsBlurWithProgressOrRunOnACountdown()
    {
        using (Game game = play(1005))
        {
            // untimed: the next word to find blurs more after each word found (30 * found / 3)
            Assert.DoesNotContain("blurred", game.run("board"));
            string output = swipe(game, Moves.words(game.run("board"))[0]);
            Assert.Single(output.Split('\n'), l => l.StartsWith("blurred ") && l.EndsWith(" 10"));
            output = swipe(game, Moves.words(output)[0]);
            Assert.Single(output.Split('\n'), l => l.StartsWith("blurred ") && l.EndsWith(" 20"));
            solve(game);

            // timed: one word at a time counts down from 45 s; finding it hands a new countdown to another word
            game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            open(game, 1011);
            string[] countdown = shown(game.run("wait 5", "board"), "countdown");
            Assert.InRange(int.Parse(countdown[2]), 37, 38);
            output = swipe(game, countdown[1]);
            Assert.Contains("word " + countdown[1] + " (found)", output);
            string[] next = shown(output, "countdown");
            Assert.NotEqual(countdown[1], next[1]);
            Assert.Equal("44", next[2]);
            Assert.Contains("[show] BoardLevelContinuePopUp", game.run("wait 45"));
        }
    }

    [Fact]
    public void ghostLettersHideAsWordsAreFoundOrFadeOneByOneOnTime()
    {
        using (Game game = play(1007))
        {
            // untimed: each word found hides 6x6 * 30 % / (3 words + 1) = 2 letters (drawn among those not yet
            // hidden, so one may be drawn twice), which still count in words
            Assert.DoesNotContain(".", cells(game.run("board")));
            swipe(game, Moves.words(game.run("board"))[0]);
            Assert.InRange(cells(game.run("wait 1", "board")).Count(c => c == '.'), 1, 2);
            Assert.Contains("[show] BoardLevelCompletePopUp", solve(game));

            // timed: a letter fades every 8 s
            game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            open(game, 1013);
            Assert.DoesNotContain(".", cells(game.run("board")));
            Assert.Equal(1, cells(game.run("wait 7", "board")).Count(c => c == '.'));
            Assert.Equal(2, cells(game.run("wait 8", "board")).Count(c => c == '.'));
        }
    }

    [Fact]
    public void arcadeBoardsHoldOneRealWordAmongDecoysOrCountOnlyTheUncoveredWord()
    {
        using (Game game = play(1008))
        {
            // untimed: one of the four words listed is real; finding it makes a new grid, a new word and new decoys
            string before = game.run("board");
            Assert.Equal(4, Moves.words(before).Count);
            string after = Moves.words(before).Select(w => swipe(game, w)).First(s => done(before, s));
            Assert.Equal(1, count(after, "(found)"));
            Assert.Equal(4, Moves.words(after).Count);
            Assert.NotEqual(cells(before), cells(after));
            Assert.Contains("[show] BoardLevelCompletePopUp", solve(game));

            // timed: a covered word is refused; the uncovered one adds 15 s and uncovers another
            game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            open(game, 1015);
            before = game.run("board");
            Assert.Equal(2, count(before, "covered "));
            Assert.DoesNotContain("(found)", swipe(game, shown(before, "covered")[1]));
            string word = Moves.words(before).Single(w => !before.Contains("covered " + w));
            after = swipe(game, word);
            Assert.Contains("word " + word + " (found)", after);
            Assert.Equal(1, count(after, "covered "));
            Assert.InRange(clock(after) - clock(before), 12, 15);
        }
    }

    [Fact]
    public void hiddenLettersShowAsDashesAndTheWholeWordIsFound()
    {
        using (Game game = play(1006))
        {
            List<string> words = Moves.words(game.run("board"));
            Assert.All(words, w => Assert.Contains("-", w));
            Assert.Single(swipe(game, words[0]).Split('\n'), l => l.StartsWith("word ") && l.EndsWith(" (found)") && !l.Contains("-"));
            Assert.Contains("[show] BoardLevelCompletePopUp", solve(game));
        }
    }

    [Fact]
    public void aDoubleLetterSwapsItsFaceOnItsTimerAndBack()
    {
        using (Game game = play(1012))
        {
            string before = cells(game.run("board"));
            string swapped = cells(game.run("wait 6", "board"));
            Assert.Equal(1, before.Zip(swapped, (a, b) => a != b).Count(d => d));
            Assert.Equal(before, cells(game.run("wait 6", "board")));
        }
    }

    // A swipe can neither start on the cell nor pass over it: from the letter before it to a letter beyond it,
    // the selection keeps to its first letter. False when no line crosses the cell (a corner).
    static bool blocks(Game game, string[][] g, int r, int c)
    {
        for (int dr = -1; dr <= 1; dr++)
            for (int dc = -1; dc <= 1; dc++)
            {
                int r1 = r + dr, c1 = c + dc;
                while (at(g, r1, c1) == "+") { r1 += dr; c1 += dc; }
                if (dr == 0 && dc == 0 || at(g, r - dr, c - dc) == null || at(g, r - dr, c - dc) == "+" || at(g, r1, c1) == null) continue;
                Assert.DoesNotContain("selected", game.run($"tap BoardLetter[row={r},col={c}].clickOnWord", "board"));
                game.run($"tap BoardLetter[row={r},col={c}].clickReleased");
                string output = game.run($"tap BoardLetter[row={r - dr},col={c - dc}].clickOnWord", $"tap BoardLetter[row={r1},col={c1}].clickOverOnWord", "board");
                Assert.Contains("selected " + g[r - dr][c - dc] + "\n", output);
                game.run($"tap BoardLetter[row={r - dr},col={c - dc}].clickReleased");
                return true;
            }
        return false;
    }

    [Fact]
    public void holesAndJumpingStaplersBlockASwipe()
    {
        using (Game game = play(1009))
        {
            string[][] g = Moves.grid(game.run("board"));
            List<int> holes = Enumerable.Range(0, g.Length * g.Length).Where(i => g[i / g.Length][i % g.Length] == "+").ToList();
            Assert.Equal(2, holes.Count);
            Assert.Contains(holes, i => blocks(game, g, i / g.Length, i % g.Length));

            // a stapler sits on a letter and jumps to another every 5 s (and 1 s of its jump)
            game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
            open(game, 1016);
            string board, stapler;
            while (!blocks(game, Moves.grid(board = game.run("board")), int.Parse((stapler = shown(board, "stapler")[1]).Split(',')[0]), int.Parse(stapler.Split(',')[1])))
                game.run("wait 7");
            Assert.DoesNotContain("stapler " + stapler, game.run("wait 7", "board"));
        }
    }

    [Fact]
    public void aHiddenWordShowsDashesAndItsHintRevealsALetterForCoins()
    {
        using (Game game = play(1014))
        {
            List<string> listed = game.run("board").Split('\n').Where(l => l.StartsWith("word ")).Select(l => l.Substring(5).Trim()).ToList();
            int hidden = listed.FindIndex(w => w.All(ch => ch == '-'));
            int coins = game.prefInt("player_hardCurrencyBalance");

            string output = game.run($"tap BoardWordToFindElement#{hidden}.onHiddenWordHintPressed", "wait 1", "board");
            Assert.Contains("[show] BoardHiddenWordPanel", output);
            Assert.Contains("hiddenWordField: " + listed[hidden], output);
            Assert.Contains("no board", output);
            output = game.run("tap BoardHiddenWordPanel.onPurchaseWithCoinsButton", "wait 1", "board");
            Assert.Contains("[hide] BoardHiddenWordPanel", output);
            string revealed = output.Split('\n').Where(l => l.StartsWith("word ")).ElementAt(hidden).Substring(5).Trim();
            Assert.Equal(listed[hidden].Length - 1, revealed.Count(ch => ch == '-'));
            Assert.Equal(coins - 10, game.prefInt("player_hardCurrencyBalance"));

            output = game.run($"tap BoardWordToFindElement#{hidden}.onHiddenWordHintPressed", "wait 1", "tap BoardHiddenWordPanel.onCloseButtonPressed", "wait 1", "board");
            Assert.Contains("[hide] BoardHiddenWordPanel", output);
            Assert.Contains("word " + revealed + "\n", output);
            Assert.Equal(coins - 10, game.prefInt("player_hardCurrencyBalance"));
            Assert.Contains("[show] BoardLevelCompletePopUp", solve(game));
        }
    }

    [Fact]
    public void anUnfinishedBoardResumesAfterARestartAndAfterLeaving()
    {
        Game game = play(1004);
        string word = Moves.words(game.run("wait 10", "board"))[0];
        string played = swipe(game, word);
        game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
        game = game.restart();
        string output = game.run("wait 3", "tap UIManager.getClickFromLevel 1004", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed", "board");
        Assert.Contains("word " + word + " (found)", output);
        Assert.Equal(cells(played), cells(output));
        Assert.Contains("time 02:1", output);

        // a level saved right after that one ends resumes with its own clock
        solve(game);
        game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2", "tap UIManager.getClickFromLevel 1001", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed");
        Moves.swipe(game, Moves.words(game.run("board"))[0]);
        game.run("tap BoardTopInfoBar.onPauseButtonPressed", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
        output = game.run("tap UIManager.getClickFromLevel 1001", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed", "board");
        game.Dispose();
        Assert.Contains("(found)", output);
        Assert.Contains("time 00:00", output);
    }
}
