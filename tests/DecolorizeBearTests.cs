/*
 * Drives the DecolorizeBear scene through Play. Each test waits until a good syllable has been
 * logged, then clicks one of the four bottles whose shown syllables match or don't match that
 * syllable. It then checks the log, the lives, the head's picture and the outcome. ClickBottle is
 * shared by the tests; the seven-spot test passes it the count of syllable lines logged so far, so
 * each click waits for the next syllable.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class DecolorizeBearTests
{
    const string Said = "good syllabe: ";

    // after more than `heard` syllables were said, waits for a bottle passing on screen with the last one
    // (or, not good, another one) and clicks it
    static string ClickBottle(Play play, bool good, int heard = 0)
    {
        // 400 waits of a quarter second give a bottle up to 100 seconds of game time before the
        // test fails.
        for (int t = 0; t < 400; t++)
        {
            play.Wait(0.25f);
            if (play.Log.Count(l => l.StartsWith(Said)) <= heard) continue;
            // A bottle counts as on screen only within 4.5 of the middle in y; comparing the match
            // with good picks a matching bottle when good is true and a mismatching one when
            // false.
            string bottle = Enumerable.Range(1, 4).Where(i => Engine.Find("bottle" + i) != null)
                .Where(i => Mathf.Abs(Engine.Find("bottle" + i).transform.position.y) < 4.5f)
                .Where(i => (play.Shown("syllables" + i) == play.Said(Said)) == good)
                .Select(i => "bottle" + i).FirstOrDefault();
            if (bottle == null) continue;
            play.Click(bottle);
            return bottle;
        }
        Assert.Fail("no bottle to click");
        return null;
    }

    [Fact]
    public void SevenGoodBottlesCleanTheBear()
    {
        var play = new Play("DecolorizeBear");
        var game = (DecolorizeBear)play.Game;
        for (int spot = 0, heard = 0; spot < 7; spot++, heard = play.Log.Count(l => l.StartsWith(Said)))
        {
            ClickBottle(play, true, heard);
            Assert.Equal("GOOD CLICK", play.Log.Last());
            play.Wait(2);
            // One more spot turns inactive per good click, reaching all spots after the seventh;
            // with 9 spots, after spot 0 it expects 9 - 7 + 0 + 1 = 3.
            Assert.Equal(game.spots.Length - 7 + spot + 1, game.spots.Count(s => !s.activeSelf));
        }
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal("cleanHead", play.Shown("head"));
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void EachWrongBottleCostsALifeOnceAndNoLivesLoses()
    {
        var play = new Play("DecolorizeBear");
        // ClickBottle already clicked a wrong bottle, so this clicks it a second time; lives must
        // drop only to 2.
        play.Click(ClickBottle(play, false));
        Assert.Equal(2, play.Lives);
        while (play.Outcome == null)
            ClickBottle(play, false);
        Assert.Equal(GameEndType.Negative, play.Outcome);
        // Three wrong bottles, one per life, are logged as bad clicks; the repeated click adds
        // none.
        Assert.Equal(3, play.Log.Count(l => l == "BAD CLICK"));
    }

    [Fact]
    public void ABottleBelowTheScreenCantBeClicked()
    {
        var play = new Play("DecolorizeBear");
        // Clicked straight after loading, before any wait, bottle1 must log neither outcome.
        play.Click("bottle1");
        Assert.DoesNotContain("GOOD CLICK", play.Log);
        Assert.DoesNotContain("BAD CLICK", play.Log);
    }

    [Fact]
    public void RelistenSaysTheSyllableAgain()
    {
        var play = new Play("DecolorizeBear");
        var heard = new List<string>();
        Engine.SoundPlayed = s => heard.Add(s.clip.name);
        while (play.Log.Count(l => l.StartsWith(Said)) == 0)
            play.Wait(0.25f);
        // The extra second passes after the syllable is first logged, so the last sound checked is
        // the one relisten plays.
        play.Wait(1);
        play.Click("relisten");
        Assert.Equal(play.Said(Said), heard.Last());
    }
}
