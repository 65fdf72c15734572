// The host's part: the objects of SignGame's scene. Three signs fall one by one and say the food they
// show; one shows a healthy food, the others junk food. The player clicks the healthy food's sign
// (sign1..sign3): the bar fills and the panda's head moves along it. listen1..listen3 say a sign again.
using EduUtils.GameUtil;
using UnityEngine;

public static class SignGameScene
{
    static readonly string[] Healthy = { "apple", "milk", "carrot", "fish", "egg" };
    static readonly string[] Junk = { "chips", "cola", "candy", "wafer", "lollipop" };

    public static MonoBehaviour Build()
    {
        SignGame game = Kit.Object("SignGame", 0, 0).AddComponent<SignGame>();
        game.lifeHUD = Kit.Lives(3);
        game.goodFX = Kit.Clip("good");
        game.badFX = Kit.Clip("bad");
        game.speechFX = Kit.Speech(Healthy, Junk);
        game.goodEffect = Kit.Effect("stars");
        game.badffect = Kit.Effect("smoke");
        // an empty bar: it grows to the right from its left end, and the head's target is its right end
        GameObject bar = Kit.Picture("bar", -4, -4);
        game.bar = bar.AddComponent<ScalingBar>();
        game.headTarget = Kit.Object("headTarget", 8, 0, bar.transform).transform;
        bar.transform.localScale = new Vector3(0, 1, 1);
        game.head = Kit.Picture("pandaHead", -4, -3.3f).transform;
        game.signs = new ObjectSign[3];
        game.relistenButtons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            string n = (i + 1).ToString();
            float x = -4 + 4 * i;
            // out of sight above the screen until it falls
            ObjectSign sign = Kit.Button("sign" + n, x, 7).AddComponent<ObjectSign>();
            sign.hiddentPosition = new Vector3(x, 7, 0);
            sign.visiblePosition = new Vector3(x, 0.5f, 0);
            sign.good = Kit.Sequence("healthy", 0, 0, sign.transform, Healthy);
            sign.bad = Kit.Sequence("junk", 0, 0, sign.transform, Junk);
            game.signs[i] = sign;
            game.relistenButtons[i] = Kit.Button("listen" + n, 0, -1.5f, sign.transform);
        }
        return game;
    }
}
