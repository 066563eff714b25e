// Stand-in for Unity's AudioSource, AudioListener, AudioClip and AudioSettings (engine not available here): values and sample data kept, no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] data = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] values, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int n = Math.Min(values.Length, data.Length - start);
            if (n <= 0) return false;
            Array.Copy(values, 0, data, start, n);
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float started;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }

        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - started < clip.length);

        public void Play()
        {
            playing = clip != null;
            started = Time.unscaledTime;
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// Both overloads have empty bodies: Unity plays the clip once at the given volume scale,
        /// while this stub does nothing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }

    public struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode;
        public int dspBufferSize;
        public int sampleRate;
        public int numRealVoices;
        public int numVirtualVoices;
    }

    public static class AudioSettings
    {
        static AudioConfiguration current = new AudioConfiguration
        {
            speakerMode = AudioSpeakerMode.Stereo, dspBufferSize = 1024, sampleRate = 48000, numRealVoices = 32, numVirtualVoices = 512
        };

        public static AudioConfiguration GetConfiguration() => current;

        public static bool Reset(AudioConfiguration config)
        {
            current = config;
            return true;
        }
    }
}
