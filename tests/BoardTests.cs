using System.Collections.Generic;
using System.Linq;
using Xunit;

// Playing a level: start, swipe, complete and go on; each board type and variant by its own rule; resume.
// Each test plays after the first start (Moves.firstStart) and reaches its level with the tap a level tile
// makes: UIManager.getClickFromLevel <id>.
public class BoardTests
{
    static string[] shown(string text, string what) { return text.Split('\n').First(l => l.StartsWith(what + " ")).Trim().Split(' '); }
    static string cells(string board) { return string.Concat(Moves.grid(board).SelectMany(row => row)); }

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
            Assert.Contains("word " + word + " (found)", Moves.swipe(game, word));
            Assert.Equal("01001", game.prefString("board_current_levelInformation"));
        }
    }

    [Fact]
    public void aSwipeThatSpellsNoListedWordIsRefused()
    {
        using (Game game = Moves.at(1001))
        {
            string board = game.run("board");
            string word = Moves.words(board)[0];
            int[] line = Moves.lines(board, word)[0];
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
        using (Game game = Moves.at(1001))
        {
            int coins = game.prefInt("player_softCurrencyBalance");
            string output = Moves.solve(game);
            Assert.Contains("[show] BoardLevelCompletePopUp", output);
            Assert.Contains("[social] achievement achievement_10_normal 20%", output);
            Assert.Equal(coins + 1, game.prefInt("player_softCurrencyBalance"));
            Assert.Matches(@"^01001;\d+;1$", game.prefString("progression_en_01001"));

            // the same board anew, and no second reward for a level already done
            output = game.run("tap BoardLevelCompletePopUp.onReplayButtonClicked", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1", "board");
            Assert.Contains("shapeTextField: 2", output);
            Assert.DoesNotContain("(found)", output);
            Moves.solve(game);
            Assert.Equal(coins + 1, game.prefInt("player_softCurrencyBalance"));

            Assert.Contains("shapeTextField: 3", game.run("tap BoardLevelCompletePopUp.onNextButtonClicked", "wait 2"));
            game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1");
            if (Moves.solve(game).Contains("[show] QuestCompletedPopUp")) game.run("tap QuestCompletedPopUp.onOKButtonPressed", "wait 2");
            output = game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            Assert.Contains("[scene] MainMenu", output);
            Assert.Contains("[show] LevelList", output);
            Assert.Matches(@"^01002;\d+;1$", game.prefString("progression_en_01002"));
        }
    }

    [Fact]
    public void aShuffleBoardReLettersItselfAfterEachWord()
    {
        using (Game game = Moves.at(1003))
        {
            string before = game.run("board");
            string word = Moves.words(before)[0];
            string after = Moves.swipe(game, word);
            Assert.Contains("word " + word + " (found)", after);
            Assert.NotEqual(cells(before), cells(after));
            Assert.All(Moves.words(after), w => Assert.NotEmpty(Moves.lines(after, w)));
            Assert.Contains("[show] BoardLevelCompletePopUp", Moves.solve(game));
        }
    }

    [Fact]
    public void rushWordsBlurWithProgressOrRunOnACountdown()
    {
        using (Game game = Moves.at(1005))
        {
            // untimed: the next word to find blurs more after each word found (30 * found / 3)
            Assert.DoesNotContain("blurred", game.run("board"));
            string output = Moves.swipe(game, Moves.words(game.run("board"))[0]);
            Assert.Single(output.Split('\n'), l => l.StartsWith("blurred ") && l.EndsWith(" 10"));
            output = Moves.swipe(game, Moves.words(output)[0]);
            Assert.Single(output.Split('\n'), l => l.StartsWith("blurred ") && l.EndsWith(" 20"));
            Moves.solve(game);

            // timed: one word at a time counts down from 45 s; finding it hands a new countdown to another word
            game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            Moves.open(game, 1011);
            string[] countdown = shown(game.run("wait 5", "board"), "countdown");
            Assert.InRange(int.Parse(countdown[2]), 37, 38);
            output = Moves.swipe(game, countdown[1]);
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
        using (Game game = Moves.at(1007))
        {
            // untimed: each word found hides 6x6 * 30 % / (3 words + 1) = 2 letters (drawn among those not yet
            // hidden, so one may be drawn twice), which still count in words
            Assert.DoesNotContain(".", cells(game.run("board")));
            Moves.swipe(game, Moves.words(game.run("board"))[0]);
            Assert.InRange(cells(game.run("wait 1", "board")).Count(c => c == '.'), 1, 2);
            Assert.Contains("[show] BoardLevelCompletePopUp", Moves.solve(game));

            // timed: a letter fades every 8 s
            game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            Moves.open(game, 1013);
            Assert.DoesNotContain(".", cells(game.run("board")));
            Assert.Equal(1, cells(game.run("wait 7", "board")).Count(c => c == '.'));
            Assert.Equal(2, cells(game.run("wait 8", "board")).Count(c => c == '.'));
        }
    }

    [Fact]
    public void arcadeBoardsHoldOneRealWordAmongDecoysOrCountOnlyTheUncoveredWord()
    {
        using (Game game = Moves.at(1008))
        {
            // untimed: one of the four words listed is real; finding it makes a new grid, a new word and new decoys
            string before = game.run("board");
            Assert.Equal(4, Moves.words(before).Count);
            string after = Moves.words(before).Select(w => Moves.swipe(game, w)).First(s => Moves.done(before, s));
            Assert.Equal(1, Moves.count(after, "(found)"));
            Assert.Equal(4, Moves.words(after).Count);
            Assert.NotEqual(cells(before), cells(after));
            Assert.Contains("[show] BoardLevelCompletePopUp", Moves.solve(game));

            // timed: a covered word is refused; the uncovered one adds 15 s and uncovers another
            game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2");
            Moves.open(game, 1015);
            before = game.run("board");
            Assert.Equal(2, Moves.count(before, "covered "));
            Assert.DoesNotContain("(found)", Moves.swipe(game, shown(before, "covered")[1]));
            string word = Moves.words(before).Single(w => !before.Contains("covered " + w));
            after = Moves.swipe(game, word);
            Assert.Contains("word " + word + " (found)", after);
            Assert.Equal(1, Moves.count(after, "covered "));
            Assert.InRange(clock(after) - clock(before), 12, 15);
        }
    }

    [Fact]
    public void hiddenLettersShowAsDashesAndTheWholeWordIsFound()
    {
        using (Game game = Moves.at(1006))
        {
            List<string> words = Moves.words(game.run("board"));
            Assert.All(words, w => Assert.Contains("-", w));
            Assert.Single(Moves.swipe(game, words[0]).Split('\n'), l => l.StartsWith("word ") && l.EndsWith(" (found)") && !l.Contains("-"));
            Assert.Contains("[show] BoardLevelCompletePopUp", Moves.solve(game));
        }
    }

    [Fact]
    public void aDoubleLetterSwapsItsFaceOnItsTimerAndBack()
    {
        using (Game game = Moves.at(1012))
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
                while (Moves.at(g, r1, c1) == "+") { r1 += dr; c1 += dc; }
                if (dr == 0 && dc == 0 || Moves.at(g, r - dr, c - dc) == null || Moves.at(g, r - dr, c - dc) == "+" || Moves.at(g, r1, c1) == null) continue;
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
        using (Game game = Moves.at(1009))
        {
            string[][] g = Moves.grid(game.run("board"));
            List<int> holes = Enumerable.Range(0, g.Length * g.Length).Where(i => g[i / g.Length][i % g.Length] == "+").ToList();
            Assert.Equal(2, holes.Count);
            Assert.Contains(holes, i => blocks(game, g, i / g.Length, i % g.Length));

            // a stapler sits on a letter and jumps to another every 5 s (and 1 s of its jump)
            game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
            Moves.open(game, 1016);
            string board, stapler;
            while (!blocks(game, Moves.grid(board = game.run("board")), int.Parse((stapler = shown(board, "stapler")[1]).Split(',')[0]), int.Parse(stapler.Split(',')[1])))
                game.run("wait 7");
            Assert.DoesNotContain("stapler " + stapler, game.run("wait 7", "board"));
        }
    }

    [Fact]
    public void aHiddenWordShowsDashesAndItsHintRevealsALetterForCoins()
    {
        using (Game game = Moves.at(1014))
        {
            List<string> listed = game.run("board").Split('\n').Where(l => l.StartsWith("word ")).Select(l => l.Substring(5).Trim()).ToList();
            int hidden = listed.FindIndex(w => w.All(ch => ch == '-'));
            int coins = game.prefInt("player_hardCurrencyBalance");
            string help = game.run("tap BoardController.onHelpOpenHiddenObject", "wait 1", "tap HelpViewPopUp.onCloseButtonClicked", "wait 1");
            Assert.Contains("helpText: A hidden word shows only dashes, one for each letter", help);
            Assert.Contains("helpText: The hint reveals one of its letters for 10 coins", help);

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
            Assert.Contains("[show] BoardLevelCompletePopUp", Moves.solve(game));
        }
    }

    [Fact]
    public void anUnfinishedBoardResumesAfterARestartAndAfterLeaving()
    {
        Game game = Moves.at(1004);
        string word = Moves.words(game.run("wait 10", "board"))[0];
        string played = Moves.swipe(game, word);
        game.run("wait 5", "tap BoardTopInfoBar.onPauseButtonPressed", "wait 1", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
        game = game.restart();
        string output = game.run("wait 3", "tap UIManager.getClickFromLevel 1004", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed", "board");
        Assert.Contains("word " + word + " (found)", output);
        Assert.Equal(cells(played), cells(output));
        Assert.Contains("time 02:1", output);

        // the time spent before leaving counts in the completed popup's time
        Moves.solve(game);
        Assert.Matches(@"timeField: 00:(1[6-9]|2\d)", game.run("wait 3", "look"));  // 10 s + 5 s before leaving, then the rest

        // a level saved right after that one ends resumes with its own clock
        game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2", "tap UIManager.getClickFromLevel 1001", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed");
        Moves.swipe(game, Moves.words(game.run("board"))[0]);
        game.run("tap BoardTopInfoBar.onPauseButtonPressed", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
        output = game.run("tap UIManager.getClickFromLevel 1001", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed", "board");
        game.Dispose();
        Assert.Contains("(found)", output);
        Assert.Contains("time 00:00", output);
    }
}
