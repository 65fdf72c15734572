/*
 * Plays LetterSoundScript by reading the heard letter from the log line after the last Good index
 * line and clicking the object of that name. Sounds are caught through Engine.SoundPlayed.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class LetterSoundScriptTests
{
    // the letter heard: the game logs its name after its index
    static string Heard(Play play) { return play.Log[play.Log.FindLastIndex(l => l.StartsWith("Good index: ")) + 1]; }

    [Fact]
    public void TheHeardLetterOfSevenWordsWinsAndRelistenSaysItAgain()
    {
        var play = new Play("LetterSoundScript");
        var sounds = new List<string>();
        Engine.SoundPlayed = s => sounds.Add(s.clip.name);
        play.Wait(2.5f);
        play.Click("relisten");
        // Relisten plays the heard letter's sound, and only once.
        Assert.Equal(new[] { Heard(play) }, sounds);
        for (int word = 0; word < 7; word++)
        {
            GameObject letter = Engine.Find(Heard(play));
            play.Click(letter.name);
            play.Wait(1.5f);
            // A right letter shows the fruitgood animator state and is scaled to 1.5 after 1.5 s.
            Assert.Equal("fruitgood", letter.GetComponent<Animator>().state);
            Assert.Equal(1.5f, letter.transform.localScale.x, 2);
            play.Wait(3);
        }
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void EachWrongLetterShrinksAndCostsALifeOnceAndNoLivesLoses()
    {
        var play = new Play("LetterSoundScript");
        play.Wait(2.5f);
        // Skip(1) drops the letters object itself, which Unity's GetComponentsInChildren returns
        // first, leaving its child letters.
        string[] wrong = Engine.Find("letters").GetComponentsInChildren<Transform>().Skip(1)
            .Select(t => t.name).Where(n => n != Heard(play)).ToArray();
        play.Click(wrong[0]);
        play.Click(wrong[0]);
        play.Wait(2.5f);
        Assert.Equal(2, play.Lives);
        // A wrong letter shrinks to 0.8, and two clicks on it cost one life.
        Assert.Equal(0.8f, Engine.Find(wrong[0]).transform.localScale.x, 2);
        play.Click(wrong[1]);
        Assert.Null(play.Outcome);
        play.Click(wrong[2]);
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
