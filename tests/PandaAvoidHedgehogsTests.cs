/*
 * Walks the panda of PandaAvoidHedgehogs along arrows and checkpoints. ClickWhen steps the engine
 * one frame at a time until the condition on a hedgehog turns from false to true, then clicks, so
 * the click lands on the first frame of the wanted window. Answer clicks the picture that the
 * shown ask object names, or another clickable sibling of it.
 */
using System;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class PandaAvoidHedgehogsTests
{
    // waits for the moment the hedgehog comes to where "when" holds, then sends the panda to the arrow
    static void ClickWhen(Play play, string arrow, string hedgehog, Func<Transform, bool> when)
    {
        Transform h = Engine.Find(hedgehog).transform;
        while (when(h)) Engine.Step();
        while (!when(h)) Engine.Step();
        // The first loop lets any window already open run out, so the second loop waits for the
        // start of a fresh one.
        play.Click(arrow);
        play.Wait(1.6f);
    }

    // the picture the question asks for, or the other one
    static void Answer(Play play, bool right)
    {
        // The ask object's name after its first three letters, in lower case, names the picture to
        // click.
        string asked = Engine.ActiveObjects.First(o => o.name.StartsWith("ask")).name.Substring(3).ToLower();
        // For a wrong answer, the first sibling with a BoxCollider2D that is not the asked
        // picture.
        play.Click(right ? asked : Engine.Find(asked).transform.parent.Cast<Transform>()
            .First(t => t.GetComponent<BoxCollider2D>() != null && t.name != asked).name);
    }

    static Vector3 Panda { get { return Engine.Find("panda").transform.position; } }

    [Fact]
    public void ThePandaTimedPastTheHedgehogsWithRightAnswersReachesTheEnd()
    {
        var play = new Play("PandaAvoidHedgehogs");
        play.Click("arrow1");
        play.Wait(1.6f);
        ClickWhen(play, "checkpoint2", "hedgehogH", h => h.localScale.x > 0 && h.position.x > -3);
        Answer(play, true);
        play.Wait(1.2f);
        ClickWhen(play, "arrow3", "hedgehogV", h => h.localScale.x > 0 && h.position.y < 0.5f);
        play.Click("checkpoint4");
        play.Wait(1.6f);
        Answer(play, true);
        play.Wait(1.2f);
        ClickWhen(play, "arrow5", "hedgehogC", h => h.position.y > -1.6f && h.position.x < 3.5f);
        play.Click("arrow6");
        play.Wait(1.6f);
        // At the end the name tag sits 0.8 below the panda.
        Assert.Equal(Panda + new Vector3(0, -0.8f, 0), Engine.Find("nameTag").transform.position);
        play.Wait(1.2f);
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void OnlyTheNextArrowWalksWrongPicturesAndHedgehogsCostLivesAndNoLivesLoses()
    {
        var play = new Play("PandaAvoidHedgehogs");
        // Clicking checkpoint2 before arrow1 leaves the panda at its start, (-7, -3.5).
        play.Click("checkpoint2");
        play.Wait(1.6f);
        Assert.Equal(new Vector3(-7, -3.5f, 0), Panda);
        play.Click("arrow1");
        play.Wait(1.6f);
        ClickWhen(play, "checkpoint2", "hedgehogH", h => h.localScale.x > 0 && h.position.x > -3);
        Answer(play, false);
        // The same wrong picture twice costs one life.
        Answer(play, false);
        Assert.Equal(2, play.Lives);
        Answer(play, true);
        play.Wait(1.2f);
        Vector3 checkpoint = Panda;
        // Clicking arrow1 again after reaching checkpoint2 must not move the panda.
        play.Click("arrow1");
        play.Wait(1.6f);
        Assert.Equal(checkpoint, Panda);
        // This window for hedgehogV is not the one the winning run uses; each hit costs a life and
        // leaves the panda at the checkpoint.
        ClickWhen(play, "arrow3", "hedgehogV", h => h.localScale.x > 0 && h.position.y < 3.6f);
        play.Wait(1);
        Assert.Equal(1, play.Lives);
        Assert.Equal(checkpoint, Panda);
        ClickWhen(play, "arrow3", "hedgehogV", h => h.localScale.x > 0 && h.position.y < 3.6f);
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
