/*
 * Plays LettersConfig's 16 boxes. Board reads each box's letter through two levels of shown
 * sequences, and Partner finds the box with the same letter in the other case. The tests pair
 * every capital with its small letter and check the line drawn, or click a wrong partner until no
 * tries are left.
 */
using System;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class LettersConfigTests
{
    // the letter each box shows, box1 first
    static string[] Board(Play play)
    {
        // The letterN sequence shows a child whose name is looked up again to find the letter it
        // shows.
        return Enumerable.Range(1, 16).Select(i => play.Shown(play.Shown("letter" + i))).ToArray();
    }

    static int Partner(string[] board, int box)
    {
        string letter = board[box - 1];
        // Gives 0 when no box matches, since FindIndex returns -1.
        return Array.FindIndex(board, l => l != letter && l.ToLower() == letter.ToLower()) + 1;
    }

    [Fact]
    public void PairingEachBigLetterWithItsSmallLetterKeepsTheLinesAndWins()
    {
        var play = new Play("LettersConfig");
        string[] board = Board(play);
        foreach (int box in Enumerable.Range(1, 16).Where(b => char.IsUpper(board[b - 1][0])))
        {
            int partner = Partner(board, box);
            int apart = Math.Abs(box - partner);
            // Distance counts both ways round the 16 boxes: boxes 1 and 15 are 14 apart one way
            // and 2 the other, so that pair would fail.
            Assert.True(Math.Min(apart, 16 - apart) > 3, "pair within three boxes");
            play.Click("box" + box);
            play.Click("box" + partner);
            // The chosen box's line ends at its partner's position.
            Assert.Equal(Engine.Find("box" + partner).transform.position, Engine.Find("box" + box).GetComponent<LineRenderer>().positions[1]);
        }
        Assert.Equal(GameEndType.Positive, play.Outcome);
    }

    [Fact]
    public void LettingTheChosenBoxGoUsesNoRollAndEachWrongPartnerOneTillNoneAreLeft()
    {
        var play = new Play("LettersConfig");
        string[] board = Board(play);
        // Any box other than box1's partner is wrong: box 2, unless box 2 is the partner.
        int wrong = Partner(board, 1) == 2 ? 3 : 2;
        play.Click("box1");
        play.Click("box1");
        // Clicking box1 twice lets it go without drawing a line.
        Assert.Null(Engine.Find("box1").GetComponent<LineRenderer>());
        // Ten wrong partners leave no outcome before each try, and the outcome is negative after
        // the tenth.
        for (int roll = 1; roll <= 10; roll++)
        {
            Assert.Null(play.Outcome);
            play.Click("box1");
            play.Click("box" + wrong);
            Assert.Equal("BAD CLICK", play.Log.Last(l => l.EndsWith("CLICK")));
        }
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
