// The host's part: the objects of PandaHoneyHunting's scene. Three beehives come down one by one and say
// the letter they show; one shows a vowel, the others consonants. The player clicks the hive of the vowel
// (hive1..hive3); a wrong hive scares the panda away. listen1..listen3 say a hive's letter again.
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static class PandaHoneyHuntingScene
{
    static readonly string[] Vowels = { "A", "E", "I", "O", "U" };
    static readonly string[] Consonants = { "B", "K", "L", "M", "N" };

    public static MonoBehaviour Build()
    {
        PandaHoneyHunting game = Kit.Object("PandaHoneyHunting", 0, 0).AddComponent<PandaHoneyHunting>();
        game.lifeHUD = Kit.Lives(3);
        game.goodFX = Kit.Clip("good");
        game.badFX = Kit.Clip("bad");
        game.speechFX = Kit.Speech(Vowels, Consonants);
        game.goodEffectPrefab = Kit.Effect("honey");
        game.badEffectPrefab = Kit.Effect("stings");
        game.pandaRightOutOfScreenX = 11;
        game.pandaLeftOutOfScreenX = -11;
        game.panda = Kit.Sequence("panda", 0, -2.5f, null, "sitting", "scared", "running");
        game.beehives = new GameObject[3];
        game.relistenButtons = new GameObject[3];
        game.symbols = new ObjectSequence[3];
        game.symbolSequences = new MultiDimensionalSpriteArray[3];
        for (int i = 0; i < 3; i++)
        {
            string n = (i + 1).ToString();
            // out of sight above the screen until it comes down
            GameObject hive = Kit.Button("hive" + n, -4 + 4 * i, 7);
            game.beehives[i] = hive;
            game.relistenButtons[i] = Kit.Button("listen" + n, 0, -1.3f, hive.transform);
            ObjectSequence symbols = Kit.Object("symbols" + n, 0, 0, hive.transform).AddComponent<ObjectSequence>();
            game.symbols[i] = symbols;
            game.symbolSequences[i] = new MultiDimensionalSpriteArray
            {
                elements = new[] { Kit.Sequence("vowels", 0, 0, symbols.transform, Vowels), Kit.Sequence("consonants", 0, 0, symbols.transform, Consonants) }
            };
        }
        return game;
    }
}
