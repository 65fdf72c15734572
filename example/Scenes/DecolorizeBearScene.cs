// The host's part: the objects of DecolorizeBear's scene. A bear with dirt spots on it stands in the
// middle; four bottles of cleaner (bottle1..bottle4), each with a syllable on it, go up and down in
// their lanes beside it. A syllable is heard (relisten says it again): the player clicks a bottle with
// that syllable while it passes on screen; it flies to a spot, bursts into foam and the spot is gone.
using EduUtils.Visual;
using UnityEngine;

public static class DecolorizeBearScene
{
    static readonly string[] Syllables = { "ba", "be", "bi", "da", "de", "ka", "ke", "la", "le" };
    static readonly float[] Lanes = { -7.5f, -5.5f, 5.5f, 7.5f };

    public static MonoBehaviour Build()
    {
        DecolorizeBear game = Kit.Object("DecolorizeBear", 0, 0).AddComponent<DecolorizeBear>();
        game.lifeHUD = Kit.Lives(3);
        game.numberOfDirtSpots = 7;
        game.bearHeadChangeAfterNrSpots = 3;
        game.BottleMoveToDirtTime = 1;
        game.goodFX = Kit.Clip("foam");
        game.badFX = Kit.Clip("bad");
        game.clickFX = Kit.Clip("click");
        game.speechFX = Kit.Clips(Syllables);
        game.goodEffectPrefab = Kit.Effect("foam");
        game.badEffectPrefab = Kit.Effect("spill");
        game.relistenButton = Kit.Button("relisten", 0, 4.3f);

        Transform bear = Kit.Picture("bear", 0, -0.5f).transform;
        game.bearHead = Kit.Sequence("head", 0, 2.5f, bear, "dirtyHead", "halfCleanHead", "cleanHead");
        // as many spots as syllables: the game draws syllables over the spots' count
        game.spots = new GameObject[Syllables.Length];
        for (int i = 0; i < game.spots.Length; i++)
            game.spots[i] = Kit.Picture("spot" + (i + 1), -2 + 2 * (i % 3), 1.5f - 1.5f * (i / 3), bear);

        game.bottles = new GameObject[Lanes.Length];
        game.upPositions = new Transform[Lanes.Length];
        game.downPositions = new Transform[Lanes.Length];
        for (int i = 0; i < Lanes.Length; i++)
        {
            string n = (i + 1).ToString();
            game.upPositions[i] = Kit.Object("up" + n, Lanes[i], 7).transform;
            game.downPositions[i] = Kit.Object("down" + n, Lanes[i], -7).transform;
            GameObject bottle = Kit.Button("bottle" + n, Lanes[i], -7);
            BottleController controller = bottle.AddComponent<BottleController>();
            controller.mainScript = game;
            controller.thisIndex = i;
            controller.maxWaitTimeUntilMoveStart = 5;
            controller.bottleMoveSpeed = 5;
            // child 0: the syllable on the bottle, child 1: its colour
            controller.bottleSyllabe = Kit.Sequence("syllables" + n, 0, 0, bottle.transform, Syllables);
            controller.bottleColor = Kit.Sequence("colors" + n, 0, 0, bottle.transform, "pink", "blue");
            game.bottles[i] = bottle;
        }
        return game;
    }
}
