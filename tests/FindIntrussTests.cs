/*
 * Plays the FindIntruss scene by reading the logged intruder position and clicking that sign. It
 * checks that the sentence words grow from x scale 0 to 1 over the rounds and that wrong signs
 * take lives.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class FindIntrussTests
{
    static string Intruder(Play play)
    {
        // The log gives a 0-based position and signs are named from 1, so position 2 means sign3.
        return "sign" + (int.Parse(play.Said("Intrus position: ")) + 1);
    }

    [Fact]
    public void TheIntruderEachRoundBringsInTheSentence()
    {
        var play = new Play("FindIntruss");
        var sentence = ((FindIntruss)play.Game).SentenceWords;
        Assert.All(sentence, w => Assert.Equal(0, w.transform.localScale.x));
        for (int round = 0; round < sentence.Length; round++)
        {
            play.Wait(4.5f);
            Assert.Null(play.Outcome);
            play.Click(Intruder(play));
            play.Wait(3);
        }
        play.Wait(2);
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
        // After all rounds each word is at x scale 1, to three decimals.
        Assert.All(sentence, w => Assert.Equal(1, w.transform.localScale.x, 3));
    }

    [Fact]
    public void EachWrongSignCostsALifeOnceAndNoLivesLoses()
    {
        var play = new Play("FindIntruss");
        play.Wait(4.5f);
        // The three signs other than the intruder; the first is clicked twice and must take only
        // one life.
        string[] wrong = Enumerable.Range(1, 4).Select(i => "sign" + i).Where(s => s != Intruder(play)).ToArray();
        play.Click(wrong[0]);
        play.Click(wrong[0]);
        Assert.Equal(2, play.Lives);
        play.Click(wrong[1]);
        Assert.Null(play.Outcome);
        play.Click(wrong[2]);
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
