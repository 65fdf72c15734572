/*
 * Plays ZooArenaNewGameScript's card game. The top card shows which of four fields is asked, and
 * Value reads that field from a card's ZooInformation. Card finds the first card still clickable
 * whose value beats, ties or loses to the top card's. Start sets the game's toAsk before any wait:
 * the win test keeps 3, and the other tests set 100.
 */
using System;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class ZooArenaNewGameScriptTests
{
    static Transform Shown(string sequence)
    {
        return Engine.Find(sequence).transform.Cast<Transform>().Single(t => t.gameObject.activeSelf);
    }

    static int Value(string sequence)
    {
        // The asked field is the part of the shown child's name before the '='.
        string asked = Shown("topCard").Cast<Transform>().Single(t => t.gameObject.activeSelf).name.Split('=')[0];
        // The asked field's place in this list indexes zooInformation: nutrition reads element 2.
        int index = Array.IndexOf(new[] { "class", "reproduction", "nutrition", "foodweb" }, asked);
        return Shown(sequence).GetComponent<ZooInformation>().zooInformation[index];
    }

    // a card not tried yet whose value is greater (1), equal (0) or smaller (-1) than the top card's
    static string Card(int compared)
    {
        return Enumerable.Range(1, 5).Select(i => "card" + i).FirstOrDefault(c =>
            Engine.Find(c).GetComponent<BoxCollider2D>().enabled && Math.Sign(Value(c) - Value("topCard")) == compared);
    }

    static Play Start(int toAsk = 3)
    {
        var play = new Play("ZooArenaNewGameScript");
        ((ZooArenaNewGameScript)play.Game).toAsk = toAsk;
        play.Wait(1.5f);
        return play;
    }

    [Fact]
    public void AGreaterCardEachOfTheRoundsWinsAndTheHandTakesTheTopCardAway()
    {
        var play = Start();
        for (int round = 0; round < 3; round++)
        {
            Assert.Null(play.Outcome);
            play.Click(Card(1));
            play.Wait(5);
            // Five seconds after the right card, the top card has gone above y 5.
            Assert.True(Engine.Find("topCard").transform.position.y > 5);
            play.Wait(4);
        }
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void AnEqualCardCostsNothingAndIsNotTriedTwice()
    {
        var play = Start(100);
        string equal;
        // Greater cards are played, 9 s per round, until a round has an equal card, for up to 50
        // rounds.
        for (int round = 0; (equal = Card(0)) == null && round < 50; round++)
        {
            play.Click(Card(1));
            play.Wait(9);
        }
        play.Click(equal);
        play.Wait(1.6f);
        Assert.Equal("Combination equal", play.Log.Last());
        Assert.Equal(3, play.Lives);
        play.Wait(3);
        // Clicking the tied card again must leave Combination equal as the last line, with no new
        // result logged.
        play.Click(equal);
        play.Wait(1.6f);
        Assert.Equal("Combination equal", play.Log.Last());
        play.Click(Card(1));
        play.Wait(1.6f);
        Assert.Equal("Good Click", play.Log.Last());
    }

    [Fact]
    public void EachSmallerCardCostsALifeAndNoLivesLoses()
    {
        var play = Start(100);
        for (int lives = 3, round = 0; play.Outcome == null && round < 50; round++)
        {
            string smaller = Card(-1);
            // With no smaller card this round, a greater one is played with the longer wait; lives
            // fall by one only after a smaller card.
            play.Click(smaller ?? Card(1));
            play.Wait(smaller == null ? 9 : 4.6f);
            Assert.Equal(smaller == null ? lives : --lives, play.Lives);
        }
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
