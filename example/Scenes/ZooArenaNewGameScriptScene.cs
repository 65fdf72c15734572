// The host's part: the objects of ZooArenaNewGameScript's scene, a card game of zoo animals. The hand
// brings down a top card and five bottom cards come up; the card's asked value is heard (class,
// reproduction, nutrition, foodweb) and its marker on the top card shows it (e.g. "class=3"). The player
// clicks the bottom card (card1..card5, each showing an animal) whose value is greater; the picked card
// shows its marker and info. relisten says the asked value again.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class ZooArenaNewGameScriptScene
{
    static readonly string[] Values = { "class", "reproduction", "nutrition", "foodweb", "moreinfo" };

    // the twenty cards and their printed values, in the order of Values (1 to 5)
    static readonly (string animal, int[] values)[] Cards =
    {
        ("Lion", new[] { 3, 2, 4, 1, 1 }), ("Elephant", new[] { 5, 1, 3, 5, 1 }), ("Giraffe", new[] { 5, 2, 1, 1, 4 }),
        ("Zebra", new[] { 4, 1, 2, 1, 5 }), ("Hippo", new[] { 4, 1, 5, 1, 2 }), ("Rhino", new[] { 5, 1, 5, 5, 4 }),
        ("Monkey", new[] { 1, 2, 1, 5, 2 }), ("Panda", new[] { 3, 4, 2, 5, 1 }), ("Tiger", new[] { 5, 3, 5, 2, 1 }),
        ("Bear", new[] { 5, 5, 2, 3, 1 }), ("Wolf", new[] { 5, 1, 5, 1, 5 }), ("Fox", new[] { 2, 4, 5, 4, 3 }),
        ("Deer", new[] { 4, 5, 4, 3, 3 }), ("Kangaroo", new[] { 2, 2, 2, 1, 5 }), ("Koala", new[] { 3, 5, 4, 3, 4 }),
        ("Penguin", new[] { 3, 5, 1, 1, 5 }), ("Crocodile", new[] { 4, 2, 3, 2, 4 }), ("Snake", new[] { 4, 1, 1, 5, 5 }),
        ("Eagle", new[] { 3, 3, 3, 5, 4 }), ("Flamingo", new[] { 5, 4, 1, 1, 3 })
    };

    public static MonoBehaviour Build()
    {
        ZooArenaNewGameScript game = Kit.Object("ZooArena", 0, 0).AddComponent<ZooArenaNewGameScript>();
        game.lifes = Kit.Lives(3);
        game.goodFX = Kit.Clip("good");
        game.badFX = Kit.Clip("bad");
        game.clickFX = Kit.Clip("click", 0.2f);
        game.equalFXsound = Kit.Clip("equal");
        game.speechFX = Kit.Clips(Values.Take(4).ToArray());
        game.relistenButton = Kit.Button("relisten", -7, 2.5f);
        game.goodFx = Kit.Effect("stars");
        game.badFx = Kit.Effect("smoke");
        game.equalFX = Kit.Effect("sparkles");

        // the hand waits above the screen holding the top card
        game.Hand = Kit.Picture("hand", -3, 8);
        game.topCardSequence = Kit.Object("topCard", 0, -1, game.Hand.transform).AddComponent<ObjectSequence>();
        foreach (var card in Cards)
            Card(card.animal, card.values, game.topCardSequence.transform);
        game.SelectedCardPositionGO = Kit.Object("selectedPlace", 3, 1.7f).transform;

        // the bottom cards wait below the screen; a card is clicked where it shows its animal
        game.bottomCards = Kit.Object("bottomCards", 0, -8);
        game.bottomCardSequence = new ObjectSequence[5];
        for (int i = 0; i < 5; i++)
        {
            ObjectSequence bottom = Kit.Object("card" + (i + 1), -6 + 3 * i, 0, game.bottomCards.transform).AddComponent<ObjectSequence>();
            bottom.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 3.5f);
            foreach (var card in Cards)
            {
                GameObject face = Card(card.animal, card.values, bottom.transform);
                // 5: the info shown once the card is picked; 6, 7: its frame and picture
                GameObject info = Kit.Picture("info", 0, 0, face.transform);
                foreach (string part in new[] { "infoFrame", "infoName", "infoValues" })
                    Kit.Picture(part, 0, 0, info.transform);
                Kit.Picture("frame", 0, 0, face.transform);
                Kit.Picture("picture", 0, 0.5f, face.transform);
            }
            game.bottomCardSequence[i] = bottom;
        }
        // the cards clicked are the bottom cards themselves
        game.cardsColliders = (ObjectSequence[])game.bottomCardSequence.Clone();
        return game;
    }

    // a card with its values, and 0..4 the markers of its values, hidden until one is asked or picked
    static GameObject Card(string animal, int[] values, Transform sequence)
    {
        GameObject card = Kit.Picture(animal, 0, 0, sequence);
        card.AddComponent<ZooInformation>().zooInformation = values;
        for (int v = 0; v < Values.Length; v++)
            Kit.Picture(Values[v] + "=" + values[v], 0, 1 - 0.4f * v, card.transform).SetActive(false);
        return card;
    }
}
