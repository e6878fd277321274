/*
 * Fills the level-up dialog from the level's configuration. It chooses the summary text by unlock
 * type and switches between the OK button and the pair of no-thanks and new-slot buttons.
 */
using UnityEngine;
using TMPro;

namespace Ixlaria{
	public class LevelUpDialog : MonoBehaviour {

		public TextMeshProUGUI TitleLabel;		
		public TextMeshProUGUI SummaryLabel;
		public TextMeshProUGUI UnlockLabel;
		public TextMeshProUGUI ActionLabel;

		public LevelUpDialog ()
		{
		}

		private UnityEngine.UI.Button okButton;
		private UnityEngine.UI.Button noThanksButton;
		private UnityEngine.UI.Button newSlotButton;


		void Start () {
		
		}

		/// <summary>
		/// The three buttons are looked up by name in the scene each time, and each must exist,
		/// because the Find result is used without a null check. OK is shown by default, and only
		/// unlock type 4 swaps it for the other two. Unlock types other than 1 to 4 leave the
		/// summary text unchanged.
		/// </summary>
		public void SetLevelUnlocked(int currentLevel)
		{			
			ProtoLevel protoLevel = PSConfig.GetProtoLevelForLevel (currentLevel);


			okButton = GameObject.Find("LevelUpOkButton").GetComponent<UnityEngine.UI.Button>();

			if (okButton) {
				okButton.gameObject.SetActive(true);
			}

			noThanksButton = GameObject.Find("LevelUpNoThanksButton").GetComponent<UnityEngine.UI.Button>();

			if (noThanksButton) {
				noThanksButton.gameObject.SetActive(false);
			}

			newSlotButton = GameObject.Find("LevelUpNewSlotButton").GetComponent<UnityEngine.UI.Button>();

			if (newSlotButton) {
				newSlotButton.gameObject.SetActive(false);
			}

			if (SummaryLabel != null)
			{				
				if (protoLevel.unlockType == 1)
				{
					SummaryLabel.text = "Max Bet Increased!";
				} 
				else if (protoLevel.unlockType == 2)
				{
					SummaryLabel.text = "Bets earn more diamonds";

					// The multiple is saved only once: never when the key is already present, and
					// never when the level's value is 0.
					if (!PlayerPrefs.HasKey("xp_multiple") && protoLevel.xpMultiple != 0)
					{
						PlayerPrefsX.SetLong("xp_multiple", protoLevel.xpMultiple);
					}
				}
				else if(protoLevel.unlockType == 3)
				{
					SummaryLabel.text = "Super Coin Bonus! " + protoLevel.reward;
				}
				else if(protoLevel.unlockType == 4)
				{
					SummaryLabel.text = "Unlock new slot machine!";

					if (okButton) {
						okButton.gameObject.SetActive(false);
					}

					if (noThanksButton) {
						noThanksButton.gameObject.SetActive(true);
					}

					if (newSlotButton) {
						newSlotButton.gameObject.SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// Subscribes a handler that only logs an error each time a level-up happens.
		/// </summary>
		public static void HookEngineEvent()
		{
			PSLevelManager.LevelUp += PSLevelManager_LevelUp;
		}

		private static void PSLevelManager_LevelUp (PSLevelManager levelManager, ProtoLevel protoLevel)
		{
			Debug.LogError("shouldnt be here any more");
		}
	}
}
