using System;
using UnityEngine;

// the two open ends of one passage through a pipe
[Serializable]
public class PipeColliders
{
    public BoxCollider2D col1;
    public BoxCollider2D col2;
}

// children: the end colliders, then (child 2) the water
public class Pipe : MonoBehaviour
{
    // rotated at random and clickable
    public bool interactive;
    public PipeElement parentElement;
    public PipeColliders[] colliders;

    // the first of this pipe's ends that touches other
    public PipePathCollision getCollision(BoxCollider2D other)
    {
        if (other == null)
            return null;
        foreach (PipeColliders pair in colliders)
            foreach (BoxCollider2D end in new[] { pair.col1, pair.col2 })
                if (end != null && end != other && end.bounds.Intersects(other.bounds))
                    return new PipePathCollision(end, this);
        return null;
    }

    // the other end of the passage that entry opens; with no entry, the opening of a one-ended station pipe
    public BoxCollider2D getExitCollider(BoxCollider2D entry, bool stationOpening)
    {
        // A station pipe opens at its first pair's col1.
        if (entry == null)
            return stationOpening ? colliders[0].col1 : null;
        foreach (PipeColliders pair in colliders)
        {
            if (pair.col1 == entry)
                return pair.col2;
            if (pair.col2 == entry)
                return pair.col1;
        }
        // An entry that is not one of this pipe's ends gives null.
        return null;
    }
}
