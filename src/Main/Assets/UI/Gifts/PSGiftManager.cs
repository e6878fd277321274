/*
 * Tracks gifts for the gifts UI as the sum of a local default-gift flag in PlayerPrefs and the
 * unconsumed Facebook app requests held by PSFacebookManager. Counts are zero while no token is
 * stored. Sending and consuming gifts go through PSFacebookManager, except the "default" id, which
 * only clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ixlaria
{
    public class PSGiftManager : MonoBehaviour {
        public class Gift
        {
            public string from;
            public string to;
            public string amount;
            public string giftId;
            public string giftType;
        }
        /// <summary>
        /// Amount of time between gifts
        /// </summary>
        /// <value>The gift time.</value>
       public static double GiftTime
        {
            // 86400 seconds, one day; SendGiftRequest adds it to the current UTC time to set each
            // friend's next allowed send.
            get { return 24 * 60 * 60; }
        }
        private static PSGiftManager m_instance;
        /// <summary>
        /// Gets the main manager and creates it if none exists
        /// </summary>
        public static PSGiftManager Instance
        {
            get
            {
                // Same find-once lookup as PSFacebookManager.Instance: it warns and returns null
                // when no component is in the scene.
                if (m_instance == null)
                {
                    var manager = FindObjectOfType(typeof(PSGiftManager)) as PSGiftManager;
                    if (manager != null)
                    {
                        m_instance = manager;
                    } else  
                    {
                        Debug.LogWarning("PSGiftManager needs to be attached to a GameObject in editor mode so a Main Panel can be specified!");
                    }
                }
                return m_instance;
            }
        }

        // Use this for initialization
        void Start () {

		}

        /// <summary>
        /// Example: logged in, with the default flag set and 2 cached requests of which 1 is queued
        /// for deletion, the result is 1 + 1 = 2 &gt; 0, so true.
        /// </summary>
        public bool HasGifts()
        {
            if (!PSFacebookManager.Instance.IsLoggedIn())
            {
                return false;
            }
            int unprocessedGifts = 0;
            if (HasDefaultGift())
            {
                unprocessedGifts++;
            }
            return PSFacebookManager.Instance.GetUnprocessedRequestCount() + unprocessedGifts > 0;
        }

        public bool HasDefaultGift()
        {
            // Only the presence of the key counts; the stored value 1 is not read.
            return PlayerPrefs.HasKey("default_gift");
        }

        public void AddDefaultGift()
        {
            PlayerPrefs.SetInt("default_gift",1);
        }

        public void ClearDefaultGift()
        {
            PlayerPrefs.DeleteKey("default_gift");
        }

        /// <summary>
        /// Returns the live Requests dictionary, so it leaves out the default gift and still holds
        /// ids queued for deletion.
        /// </summary>
        public Dictionary<string, object> GetGifts()
        {
            return PSFacebookManager.Instance.Requests;
        }

        public int GetGiftCount()
        {
            if (!PSFacebookManager.Instance.IsLoggedIn())
            {
                return 0;
            }
            int newGifts = 0;
            if (HasDefaultGift())
            {
                newGifts++;
            }
            return PSFacebookManager.Instance.GetUnprocessedRequestCount() + newGifts;
        }

        public void SendGift(string friendId)
        {
            // send an app request to a friend
            PSFacebookManager.Instance.SendGiftRequest(friendId);
        }

        /// <summary>
        /// The default gift exists only locally, so it skips the Graph call and the badge refresh.
        /// Other ids go through ConsumeRequest, which removes them from Requests before the badge
        /// is refreshed here.
        /// </summary>
        public void ConsumeGift(string giftId)
        {
            
            if (giftId == null)
            {
                Debug.LogWarning("no valid ID for gifts");
                return;
            }
            if (giftId == "default")
            {
                ClearDefaultGift();
                return;
            }
            PSFacebookManager.Instance.ConsumeRequest(giftId);

            GiftsButton giftsButton = FindObjectOfType<GiftsButton>();
            giftsButton.InitBadge();
        }
        
    // Update is called once per frame
    void Update () {	
		}
    }
}
