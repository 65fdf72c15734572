// The host's part: the objects of PandaAvoidHedgehogs' scene. The panda walks a path of arrows, one
// click each, in order: arrow1, checkpoint2, arrow3, checkpoint4, arrow5, arrow6 (the end). Three
// hedgehogs patrol across the path (hedgehogH left-right, hedgehogV up-down, hedgehogC round a square):
// wait until the way is clear before clicking. At a checkpoint a question comes up (askElma, askKedi...):
// click the picture it asks for (elma, armut, kedi, kopek, top, bebek). A name tag follows the panda.
using EduUtils.Data;
using EduUtils.Visual;
using UnityEngine;

public static class PandaAvoidHedgehogsScene
{
    static readonly string[][] Questions = { new[] { "elma", "armut" }, new[] { "kedi", "kopek" }, new[] { "top", "bebek" } };

    public static MonoBehaviour Build()
    {
        PandaAvoidHedgehogs game = Kit.Object("PandaAvoidHedgehogs", 0, 0).AddComponent<PandaAvoidHedgehogs>();
        game.pandaMoveSpeed = 1.5f;
        game.lifeHUD = Kit.Lives(3);
        game.goodFX = Kit.Clip("good");
        game.badFX = Kit.Clip("bad");
        game.clickFX = Kit.Clip("click");
        game.goodEffectPrefab = Kit.Effect("stars");
        game.badEffectPrefab = Kit.Effect("smoke");
        game.explodeEffectPrefab = Kit.Effect("explosion");

        game.panda = Kit.Picture("panda", -7, -3.5f);
        game.pandaAnimator = game.panda.AddComponent<Animator>();
        game.pandaTransform = game.panda.transform;
        game.pandaCollider = game.panda.AddComponent<CircleCollider2D>();
        FollowPanda tag = Kit.Picture("nameTag", -7, -4.3f).AddComponent<FollowPanda>();
        tag.objectToFollow = game.pandaTransform;
        tag.yOffset = -0.8f;

        game.arrows = new[] { Kit.Button("arrow1", -4, -3.5f), Kit.Button("checkpoint2", -4, 1.5f), Kit.Button("arrow3", 1, 1.5f),
            Kit.Button("checkpoint4", 1, -3), Kit.Button("arrow5", 6, -3), Kit.Button("arrow6", 6, 2) };
        game.arrowColliders = new BoxCollider2D[game.arrows.Length];
        for (int i = 0; i < game.arrows.Length; i++)
            game.arrowColliders[i] = game.arrows[i].GetComponent<BoxCollider2D>();

        HedgehogHorizontalMove h = Hedgehog("hedgehogH", -7.5f, -1).AddComponent<HedgehogHorizontalMove>();
        h.moveToXCoord = -0.5f;
        h.moveSpeed = 3;
        HedgehogVerticalMove v = Hedgehog("hedgehogV", -1.5f, 4.2f).AddComponent<HedgehogVerticalMove>();
        v.moveToYCoord = -1.2f;
        v.moveSpeed = 3;
        HedgehogCircularMove c = Hedgehog("hedgehogC", 2.5f, -1.5f).AddComponent<HedgehogCircularMove>();
        c.moveToCoords = new[] { new Vector3(2.5f, -1.5f, 0), new Vector3(4.5f, -1.5f, 0), new Vector3(4.5f, -4.5f, 0), new Vector3(2.5f, -4.5f, 0) };
        c.moveSpeed = 2;

        game.questionPanel = Kit.Object("questionPanel", 0, 0).AddComponent<ObjectSequence>();
        game.questionPanelSchemes = new MultiDimensionalGameObjectArray[Questions.Length];
        game.questionPictures = new MultiDimensionalGameObjectArray[Questions.Length];
        for (int i = 0; i < Questions.Length; i++)
        {
            Transform panel = Kit.Picture("panel" + (i + 1), 0, 0, game.questionPanel.transform).transform;
            game.questionPanelSchemes[i] = new MultiDimensionalGameObjectArray { elements = new GameObject[2] };
            game.questionPictures[i] = new MultiDimensionalGameObjectArray { elements = new GameObject[2] };
            for (int j = 0; j < 2; j++)
            {
                string name = Questions[i][j];
                game.questionPanelSchemes[i].elements[j] = Kit.Picture("ask" + char.ToUpper(name[0]) + name.Substring(1), 0, 2, panel);
                game.questionPanelSchemes[i].elements[j].SetActive(false);
                game.questionPictures[i].elements[j] = Kit.Button(name, 4 * j - 2, -0.5f, panel);
                Kit.Object("effectSpot", 0, 0.5f, game.questionPictures[i].elements[j].transform);
            }
        }
        game.questionPanel.gameObject.SetActive(false);
        return game;
    }

    // a hedgehog: the panda is hit when it touches one
    static GameObject Hedgehog(string name, float x, float y)
    {
        GameObject hedgehog = Kit.Picture(name, x, y);
        hedgehog.AddComponent<BoxCollider2D>();
        return hedgehog;
    }
}
