// The host's part: the objects of ArrowLooker's scene. An arrow stands in the middle of a small map;
// wherever the player clicks, it turns to point there. The places around it can be clicked:
// okul (above), park (right), ev (below), market (left), agac (up and right).
using UnityEngine;

public static class ArrowLookerScene
{
    public static MonoBehaviour Build()
    {
        ArrowLooker arrow = Kit.Picture("arrow", 0, 0).AddComponent<ArrowLooker>();
        Kit.Button("okul", 0, 3.5f);
        Kit.Button("park", 6, 0);
        Kit.Button("ev", 0, -3.5f);
        Kit.Button("market", -6, 0);
        Kit.Button("agac", 4, 4);
        return arrow;
    }
}
