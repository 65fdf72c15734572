/*
 * Solves PipeLevelManager's grid of 3 rows and 5 columns of turnable pipes from a fixed table. Way
 * picks the pot whose word names the tap's picture and reads the tap's row from its height, then
 * returns that way's string of quarter turns per cell. Turn clicks a pipe until its rotation
 * matches the string, or lies off it. The tests set the first pipe off, lay the rest, then lay the
 * first and read from the log where the path ends.
 */
using System;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class PipeLevelManagerTests
{
    // Ways[pot * 3 + tap's row]: quarter turns of the turnable pipes on the way, cell = row * 5 + col
    static readonly string[] Ways = { ".2.30.0202..0..", "...30.231..01..", "...30.3202.10..", ".2....02.3..0..", ".3.2..1313..0..", "......32.3.10.." };

    // the pot whose word names the tap's picture, and the tap's row
    static string Way(Play play, out int first)
    {
        // Only two pots, 0 and 1, are checked.
        int pot = Enumerable.Range(0, 2).First(k => play.Shown("word" + k) == play.Shown("picture"));
        // The first cell is column 4 of the pot's row: pot 1 gives cell 9.
        first = pot * 5 + 4;
        // A tap at y 1.5 is row 0, at 0 row 1 and at -1.5 row 2; pot 1 with row 2 takes Ways[5].
        return Ways[pot * 3 + (int)Math.Round((1.5f - Engine.Find("tap").transform.position.y) / 1.5f)];
    }

    // clicks the pipe until it lies as the way wants (a straight one either way round), or off it
    static void Turn(Play play, string way, int cell, bool off, bool once = false)
    {
        GameObject pipe = Engine.Find("pipe_" + cell / 5 + "_" + cell % 5);
        // A straight pipe looks the same after two quarter turns, so its turns count modulo 2;
        // other pipes count modulo 4.
        int kinds = pipe.GetComponent<PipeElement>().elementType == PipeElement.PipeElementType.LINE ? 2 : 4;
        // Off adds half the kinds: one quarter for a straight pipe, two for others. Wanted 3 on a
        // four-way pipe at 90 degrees gives 3 - 1 = 2.
        int quarters = way[cell] - '0' + (off ? kinds / 2 : 0) - (int)Math.Round(pipe.transform.rotation.eulerAngles.z / 90);
        // The double modulo keeps clicks in 0 to kinds - 1 when quarters is negative: -1 with 4
        // kinds gives 3.
        int clicks = (quarters % kinds + kinds) % kinds;
        // With once, a pipe already in place still gets a full turn of clicks and ends where it
        // was.
        for (int i = clicks == 0 && once ? kinds : clicks; i > 0; i--)
            play.Click(pipe.name);
    }

    [Fact]
    public void TurningEachPotsWayRunsTheWaterToItAndEndsTheGame()
    {
        var play = new Play("PipeLevelManager");
        for (int level = 0; level < 2; level++)
        {
            play.Wait(0.5f);
            int first;
            string way = Way(play, out first);
            Turn(play, way, first, true);
            for (int cell = 0; cell < 15; cell++)
                if (way[cell] != '.' && cell != first)
                    Turn(play, way, cell, false);
            Turn(play, way, first, false);
            // The last Path terminates line, after the first pipe is laid, must say the path
            // reaches the end.
            Assert.Equal("at end station", play.Said("Path terminates "));
            play.Wait(8);
            // The first cell is pot * 5 + 4, so first / 5 gives back the pot's row of flowers.
            Assert.True(Engine.Find("flower" + first / 5).GetComponent<Animator>().enabled);
        }
        Assert.Equal(GameEndType.Positive, play.Outcome);
    }

    [Fact]
    public void AWayBrokenAtTheFirstPipeOrInTheMiddleDoesNotEndTheLevel()
    {
        var play = new Play("PipeLevelManager");
        play.Wait(0.5f);
        int first;
        string way = Way(play, out first);
        // The first cell on the way other than the first pipe, left off to break the middle.
        int middle = Enumerable.Range(0, 15).First(c => way[c] != '.' && c != first);
        for (int cell = 0; cell < 15; cell++)
            if (way[cell] != '.' && cell != first)
                Turn(play, way, cell, cell == middle);
        // Once makes the first pipe take a full turn, even though it already lies off.
        Turn(play, way, first, true, true);
        Assert.Equal("at first  pipe", play.Said("Path terminates "));
        Turn(play, way, first, false);
        Assert.StartsWith("wrong:pipe_", play.Said("Path terminates "));
        play.Wait(8);
        Assert.DoesNotContain("Level good", play.Log);
        Turn(play, way, middle, false);
        Assert.Equal("at end station", play.Said("Path terminates "));
        play.Wait(8);
        Assert.Contains("Level good", play.Log);
    }
}
