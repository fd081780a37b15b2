/*
 * Plays whole sessions through Session.Play and checks the printed screens for scene flow,
 * tutorial, merging and saving, hints, game over, pause, backgrounds, ads, reminders and the
 * leaderboard. Play returns the start output first, then one entry for each command read. When
 * input runs out, a last prompt leaves an empty final entry; when a command quits, no further
 * lines are read. Saved prefs are cleared only as each test begins, so the Play calls within one
 * test share saved state, as relaunches would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : Session
{
    [Fact]
    public void StartShowsHomeWithTheBannerAndTheSavedBackground()
    {
        PlayerPrefs.SetInt("background", 3);
        string start = Play()[0];
        Assert.Contains("[ad] banner", start);
        // The saved value 3 shows as sprite "4": the tests expect the sprite name to be the saved
        // index plus one.
        Assert.Contains("scene: Home\nbackground: 4\n", start);
    }

    [Fact]
    public void PlayOpensTheTutorialFirstThenTheGame()
    {
        // These are two separate launches: the first PlayGame opens the tutorial, and the prefs it
        // leaves send the second straight to the game.
        Assert.Contains("scene: Help", Play("press PlayGame")[1]);
        Assert.Contains("scene: Game Scene", Play("press PlayGame")[1]);
        Assert.Contains("scene: Help", Play("press Help")[1]);
        Assert.Contains("scene: Setting", Play("press Setting")[1]);
        string[] steps = Play("press Resume", "escape", "press Help");
        Assert.Contains("no button Resume in Home", steps[1]);
        Assert.Contains("scene: Home", steps[2]);
        Assert.Contains("[notification] in 3.00:00:00", steps[2]);
        // Escape on Home quits, so "press Help" is never read and no trailing prompt follows: the
        // start plus two commands gives three entries.
        Assert.Equal(3, steps.Length);
    }

    [Fact]
    public void TutorialGuidesFourMergesThenStartsTheGame()
    {
        string[] steps = Play("press Help", "drag 2,4 2,3", "drag 1,2 2,3 3,4", "drag 0,2 1,2 2,2 3,2", "drag 0,2 1,2",
            "drag 0,2 1,2 2,2 3,2 4,2");
        Assert.Contains("hand: 2,4", steps[1]);
        Assert.Equal("2 2 2 4 8", Row(steps[5], 2));
        Assert.Contains("hand: ", steps[5]);
        Assert.Contains("scene: Game Scene", steps[6]);
        Assert.Contains("scene: Home", Play("press Help", "escape")[2]);
    }

    [Fact]
    public void GameMergesAChainDropsRefillsAndSaves()
    {
        // The fill leaves row 0 as 2 2 4 128 64. The 128 cannot join, so 2, 2 and 4 merge into 8
        // at (2,0) for a score of 8, and columns 0 and 1 pull down their 256 and 512 from row 1.
        SavedBoard(0, 0, 2, 1, 0, 2, 2, 0, 4, 3, 6, 2, 4, 6, 2);
        string[] steps = Play("press PlayGame", "drag 0,0 1,0 2,0 3,0");
        Assert.Equal("2 2 4 128 64", Row(steps[1], 0));
        Assert.Contains("Time: 00:00", steps[1]);
        Assert.Equal("256 512 8 128 64", Row(steps[2], 0));
        Assert.DoesNotContain(".", Board(steps[2]));
        Assert.Contains("Score: 8\n", steps[2]);
        Assert.Contains("Time: 00:01", steps[2]);
        // Cell keys are x then y, so "20" is cell (2,0).
        Assert.Equal(8, PlayerPrefs.GetInt("20"));
        Assert.Equal(8, PlayerPrefs.GetInt("score"));
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("firsttime", 1);
        Assert.DoesNotContain(".", Board(Play("press PlayGame")[1]));
    }

    [Fact]
    public void HintHighlightsASquareWithAMove()
    {
        SavedBoard(3, 4, 2, 4, 4, 2);
        string screen = Play("press PlayGame", "press hintClick")[2];
        Assert.Contains("2*", Row(screen, 4));
        // Splitting on '*' gives two parts only when exactly one square is highlighted.
        Assert.Equal(2, screen.Split('*').Length);
    }

    [Fact]
    public void NoMoveLeftEndsTheGame()
    {
        // The two 16s merge into 32, which the test expects to leave no move, so GameOver shows 32
        // after two seconds.
        SavedBoard(0, 6, 16, 1, 6, 16);
        string[] steps = Play("press PlayGame", "drag 0,6 1,6", "wait 2", "press RateClick", "press PlayClick",
            "press endGame", "wait 2", "press HomeClick", "press PlayGame", "press endGame", "wait 2", "escape");
        Assert.Contains("scene: GameOver\nbackground: 1\nScore: 32", steps[3]);
        Assert.Contains("[url] market://details?id=wellavio.game2248Puzzle", steps[4]);
        Assert.Contains("scene: Game Scene\nbackground: 1\nScore: 0", steps[5]);
        Assert.Contains("scene: GameOver", steps[7]);
        Assert.Contains("scene: Home", steps[8]);
        Assert.Contains("scene: GameOver", steps[11]);
        Assert.Contains("scene: Home", steps[12]);
        // GetInt returns 0 for a missing key too, so this checks that no score or number at (0,0)
        // remains saved.
        Assert.Equal(0, PlayerPrefs.GetInt("score"));
        Assert.Equal(0, PlayerPrefs.GetInt("00"));
    }

    [Fact]
    public void PauseKeepsTheGameUntilRestart()
    {
        SavedBoard();
        PlayerPrefs.SetInt("score", 40);
        string[] steps = Play("press PlayGame", "press Pause", "press Resume", "escape", "escape", "press Pause",
            "press LogoClick", "press Restart", "escape", "press GoHome", "press PlayGame", "press Pause", "press Setting");
        // steps[1] is the board right after PlayGame. Escape in the game opens pause, and escape
        // in pause returns to that same board with the score kept.
        string board = Board(steps[1]);
        Assert.Contains("scene: PauseScene", steps[2]);
        Assert.Equal(board, Board(steps[3]));
        Assert.Contains("scene: PauseScene", steps[4]);
        Assert.Equal(board, Board(steps[5]));
        Assert.Contains("Score: 40\n", steps[5]);
        Assert.Contains("[url] https://play.google.com/store/apps/dev?id=DEVELOPER_ID", steps[7]);
        Assert.Contains("Score: 0\n", steps[8]);
        Assert.NotEqual(board, Board(steps[8]));
        Assert.Contains("scene: Home", steps[10]);
        Assert.Contains("scene: Setting", steps[13]);
    }

    [Fact]
    public void BackgroundCyclesAndEveryScreenShowsIt()
    {
        PlayerPrefs.SetInt("background", 8);
        string[] steps = Play("press Setting", "press changeBackground", "press changeBackground");
        // Starting from 8, two changes show 9 and 10, and the third screen wraps to sprite 1 with
        // 0 saved.
        Assert.Contains("scene: Setting\nbackground: 9\n", steps[1]);
        Assert.Contains("background: 10\n", steps[2]);
        Assert.Contains("background: 1\n", steps[3]);
        Assert.Equal(0, PlayerPrefs.GetInt("background"));
        PlayerPrefs.SetInt("background", 1);
        SavedBoard();
        steps = Play("press Help", "escape", "press PlayGame", "press Pause", "press GoHome", "press PlayGame", "press endGame", "wait 2");
        // SkipLast drops the empty entry left after the final prompt.
        Assert.All(steps.SkipLast(1), step => Assert.Contains("background: 2\n", step));
    }

    [Fact]
    public void AdsShowAtTheirChanceAndAreReplaced()
    {
        SavedBoard(0, 0, 1024, 1, 0, 1024, 3, 6, 2, 4, 6, 2);
        string[] steps = Play("press PlayGame", "drag 0,0 1,0", "wait 1", "press Pause", "press Resume", "press Pause",
            "press GoHome", "press Help", "escape", "press PlayGame", "press endGame", "wait 2");
        string output = string.Concat(steps);
        Assert.Contains("[ad] banner", steps[0]);
        // Each interstitial may land in either of two steps, since the assertion accepts both.
        Assert.Contains("[ad] interstitial", steps[2] + steps[3]);
        Assert.Contains("scene: PauseScene", steps[4]);
        Assert.Contains("[ad] interstitial", steps[4] + steps[6]);
        Assert.Contains("scene: Help", steps[8]);
        Assert.Contains("[ad] interstitial", steps[8]);
        Assert.Contains("scene: GameOver", steps[12]);
        Assert.Contains("[ad] interstitial", steps[12]);
        // Over the whole session, every banner and interstitial print must be matched by one "AD
        // FULLSCREEN LOADED" print.
        Assert.Equal(Count(output, "[ad] interstitial") + Count(output, "[ad] banner"), Count(output, "AD FULLSCREEN LOADED"));
    }

    [Fact]
    public void RemindersFollowTheAppInAndOut()
    {
        string[] steps = Play("press Help", "escape", "pause", "resume", "quit");
        Assert.Contains("[notification] cancel all", steps[0]);
        Assert.DoesNotContain("[notification]", steps[2]);
        // Pausing must schedule exactly one reminder, 3 days ahead in TimeSpan's "d.hh:mm:ss"
        // form; resume cancels it and quit schedules it again.
        Assert.Equal(2, steps[3].Split("[notification] in 3.00:00:00: 2248! Get some fun and relax with 2248 Puzzle!").Length);
        Assert.Contains("[notification] cancel all", steps[4]);
        Assert.Contains("[notification] in 3.00:00:00", steps[5]);
    }

    [Fact]
    public void LeaderboardKeepsTheBestFinishedScore()
    {
        SavedBoard(0, 6, 16, 1, 6, 16);
        string[] steps = Play("press LeaderBoardClick", "press PlayGame", "drag 0,6 1,6", "wait 2", "press HomeClick",
            "press LeaderBoardClick", "press PlayGame", "press endGame", "wait 2", "press HomeClick", "press LeaderBoardClick");
        // The board is empty before any finished game and shows 32 after one. The later ending
        // with 0 does not replace the 32.
        Assert.Contains("[leaderboard] empty", steps[1]);
        Assert.Contains("[leaderboard] leaderboard_2248: 32", steps[6]);
        Assert.Contains("scene: GameOver\nbackground: 1\nScore: 0", steps[9]);
        Assert.Contains("[leaderboard] leaderboard_2248: 32", steps[11]);
    }

    static int Count(string output, string print)
    {
        // Splitting on the text gives one more part than there are occurrences: "aXbX" gives three
        // parts, so two.
        return output.Split(print).Length - 1;
    }

    static string Board(string screen)
    {
        // Joins rows 0 to 6, bottom first, so whole boards can be compared as strings.
        return string.Join("\n", Enumerable.Range(0, 7).Select(y => Row(screen, y)));
    }
}
