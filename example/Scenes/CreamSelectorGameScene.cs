// The host's part: the objects of CreamSelectorGame's scene. A letter is heard, four cream jars come in
// and say their words; the player clicks the jar whose word starts with the letter (jar1..jar4;
// listen1..listen4 say a jar's word again, relisten the letter).
using UnityEngine;

public static class CreamSelectorGameScene
{
    static readonly string[] Letters = { "A", "B", "E", "K", "L", "M", "N", "P" };
    static readonly string[] Words = { "Armut", "Bal", "Elma", "Kiraz", "Limon", "Muz", "Nar", "Portakal" };

    public static MonoBehaviour Build()
    {
        CreamSelectorGame game = Kit.Object("CreamSelectorGame", 0, 0).AddComponent<CreamSelectorGame>();
        game.lifeHUD = Kit.Lives(3);
        game.goodFXsound = Kit.Clip("good");
        game.badFXsound = Kit.Clip("bad");
        game.letterSpeechFX = Kit.Clips(Letters);
        game.jarSpeechFX = Kit.Clips(Words);
        game.relistenLetterButton = Kit.Button("relisten", 0, 4);
        game.goodEffectPrefab = Kit.Effect("stars");
        game.letters = Kit.Sequence("letter", 0, 3, null, Letters);
        game.creams = new CreamScript[4];
        for (int i = 0; i < game.creams.Length; i++)
        {
            string n = (i + 1).ToString();
            CreamScript cream = Kit.Object("cream" + n, -4.5f + 3 * i, -1).AddComponent<CreamScript>();
            cream.jars = Kit.Buttons("jars" + n, 0, 0, cream.transform, "jar" + n, "jar" + n, "jar" + n);
            cream.creems = Kit.Sequence("words" + n, 0, 0.5f, cream.transform, Words);
            cream.listenButtons = Kit.Buttons("listenButtons" + n, 0, -1.5f, cream.transform, "listen" + n, "listen" + n, "listen" + n);
            game.creams[i] = cream;
        }
        return game;
    }
}
