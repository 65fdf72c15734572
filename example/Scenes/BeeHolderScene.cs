// The host's part: the objects of BeeHolder's scene. Three bees (bee1..bee3) hang from a holder above the
// middle of the screen; the holder carries them down past the bottom of the screen at the reference speed.
// Nothing is clicked: the player watches (wait, look).
using UnityEngine;

public static class BeeHolderScene
{
    public static MonoBehaviour Build()
    {
        BeeHolder holder = Kit.Object("beeHolder", 0, 4).AddComponent<BeeHolder>();
        holder.referenceSpeed = 7;
        Kit.Picture("bee1", -4, 0, holder.transform);
        Kit.Picture("bee2", 0, -1, holder.transform);
        Kit.Picture("bee3", 4, 0, holder.transform);
        return holder;
    }
}
