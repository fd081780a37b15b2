/*
 * Checks the game's rules on small saved boards: which cells a chain may take, what a merge makes
 * and refills, where hints point, and what a saved game restores. It also covers two helpers of
 * the game and ad code. Most cases use Drag, which starts a fresh saved game and returns the
 * screen after one drag.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Session
{
    // A saved game alone, with a move left at the top (3,6)-(4,6), played with one drag: the screen after it.
    static string Drag(string cells, params int[] board)
    {
        PlayerPrefs.DeleteAll();
        // The top pair is written after the given cells, so it overwrites any test cell at (3,6)
        // or (4,6).
        SavedBoard(board.Concat(new[] { 3, 6, 2, 4, 6, 2 }).ToArray());
        // Entry 2 is the drag's output, after the start and PlayGame.
        return Play("press PlayGame", "drag " + cells)[2];
    }

    [Fact]
    public void ChainTakesANeighbourOfTheSameNumberOrItsDoubleAfterTwo()
    {
        // A diagonal neighbour joins the chain, a cell two steps away does not, and a 4 cannot
        // follow a single 2.
        Assert.Contains("Score: 4\n", Drag("0,0 1,1", 0, 0, 2, 1, 1, 2));
        Assert.Contains("Score: 0\n", Drag("0,0 2,0", 0, 0, 2, 2, 0, 2));
        Assert.Contains("Score: 0\n", Drag("0,0 1,0", 0, 0, 2, 1, 0, 4));
        // Dragging back onto 1,0 removes 2,0 from the chain, so only the two 2s merge. That gives
        // a score of 4, a 4 at (1,0), the 2 left at (2,0), and column 0 dropping its 256.
        string back = Drag("0,0 1,0 2,0 1,0", 0, 0, 2, 1, 0, 2, 2, 0, 2);
        Assert.Contains("Score: 4\n", back);
        Assert.Equal("256 4 2 128 64", Row(back, 0));
        Assert.Equal(". 2 . . .", Row(Play("press Help", "drag 2,4 2,3", "drag 1,2 2,3 3,4 2,3")[3], 2));
    }

    [Fact]
    public void MergeMakesTheLargestPowerNotAboveTheSumAndRaisesTheHighest()
    {
        // The three 2s sum to 6, so the merge makes 4, which falls from (0,2) to (0,0); the score
        // adds the sum 6. Then 16+16 makes 32 at (4,0), and the saved highest power becomes 5.
        SavedBoard(0, 0, 2, 0, 1, 2, 0, 2, 2, 3, 0, 16, 4, 0, 16, 3, 6, 2, 4, 6, 2);
        string[] steps = Play("press PlayGame", "drag 0,0 0,1 0,2", "drag 3,0 4,0");
        Assert.Equal("4", Cell(steps[2], 0, 0));
        Assert.Contains("Score: 6\n", steps[2]);
        Assert.All(new[] { 5, 6 }, y => Assert.InRange(int.Parse(Cell(steps[2], 0, y)), 2, 8));
        Assert.Equal("32", Cell(steps[3], 4, 0));
        Assert.InRange(int.Parse(Cell(steps[3], 3, 6)), 2, 16);
        Assert.Equal(5, PlayerPrefs.GetInt("maxpow"));
        // Seven 256s sum to 1792; the largest power of two not above that is 1024, which falls
        // from (0,6) to the bottom.
        string column = Drag("0,0 0,1 0,2 0,3 0,4 0,5 0,6", 0, 0, 256, 0, 1, 256, 0, 2, 256, 0, 3, 256, 0, 4, 256, 0, 5, 256, 0, 6, 256);
        Assert.Equal("1024*", Cell(column, 0, 0));
        Assert.Equal(10, PlayerPrefs.GetInt("maxpow"));
        Assert.All(Enumerable.Range(1, 6), y => Assert.InRange(int.Parse(Cell(column, 0, y)), 2, 128));
    }

    [Fact]
    public void HintFindsAPairInEachDirectionOfABlock()
    {
        // The pairs cover a row, a column, both diagonals, the right column and the top row.
        int[][] pairs = { new[] { 1, 0, 2, 0 }, new[] { 0, 1, 0, 2 }, new[] { 1, 1, 2, 2 }, new[] { 1, 2, 2, 1 }, new[] { 4, 2, 4, 3 }, new[] { 2, 6, 3, 6 } };
        foreach (int[] pair in pairs)
        {
            SavedBoard(pair[0], pair[1], 2, pair[2], pair[3], 2);
            string screen = Play("press PlayGame", "press hintClick")[2];
            Assert.Contains("2*", Cell(screen, pair[0], pair[1]) + Cell(screen, pair[2], pair[3]));
        }
    }

    [Fact]
    public void SavedGameComesBackWithItsClockAndHighestPowerUntilRestart()
    {
        SavedBoard(0, 0, 32, 1, 0, 32, 3, 6, 2, 4, 6, 2);
        PlayerPrefs.SetInt("score", 40);
        PlayerPrefs.SetFloat("time", 65);
        PlayerPrefs.SetInt("maxpow", 6);
        string[] steps = Play("press PlayGame", "drag 0,0 1,0", "press Pause", "press Restart");
        // The 65 saved seconds show as 01:05, and the 32+32 merge adds 64 to 40, giving 104.
        Assert.Contains("Score: 40\nTime: 01:05\n", steps[1]);
        Assert.Equal("64", Cell(steps[2], 1, 0));
        Assert.Contains("Score: 104\n", steps[2]);
        Assert.Contains("Score: 0\nTime: 00:00\n", steps[4]);
        Assert.Equal(4, PlayerPrefs.GetInt("maxpow"));
    }

    [Fact]
    public void HexToColorReadsAllThreeForms()
    {
        Color color = Gmanager.hexToColor("#d35058");
        Assert.Equal(new Color(0xd3 / 255f, 0x50 / 255f, 0x58 / 255f), color);
        Assert.Equal(color, Gmanager.hexToColor("0xd35058"));
        Assert.Equal(0x80 / 255f, Gmanager.hexToColor("d3505880").a);
    }

    [Fact]
    public void FullScreenAdShowsAtItsPercent()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Request prints one load. At 0 percent, 500 calls show nothing, and each show at 100
        // prints the interstitial followed by one more load.
        AdManager.AdsFullScreen_Request();
        for (int i = 0; i < 500; i++)
            AdManager.AdsFullScreen_Show(0);
        AdManager.AdsFullScreen_Show(100);
        AdManager.AdsFullScreen_Show(100);
        Assert.Equal("AD FULLSCREEN LOADED\n[ad] interstitial\nAD FULLSCREEN LOADED\n[ad] interstitial\nAD FULLSCREEN LOADED\n", output.ToString());
    }
}
