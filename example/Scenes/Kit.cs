// The host's part: what every scene is built from, as a Unity scene holds it. Art is left out:
// a picture is a plain GameObject with a SpriteRenderer, named after what it shows.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static class Scenes
{
    // each game's scene is built by the class named after it with "Scene" added
    public static readonly Dictionary<string, MethodInfo> All = typeof(Scenes).Assembly.GetTypes()
        .Where(t => t.Name.EndsWith("Scene") && t.GetMethod("Build") != null).OrderBy(t => t.Name)
        .ToDictionary(t => t.Name.Substring(0, t.Name.Length - "Scene".Length), t => t.GetMethod("Build"));

    // a new scene with a main camera and the game's objects; Awake and Start come with the first frame
    public static MonoBehaviour Load(string game)
    {
        Engine.Reset();
        GameObject cam = Kit.Object("Main Camera", 0, 0);
        cam.transform.position = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<EDUCam>();
        return (MonoBehaviour)All[game].Invoke(null, null);
    }
}

public static class Kit
{
    // eight sets of four words of one kind (FindIntruss, PaperRecognition)
    public static readonly string[][] WordSets =
    {
        new[] { "elma", "armut", "kiraz", "muz" },
        new[] { "kedi", "at", "inek", "tavuk" },
        new[] { "mavi", "mor", "pembe", "turuncu" },
        new[] { "bir", "iki", "yedi", "on" },
        new[] { "kalem", "defter", "kitap", "silgi" },
        new[] { "etek", "ceket", "kazak", "mont" },
        new[] { "araba", "tren", "tramvay", "taksi" },
        new[] { "domates", "biber", "patates", "marul" },
    };
    public static readonly string[] WordSetNames = { "fruits", "animals", "colors", "numbers", "school", "clothes", "vehicles", "vegetables" };

    public static GameObject Object(string name, float x, float y, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Picture(string name, float x, float y, Transform parent = null)
    {
        GameObject go = Object(name, x, y, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    // a picture the player can click
    public static GameObject Button(string name, float x, float y, Transform parent = null)
    {
        GameObject go = Picture(name, x, y, parent);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    public static ObjectSequence Sequence(string name, float x, float y, Transform parent, params string[] pictures)
    {
        ObjectSequence sequence = Object(name, x, y, parent).AddComponent<ObjectSequence>();
        foreach (string picture in pictures)
            Picture(picture, 0, 0, sequence.transform);
        return sequence;
    }

    // a sequence whose pictures the player can click
    public static ObjectSequence Buttons(string name, float x, float y, Transform parent, params string[] pictures)
    {
        ObjectSequence sequence = Sequence(name, x, y, parent, pictures);
        foreach (GameObject picture in sequence.children)
            picture.AddComponent<BoxCollider2D>();
        return sequence;
    }

    // a recording: its name is what it says
    public static AudioClip Clip(string name, float length = 0.5f)
    {
        return new AudioClip(name, length);
    }

    public static AudioClip[] Clips(params string[] names)
    {
        return names.Select(n => Clip(n)).ToArray();
    }

    // the recordings of sets of words, a set a row, as the games' speechFX arrays hold them
    public static MultiDimensionalAudioclipArray[] Speech(params string[][] sets)
    {
        return sets.Select(set => new MultiDimensionalAudioclipArray { elements = Clips(set) }).ToArray();
    }

    // an effect prefab, kept out of the scene until a game instantiates it
    public static ParticleSystemCleaner Effect(string name, float duration = 1f)
    {
        ParticleSystemCleaner effect = Engine.Prefab(new GameObject(name)).AddComponent<ParticleSystemCleaner>();
        effect.duration = duration;
        return effect;
    }

    public static LifeHUD Lives(int count)
    {
        LifeHUD hud = Object("lives", -7, 4).AddComponent<LifeHUD>();
        hud.icons = Enumerable.Range(1, count).Select(i => Picture("life" + i, i * 0.6f, 0, hud.transform)).ToArray();
        return hud;
    }
}
