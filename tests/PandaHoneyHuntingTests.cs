/*
 * Plays PandaHoneyHunting's three hives. Hive picks the first hive whose symbols sequence shows
 * the vowels group, or the first that doesn't. Letter reads the picture shown inside a hive's
 * shown group, and sounds are caught through Engine.SoundPlayed to check the listen buttons.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class PandaHoneyHuntingTests
{
    static string Hive(Play play, bool good)
    {
        return "hive" + Enumerable.Range(1, 3).First(i => (play.Shown("symbols" + i) == "vowels") == good);
    }

    // the letter a hive shows: the shown picture of its shown group
    static string Letter(int hive)
    {
        Transform group = Engine.Find("symbols" + hive).transform.Cast<Transform>().Single(t => t.gameObject.activeSelf);
        return group.Cast<Transform>().Single(t => t.gameObject.activeSelf).name;
    }

    [Fact]
    public void TheVowelHiveEachRoundWins()
    {
        var play = new Play("PandaHoneyHunting");
        for (int round = 0; round < 5; round++)
        {
            // The first round is waited on for 5 s, and each later one for 7 s after the previous
            // click.
            play.Wait(round == 0 ? 5 : 7);
            play.Click(Hive(play, true));
        }
        play.Wait(2);
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void ListenSaysTheHiveLetterAgain()
    {
        var play = new Play("PandaHoneyHunting");
        string heard = null;
        Engine.SoundPlayed = s => heard = s.clip.name;
        play.Wait(5);
        // After the opening 5 s, the last sound heard is hive 3's letter.
        Assert.Equal(Letter(3), heard);
        play.Click("listen1");
        Assert.Equal(Letter(1), heard);
        play.Wait(1);
        play.Click("listen2");
        Assert.Equal(Letter(2), heard);
    }

    [Fact]
    public void AWrongHiveCostsALifeAndScaresThePandaOffAndBackAndNoLivesLoses()
    {
        var play = new Play("PandaHoneyHunting");
        play.Wait(5);
        play.Click(Hive(play, false));
        Assert.Equal(2, play.Lives);
        // After a wrong hive the panda's sequence shows scared; a right hive then makes it run off
        // from x 0, and 7.5 s later it sits back at 0 with no further life lost.
        Assert.Equal("scared", play.Shown("panda"));
        play.Click(Hive(play, true));
        play.Wait(1);
        Assert.Equal("running", play.Shown("panda"));
        Assert.True(System.Math.Abs(Engine.Find("panda").transform.position.x) > 1);
        play.Wait(6.5f);
        Assert.Equal("sitting", play.Shown("panda"));
        Assert.Equal(0, Engine.Find("panda").transform.position.x);
        Assert.Equal(2, play.Lives);
        // Two more wrong hives, a round apart, take the last two lives.
        play.Click(Hive(play, false));
        play.Wait(7.5f);
        play.Click(Hive(play, false));
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
