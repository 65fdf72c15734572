// Plays a game's scene from the example host as a player would: the engine loop, clicks, and the log.
using System.Collections.Generic;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

// the engine is one per process: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly List<string> Log = new List<string>();
    public readonly MonoBehaviour Game;

    public Play(string game)
    {
        // Log lines go to this play's list, replacing any earlier test's list.
        Engine.Log = Log.Add;
        // This clears a sound handler left by an earlier test.
        Engine.SoundPlayed = null;
        Game = Scenes.Load(game);
        // One step lets the game's starting code run before the test reads the scene.
        Engine.Step();
    }

    public GameEndType? Outcome { get { return ((MainGameScript)Game).outcome; } }

    /// <summary>
    /// Lives are counted as the sprites under "lives".
    /// </summary>
    public int Lives { get { return Engine.Find("lives").GetComponentsInChildren<SpriteRenderer>().Length; } }

    public void Wait(float seconds) { Engine.Run(seconds); }

    public void Click(string name)
    {
        GameObject target = Engine.Find(name);
        // A missing or hidden object fails here, naming what was clicked.
        Assert.True(target != null, "no active " + name);
        Engine.Click(target);
        // This step lets the game answer the click before the test looks.
        Engine.Step();
    }

    // the rest of the last log line that starts with prefix
    public string Said(string prefix) { return Log.Last(l => l.StartsWith(prefix)).Substring(prefix.Length); }

    // the name of the picture a sequence shows
    public string Shown(string sequence) { return Engine.Find(sequence).transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name; }
}
