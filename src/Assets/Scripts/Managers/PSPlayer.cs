/*
 * Holds player data and finds the player's inventories. GetInventory searches the PSInventory
 * components on the scene object named "Player" for one with a matching name. Awake stores the
 * component in a static field, and Restore, Save and Create all read and write through that field.
 * They therefore act on the most recently awakened PSPlayer, whichever instance they are called
 * on. Level, experience, premium currency and user id are kept in PlayerPrefs under ixlaria_ keys.
 */
using UnityEngine;
using Facebook.Unity;


namespace Ixlaria
{
    public class PSPlayer : MonoBehaviour
    {

        private static PSPlayer _instance = null;
        
        GameObject _playerGameObject;

        string userId;
        string username;
        string friendCode;
        string displayName;
        string email;
        string facebookId;
        string facebookName;
        string facebookPicture;
        string facbeookEmail;
        string gender;
        string hometown;
        string location;
        int likes;
        string status;
        string gamecenterId;
        string gamecenterDisplayName;
        string publicPicture;

        bool sound;
        bool music;
        bool voice;

        int level;
        int xp;
        int premiumCurrency;
        int gameCurrency;

        public PSInventory GetInventory(string name)
        {
            PSInventory result = null;

            GameObject go = GetPlayerGameObject();
            
            // The lookup returns the first component whose name matches, or null when none does.
            PSInventory[] inventories = go.GetComponents<PSInventory>();
            foreach (PSInventory inv in inventories)
            {
                if (inv.GetName() == name)
                {
                    result = inv;
                    break;
                }
            }

            return result;
        }

        private GameObject GetPlayerGameObject()
        {
            // Comparing with null also catches a destroyed object, so the search runs again after
            // the Player object is replaced.
            if (_playerGameObject == null)
            {
                _playerGameObject = GameObject.Find("Player");
            }

            return _playerGameObject;
        }

        void Awake()
        {
            _instance = this;
        }

        // Use this for initialization
        void Start()
        {
        }

        public void addValue(string key, int value)
        {
        }

        public int getValue(string key)
        {
            return 0;
        }

        /// <summary>
        /// These properties change only the in-memory fields; Save must be called to write them to
        /// PlayerPrefs.
        /// </summary>
        public int XP {
            get { return xp;}
            set {xp = value;}
        }

        public int Level {
            get { return level;}
            set {level = value;}
        }

        public void Restore() 
        {
            Debug.Log("Restore PSPlayer");
            // PlayerPrefs returns an empty string or 0 for keys never written, so restoring before
            // Create yields level 0 and no user id.
            _instance.userId = PlayerPrefs.GetString("ixlaria_user_id");
            _instance.level = PlayerPrefs.GetInt("ixlaria_level");
            _instance.xp = PlayerPrefs.GetInt("ixlaria_xp");
            _instance.premiumCurrency = PlayerPrefs.GetInt("ixlaria_premium_currency");
            
        }

        public void Save()
        {
            Debug.Log("Save PSPlayer");
            // The user id is not written here; only Create stores it.
            PlayerPrefs.SetInt("ixlaria_xp", _instance.xp);
            PlayerPrefs.SetInt("ixlaria_level", _instance.level);
            PlayerPrefs.SetInt("ixlaria_premium_currency", _instance.premiumCurrency);
            PlayerPrefs.Save ();
        }

        public void Create()
        {
            Debug.Log("Create PSPlayer");
            // A new random GUID becomes the user id, and the defaults are written and saved.
            // Restore then loads them into the instance, so the in-memory values match what was
            // stored.
            _instance.userId = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("ixlaria_user_id", _instance.userId);
            PlayerPrefs.SetInt("ixlaria_level", 1);
            PlayerPrefs.SetInt("ixlaria_xp", 0);
            PlayerPrefs.SetInt("ixlaria_premium_currency", 100);
            PlayerPrefs.Save ();
            Restore();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
