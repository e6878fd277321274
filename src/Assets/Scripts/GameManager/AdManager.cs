using UnityEngine;
using UnityEngine.Analytics.Experimental;

namespace Ixlaria
{
	/// <summary>
	/// Sets up IronSource rewarded video and interstitial ads and AppsFlyer. Also decides which
	/// startup offer, lobby ad or special offer a player sees.
	/// </summary>
	public class AdManager : MonoBehaviour
	{
		/// <summary>
		/// Placement names. "Startup", "Quit" and "More_Games" are also written as literals in the
		/// calls below, so a rename must change both.
		/// </summary>
		public class PlacementName
		{
			public const string DOUBLE_DAILY_BONUS = "Double_Daily_Bonus";
			public const string MORE_GAMES = "More_Games";
			public const string LOBBY_WATCH_ANOTHER = "Lobby_Watch_Another";
			public const string LOBBY = "Lobby";
			public const string LOBBY_NATIVE = "Lobby_Native";
			public const string SPEED_UP = "Speed_Up";
			public const string STARTUP = "Startup";
			public const string QUIT = "Quit";
		}

		static private AdManager instance;

		/// <summary>
		/// A callback to run after the ad rewards
		/// </summary>
		public Callback rewardCallback;

		// the placement of the rewarded video being shown
		string rewardedPlacement;

		/// <summary>
		/// Return the ad manager.
		/// </summary>
		/// <value>The instance.</value>
		public static AdManager Instance
		{
			// Finds the scene's AdManager on first use. If there is none, it logs a warning and
			// returns null, and callers that use the result throw.
			get
			{
				if (instance == null)
				{
					AdManager myInst = (AdManager)FindObjectOfType(typeof(AdManager));
					if (myInst != null)
					{
						instance = myInst;
					}
					else
					{
						Debug.LogWarning("AdManager needs to be attached to a GameObject in editor mode so a Main Panel can be specified!");
					}
				}

				return instance;
			}
		}

		// Use this for initialization
		void Start()
		{
			// Handlers are attached in Start, so ad events raised before this component starts are
			// not handled.
			Debug.Log("Add the callbacks for IronSource");
			// Add AdInfo Rewarded Video Events
			IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
			IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;

			// Add AdInfo Interstitial Events
			IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
			IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
			IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
			IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		}

		private void RewardedVideoAdClickedEvent(IronSourcePlacement placement)
		{
			AnalyticsEvent.PostAdAction(true, "ironsrc", placement.getPlacementName());
		}

		#region RewardedVideoDelegateEvents
		//Invoked when the RewardedVideo ad view has opened.
		//Your Activity will lose focus. Please avoid performing heavy
		//tasks till the video is closed.
		private void RewardedVideoAdOpenedEvent()
		{
			Debug.Log("Opened Rewarded Video");
		}

		//Invoked when the RewardedVideo ad view is about to be closed.
		//Your activity will now regain its focus.
		private void RewardedVideoAdClosedEvent()
		{
			Debug.Log("Closed Rewarded Video");
		}

		//Invoked when there is a change in the ad availability status.
		//@param - available - value will change to true when rewarded videos are available. 
		//You can then show the video by calling showRewardedVideo().
		//Value will change to false when no videos are available.
		private void RewardedVideoAvailabilityChangedEvent(bool available)
		{
			bool rewardedVideoAvailability = available;
			Debug.Log("RewardedVideoAvailabilityChangedEvent " + available);
		}

		//   Invoked when the video ad starts playing.
		private void RewardedVideoAdStartedEvent()
		{
			AnalyticsEvent.AdStart(true, "ironsrc", rewardedPlacement);
			Debug.Log("RewardedVideoAdStartedEvent");
		}

		//   Invoked when the video ad finishes playing.
		private void RewardedVideoAdEndedEvent()
		{

		}
		//   Invoked when the user completed the video and should be rewarded. 
		//   @param placement - contains the reward data.
		private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
		{
			Debug.Log("RewardedVideoAdRewardedEvent placement " + placement.getPlacementName());

			// The callback runs at most once per reward because it is cleared right after.
			if (rewardCallback != null)
			{
				rewardCallback.Invoke();
			}
			else
			{
				Debug.Log("rewarded callback is null");
			}

			AnalyticsEvent.AdComplete(true, "Ironsrc", placement.getPlacementName());
			rewardCallback = null;
		}

		//Invoked when the Rewarded Video failed to show
		//@param description - string - contains information about the failure.
		private void RewardedVideoAdShowFailedEvent(IronSourceError error)
		{
			Debug.Log("RewardedVideoAdShowFailedEvent " + error.ToString());
			// Cleared so that a later reward event cannot run the callback of this failed show.
			rewardCallback = null;
			TapjoyAwardDialog awardDialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();
			awardDialog.titleLabel.text = "No Videos Available";
			awardDialog.summaryLabel.text = "Please try again later";

		}
		#endregion


		#region Interstitial Ad Delegates
		//   Invoked when the Interstitial Ad fails to load
		private void InterstitialAdLoadFailedEvent(IronSourceError error)
		{
		}

		//   Invoked right before the Interstitial screen is about to open. 
		private void InterstitialAdShowSucceededEvent()
		{
		}

		// Invoked when the ad fails to show; loads another one.
		private void InterstitialAdShowFailedEvent(IronSourceError error)
		{
			// Loads another ad so an interstitial can be ready for the next show.
			IronSource.Agent.loadInterstitial();
		}

		// Invoked when end user clicked on the interstitial ad
		private void InterstitialAdClickedEvent()
		{
		}

		// Invoked when the interstitial ad closed and the user goes back to the application screen.
		private void InterstitialAdClosedEvent()
		{
			// Loads the next ad as soon as one closes, so the next lobby or startup show may find
			// one ready.
			IronSource.Agent.loadInterstitial();
		}

		//   Invoked when Interstitial Ad is ready to be shown after load function is called
		private void InterstitialAdReadyEvent()
		{
		   
		}
		//   Invoked when the Interstitial Ad Unit has opened. This is the impression indication. 
		private void InterstitialAdOpenedEvent()
		{
			
		}
		#endregion

		// Used to initialize any advertising networks specified  
		public void InitializeAdNetworks()
		{
			// Resets the per-run counters. ShouldShowOffer and ShowLobbyInterstitial apply their
			// limits against these values.
			PlayerPrefs.SetInt("special_offer_seen", 0);
			PlayerPrefs.SetInt("lobby_video_seen", 0);

			InitIronsrc();
			InitAppsFlyer();

			if (Application.identifier == "com.welsafen.videopokercasino")
			{
				
			}
		}

		void OnApplicationPause(bool isPaused)
		{
			IronSource.Agent.onApplicationPause(isPaused);
		}

		void InitIronsrc()
		{
			// A missing key reads as an empty string, and then setUserId is skipped.
			string userId = PlayerPrefs.GetString("user_id");
			if (!string.IsNullOrEmpty(userId))
			{
				IronSource.Agent.setUserId(userId);
			}

			// Only the rewarded video and interstitial units are initialized. The first
			// interstitial load starts right away.
			IronSource.Agent.init(DefaultAppSpecificConstants.IronSrcKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
			IronSource.Agent.loadInterstitial();
		}

		void InitAppsFlyer()
		{
			string userId = PlayerPrefs.GetString("user_id");
			if (!string.IsNullOrEmpty(userId))
			{
				AppsFlyer.setCustomerUserID(userId);
			}

			AppsFlyer.setAppsFlyerKey(DefaultAppSpecificConstants.AppsFlyerKey);

			AppsFlyer.setAppID(Application.identifier);
		}

		// used to show a video which gives credits to the user
		public void ShowRewarded(string tag, Callback callback)
		{
			ShowRewardedIronSrc(tag, callback);
		}

		public bool IsRewardedAdAvailable(string tag)
		{
			return IronSource.Agent.isRewardedVideoAvailable();
		}



		// used to show the initial interstitial on first loading the game
		public void ShowStartupInterstitial()
		{
			if (Application.identifier == "com.welsafen.videopokercasino")
			{
				Debug.Log("BETA MODE ENABLED");
				ShowStartupBetaPromo();
			}
			else
			{
				// The ad is skipped only when an offer was shown and CAN_SHOW_STARTUP_OFFER_AND_AD
				// is false.
				bool showAppOrOffer = ShowStartupInterstitialOffer();

				if (!showAppOrOffer || (DefaultAppSpecificConstants.CAN_SHOW_STARTUP_OFFER_AND_AD))
				{
					ShowStartupInterstitialAd();
				}
			}
		}

		// Shows rewarded video ad on Iron Source
		private void ShowRewardedIronSrc(string name, Callback callback)
		{
            // The callback is stored before the availability check and cleared when no video is
            // available, so a stale callback is never left behind.
            rewardCallback = callback;

            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                rewardedPlacement = name;
                IronSource.Agent.showRewardedVideo(name);
            }
            else
            {
                rewardCallback = null;
                TapjoyAwardDialog awardDialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();
                awardDialog.titleLabel.text = "No Videos Available";
                awardDialog.summaryLabel.text = "Please try again later";
            }
        }
		// show the beta promo on startup
        private void ShowStartupBetaPromo() {
		}
		// determines if and which offer to show the non-payer on the bootup
		// returns true if it shows the offer
		private bool ShowStartupInterstitialOffer()
		{
			// The new player offer is checked first. A non-payer in session 3 on day 4 fits both
			// windows but gets only the new player offer.
			if (!PSApplication.IsPayer() && !PurchaseStats.HasPurchasedItem("first_time_offer")
				&& PSApplication.GetSessionCount() >= DefaultAppSpecificConstants.FIRST_TIME_OFFER_MIN_SESSION
				&& PSApplication.GetSessionCount() <= DefaultAppSpecificConstants.FIRST_TIME_OFFER_MAX_SESSION)
			{
				this.ShowNewPlayerOffer();
				return true;
			}
			else if (!PSApplication.IsPayer()
				&& PSApplication.GetDaysSinceInstall() >= DefaultAppSpecificConstants.LAST_CHANCE_OFFER_MIN_DAY
				&& PSApplication.GetDaysSinceInstall() <= DefaultAppSpecificConstants.LAST_CHANCE_OFFER_MAX_DAY)
			{
				this.ShowLastChanceOffer();
				return true;
			}

			return false;
		}

		// determines if base ads should be showns and shows if needed
		private void ShowStartupInterstitialAd()
		{
			// With the current constants, this applies to non-payers from session 4 and day 3 on.
			if (!PSApplication.IsPayer()
				&& PSApplication.GetSessionCount() >= DefaultAppSpecificConstants.MIN_AD_SESSION_COUNT
				&& PSApplication.GetDaysSinceInstall() >= DefaultAppSpecificConstants.MIN_AD_DAY_COUNT)
			{
				Debug.Log("Show bootup ads");
				// show the bootup interstitial ad
				if (IronSource.Agent.isInterstitialReady())
				{
					IronSource.Agent.showInterstitial("Startup");
				}
				else
				{
					// One-shot wait: the startup ad is shown as soon as loading finishes.
					IronSourceEvents.onInterstitialAdReadyEvent += InterstitialStartupAdReadyEvent;
				}
			}
		}
		// waits for the ad to load then shows it
		void InterstitialStartupAdReadyEvent ()
		{
			// Unsubscribe first, so later ready events, such as the reload after a close, do not
			// show a second startup ad.
			IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialStartupAdReadyEvent;
			Debug.Log("showing the startup ad after waiting for load");
			// show the bootup interstitial ad
			IronSource.Agent.showInterstitial("Startup");
		}

		// shows the interstitial on going to the home screen
		public void ShowLobbyInterstitial()
		{
			if (Application.identifier == "com.welsafen.videopokercasino")
			{
				Debug.Log("BETA MODE ENABLED");
				ShowStartupBetaPromo();
			}
			else if (!PSApplication.IsPayer()
				&& PSApplication.GetSessionCount() >= DefaultAppSpecificConstants.MIN_AD_SESSION_COUNT
				&& PSApplication.GetDaysSinceInstall() >= DefaultAppSpecificConstants.MIN_AD_DAY_COUNT)
			{
				// From day 14, the first lobby visit in a run plays a rewarded video under "Quit".
				// Other visits get the interstitial.
				Debug.Log("show an interstitial to a non-payer");

				// is it older so we show rewarded videos to non-player
				if (PSApplication.GetDaysSinceInstall() >= DefaultAppSpecificConstants.MIN_HOMESCREEN_VIDEO_AD_DAY_COUNT
					&& PlayerPrefs.GetInt("lobby_video_seen") < 1)
				{
					// show the lobby rewarded video
					if (IronSource.Agent.isRewardedVideoAvailable())
					{
						// A null callback means this video grants no reward.
						rewardCallback = null;
						rewardedPlacement = "Quit";
						IronSource.Agent.showRewardedVideo("Quit");
						PlayerPrefs.SetInt("lobby_video_seen", 1);
					}
					else
					{
					}
				}
				else
				{
					// show the lobby interstitial ad
					if (IronSource.Agent.isInterstitialReady())
					{
						IronSource.Agent.showInterstitial("Quit");
						PlayerPrefs.SetInt("lobby_video_seen", 1);
					}
					else
					{
						// Nothing is shown on this visit. The ad is only loaded for a later one.
						IronSource.Agent.loadInterstitial();
					}
				}
			}
		}

		public void ShowMoreGames()
		{
			if (IronSource.Agent.isRewardedVideoAvailable())
			{
				rewardCallback = null;
				rewardedPlacement = "More_Games";
				IronSource.Agent.showRewardedVideo("More_Games");
			}
			else
			{
				TapjoyAwardDialog awardDialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();
				awardDialog.titleLabel.text = "No Games Available";
				awardDialog.summaryLabel.text = "Please try again later";
			}
		}

		// shows an interstitial ad for free coins when during gameplay
		public void ShowGameTableInterstitial()
		{

		}

		public bool ShouldShowOffer()
		{
			// Both bounds are excluded: with 7 and 20, only sessions 8 to 19 pass.
			if (PSApplication.GetSessionCount() <= DefaultAppSpecificConstants.SPECIAL_OFFER_MIN_SESSION
				|| PSApplication.GetSessionCount() >= DefaultAppSpecificConstants.SPECIAL_OFFER_MAX_SESSION)
			{
				return false;
			}


			// A true result also counts as a showing. With a limit of 3, the fourth call in a run
			// returns false.
			if (PlayerPrefs.HasKey("special_offer_seen"))
			{
				if ((PlayerPrefs.GetInt("special_offer_seen") < DefaultAppSpecificConstants.SPECIAL_OFFER_TIMES_SHOWN_PER_SESSION)
				  && !PSApplication.IsPayer())
				{

					int specialOfferSeen = PlayerPrefs.GetInt("special_offer_seen");
					PlayerPrefs.SetInt("special_offer_seen", specialOfferSeen + 1);

					return true;
				}
			}
			else if (!PSApplication.IsPayer())
			{
				// With no key yet, the first showing is recorded as 1.
				PlayerPrefs.SetInt("special_offer_seen", 1);
				return true;
			}

			return false;
		}
		// shows an offer after the player has made a purchase
		public void ShowOffer()
		{
			Debug.Log("Show Offer");

			PSUIManager.Instance.OpenCustomDialog<SpecialOfferDialog>();
		}

		// shows the new player offer
		public void ShowNewPlayerOffer()
		{
			Debug.Log("Show new player offer");

			PSUIManager.Instance.OpenCustomDialog<NewPlayerOfferDialog>();
		}

		// displays the last chance offer for a non-payer
		public void ShowLastChanceOffer()
		{
			Debug.Log("Show last chance offer");
			PSUIManager.Instance.OpenCustomDialog<LastChanceOfferDialog>();
		}

		public bool CanDoubleDailyBonus()
		{
			// With the current constant, non-payers qualify from day 3 after install.
			if (!PSApplication.IsPayer()
				&& PSApplication.GetDaysSinceInstall() >= DefaultAppSpecificConstants.DOUBLE_DAILY_BONUS_MIN_DAY)
			{
				return true;
			}

			return false;
		}
	}
}
