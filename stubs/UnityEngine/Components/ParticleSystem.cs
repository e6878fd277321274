// Stand-in for UnityEngine.ParticleSystem (Unity effects): no particles are simulated; it plays for its
// duration on the frame clock (or until stopped when it loops), and plays on enable when playOnAwake is
// set, as Unity's does.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] bool m_PlayOnAwake = true;

        [NonSerialized] bool playing;
        [NonSerialized] float playTime;

        public float duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool loop
        {
            get { return m_Looping; }
            set { m_Looping = value; }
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

        // Seconds since it started playing.
        public float time
        {
            get { return playTime; }
        }

        public void Play()
        {
            playing = true;
            playTime = 0f;
        }

        public void Stop()
        {
            playing = false;
        }

        // Removes the live particles; the stand-in has none to remove.
        public void Clear()
        {
        }

        void OnEnable()
        {
            if (m_PlayOnAwake)
                Play();
        }

        void OnDisable()
        {
            playing = false;
        }

        void Update()
        {
            if (!playing)
                return;
            playTime += Time.deltaTime;
            if (!m_Looping && playTime >= m_Duration)
                playing = false;
        }
    }
}
