/*
 * Plays CreamSelectorGame, where each round a letter is heard and the jar whose word starts with
 * it is right; one test wins with all lives, the other loses them to wrong jars.
 */
using System.Linq;
using EduUtils.Interface;
using Xunit;

public class CreamSelectorGameTests
{
    /// <summary>
    /// The first of jar1..jar4 whose shown word starts with the heard letter when good is true, or
    /// doesn't when it is false.
    /// </summary>
    static string Jar(Play play, bool good)
    {
        string letter = play.Said("Litera ");
        int n = Enumerable.Range(1, 4).First(i => play.Shown("words" + i).StartsWith(letter) == good);
        return "jar" + n;
    }

    [Fact]
    public void TheJarOfTheHeardLetterEachRoundWins()
    {
        var play = new Play("CreamSelectorGame");
        for (int round = 0; round < 5; round++)
        {
            play.Wait(7);
            play.Click(Jar(play, true));
        }
        play.Wait(3);
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void EachWrongJarCostsALifeOnceAndNoLivesLoses()
    {
        var play = new Play("CreamSelectorGame");
        play.Wait(6);
        string wrong = Jar(play, false);
        play.Click(wrong);
        // Clicking the same wrong jar again takes no further life, so 3 lives drop only to 2.
        play.Click(wrong);
        Assert.Equal(2, play.Lives);
        Assert.Null(play.Outcome);
        // Every wrong jar, the one already clicked included, is clicked until no life is left.
        foreach (int i in Enumerable.Range(1, 4).Where(i => !play.Shown("words" + i).StartsWith(play.Said("Litera "))))
            play.Click("jar" + i);
        Assert.Equal(GameEndType.Negative, play.Outcome);
    }
}
