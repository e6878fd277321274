// Stand-in for UnityEngine.AudioSource (Unity audio): plays its clip on the frame clock; it is playing
// until Stop, until the clip's length has passed (unless it loops), or until it is disabled. Like Unity,
// it plays on enable when playOnAwake is set and a clip is assigned.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;

        [NonSerialized] bool playing;
        [NonSerialized] float playTime;

        public AudioClip clip
        {
            get { return m_audioClip; }
            set { m_audioClip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        // Seconds into the clip.
        public float time
        {
            get { return playTime; }
        }

        public void Play()
        {
            if (m_audioClip == null || !isActiveAndEnabled)
                return;
            playing = true;
            playTime = 0f;
        }

        public void Stop()
        {
            playing = false;
            playTime = 0f;
        }

        void OnEnable()
        {
            if (m_PlayOnAwake)
                Play();
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            if (!playing)
                return;
            if (m_audioClip == null)
            {
                Stop();
                return;
            }
            playTime += Time.unscaledDeltaTime;
            float length = m_audioClip.length;
            if (playTime >= length)
            {
                if (m_Loop && length > 0f)
                    playTime %= length;
                else
                    Stop();
            }
        }
    }
}
