/*
 * Starts a video poker game from the menu. It plays a select sound, records the chosen game
 * object's name in PSGlobals, and pushes the play state that matches the stored hand count. The
 * states are components on the GameManager object. If no game state manager is registered, nothing
 * happens past the sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
	public class VideoPokerMainMenuUI : MonoBehaviour
	{
		public AudioSource selectSound;

		void Start ()
		{
		}

		public void OnPlay (GameObject videoPokerGame)
		{
			selectSound.Play ();

			PSGameStateManager gameStateManager = PSGlobals.GetManager<PSGameStateManager> ();
			if (gameStateManager != null) {
				PSGlobals.currentVideoPokerGame = videoPokerGame.name;
				Debug.Log ("PSGlobals.currentVideoPokerGame " + PSGlobals.currentVideoPokerGame);
				GameObject gameManager = GameObject.Find ("GameManager");

				int handsCount = 1;
                // For one specific application identifier, the stored count is forced to 1, so
                // that build always opens the single-hand state.
                if (Application.identifier == "com.welsafen.jokerswildcasino")
                {
                    PlayerPrefs.SetInt("video_poker_hand_count", 1);
                }
				if (PlayerPrefs.HasKey ("video_poker_hand_count")) {
					handsCount = PlayerPrefs.GetInt ("video_poker_hand_count");
				}


				// A count of 1 picks VideoPokerState, 3 the multihand state, 5 five-hand, 25 the
				// TwentyHandVideoPokerState component and 50 fifty-hand. Any other value, such as
				// 10 or 7, falls to the ten-hand state, and with no stored key the default of 1
				// applies.
				if (handsCount == 1) {
					VideoPokerState videoPokerState = gameManager.GetComponent<VideoPokerState> ();
					gameStateManager.PushGameState (videoPokerState);
                }
                else if (handsCount == 3)
                {
                    MultihandVideoPokerState multiHandVideoPokerState = gameManager.GetComponent<MultihandVideoPokerState>();
                    gameStateManager.PushGameState(multiHandVideoPokerState);
                }
                else if (handsCount == 5)
				{
					FiveHandVideoPokerState fiveHandVideoPokerState = gameManager.GetComponent<FiveHandVideoPokerState> ();
					gameStateManager.PushGameState (fiveHandVideoPokerState);

                }
                else if (handsCount == 25)
                {
                    TwentyHandVideoPokerState twentyFiveHandVideoPokerState = gameManager.GetComponent<TwentyHandVideoPokerState>();
                    gameStateManager.PushGameState(twentyFiveHandVideoPokerState);

                }
                else if (handsCount == 50)
                {
                    FiftyHandVideoPokerState fiftyHandVideoPokerState = gameManager.GetComponent<FiftyHandVideoPokerState>();
                    gameStateManager.PushGameState(fiftyHandVideoPokerState);

                }
				else {
					TenHandVideoPokerState tenHandVideoPokerState = gameManager.GetComponent<TenHandVideoPokerState> ();
					gameStateManager.PushGameState (tenHandVideoPokerState);

				}
			}
		}

		// Update is called once per frame
		void Update ()
		{
		}
	}
}
