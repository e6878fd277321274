/*
 * Keeps the chosen number of hands in the "video_poker_hand_count" preference. On start, it
 * switches on the child toggle whose GameObject name equals the stored count. A selection writes
 * the new count only when it differs from the stored one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ixlaria
{
    public class HandCountSetting : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            if (PlayerPrefs.HasKey("video_poker_hand_count"))
            {
                int handCount = PlayerPrefs.GetInt("video_poker_hand_count");

                Toggle[] toggles = GetComponentsInChildren<Toggle>();
                foreach (var toggle in toggles)
                {
                    // Toggles are matched by GameObject name, so a toggle named "3" stands for
                    // three hands; if no name matches, no toggle is switched on here.
                    if (toggle.name == handCount.ToString())
                        toggle.isOn = true;
                }
            }
        }

        public void OnHandCountSelect(int value)
        {
            // GetInt returns 0 when the key is missing, so the first nonzero choice is always
            // written.
            if (value != PlayerPrefs.GetInt("video_poker_hand_count"))
            {
                PlayerPrefs.SetInt("video_poker_hand_count", value);
                PlayerPrefs.Save();
            }
        }
    
        // Update is called once per frame
        void Update()
        {
        
        }
    }
}
