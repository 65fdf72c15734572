// EduUtils: sounds registered in volume layers and played through the engine's AudioSource.
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A single shared manager that owns one "SoundManager" GameObject and three layers,
    /// BACKGROUND, SFX and VOICE, each with its own volume; clips are tied to a layer, then played
    /// through AudioSources added to that object.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;

        private readonly List<SoundLayer> layers = new List<SoundLayer> { new SoundLayer("BACKGROUND"), new SoundLayer("SFX"), new SoundLayer("VOICE") };
        private readonly GameObject speaker = new GameObject("SoundManager");

        // a new game starts with a fresh manager
        public static void reset()
        {
            if (instance != null)
                Object.Destroy(instance.speaker);
            instance = null;
        }

        public static SoundManager getInstance()
        {
            // Unity's overloaded == makes a destroyed GameObject compare equal to null, so a
            // manager whose speaker was destroyed elsewhere is replaced as well.
            if (instance == null || instance.speaker == null)
                instance = new SoundManager();
            return instance;
        }

        public SoundClip addSound(AudioClip clip, string layer)
        {
            // List.Find gives null for an unknown layer name, and Play then fails on reading that
            // null layer's Volume.
            return new SoundClip(clip, getLayerByName(layer));
        }

        public SoundLayer getLayerByName(string name)
        {
            return layers.Find(l => l.name == name);
        }

        public AudibleSound Play(SoundClip clip)
        {
            // a source whose sound has ended plays the next one
            AudioSource source = System.Array.Find(speaker.GetComponentsInChildren<AudioSource>(), s => !s.isPlaying);
            // The first idle source is reused; otherwise a new one is added, so e.g. a third clip
            // started while two still play gets a third AudioSource.
            AudibleSound sound = new AudibleSound(clip, source != null ? source : speaker.AddComponent<AudioSource>());
            sound.Play();
            return sound;
        }
    }

    public class SoundLayer
    {
        public readonly string name;
        public float Volume = 1;

        public SoundLayer(string name)
        {
            this.name = name;
        }
    }

    public class SoundClip
    {
        public readonly AudioClip clip;
        public readonly SoundLayer layer;

        public SoundClip(AudioClip clip, SoundLayer layer)
        {
            this.clip = clip;
            this.layer = layer;
        }
    }

    public class AudibleSound
    {
        private readonly SoundClip sound;
        private readonly AudioSource source;

        public AudibleSound(SoundClip sound, AudioSource source)
        {
            this.sound = sound;
            this.source = source;
            source.clip = sound.clip;
        }

        /// <summary>
        /// The clip is compared too because a later Play can reuse this source for another clip;
        /// this sound then reports false even though the source plays.
        /// </summary>
        public bool isPlaying { get { return source.clip == sound.clip && source.isPlaying; } }

        public float Length { get { return sound.clip.length; } }

        // from the start, at its layer's volume
        public void Play()
        {
            // The layer's Volume is read at each Play, so a change affects later plays, not one
            // already running.
            source.volume = sound.layer.Volume;
            source.Play();
        }
    }
}
