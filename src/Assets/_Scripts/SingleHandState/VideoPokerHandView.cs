/*
 * Shows one poker hand as a row of single-card piles, with its own draw deck copied from a source
 * pile and a waste pile for replaced cards. A deal shuffles the draw deck and replaces the card in
 * each slot whose card is not visible. The flips done by holdSlot and unholdSlot therefore decide
 * which slots are redrawn. evaluateHand then scores the slot cards through the game given to
 * setVideoPokerGame and shows the win text and colour.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;


namespace Ixlaria
{
	public class VideoPokerHandView : MonoBehaviour
	{
		public pileDeck[] handPiles;
		public TextMeshProUGUI winString;
		public Image winBackground;
		public pileDeck multihandDeck;
		public pileDeck wastePile;
		public bool winningHand { get; set; }

		public VideoPokerGame.PokerHandType winResult { get; set; }

		private VideoPokerGame videoPokerGame;

		// Use this for initialization
		void Start ()
		{
		}

		public void setVideoPokerGame (VideoPokerGame game)
		{
			this.videoPokerGame = game;
			winString.text = string.Empty;
			winBackground.gameObject.SetActive (false);
		}

		public void Clear ()
		{
			winString.text = string.Empty;
			winBackground.gameObject.SetActive (false);
			winningHand = false;
			foreach (pileDeck deck in handPiles) {
				deck.destroyCards ();
			}
			multihandDeck.destroyCards ();
			wastePile.destroyCards ();
		}

		public void dealCards ()
		{
			multihandDeck.shuffle ();
			multihandDeck.drawDeck ();
			foreach (pileDeck deck in handPiles) {
				if (!deck.firstCard ().isVisible ()) {
					Card oldCard = deck.getCard ();
					deck.addCard (multihandDeck.getCard (), false);
					deck.firstCard ().flip ();
					wastePile.addCard (oldCard, false);
					wastePile.drawDeck ();
					deck.drawDeck ();
					multihandDeck.drawDeck ();
				}
			}

		}

		public void dealCardsAnimated (Sequence cardDeal, float dealTime, AudioSource[] sounds)
		{

			// The shuffle happens now, but the card moves run only when the caller's sequence
			// plays, one slot per dealTime interval.
			multihandDeck.shuffle ();
			multihandDeck.drawDeck ();
			// x counts every slot, held or not, so sounds[i] belongs to slot i and the array needs
			// one entry per slot. The copies in currentDeck and sndIndex fix each closure to its
			// own slot while x keeps changing.
			int x = 0;
			foreach (pileDeck deck in handPiles) {
				if (!deck.firstCard ().isVisible ()) {


					pileDeck currentDeck = deck;
					int sndIndex = x;
					cardDeal.AppendCallback (() => {
						Card oldCard = currentDeck.getCard ();
						currentDeck.addCard (multihandDeck.getCard (), false);
						currentDeck.firstCard ().flip ();
						wastePile.addCard (oldCard, false);
						sounds[sndIndex].Play();         
						wastePile.drawDeck ();
						currentDeck.drawDeck ();
						multihandDeck.drawDeck ();
					});

					cardDeal.AppendInterval (dealTime);
				} 
				x++;
			}
		}

		public void evaluateHand ()
		{
			List<Card> hand = new List<Card> ();
			foreach (pileDeck deck in handPiles) {
				hand.Add (deck.firstCard ());
			}
			videoPokerGame.ReadHand (hand.ToArray ());
			if (videoPokerGame.winAmount > 0) {
				winString.text = videoPokerGame.winString;
				winBackground.gameObject.SetActive (true);
				winBackground.color = videoPokerGame.winColor;
				winningHand = true;
				winResult = videoPokerGame.winResult;    
			} else {
				winString.text = string.Empty;
			}
		}

		public long getWinAmount ()
		{
			return videoPokerGame.winAmount;
		}

		public void setCardAtSlot (Card card, int slot)
		{
			// The card is copied through CardFactory, so the source pile keeps its own card
			// object.
			Card newCard = CardFactory.Instance.copyCard (card);
			handPiles [slot].addCard (newCard, false);
			handPiles [slot].drawDeck ();
		}

		public void setDrawDeck (pileDeck drawPile)
		{
			// Cards are appended to whatever multihandDeck already holds; Clear is what empties
			// it.
			foreach (Card card in drawPile.getCardList()) {
				Card copyCard = CardFactory.Instance.copyCard (card);
				multihandDeck.addCard (copyCard, false);
				copyCard.updateDeckSkin ();
			}
		}

		/// <summary>
		/// holdSlot and unholdSlot both toggle the card's face with flip, so their effect depends
		/// on the card's current state.
		/// </summary>
		public void holdSlot (int slot)
		{
			handPiles [slot].firstCard ().flip ();        
			handPiles [slot].drawDeck ();    
		}

		public void unholdSlot (int slot)
		{
			handPiles [slot].firstCard ().flip ();    
			handPiles [slot].drawDeck ();    
		}


		// Update is called once per frame
		void Update ()
		{
		}
	}
}
