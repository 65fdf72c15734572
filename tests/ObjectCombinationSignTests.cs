/*
 * Plays ObjectCombinationSign by spinning four slots. Each spinner shows one set, and that set's
 * shown child is a picture; Spun turns it into its place, with 0 for the blank. SpinUntil clicks a
 * slot and waits 1.8 s per click until slot n shows picture n, or until it doesn't. Hint reads the
 * hint's alpha.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class ObjectCombinationSignTests
{
    static Transform Shown(Transform sequence) { return sequence.Cast<Transform>().Single(t => t.gameObject.activeSelf); }

    // the place in its set (0 blank, 1..4) of the picture that a slot's spinner shows
    static int Spun(int slot)
    {
        Transform set = Shown(Engine.Find("spinner" + slot).transform);
        // The first child of a set is the blank, so the shown picture's index is its place: the
        // third picture gives 3.
        return set.Cast<Transform>().ToList().IndexOf(Shown(set));
    }

    // clicks the slot until its picture is (or is not) the one of its place
    static void SpinUntil(Play play, int slot, bool right)
    {
        // A do-while, so the slot is clicked at least once even when it is already as wanted.
        do { play.Click("slot" + slot); play.Wait(1.8f); } while ((Spun(slot) == slot) != right);
    }

    static float Hint { get { return Engine.Find("hint").GetComponent<SpriteRenderer>().color.a; } }

    [Fact]
    public void ThreeSetsSpunInOrderOpenTheLockAndWin()
    {
        var play = new Play("ObjectCombinationSign");
        var words = new List<string>();
        for (int set = 0; set < 3; set++)
        {
            play.Wait(2);
            words.Add(Shown(Shown(Engine.Find("goodWord").transform)).name);
            for (int slot = 1; slot <= 4; slot++)
            {
                SpinUntil(play, slot, true);
                // Once the first slot is right, the hint is fully shown.
                if (slot == 1) Assert.Equal(1, Hint);
            }
            play.Wait(2);
            // Two seconds after the fourth slot, the lock is at y 6.
            Assert.Equal(6, Engine.Find("lock").transform.position.y, 2);
            play.Wait(4);
        }
        // Each of the three sets showed a different word.
        Assert.Equal(3, words.Distinct().Count());
        Assert.Equal(3, play.Log.Count(l => l == "Ai finisat setul"));
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void ASlotLeftWrongWhenTheNextIsClickedCostsALifeAndResetsTheSetAndNoLivesLoses()
    {
        var play = new Play("ObjectCombinationSign");
        play.Wait(2);
        Assert.True(Hint < 1);
        SpinUntil(play, 1, false);
        // Moving on to slot2 with slot1 wrong costs a life; 2.2 s later slot1 must be back on its
        // blank.
        play.Click("slot2");
        Assert.Equal(2, play.Lives);
        play.Wait(2.2f);
        Assert.Equal(0, Spun(1));
        play.Click("slot2");
        play.Wait(1.8f);
        // A click on slot2 while the set is reset leaves slot2 on its blank.
        Assert.Equal(0, Spun(2));
        // Two more wrong moves take the last two lives.
        for (int lives = 1; lives >= 0; lives--)
        {
            SpinUntil(play, 1, false);
            play.Click("slot2");
            Assert.Equal(lives, play.Lives);
            play.Wait(2.2f);
        }
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
