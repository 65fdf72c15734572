/*
 * Plays SignGame's three signs. Sign picks the skip-th sign whose healthy child is, or is not,
 * shown, and HeadX reads the panda head's x as the bar's progress.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class SignGameTests
{
    static string Sign(bool healthy, int skip = 0)
    {
        return Enumerable.Range(1, 3).Select(i => "sign" + i)
            .Where(s => Engine.Find(s).transform.Cast<Transform>().Any(t => t.name == "healthy" && t.gameObject.activeSelf) == healthy)
            .Skip(skip).First();
    }

    static float HeadX { get { return Engine.Find("pandaHead").transform.position.x; } }

    [Fact]
    public void TheHealthySignEachRoundFillsTheBarAndWins()
    {
        var play = new Play("SignGame");
        play.Wait(2.5f);
        for (int round = 0; round < 5; round++)
        {
            play.Click(Sign(true));
            play.Wait(3.5f);
        }
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
        // Five healthy signs move the head to x 4 or beyond.
        Assert.True(HeadX >= 4);
    }

    [Fact]
    public void EachJunkSignCostsALifeOnceAndNoLivesLoses()
    {
        var play = new Play("SignGame");
        play.Wait(2.5f);
        play.Click(Sign(false));
        // The same junk sign twice costs one life; the next junk sign, skipped to with 1, costs
        // another.
        play.Click(Sign(false));
        Assert.Equal(2, play.Lives);
        play.Click(Sign(false, 1));
        Assert.Equal(1, play.Lives);
        // The head is at -4 after the junk signs, and one second after a healthy sign it is
        // between -2.4 and -2.3.
        Assert.Equal(-4, HeadX);
        play.Click(Sign(true));
        play.Wait(1);
        Assert.InRange(HeadX, -2.4f, -2.3f);
        play.Wait(2.5f);
        play.Click(Sign(false));
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
