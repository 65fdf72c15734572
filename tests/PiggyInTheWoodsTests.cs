/*
 * Plays PiggyInTheWoods. Sign compares the left sign's letter with the logged good letter and
 * picks the left or right sign, and WordShown reads the letters of the shown word.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class PiggyInTheWoodsTests
{
    static string Sign(Play play, bool good)
    {
        return (play.Shown("leftSign") == play.Said("good letter: ")) == good ? "leftSign" : "rightSign";
    }

    static string[] WordShown(Play play)
    {
        // The word sequence's shown name gives the length, so a five-letter name reads letter1 to
        // letter5; the gap shows as hidden.
        return Enumerable.Range(1, play.Shown("word").Length).Select(k => play.Shown("letter" + k)).ToArray();
    }

    [Fact]
    public void TheSignOfTheMissingLetterShowsItAndSendsThePiggyThereTillFiveWordsWin()
    {
        var play = new Play("PiggyInTheWoods");
        string sign = null;
        for (int round = 0; round < 5; round++)
        {
            play.Wait(1.5f);
            Assert.Contains("hidden", WordShown(play));
            sign = Sign(play, true);
            play.Click(sign);
            // A right sign fills the gap, so the letters spell the word's name.
            Assert.Equal(play.Shown("word"), string.Concat(WordShown(play)));
            play.Wait(6);
        }
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Transform piggy = Engine.Find("piggy").transform;
        // After five words the piggy stands on the path of the last sign clicked, scaled to 0.3.
        Assert.Equal(Engine.Find(sign == "leftSign" ? "leftPath" : "rightPath").transform.position, piggy.position);
        Assert.Equal(Vector3.one * 0.3f, piggy.localScale);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void AWrongSignCostsALifeOnceAndNoLivesLoses()
    {
        var play = new Play("PiggyInTheWoods");
        for (int lives = 2; lives >= 0; lives--)
        {
            play.Wait(1.5f);
            string wrong = Sign(play, false);
            play.Click(wrong);
            // A second click on the same wrong sign costs nothing more.
            play.Click(wrong);
            Assert.Equal(lives, play.Lives);
            play.Click(Sign(play, true));
            play.Wait(6);
        }
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
