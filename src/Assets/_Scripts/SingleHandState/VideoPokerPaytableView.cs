/*
 * Base for paytable views that holds the game reference and the zero-based selected bet column,
 * which GetBetMultiple turns into a multiple: index 4 gives 5. Its virtual handlers log an error
 * unless a subclass overrides them, except HighlightWin, which does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Ixlaria
{
	public class VideoPokerPaytableView : MonoBehaviour
	{
		protected VideoPokerGame videoPokerGame;
		public int currentPayboxIndex;

		// Use this for initialization
		void Start ()
		{
		}

		public int GetBetMultiple() {
			return currentPayboxIndex + 1;
		}
		
		void OnEnable ()
		{
		}

		public virtual void setVideoPokerGame (VideoPokerGame game)
		{
			Debug.LogError("in base class set");
		}

		public virtual void OnBet1 ()
		{
			Debug.LogError("in base class OnBet1");
		}

		public virtual void OnBet5 ()
		{
			Debug.LogError("in base class OnBet5");
		}

		public virtual void ClearWin ()
		{
			Debug.LogError("in base class ClearWin");
		}

		public virtual void HighlightWin (VideoPokerGame.PokerHandType winningHand)
		{
		}

		// Update is called once per frame
		void Update ()
		{
		}
	}
}
