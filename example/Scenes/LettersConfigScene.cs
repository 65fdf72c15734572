// The host's part: the objects of LettersConfig's scene. Sixteen boxes in a ring (box1..box16) show eight
// big letters and their eight small letters. The player clicks a box, a line of the next roll's colour
// follows the mouse, and clicks the box of its partner (big A with small a): the pair fades and the line
// stays. A wrong partner uses up a roll (roll1..roll10); clicking the chosen box again lets it go.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class LettersConfigScene
{
    static readonly string[] Big = { "A", "B", "C", "D", "E", "F", "G", "H" };

    public static MonoBehaviour Build()
    {
        LettersConfig game = Kit.Object("LettersConfig", 0, 0).AddComponent<LettersConfig>();
        game.goodFX = Kit.Clip("good");
        game.badFX = Kit.Clip("bad");
        game.clickFX = Kit.Clip("click");
        game.goodEffectPrefab = Kit.Effect("stars");
        game.badEffectPrefab = Kit.Effect("smoke");
        game.lineRendererMaterial = new Material("line");
        int boxes = 16, rolls = 10;
        game.letterBoxes = new GameObject[boxes];
        game.letterBoxHighlights = new GameObject[boxes];
        game.letters = new ObjectSequence[boxes];
        game.bigLetters = new ObjectSequence[boxes];
        game.smallLetters = new ObjectSequence[boxes];
        for (int i = 0; i < boxes; i++)
        {
            string n = (i + 1).ToString();
            float angle = Mathf.Deg2Rad * (90 - 360f * i / boxes);
            GameObject box = Kit.Button("box" + n, 6.5f * (float)System.Math.Cos(angle), 3.8f * (float)System.Math.Sin(angle));
            game.letterBoxes[i] = box;
            game.letterBoxHighlights[i] = Kit.Picture("highlight" + n, 0, 0, box.transform);
            game.letterBoxHighlights[i].SetActive(false);
            game.letters[i] = Kit.Sequence("letter" + n, 0, 0, box.transform);
            game.bigLetters[i] = Kit.Sequence("big" + n, 0, 0, game.letters[i].transform, Big);
            game.smallLetters[i] = Kit.Sequence("small" + n, 0, 0, game.letters[i].transform, Big.Select(l => l.ToLower()).ToArray());
        }
        game.rolls = Enumerable.Range(1, rolls).Select(i => Kit.Picture("roll" + i, -4.5f + i * 0.8f, 0)).ToArray();
        game.rollColors = Enumerable.Range(0, rolls).Select(i => new Color(i / (float)rolls, 1 - i / (float)rolls, 0.5f)).ToArray();
        return game;
    }
}
