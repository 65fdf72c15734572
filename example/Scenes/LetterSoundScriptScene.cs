// The host's part: the objects of LetterSoundScript's scene. A word's picture comes up, its letters
// grow in under it and one of the letters is heard; the player clicks that letter (the letters are
// named as they sound: e, l, m, a...); relisten says the letter again.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class LetterSoundScriptScene
{
    // thirty words, none with a letter twice, so each letter of the word shown is clicked by its name
    static readonly string[] Words = { "elma", "kalem", "limon", "okul", "kedi", "kitap", "kalp", "tavuk", "kavun", "karpuz",
        "inek", "sinek", "deniz", "gemi", "ders", "sabun", "salon", "tohum", "kamyon", "tren",
        "orman", "pamuk", "armut", "erik", "kiraz", "fidan", "zebra", "fare", "okyanus", "trafik" };

    public static MonoBehaviour Build()
    {
        LetterSoundScript game = Kit.Object("LetterSoundScript", 0, 0).AddComponent<LetterSoundScript>();
        game.lifeHUD = Kit.Lives(3);
        game.goodFXSound = Kit.Clip("good");
        game.badFXSound = Kit.Clip("bad");
        game.speechFX = Kit.Clips(Words.SelectMany(w => w).Distinct().OrderBy(c => c).Select(c => c.ToString()).ToArray());
        game.GoodFx = Kit.Effect("stars");
        game.BadFx = Kit.Effect("smoke");
        game.relistenButton = Kit.Button("relisten", 6, 3.5f);
        game.Words = Kit.Sequence("words", 0, 2, null, Words);
        game.Letters = new GameObject[Words.Length];
        for (int i = 0; i < Words.Length; i++)
        {
            GameObject letters = Kit.Object("letters", 0, -3, game.Words.children[i].transform);
            for (int j = 0; j < Words[i].Length; j++)
            {
                GameObject letter = Kit.Picture(Words[i][j].ToString(), 1.5f * j - 0.75f * (Words[i].Length - 1), 0, letters.transform);
                letter.transform.localScale = Vector3.zero;
                letter.AddComponent<Animator>().enabled = false;
            }
            game.Letters[i] = letters;
        }
        return game;
    }
}
