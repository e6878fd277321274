/*
 * A lobby scene that, each time it is enabled, records a lobby screen visit with Unity Analytics,
 * asks the ad manager for a lobby interstitial and checks support awards.
 */
using UnityEngine;
using Facebook.Unity;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Analytics.Experimental;

namespace Ixlaria
{
	public class VideoPokerMenuScene : PSScene
	{
		public AudioSource selectSound;

		// Use this for initialization
		void Start ()
		{
		}

		private void OnEnable ()
		{
			UnityEngine.Analytics.Experimental.AnalyticsEvent.ScreenVisit( ScreenName.Lobby, null );

			AdManager.Instance.ShowLobbyInterstitial ();
			SupportManager.Instance.CheckSupportAwards ();
		}

		public void ShowOffers ()
		{
		}

		/// <summary>
		/// Unlike the main menu UI, this always pushes the single-hand VideoPokerState, whatever
		/// hand count is stored.
		/// </summary>
		public void OnPlay (GameObject videoPokerGame)
		{
			selectSound.Play ();

			PSGameStateManager gameStateManager = PSGlobals.GetManager<PSGameStateManager> ();
			if (gameStateManager != null) {
				PSGlobals.currentVideoPokerGame = videoPokerGame.name;
				Debug.Log ("PSGlobals.currentVideoPokerGame " + PSGlobals.currentVideoPokerGame);
				GameObject gameManager = GameObject.Find ("GameManager");
				VideoPokerState videoPokerState = gameManager.GetComponent<VideoPokerState> ();
				gameStateManager.PushGameState (videoPokerState);
			}
		}

		// Update is called once per frame
		void Update ()
		{
		}
	}
}
