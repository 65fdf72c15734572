// The host's part: the objects of PaperRecognition's scene. A paper comes down with four words on it;
// three of them belong to one set (fruits, animals, ...): the player clicks their signs (sign1..sign4).
// Three good clicks fade in the next line of the sentence; a wrong click starts the round again.
using EduUtils.Visual;
using UnityEngine;

public static class PaperRecognitionScene
{
    static readonly string[] Lines = { "Ali okula gitti.", "Ayse kitap okudu.", "Kedi sut icti.", "Babam araba surdu.", "Annem elma aldi.", "Biz parka gittik." };

    public static MonoBehaviour Build()
    {
        PaperRecognition game = Kit.Object("PaperRecognition", 0, 0).AddComponent<PaperRecognition>();
        GameObject paper = Kit.Picture("paper", 0, 8);
        game.paperPosition = new[] { paper, Kit.Object("paperDown", 0, 0.5f) };
        game.Words = new ObjectSequence[4];
        game.blokSigns = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            string n = (i + 1).ToString();
            game.blokSigns[i] = Kit.Button("sign" + n, -4.5f + 3 * i, 0, paper.transform);
            game.Words[i] = Kit.Sequence("words" + n, -4.5f + 3 * i, 0, paper.transform);
            for (int s = 0; s < Kit.WordSets.Length; s++)
                Kit.Sequence(Kit.WordSetNames[s], 0, 0, game.Words[i].transform, Kit.WordSets[s]);
            // a word of no set, shown at the start: the first paper's fourth word is the odd one
            Kit.Picture("gunes", 0, 0, game.Words[i].transform);
            game.Words[i].setCurrentChildIndex(Kit.WordSets.Length);
        }
        game.corectAnswerFX = Kit.Effect("stars");
        game.wrongAnswerFX = Kit.Effect("smoke");
        game.sentence = new GameObject[Lines.Length];
        for (int i = 0; i < Lines.Length; i++)
        {
            game.sentence[i] = Kit.Picture(Lines[i], 0, -2.5f - 0.4f * i);
            game.sentence[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
        return game;
    }
}
