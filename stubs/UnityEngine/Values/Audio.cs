// Stand-in for UnityEngine.AudioClip and UnityEngine.Audio.AudioMixer/AudioMixerGroup (Unity audio):
// a clip is a named length of sound; a mixer keeps the exposed float parameters it is given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [NonSerialized] int clipSamples;
        [NonSerialized] int clipChannels;
        [NonSerialized] int clipFrequency;

        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipSamples = lengthSamples;
            clip.clipChannels = channels;
            clip.clipFrequency = frequency;
            return clip;
        }

        public int channels
        {
            get { return clipChannels; }
        }

        public int frequency
        {
            get { return clipFrequency; }
        }

        // In seconds.
        public float length
        {
            get { return clipFrequency > 0 ? (float)clipSamples / clipFrequency : 0f; }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned, while Unity returns false for a name that is
        /// not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
