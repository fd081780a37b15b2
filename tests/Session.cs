using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example from the first scene, as a person typing, with no saved state but what a test sets.
public abstract class Session
{
    protected Session()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1); // the game's own random values, repeatable; with 1 every ad chance in the ad test comes up
    }

    // What each command printed, ending with its screen; the first is the start.
    protected static string[] Play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Player.Run(new StringReader(string.Join("\n", commands)));
        // Each command's output follows its "> " prompt. Piece 0 is the start screen.
        return output.ToString().Split("> ");
    }

    // A board row, bottom row 0, numbers split by one space.
    protected static string Row(string screen, int y)
    {
        // Only board rows start with a space, from the padding. rows[6 - y] is used because the
        // top row prints first.
        string[] rows = screen.Split('\n').Where(line => line.StartsWith(" ")).ToArray();
        return string.Join(" ", rows[6 - y].Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    protected static string Cell(string screen, int x, int y)
    {
        return Row(screen, y).Split(' ')[x];
    }

    // A saved game with no move on it but for the given cells: x, y and number each.
    protected static void SavedBoard(params int[] cells)
    {
        PlayerPrefs.SetInt("firsttime", 1);
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 7; y++)
                PlayerPrefs.SetInt(x.ToString() + y.ToString(), 64 << (x % 2 + 2 * (y % 2)));
        for (int i = 0; i < cells.Length; i += 3)
            PlayerPrefs.SetInt(cells[i].ToString() + cells[i + 1], cells[i + 2]);
    }
}
