// The host's part: the objects of ObjectCombinationSign's scene. A set comes down (its word is heard and
// written) over a lock with four slots under it: slot1..slot4. Clicking a slot spins a picture into it
// (clicking it again spins again) and opens the next slot; the pictures must go in the order of the set
// (bugday, un, hamur, ekmek...). A slot left wrong when the next one is clicked costs a life and the set
// starts over; a right set opens the lock and the next set comes.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static class ObjectCombinationSignScene
{
    // each set: its word, then its four pictures in order
    static readonly string[][] Sets =
    {
        new[] { "ekmek", "bugday", "un", "hamur", "ekmek" },
        new[] { "kelebek", "yumurta", "tirtil", "koza", "kelebek" },
        new[] { "cicek", "tohum", "filiz", "tomurcuk", "cicek" },
        new[] { "gun", "sabah", "ogle", "aksam", "gece" },
    };
    static readonly float[] SlotX = { -4.5f, -1.5f, 1.5f, 4.5f };

    public static MonoBehaviour Build()
    {
        ObjectCombinationSign game = Kit.Object("ObjectCombinationSign", 0, 0).AddComponent<ObjectCombinationSign>();
        game.goodFX = Kit.Clip("good");
        game.clickFX = Kit.Clip("click");
        game.badFX = Kit.Clip("bad");
        game.speechFX = Kit.Speech(Sets);
        game.lifes = Kit.Lives(3);
        game.CorrectStarsFX = Kit.Effect("stars");
        game.badStarFX = Kit.Effect("smoke");

        // the set that comes down: a faint picture of the set shows in full when slot1 is right
        game.GoodSet = SetsOf("goodSet", 0, 8, s => new[] { "hint" }.Concat(s.Skip(1)));
        foreach (ObjectSequence set in game.GoodSet.children.Select(c => c.GetComponent<ObjectSequence>()))
        {
            SpriteRenderer hint = set.children[0].GetComponent<SpriteRenderer>();
            hint.color = new Color(1, 1, 1, 0);
            hint.gameObject.AddComponent<DOTweenAnimation>();
        }
        game.GoodWordSet = SetsOf("goodWord", -4, 3, s => s.Select(w => w.ToUpper()));
        game.Setts = new ObjectSequence[4];
        game.WordSetts = new ObjectSequence[4];
        game.ColliderObjects = new GameObject[4];
        game.TransformPosition = new GameObject[5];
        game.bottomPositions = new GameObject[5];
        game.TransformPosition[0] = Kit.Object("goodSpot", 0, 3);
        game.bottomPositions[0] = Kit.Object("bottom0", 0, -8);
        for (int i = 0; i < 4; i++)
        {
            string n = (i + 1).ToString();
            game.Setts[i] = SetsOf("spinner" + n, SlotX[i], 8, s => new[] { "blank" }.Concat(s.Skip(1)));
            game.WordSetts[i] = SetsOf("words" + n, SlotX[i], -2.6f, s => new[] { "blank" }.Concat(s.Skip(1).Select(w => w.ToUpper())));
            game.WordSetts[i].gameObject.SetActive(false);
            game.ColliderObjects[i] = Kit.Button("slot" + n, SlotX[i], -1);
            game.ColliderObjects[i].AddComponent<HasImage>();
            game.TransformPosition[i + 1] = Kit.Object("spot" + n, SlotX[i], -1);
            game.bottomPositions[i + 1] = Kit.Object("bottom" + n, SlotX[i], -8);
        }
        game.lacat = new[] { Kit.Picture("lock", 0, 1), Kit.Object("lockOpen", 0, 6) };
        game.effectPosition = Kit.Object("effectSpot", 0, 1);

        ImageFX fx = Kit.Object("imageFX", 0, 0).AddComponent<ImageFX>();
        fx.Sign = game;
        fx.imageSequence = game.GoodSet.children.Select(c => c.GetComponent<ObjectSequence>()).ToArray();
        return game;
    }

    // a sequence of the sets, each a sequence of five pictures or words named by "names"
    static ObjectSequence SetsOf(string name, float x, float y, Func<string[], IEnumerable<string>> names)
    {
        ObjectSequence sets = Kit.Object(name, x, y).AddComponent<ObjectSequence>();
        foreach (string[] set in Sets)
            Kit.Sequence(set[0], 0, 0, sets.transform, names(set).ToArray());
        return sets;
    }
}
