/*
 * Wraps the Facebook SDK for login, profile and friend fetching, app-request gifts and gift
 * cooldowns, and keeps session state in PlayerPrefs. Init starts the SDK, and InitCallback, when a
 * "facebook_token" is stored, retries queued request deletions, fetches the profile and polls app
 * requests. LogIn saves the user id and token in AuthCallback, which then fetches the profile.
 * FacebookProfileCallback feeds the friends list into ProcessFriends and then polls gifts through
 * FetchGifts. Fetched requests go into Requests keyed by request id, friends into Friends and
 * their pictures into FriendImages. The "requests_to_delete" and "sent_gifts" PlayerPrefs arrays
 * carry consumed requests and per-friend cooldowns across sessions.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System;

namespace Ixlaria
{
    public class PSFacebookManager : MonoBehaviour {

        /// <summary>
        /// Cached scene instance returned by Instance; it stays null until a PSFacebookManager
        /// component is found in the scene.
        /// </summary>
        private static PSFacebookManager m_instance;
        /// <summary>
        /// Raw Graph friend entries, each cast to Dictionary&lt;string, object&gt; and keyed by its
        /// "id" string; CacheFriends either adopts a new batch or merges into it.
        /// </summary>
        public List<object> Friends = new List<object>();
        /// <summary>
        /// App requests keyed by their Graph "id", each value the raw request dictionary; a
        /// repeated id overwrites its entry, so polling again does not duplicate requests, and
        /// ConsumeRequest removes entries.
        /// </summary>
        public Dictionary<string, object> Requests = new Dictionary<string, object>();
        /// <summary>
        /// Downloaded friend pictures keyed by Facebook id; ProcessFriends skips ids already
        /// present, so a stored picture is not downloaded again.
        /// </summary>
        public Dictionary<string, UnityEngine.Texture> FriendImages = new Dictionary<string, UnityEngine.Texture>();
        public static string FriendID;
        public static string FriendName = "Blue Guy";
        /// <summary>
        /// Set in ProcessFriends to whichever friend picture finishes loading last, so it follows
        /// download order rather than a chosen friend.
        /// </summary>
        public static Texture FriendTexture;
        public string Username;
        public UnityEngine.Texture UserTexture;

        // Use this for initialization
        void Start () {
		}

		public class FacebookRequestData
		{
            private string requestID;
		}

        /// <summary>
        /// Plain name and id pair, used only as the element type of GetSuggestedFriends.
        /// </summary>
        public class FacebookFriendData
        {
            public string friendName;
            public string facebookId;
        }

        /// <summary>
        /// Gets the main manager and creates it if none exists
        /// </summary>
        public static PSFacebookManager Instance
        {
            // Searches the scene with FindObjectOfType only while the cache is empty, so the
            // search runs once after a component is found; with none in the scene it logs a
            // warning and returns null without creating one.
            get
            {
                if (m_instance == null)
                {
                    var manager = FindObjectOfType(typeof(PSFacebookManager)) as PSFacebookManager;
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

        public void Init()
        {
            // FB.Init is asynchronous, so the session restore happens later in InitCallback; if
            // the SDK is already up, only the app activation event is sent.
            if (!FB.IsInitialized)
            {
                FB.Init(InitCallback, OnHideUnity, null);

            }
            else
            {
                FB.ActivateApp();
            }

        }

        /// <summary>
        /// Passed to FB.Init as the hide-Unity callback; timeScale 0 freezes time-scaled updates
        /// while the SDK overlay covers the game, and 1 restores normal speed.
        /// </summary>
        private void OnHideUnity(bool isGameShown)
        {
            if (!isGameShown)
            {
                // pause the game - we will need to hide
                Time.timeScale = 0;
            }
            else
            {
                // start the game back up - we're getting focus again
                Time.timeScale = 1;
            }
        }

        /// <summary>
        /// Runs once FB.Init finishes and restores a stored session without showing the login
        /// dialog.
        /// </summary>
        private void InitCallback()
        {

            Debug.Log("FB.init callback " + FB.IsLoggedIn);
            if (FB.IsInitialized)
            {
                // Signal an app activation App Event
                FB.ActivateApp();
                // Continue with Facebook SDK
                if (PlayerPrefs.HasKey("facebook_token"))
                {
                    // A stored token marks an earlier login, so pending deletions are retried
                    // before the profile and requests are fetched again; without a token the user
                    // stays logged out until LogIn.
                    DeleteConsumedRequests();
                    FetchProfile();
                    FetchGifts(0);
                }
                else
                {
                    Debug.Log("InitCallback: No facebook_token");
                }
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        /// <summary>
        /// Checks the stored token rather than FB.IsLoggedIn, so it stays true across restarts,
        /// even before the SDK finishes initializing, until Logout deletes the key.
        /// </summary>
        public bool IsLoggedIn()
        {
            return PlayerPrefs.HasKey("facebook_token");
        }

        /// <summary>
        /// Reads the stored token and requests the profile and friends in one Graph call.
        /// </summary>
        private void FetchProfile()
        {
            // fetch profile info
            string facebookToken = PlayerPrefs.GetString("facebook_token");

            if (facebookToken != null)
            {
                
				// The friends edge is embedded by field expansion, up to 1500 entries with 128x128
				// pictures, so the callback finds both profile and friends in one result under
				// "friends" then "data"; the token is appended to the query string.
				FB.API("/me?fields=id,first_name,name,gender,email,age_range,friends.limit(1500).fields(first_name,name,id,context,picture.width(128).height(128))"
				+ "&access_token=" +
                       facebookToken, HttpMethod.GET, FacebookProfileCallback);
            }
        }

        /// <summary>
        /// Any Graph error, such as a rejected token, clears the stored session through Logout, and
        /// IsLoggedIn then returns false.
        /// </summary>
        private void FacebookProfileCallback(IGraphResult result)
        {
            Debug.Log("FacebookProfileCallback " + result.RawResult);
            if (result.Error != null)
            {
                Debug.Log("we have an error.  Logout");
                Instance.Logout();
            }
            else
            {
                if (result.ResultDictionary != null)
                {
                    if (result.ResultDictionary.ContainsKey("friends"))
                    {
                        Dictionary<string, object> dataDict = (Dictionary<string, object>)result.ResultDictionary["friends"];
                        if (dataDict != null)
                        {
                            // A response without friends data only skips friend processing; gifts
                            // are still polled below.
                            if (dataDict.ContainsKey("data"))
                            {
                                // ok with friends data, so send to processing
                                ProcessFriends(dataDict["data"] as List<object>);
                            }
                        }
                    }
                }
                // Gifts are polled after every successful profile response, including the one that
                // follows login, so Requests is refreshed each time.
                Instance.FetchGifts(0);
            }
        }

        /// <summary>
        /// Starts Login Process
        /// </summary>
        public void LogIn(Action logInCompleteAction)
        {
            Debug.Log("try to login to facebook");
			List<string> permissions;
			// user_friends is the permission the friends edge in FetchProfile depends on.
			permissions = new List<string>() { "public_profile", "email", "user_friends" };
			// Errors and cancellations are only logged, so logInCompleteAction runs only on
			// success, through AuthCallback.
			FB.LogInWithReadPermissions(permissions, (ILoginResult result) => {
                Debug.Log("Login result received");
				if (result.Error != null)
				{
					Debug.LogError(result.Error);
				}
				else
				{
					Debug.Log("Login returned without error");
					if (result.Cancelled)
					{
						Debug.LogWarning("Login Canceled " + result.Cancelled);
					}
					else
					{
                        // successfully logged in
						// save the token, store the user's info
						AuthCallback(result, logInCompleteAction);
					}
				}
			});
		}

		/// <summary>
		/// Stores the SDK access token so later sessions can be restored in InitCallback. It also
		/// counts logins and grants the welcome rewards on the first one, then fetches the profile
		/// and runs the caller's completion action.
		/// </summary>
		private void AuthCallback(ILoginResult result, Action logInCompleteAction)
		{
            Debug.Log("auth callback");
            if (FB.IsLoggedIn)
			{
                AccessToken accessToken = AccessToken.CurrentAccessToken;
                Debug.Log(accessToken.UserId);
				Debug.Log("Facebook is logged in");
                // set up session key
                PlayerPrefs.SetString("facebook_id", accessToken.UserId);
                // IsLoggedIn, FetchGifts and InitCallback all test this key, so storing it makes
                // the rest of the manager treat the user as logged in.
                PlayerPrefs.SetString("facebook_token", accessToken.TokenString);

				// The login count doubles as a first-login marker: only when the key is absent are
				// signup analytics sent, 10000 of the game currency added and the default gift
				// flagged. Example: the first login writes 1 and grants the rewards; the second
				// reads 1 and writes 2 without rewards.
				if (PlayerPrefs.HasKey("facebook_login_count")) {
					int loginCount = PlayerPrefs.GetInt ("facebook_login_count");
					PlayerPrefs.SetInt ("facebook_login_count", loginCount + 1);
				} else {
					// user has no login count
					PlayerPrefs.SetInt ("facebook_login_count", 1);
					// sending login event to analytics
                    UnityEngine.Analytics.Experimental.AnalyticsEvent.UserSignup(UnityEngine.Analytics.Experimental.AuthorizationNetwork.Facebook);
					// give the player their first gift
					var mainInventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
					mainInventory.Add(PSConstants.GameCurrencyName,10000);
					PSGiftManager.Instance.AddDefaultGift();
					// Refreshes the gifts badge so the new default gift shows at once; with no
					// button in the scene there is nothing to update.
					GiftsButton button = FindObjectOfType<GiftsButton>();
					if (button != null) {
						button.InitBadge();
					}
				}

                foreach (string perm in accessToken.Permissions)
                {
                    Debug.Log(perm);
                }
                // The profile request is asynchronous and its callback polls gifts in turn, so
                // friends and requests arrive after logInCompleteAction has already run.
                FetchProfile();
                logInCompleteAction();

                if (FB.IsLoggedIn)
                {
                    PSUIManager.Instance.OpenCustomDialog<FacebookLoginCompleteDialog>();
                }
			}
			else
			{
				Debug.Log("User cancelled login " + result.RawResult);
			}
		}

        /// <summary>
        /// Starts Logout Process (User and Facebook)
        /// </summary>
        public void Logout()
        {
            // Deleting both keys makes IsLoggedIn false and stops FetchGifts; Friends and Requests
            // stay in memory.
            PlayerPrefs.DeleteKey("facebook_id");
            PlayerPrefs.DeleteKey("facebook_token");
            FB.LogOut();
            
        }

		/// <summary>
		/// Requests up to 100 invitable friends. The callback merges them into Friends through
		/// CacheFriends but, unlike ProcessFriends, starts no picture downloads.
		/// </summary>
		public void GetInvitableFriends()
		{
			string facebookToken = PlayerPrefs.GetString("facebook_token");
		
			// get all friends
			String query = "/me/invitable_friends?access_token=" + facebookToken + "&fields=id,first_name,picture.width(128).height(128)&limit=100";
			FB.API(query, HttpMethod.GET, GetInvitableFriendsCallback);
		}
		/// <summary>
		/// take all the invitable friends and cache them in the friend list
		/// </summary>
		private void GetInvitableFriendsCallback(IGraphResult result)
		{
			Debug.Log ("GetInvitableFriendsCallback");
			Debug.Log (result.RawResult);
			if (result.Error != null) {
				Debug.LogError (result.Error);
			} else {		
				Debug.Log (result.RawResult);
				object data;
				// The "data" list of this single response replaces or extends the friend cache.
				if (result.ResultDictionary.TryGetValue ("data", out data)) {
					List<object> friends = (List<object>)data;
					CacheFriends (friends);
				}
			}
		}

        /// <summary>
        /// POLLS FACEBOOK FOR GIFT (App Request) DATA FOR USER
        /// </summary>
        public void FetchGifts(int callback)
        {
           
			
            // Requests are fetched only with a stored token; the int argument does not affect the
            // query.
            if (PlayerPrefs.HasKey("facebook_token")) {
                string facebookToken = PlayerPrefs.GetString("facebook_token");
                FB.API("/me/apprequests?access_token=" + facebookToken, HttpMethod.GET, RequestsCallback);
            } else {
                Debug.Log("Opened gifts without an access token");
            }

        }
        
        /// <summary>
        /// Merges fetched requests into Requests and refreshes the gifts badge; on error both the
        /// cache and the badge stay unchanged.
        /// </summary>
        public void RequestsCallback(IGraphResult result)
        {
            Debug.Log(" Got the gift response " + result.RawResult);
            if (result.Error == null)
            {
                if (result.ResultDictionary != null)
                {
                    // Each entry is stored under its id in CacheRequests, so repeated polls
                    // overwrite rather than duplicate.
                    List<object> requests = (List<object>)result.ResultDictionary["data"];
                    if (requests != null) {
                        CacheRequests(requests);
                    }
                    
                }
                GiftsButton giftsButton = FindObjectOfType<GiftsButton>();
                if (giftsButton != null) {
                    giftsButton.InitBadge();
                }
            }
            else
            {

                Debug.Log("No Request Received from Facebook");
            }
        }

        /// <summary>
        /// Counts cached requests minus those whose id is already queued in "requests_to_delete".
        /// Example: cached ids A, B and C with a queue of B and X give 3 - 1 = 2, because X is not
        /// cached.
        /// </summary>
        public int GetUnprocessedRequestCount()
        {
            int unprocessedCount = Requests.Count;
            if (PlayerPrefs.HasKey("requests_to_delete"))
            {
                string[] requestsToDelete = PlayerPrefsX.GetStringArray("requests_to_delete");
                List<string> deleteList = new List<string>(requestsToDelete);
                foreach (object request in Requests.Values)
                {
                    Dictionary<string, object> reqInfo = request as Dictionary<string, object>;
                    string id = reqInfo["id"] as string;

                    Debug.Log("does contain the id " + id );
                    if (deleteList.Contains(id))
                    {
                        unprocessedCount--;
                    }
                }
            }

            return unprocessedCount;
        }

        /// <summary>
        /// Each "sent_gifts" entry is "&lt;facebookId&gt;_&lt;ticks&gt;", where the ticks are the
        /// UTC time at which that friend may receive a gift again, as written by SendGiftRequest.
        /// Sending is blocked while any entry for userId still lies in the future, and an older
        /// expired entry does not cancel a newer pending one.
        /// </summary>
        public bool EligibleToSendGift(string userId)
        {
            
            bool sendGift = true;
            string[] giftsSent = new string[0];
            if (PlayerPrefs.HasKey("sent_gifts"))
            {
                giftsSent = PlayerPrefsX.GetStringArray("sent_gifts");
            }
            foreach (string sentFacebookIDAndTime in giftsSent)
            {
                string[] splits = sentFacebookIDAndTime.Split('_');
                if (splits[0] == userId)
                {
                    string timeString = splits[1];
                    // Example: with GiftTime at 86400 seconds an entry stores now plus
                    // 864,000,000,000 ticks; twelve hours later timeRemaining is 432,000,000,000
                    // ticks, or 43200 seconds, so sendGift turns false.
                    long timeRemaining = Convert.ToInt64(timeString) - DateTime.UtcNow.Ticks;
                    if (TimeSpan.FromTicks(timeRemaining).TotalSeconds > 0)
                    {
                        sendGift = false;
                    }
                }
            }

            return sendGift;

        }

        /// <summary>
        /// Handles a friends response in the same way as GetInvitableFriendsCallback but goes
        /// through ProcessFriends, so pictures are loaded too.
        /// </summary>
        private void GetFriendsCallback(IGraphResult result)
        {
            Debug.Log("GetFriendsCallback");
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
            }
            else
            {
                Debug.Log(result.RawResult);
                object data;
                if (result.ResultDictionary.TryGetValue("data", out data))
                {
                    List<object> friends = (List<object>)data;
                    ProcessFriends(friends);
                }
            }
        }

        /// <summary>
        /// Merges the list into Friends first, then starts an asynchronous picture download for
        /// each friend whose id is not yet in FriendImages. FriendImages is filled only when a
        /// download completes, so a friend processed again before then is requested a second time.
        /// </summary>
        public void ProcessFriends(List<object> friendList)
        {

            Debug.Log("Friend List count is " + friendList.Count);
            CacheFriends(friendList);
            if (friendList.Count > 0)
			{
                
                for (int i = 0; i < friendList.Count; i++)
                {

                    object friend = friendList[i];
                    
                    string friendFBID = getDataValueForKey((Dictionary<string, object>)friend, "id");
                    Debug.Log("friendFBID " + friendFBID);
                    if (FriendImages.ContainsKey(friendFBID))
                    {
                        continue;
                    }
                    
					// The texture callback runs later; a null texture stores nothing, so a later
					// ProcessFriends call tries that friend again.
					String pictureURL = GraphUtil.DeserializePictureURL(friend);

						GraphUtil.LoadImgFromURL(pictureURL, delegate(Texture pictureTexture) {

							if (pictureTexture != null)
							{
								
                                FriendImages[friendFBID] = pictureTexture;
                                FriendTexture = pictureTexture;
                            }
						});
                }
                
            }

        }

		/// <summary>
		/// take all the requests and cache them in the request dictionary
		/// </summary>
		private void CacheRequests (List<object> newRequests)
		{

            foreach (object request in newRequests)
            {
                Dictionary<string, object> reqInfo = request as Dictionary<string, object>;

                // there's a chance we're doing this twice, for now protect against it by searching for the cached data
                string requestID = reqInfo["id"] as string;
                
                // save to dictionary
                Requests[requestID] = request;
            }
		}
        /// <summary>
        /// The first batch becomes Friends as the same list object. Later batches add only entries
        /// whose id is not already present. Example: cached ids 1 and 2 plus a batch of 2 and 3
        /// leave 1, 2, 3, and each new friend is compared against the whole list.
        /// </summary>
        private void CacheFriends(List<object> newFriends)
        {
            // if we already have friends, just add the new ones to the existing list
            if (Friends != null && Friends.Count > 0)
            {
                foreach (object friend in newFriends)
                {
                    string friendFBID = getDataValueForKey((Dictionary<string, object>)friend, "id");
                    if (!Friends.Exists(f => getDataValueForKey((Dictionary<string, object>)f, "id") == friendFBID))
                    {
                        Friends.Add(friend);
                    }
                }
            }
            else
            {
                // The list is adopted by reference, so later merges also grow the list the caller
                // passed in.
                Friends = newFriends;
            }
        }

        public int GetFriendCount()
        {
            if (Friends != null && Friends.Count > 0)
            {
                return Friends.Count;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns string.Empty for a missing key; a present value that is not a string makes the
        /// cast throw.
        /// </summary>
        private String getDataValueForKey(Dictionary<string, object> dict, string key)
        {
            object objOut;
            if (dict.TryGetValue(key, out objOut))
            {
                return (string)objOut;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Retries the Graph deletion of every id queued in "requests_to_delete". An id leaves the
        /// queue only when its deletion succeeds in ConsumeRequest's callback, so failed ones are
        /// tried again on the next init.
        /// </summary>
        public void DeleteConsumedRequests()
        {
            if (PlayerPrefs.HasKey("requests_to_delete"))
            {
                string[] requestsToDelete = PlayerPrefsX.GetStringArray("requests_to_delete");
                foreach (string requestID in requestsToDelete)
                {
                    // delete request from facebook
                    ConsumeRequest(requestID);
                }
            }
        }

        /// <summary>
        /// The "default" id belongs to the local welcome gift and has no Graph object. Any other id
        /// is dropped from Requests at once, before the DELETE result is known, so counts based on
        /// Requests fall even if the deletion fails.
        /// </summary>
        public void ConsumeRequest(string requestID)
        {
            // check to see if it's the default request
            if (requestID == "default") {
                return;
            }
            Requests.Remove(requestID);
            Debug.Log("Attempting to delete appRequest " + requestID);
            string token = PlayerPrefs.GetString("facebook_token");
            // Issues a DELETE on the request id path; the callback treats a "request" key in the
            // response as success and only then removes the id from the persisted queue.
            FB.API(requestID + "?access_token=" + token, HttpMethod.DELETE, delegate(IGraphResult result) {
                if (result.Error != null)
                {
                    Debug.Log(result.RawResult);
                    Debug.LogError(result.Error);
                }
                else
                {
                    Debug.Log(result.RawResult);
                    // Facebook says that they successfully deleted request
                    // delete it from our deletion cache
                    object objOut;
                    if (result.ResultDictionary.TryGetValue("request", out objOut))
                    {
                        // remove it from our list of ids to delete
                        if (PlayerPrefs.HasKey("requests_to_delete"))
                        {
                            string[] requestsToDelete = PlayerPrefsX.GetStringArray("requests_to_delete");
                            var deleteList = new List<string>(requestsToDelete);
                            deleteList.Remove(requestID);
                            PlayerPrefsX.SetStringArray("requests_to_delete", deleteList.ToArray());
                        }

                    }

                }
            }, null);
            Debug.Log("We are trying to remove the request");

        }

		/// <summary>
		/// Sends an Facebook App Request with some very basic information to Facebook
		/// </summary>
		public void SendAppInvites()
		{
			// Opens the invite dialog with no preset recipients, data or title; the result is only
			// logged.
			FB.AppRequest(
            "Come play this great game!",
            data: null,
            title: null,
            callback: delegate(IAppRequestResult result)
				{
					Debug.Log(result.RawResult);
				});
		}

        /// <summary>
        /// Opens a request dialog to one friend. When the send completes, each recipient gets a
        /// cooldown entry and its cell in the send list is destroyed, then the dialog is refreshed.
        /// </summary>
        public void SendGiftRequest(string friendId)
        {
            string message = "Gift free coins to your friends!";

            List<string> requestTo = new List<string>();
            requestTo.Add(friendId);
            // The positional arguments give the single recipient, no filters or exclusions,
            // "Credits" as the request data and the last string as the dialog title.
            FB.AppRequest(message, requestTo, null, null, 0, "Credits", "Send Credits to your friends", delegate (IAppRequestResult result)
            {
                if (result.Error != null) {
                    Debug.LogError(result.Error);
                } else {
                    Debug.Log(result.RawResult);
                    // check to see if they cancelled the request
                    object objOut;
                    // A "cancelled" key means the user closed the dialog, so no cooldown is
                    // recorded.
                    if (result.ResultDictionary.TryGetValue("cancelled", out objOut))
                    {
                        Debug.Log("Request cancelled");
                    }
                    else if (result.To != null)
                    {
                        string[] currentFriendsSent = new string[0];
                        if (PlayerPrefs.HasKey("sent_gifts"))
                        {
                           currentFriendsSent = PlayerPrefsX.GetStringArray("sent_gifts");
                        }
                        var currentFriendsSentList = new List<string>();
                        if (currentFriendsSent != null && currentFriendsSent.Length > 0) {
                            currentFriendsSentList = new List<string>(currentFriendsSent);
                        }
                        foreach (string facebookID in result.To)
                        {
                            // The cooldown end is UTC ticks of now plus GiftTime, which
                            // EligibleToSendGift compares against; a friend already in the list
                            // gets an extra entry rather than a replacement.
                            string timeToSendAgain = (DateTime.UtcNow.AddSeconds(PSGiftManager.GiftTime).Ticks.ToString());
                            string identifierString = facebookID + "_" + timeToSendAgain;
                            currentFriendsSentList.Add(identifierString);

                            Debug.Log("Completed sending gifts to user " + facebookID);
                            SendGiftCell[] friendCells = FindObjectsOfType<SendGiftCell>();
                            foreach (SendGiftCell cell in friendCells) {
                                if (facebookID == cell.facebookId) {
                                    Debug.Log("destroy send cell");
                                    // DestroyImmediate removes the cell in this frame, so it is
                                    // gone before UpdateCellDisplay is called below.
                                    DestroyImmediate(cell.gameObject);
                                }
                            }

                        }
                        

                        FindObjectOfType<SendGiftsDialog>().UpdateCellDisplay();


                        // PlayerPrefs.Save writes the updated cooldown list to disk at once.
                        if (currentFriendsSentList.Count > 0)
                        {
                            PlayerPrefsX.SetStringArray("sent_gifts", currentFriendsSentList.ToArray());
                            PlayerPrefs.Save();

                        }

                    }

                }
            });
        }

        /// <summary>
        /// Fetches the user's picture at 128x128 through a Graph call and passes the texture to
        /// callback only on success; on an error or a missing texture the callback is never
        /// invoked.
        /// </summary>
        public void LoadFriendImgFromID(string userID, System.Action<Texture> callback)
        {
            // format for picture url /{user-id}/picture?height={height}&type={type}&width={width}
            FB.API(GraphUtil.GetPictureQuery(userID, 128, 128), HttpMethod.GET, delegate(IGraphResult result)
            {
                if (result.Error != null)
                {

                    Debug.LogError(result.Error + ": for friend " + userID);
                }
                else if (result.Texture == null)
                {
                    Debug.Log("LoadFriendImg: No Texture returned");
                    return;
                }
                else
                {
                    // do something in the callback
                    callback(result.Texture);
                }

            });
        }
        
        /// <summary>
        /// Returns the live Friends list itself, so changes the caller makes affect the cache.
        /// </summary>
        public List<object> GetPlayingFriends()
        {
            return Friends;
        }


        public FacebookFriendData[] GetSuggestedFriends()
        {
            return null;
        }
            
        // Update is called once per frame
        void Update () {	
		}
    }
}
