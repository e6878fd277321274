/*
 * Switches the music and sound-effect groups of an AudioMixer between full level and silence, and
 * stores each choice under its own preference key. The first instance to wake becomes the static
 * instance.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Ixlaria
{
    public class PSGameSoundControl : MonoBehaviour
    {

        public static PSGameSoundControl instance;
        void Start()
        {

        }

        public AudioMixer masterMixer;

        void Awake()
        {
            // Later instances neither replace it nor get destroyed.
            if (instance == null)
                instance = this;

        }


        public void setMusic(bool on)
        {
            if (on)
            {
                // 0 dB leaves the exposed parameter at unity gain, and -80 dB is the AudioMixer
                // floor, which mutes the group. SetFloat only takes effect if the mixer exposes a
                // parameter with exactly this name.
                masterMixer.SetFloat("MusicVolume", 0f);
            }
            else
            {
                masterMixer.SetFloat("MusicVolume", -80f);
            }

            PlayerPrefsX.SetBool("game_music", on);


        }

        public void setSound(bool on)
        {
            if (on)
            {
                masterMixer.SetFloat("SoundVolume", 0f);
            }
            else
            {
                masterMixer.SetFloat("SoundVolume", -80f);
            }

            PlayerPrefsX.SetBool("game_sound", on);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
