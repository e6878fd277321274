// Stand-in for UnityEngine.Animation (Unity's legacy animation): keeps named clips and plays one by name
// on the frame clock for the clip's length; no curves are evaluated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        [SerializeField] List<AnimationClip> m_Animations = new List<AnimationClip>();
        [SerializeField] List<string> m_StateNames = new List<string>();

        [NonSerialized] AnimationClip current;
        [NonSerialized] string currentName;
        [NonSerialized] float playTime;

        public bool isPlaying
        {
            get { return current != null; }
        }

        public AnimationClip GetClip(string name)
        {
            int index = m_StateNames.IndexOf(name);
            return index >= 0 ? m_Animations[index] : null;
        }

        // False, with Unity's warning, when there is no clip of that name.
        public bool Play(string animation)
        {
            AnimationClip clip = GetClip(animation);
            if (clip == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            current = clip;
            currentName = animation;
            playTime = 0f;
            return true;
        }

        public void Stop()
        {
            current = null;
        }

        void OnDisable()
        {
            current = null;
        }

        void Update()
        {
            if (current == null)
                return;
            playTime += Time.deltaTime;
            if (playTime >= current.length)
                current = null;
        }
    }
}
