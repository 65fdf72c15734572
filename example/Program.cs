// The host's part: builds one game's objects as its scene would hold them, runs the engine loop
// and takes typed commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Returns 1 when the argument count is not exactly one or the argument names no entry in
    /// Scenes.All; otherwise returns 0 once input ends or quit is typed.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length != 1 || !Scenes.All.ContainsKey(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project example -- <Game>\ngames: " + string.Join(", ", Scenes.All.Keys));
            return 1;
        }
        // Set before the scene loads and its first frame runs, so any sound played from then on is
        // printed too.
        Engine.SoundPlayed = source => Console.WriteLine("(sound) " + source.clip.name);
        Scenes.Load(args[0]);
        // One frame runs before any input is read.
        Engine.Step();
        string line;
        // Stops at the end of input, where ReadLine returns null, or when Command returns false on
        // quit.
        while ((line = Console.ReadLine()) != null && Host.Command(line)) { }
        return 0;
    }
}

public static class Host
{
    public const string Commands = "commands: click NAME | wait SECONDS | hold KEY SECONDS (D, W, S, UpArrow, DownArrow) | look | quit";

    // false on quit
    public static bool Command(string line)
    {
        // Only spaces separate words and runs of them are dropped, so "click  okul" still gives
        // two words.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        KeyCode key;
        if (words.Length == 0)
            return true;
        // Each command needs its exact word count and exact case; anything else prints Commands.
        if (words[0] == "quit" && words.Length == 1)
            return false;
        if (words[0] == "look" && words.Length == 1)
            Look();
        else if (words[0] == "click" && words.Length == 2)
        {
            GameObject target = Engine.Find(words[1]);
            if (target == null)
                Console.WriteLine("no active object named " + words[1]);
            else
            {
                Engine.Click(target);
                // A click is followed by a single frame, whereas wait runs for a span of seconds.
                Engine.Step();
            }
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            Engine.Run(seconds);
        else if (words[0] == "hold" && words.Length == 3 && Enum.TryParse(words[1], out key)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // The key stays down for the whole Run and is released only after it.
            Engine.Hold(key, true);
            Engine.Run(seconds);
            Engine.Hold(key, false);
        }
        else
            Console.WriteLine(Commands);
        return true;
    }

    // the host's screen: what is shown, where, and what is heard
    static void Look()
    {
        foreach (GameObject o in Engine.ActiveObjects)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}) {3:0.#}°",
                o.name, o.transform.position.x, o.transform.position.y, o.transform.rotation.eulerAngles.z));
        // Distinct because an AudioSource on a child is found again through each active ancestor.
        foreach (AudioSource s in Engine.ActiveObjects.SelectMany(o => o.GetComponentsInChildren<AudioSource>()).Distinct().Where(s => s.isPlaying))
            Console.WriteLine("playing: " + s.clip.name);
    }
}
