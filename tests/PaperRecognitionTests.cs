/*
 * Plays PaperRecognition from its log. Good takes the last three Good indexes lines and turns
 * their 0-based indexes into sign names. Lines reads the alpha of each of the game's sentence
 * sprites: 0 for a line not shown yet and 1 for one shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PaperRecognitionTests
{
    // the signs of the three words of this round's set
    static string[] Good(Play play)
    {
        // TakeLast(3) keeps the current round's words, since earlier rounds logged theirs too.
        return play.Log.Where(l => l.StartsWith("Good indexes :")).TakeLast(3)
            .Select(l => "sign" + (int.Parse(l.Substring("Good indexes :".Length)) + 1)).ToArray();
    }

    static float[] Lines(Play play)
    {
        return ((PaperRecognition)play.Game).sentence.Select(s => s.GetComponent<SpriteRenderer>().color.a).ToArray();
    }

    [Fact]
    public void ThreeWordsOfTheSetEachRoundFadeInTheSixLines()
    {
        var play = new Play("PaperRecognition");
        for (int round = 0; round < 6; round++)
        {
            play.Wait(1.5f);
            // Six rounds of three good signs each must fill all the lines.
            foreach (string sign in Good(play))
                play.Click(sign);
            play.Wait(3);
        }
        Assert.Contains("END GAME GOOD", play.Log);
        Assert.All(Lines(play), a => Assert.Equal(1, a));
    }

    [Fact]
    public void TheFirstPapersOddWordIsOfNoSet()
    {
        var play = new Play("PaperRecognition");
        play.Wait(1.2f);
        // The one sign of the four that is not among the good ones.
        string odd = Enumerable.Range(1, 4).Select(i => "sign" + i).Except(Good(play)).Single();
        // The number after sign picks its words sequence, whose shown name must be in none of the
        // kit's sets.
        Assert.DoesNotContain(play.Shown("words" + odd.Substring(4)), Kit.WordSetNames);
    }

    [Fact]
    public void AWrongWordStartsTheRoundAgainWithNoLine()
    {
        var play = new Play("PaperRecognition");
        play.Wait(1.5f);
        string[] good = Good(play);
        play.Click(good[0]);
        play.Click(good[1]);
        // Two good words, then the odd one.
        play.Click(Enumerable.Range(1, 4).Select(i => "sign" + i).Except(good).Single());
        Assert.Equal("BAD SELECTION", play.Log.Last());
        play.Wait(4.5f);
        // 4.5 s later the first line is still hidden, and Good is read again from the log for the
        // restarted round.
        Assert.Equal(0, Lines(play)[0]);
        foreach (string sign in Good(play))
            play.Click(sign);
        Assert.Equal("GOOD SELECTION", play.Log.Last());
        play.Wait(3);
        Assert.Equal(1, Lines(play)[0]);
        Assert.Equal(0, Lines(play)[1]);
    }
}
