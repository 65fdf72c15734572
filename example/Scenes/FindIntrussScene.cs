// The host's part: the objects of FindIntruss's scene. Four signs come down one by one and their
// words are read; three words are of one group (fruits, animals, ...), one is the intruder: the player
// clicks its sign (sign1..sign4; listen1..listen4 say a sign's word again). Below is a sentence: each
// intruder found brings in its next word, and the last one ends the game.
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Builds the FindIntruss scene. It makes four posts, each holding a sign, a words sequence and a
/// listen button, and a row of sentence words that start hidden.
/// </summary>
public static class FindIntrussScene
{
    static readonly string[] Sentence = { "Bu", "sabah", "okula", "erken", "gittim" };

    public static MonoBehaviour Build()
    {
        FindIntruss game = Kit.Object("FindIntruss", 0, 0).AddComponent<FindIntruss>();
        game.lifeHUD = Kit.Lives(3);
        game.goodFXsound = Kit.Clip("good");
        game.badFXsound = Kit.Clip("bad");
        game.sentenceFx = Kit.Clip(string.Join(" ", Sentence), 2);
        game.goodFX = Kit.Effect("stars");
        game.badFX = Kit.Effect("smoke");
        game.speechFX = Kit.Speech(Kit.WordSets);
        // Four slots each, matching the four signs FindIntruss draws from and walks back through
        // in DoPosition.
        game.signsSequence = new Transform[4];
        game.Signs = new GameObject[4];
        game.Words = new ObjectSequence[4];
        game.relistenButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            string n = (i + 1).ToString();
            // Posts sit 4 units apart at y 7: x = -6, -2, 2, 6.
            Transform post = Kit.Object("post" + n, -6 + 4 * i, 7).transform;
            game.signsSequence[i] = post;
            game.Signs[i] = Kit.Button("sign" + n, 0, 0, post);
            game.Words[i] = Kit.Sequence("words" + n, 0, 0, post);
            // Each words sequence gets one child per word set, in WordSets order, so the outer
            // index picks the group and the inner one the word.
            for (int g = 0; g < Kit.WordSets.Length; g++)
                Kit.Sequence(Kit.WordSetNames[g], 0, 0, game.Words[i].transform, Kit.WordSets[g]);
            game.relistenButtons[i] = Kit.Button("listen" + n, 0, -1.5f, post);
        }
        game.SentenceWords = new GameObject[Sentence.Length];
        for (int i = 0; i < Sentence.Length; i++)
        {
            game.SentenceWords[i] = Kit.Picture(Sentence[i], -5 + 2.5f * i, -4);
            // Zero scale hides the word until a found intruder scales it to 1.
            game.SentenceWords[i].transform.localScale = Vector3.zero;
        }
        return game;
    }
}
