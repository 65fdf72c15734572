// The host's part: the objects of PiggyInTheWoods' scene. A word is shown with one letter hidden (its
// letters letter1..letterN, the hidden one showing "hidden") and two signs by the forest path show a letter
// each; the player clicks the sign with the missing letter (leftSign or rightSign). The piggy then walks
// to that sign and the next word comes.
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static class PiggyInTheWoodsScene
{
    static readonly string[] Words = { "ARI", "BAL", "ELMA", "KALEM", "MASA", "OKUL", "TOP", "KUZU" };

    public static MonoBehaviour Build()
    {
        PiggyInTheWoods game = Kit.Object("PiggyInTheWoods", 0, 0).AddComponent<PiggyInTheWoods>();
        game.lifeHUD = Kit.Lives(3);
        game.goodFX = Kit.Clip("good");
        game.badFX = Kit.Clip("bad");
        game.goodEffectPrefab = Kit.Effect("stars");
        game.badEffectPrefab = Kit.Effect("smoke");

        string[] letters = Words.SelectMany(w => w).Distinct().OrderBy(c => c).Select(c => c.ToString()).ToArray();
        game.signs = new[] { Kit.Sequence("leftSign", -5, 0, null, letters), Kit.Sequence("rightSign", 5, 0, null, letters) };
        foreach (ObjectSequence sign in game.signs)
            sign.gameObject.AddComponent<BoxCollider2D>();

        game.word = Kit.Sequence("word", 0, 3.5f, null, Words);
        game.wordLetters = new MultiDimensionalSpriteArray[Words.Length];
        for (int w = 0; w < Words.Length; w++)
        {
            string word = Words[w];
            Transform picture = game.word.children[w].transform;
            game.wordLetters[w] = new MultiDimensionalSpriteArray
            {
                elements = Enumerable.Range(0, word.Length).Select(k => Kit.Sequence("letter" + (k + 1),
                    (k - (word.Length - 1) / 2f) * 1.2f, -1, picture, word[k].ToString(), "hidden")).ToArray()
            };
        }

        GameObject piggy = Kit.Picture("piggy", 0, -6);
        game.piggyAnimator = piggy.AddComponent<Animator>();
        game.piggyTransform = piggy.transform;
        game.piggyWalkSpeed = 2;
        game.piggyPositionToStop = Kit.Object("stop", 0, -3).transform;
        game.middlePointToWalk = Kit.Object("middle", 0, -1.5f).transform;
        game.leftPointToWalk = Kit.Object("leftPath", -5, 0.5f).transform;
        game.rightPointToWalk = Kit.Object("rightPath", 5, 0.5f).transform;
        game.toAsk = 5;
        return game;
    }
}
