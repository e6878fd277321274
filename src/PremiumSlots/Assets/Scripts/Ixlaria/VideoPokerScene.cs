/*
 * Runs a video poker table scene. Start builds a 52-card deck in the draw pile, and the first
 * Update loads the chosen variant, adjusts the deck for jokers or deuces and lays five hidden
 * cards on the table piles. Button events arrive through PSGameNotifications handlers:
 * OnDealButton charges coins and calls deal, whose branch depends on the state field, moving from
 * initial or drawn to dealt (show a fresh hand) and from dealt to drawn (replace unheld cards and
 * pay out). OnClickPile toggles holds while dealt and takes the card pick while in double-up.
 * DOTween sequences time the flips and sounds, and their last callbacks clear the dealing flag,
 * settle coins and turn the buttons back on; lastWinTotal carries the payout from the draw into
 * the double-up round.
 */
using System;
using System.Collections.Generic;
using Ixlaria;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;

namespace Ixlaria
{
    public class VideoPokerScene : PSScene
    {
		/// <summary>
		/// One card per pile for the current hand; the deal loops and the double-up round index
		/// them 0 to 4, and in double-up pile 0 holds the card to beat.
		/// </summary>
		public pileDeck[] tablePiles;
		/// <summary>
		/// Hidden together on load and after each draw; the marker OnClickPile actually toggles is
		/// the first TextMeshPro found under the clicked pile.
		/// </summary>
		public TextMeshPro[] holdLabels;

		/// <summary>
		/// Source of every hand; dealCards shuffles it, and the redeal, double-up and unload paths
		/// return table and waste cards to it first.
		/// </summary>
		public pileDeck drawPile;
		/// <summary>
		/// Collects the unheld cards discarded by a draw until the next redeal or double-up sweeps
		/// them back into drawPile.
		/// </summary>
		public pileDeck wastePile;

		public Card videoPokerCard;

		/// <summary>
		/// Kept so unloadVideoPokerGame can remove the same joker instances that loadVideoPokerGame
		/// added to the draw pile.
		/// </summary>
		private Card jokerOne;
		private Card jokerTwo;
		/// <summary>
		/// Read from the video_poker_hand_count pref; above 1 it multiplies the stake, and above 0
		/// the extra hand views are cleared, filled, held and paid.
		/// </summary>
		private int handCount = 0;

		public GameObject flashingInfo;

		public TextMeshProUGUI winTitleLabel;
        public TextMeshProUGUI gameNameLabel;
        public TextMeshProUGUI currentWinLabel;

        public Image winBackground;

		protected int deckSet = 1;
        
		/// <summary>
		/// Every card made by generateCards, so updateDeckSkin can reskin them whichever pile they
		/// sit in.
		/// </summary>
		private List<Card> cardList = new List<Card>();

		/// <summary>
		/// Read and reset to 0 by finishGuess.
		/// </summary>
		private long lastWinMultiple;
		/// <summary>
		/// Coins credited by the last draw, plus any extra-hand winnings; the double-up round
		/// deducts it and pays back twice it on a win.
		/// </summary>
		private long lastWinTotal;

		public VideoPokerGame videoPokerGame;
		public VideoPokerPaytableView paytableView;

		private Button dealButton;

		public Image background;
		/// <summary>
		/// Starts at 1 so ApplyMultiplier can scale it; HandleLoss multiplies it by 0 and the close
		/// event reports the result.
		/// </summary>
		private long currentWin = 1;

		/// <summary>
		/// Counts down in Update only in the initial and drawn states; results set it to 4 seconds
		/// so the flashing panel stays hidden while a result is on screen.
		/// </summary>
		private float flashMessageTimer = 0.0f;

		/// <summary>
		/// Set when a deal starts and cleared by the last callback of the deal sequence or by a
		/// failed coin deduction; OnDealButton ignores presses while it is true and Update won't
		/// show the flashing panel.
		/// </summary>
		private bool dealing = false;

		/// <summary>
		/// Cards of the hand just placed, rebuilt by each deal branch and handed to ReadHand.
		/// </summary>
		private List<Card> currentCards = new List<Card>();

		private GameState state = GameState.initial;

		/// <summary>
		/// Seconds between card flips; loadVideoPokerGame sets it from the deal speed pref, and at
		/// 0 the draw and redeal branches flip cards at once instead of queueing callbacks.
		/// </summary>
		public float dealTime = 0.30f;
		/// <summary>
		/// Pause before the first double-up reveal and after each card it flips.
		/// </summary>
		public float revealTime = 0.5f;

		/// <summary>
		/// initial and drawn mean the next press deals a fresh hand, dealt means the next press
		/// draws, doubleup waits for a card pick, and doubleuppicked ignores further picks until
		/// the reveal's last callback sets drawn.
		/// </summary>
		public enum GameState
		{
            initial,
			dealt,
			drawn,
			doubleup,
			doubleuppicked,
			gameover
		}

		/// <summary>
		/// Indexed by table pile position when a card flips, so it needs an entry for each table
		/// pile; extra hand views also receive the whole array.
		/// </summary>
		public AudioSource[] cardDealSound;
		public AudioSource winAnticipateSound;
		public AudioSource winSound;
		public AudioSource buttonClickSound;
		public AudioSource holdClickSound;

		public VideoPokerHandView[] hands;

		public bool isPortrait;
		public RectTransform handsObject;

        /// <summary>
        /// Unity runs Start before the first Update, so initGame fills the draw pile before Update
        /// calls loadVideoPokerGame, which changes that deck and deals from it.
        /// </summary>
        private void Start()
        {
			Debug.Log("Start video poker scene");

			ResizeBackground();

			RectTransform bkg = GameObject.Find("TableBackground").GetComponent<RectTransform>();

			if(bkg != null)
            {
				if (isPortrait)
				{
					// Shrinks the hands panel on portrait tables that are relatively wide: a 1000
					// by 1400 rect gives 1.4 and is scaled to 0.7, while 1000 by 1800 keeps full
					// size.
					if ((bkg.rect.height / bkg.rect.width <= 1.4) && handsObject != null)
					{
						handsObject.localScale = new Vector3(0.7f, 0.7f, 0.7f);
					}
				}
			}
			

			initGame();
        }


		/// <summary>
		/// Every handler added here is removed in OnDisable, which also unloads the variant and
		/// returns all cards to the draw pile.
		/// </summary>
		void OnEnable()
		{
			PSGameNotifications.VideoPokerChangeBetHandler += OnChangeBetButton;
			PSGameNotifications.VideoPokerMenuEventHandler += OnMenuButton;

			PSGameNotifications.VideoPokerDoubleUpEventHandler += OnDoubleUpButton;

			PSGameNotifications.VideoPokerBet1EventHandler += OnBet1Button;
			PSGameNotifications.VideoPokerBet5EventHandler += OnBet5Button;

			PSGameNotifications.VideoPokerDealEventHandler += OnDealButton;
		}

		void OnDisable()
		{
			PSGameNotifications.VideoPokerChangeBetHandler -= OnChangeBetButton;
            PSGameNotifications.VideoPokerMenuEventHandler -= OnMenuButton;

			PSGameNotifications.VideoPokerDoubleUpEventHandler -= OnDoubleUpButton;

			PSGameNotifications.VideoPokerBet1EventHandler -= OnBet1Button;
			PSGameNotifications.VideoPokerBet5EventHandler -= OnBet5Button;

			PSGameNotifications.VideoPokerDealEventHandler -= OnDealButton;

			unloadVideoPokerGame();
		}

		/// <summary>
		/// The labels are not touched here; the close callback rereads the bet from the
		/// video_poker_bet pref and refreshes bet and credit displays.
		/// </summary>
		public void OnChangeBetButton()
        {

			PokerBetSelectDialog dialog = PSUIManager.Instance.OpenCustomDialog<PokerBetSelectDialog>();

            PSDialog psDialog = dialog.GetComponent<PSDialog>();

            psDialog.CloseDelegate = OnChangeBetClosed;

		}

		public void OnChangeBetClosed()
        {
            // The pref holds the bet in hundredths, e.g. 250 becomes 2.5 and shows as $2.5.
            long betAmount = PlayerPrefsX.GetLong("video_poker_bet");

			double readBet = ((float)betAmount) / 100.0f;

			Debug.Log("Read and Set new bet amount " + readBet);
			

			PSInventory coins = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
			long credit = coins.GetCount("coin");

			GameObject betlabel = GameObject.Find("BetAmountLabel");

			if (betlabel != null)
			{
				TextMeshProUGUI theAmount = betlabel.GetComponent<TextMeshProUGUI>();

				theAmount.text = "$" + readBet.ToString(".##");
			}

			GameObject ledger = GameObject.Find("CreditsDisplay");

            if (ledger != null)
            {
				PSHudResourceDisplay resource = ledger.GetComponent<PSHudResourceDisplay>();
				resource.SetAmount(credit);
			}

		}

		/// <summary>
		/// Pushes the VideoPokerMenuState found on the GameManager object, only when a game state
		/// manager exists.
		/// </summary>
		public void OnMenuButton()
        {
			Debug.Log("OnVideoPokerMenu");


			PSGameStateManager gameMgr = PSGlobals.GetManager<PSGameStateManager>();

			if (gameMgr != null)
			{
				GameObject go = GameObject.Find("GameManager");

				VideoPokerMenuState menu = go.GetComponent<VideoPokerMenuState>();

				gameMgr.PushGameState(menu);
			}

		}

		

		/// <summary>
		/// Starts a double-up round: all cards go back and are reshuffled, five new cards are laid,
		/// and only pile 0 is turned face up.
		/// </summary>
		public void OnDoubleUpButton()
        {
            this.state = GameState.doubleup;
			//remove what they won last time
			//we always add, we never give back when winning

			PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");

			// The draw already credited lastWinTotal, so it is taken back here and the reveal
			// settles it: with 50 coins won, 50 are removed, then a higher card credits 100, a
			// push 50 and a lower card nothing.
			Dictionary<string, long> toDeductFromInventory = new Dictionary<string, long>();

			toDeductFromInventory.Add("coin", lastWinTotal);
            
			// Deduct from the inventory.
			if (inventory.DeductInventory(toDeductFromInventory))
			{
				Debug.Log("remove last win " + lastWinTotal);
			}
			else
			{
				// A failed deduction is only logged; the round still goes on.
				Debug.LogWarning("Failed to remove last double up win" + lastWinTotal);
			}

			disableUI();

			currentCards.Clear();

			this.currentWinLabel.gameObject.SetActive(false);

			if(winBackground)
            {
				winBackground.gameObject.SetActive(false);
			}
			

			flashingInfo.gameObject.SetActive(false);

			//drawn, move cards to the drawpie

			foreach (pileDeck pile in tablePiles)
			{
				drawPile.addCard(pile.getCard(), true);
				

			}
			while (wastePile.count() > 0)
				drawPile.addCard(wastePile.getCard(), true);

			// Leaves one hidden card on each table pile, which the picks below rely on.
			dealCards();

			

			Sequence cardDeal = DOTween.Sequence();

			

			// The five callbacks have no intervals between them, so they run together when played;
			// only pile 0 flips, leaving piles 1 to 4 hidden for the player to pick from.
			for (int i = 0; i < 5; i++)
			{
				int index = i; //scoping
				cardDeal.AppendCallback(delegate ()
				{
					if (index == 0)
					{
						tablePiles[index].firstCard().flip();
					}
					tablePiles[index].drawDeck();

				}
				);

				if (winBackground)
				{
					winBackground.gameObject.SetActive(true);
					winBackground.color = videoPokerGame.winColor;
				}
				winTitleLabel.gameObject.SetActive(true);
				winTitleLabel.text = "Select Higher Card";
			}

			foreach (pileDeck pile in tablePiles)
				currentCards.Add(pile.firstCard());

			drawPile.drawDeck();

			cardDeal.Play();
		}

		

		public void OnBet1Button()
        {


			paytableView.OnBet1();


        }

		public void OnBet5Button()
        {
			paytableView.OnBet5();
		}

		/// <summary>
		/// Only a fresh hand in the initial or drawn state is charged; in the dealt state the press
		/// is the draw and costs nothing.
		/// </summary>
		public void OnDealButton()
        {
			Debug.Log("deal button pressed");

			if (dealing)
				return;

			this.dealing = true;

			if (this.state == GameState.drawn || this.state == GameState.initial)
			{
				//check coins
				PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");

				long totalBet = PlayerPrefsX.GetLong("video_poker_bet");


				// Stake is bet multiple times stored bet, times handCount when above 1: multiple 5
				// and bet 100 cost 500 coins, and 3 hands cost 1500.
				long coinsNeeded = paytableView.GetBetMultiple() * totalBet;

				if(this.handCount > 1)
                {
					Debug.Log("extra hand count " + this.handCount);
					coinsNeeded *= this.handCount;
                }

				Dictionary<string, long> toDeductFromInventory = new Dictionary<string, long>();

				toDeductFromInventory.Add("coin", coinsNeeded);

				if (inventory.DeductInventory(toDeductFromInventory))
				{
					disableUI();
					

					// A paid deal also adds 1 xp and saves the profile before any card moves.
					inventory.Add("xp", 1);
					PSApplication.SaveProfileToPrefs();

					this.deal();
				}
				else
				{
					Debug.Log("no more coins!");

					PSUIManager.Instance.OpenCustomDialog<OutOfCoinsDialog>();
					// Clearing dealing lets the player press again after the out-of-coins dialog;
					// on success deal's last callback clears it instead.
					this.dealing = false; ;
				}

			
			}
			else
            {

				disableUI();

				this.deal();

			}


		}


		public void playDealSoundForCard(int i)
        {
			cardDealSound[i].Play();
        }

		/// <summary>
		/// Taps matter only in the dealt and doubleup states; any other state ignores them.
		/// </summary>
		public void OnClickPile(int pileIndex)
        {
            //the hold indicator
            pileDeck pile = tablePiles[pileIndex];
			TextMeshPro[] markers = pile.GetComponentsInChildren<TextMeshPro>(true);

			TextMeshPro indicator = markers[0];

			if (this.state == GameState.dealt)
			{

                // disableUI keeps the deal button off until the deal sequence's last callback, so
                // holds can't change mid-animation.
                if (dealButton.IsInteractable() == false)
                    return;


				this.holdClickSound.Play();

				//if we are holding toggle it off
				if (indicator.isActiveAndEnabled)
				{
					// The visible marker stands for the hold; the card's hold flag is kept in step
					// because the draw reads the flag, and extra hands get the same slot index.
					indicator.gameObject.SetActive(false);
					pile.firstCard().hold = false;

					if(this.handCount > 0)
                    {
						foreach (VideoPokerHandView hand in hands)
						{
							hand.unholdSlot(pileIndex);
						}
					}
					
				}
				else//if we are not holding toggle it on
				{
					Vector3 cardScale = pile.firstCard().gameObject.transform.localScale;

					Sequence holdPulse = DOTween.Sequence();

					indicator.gameObject.SetActive(true);
					pile.firstCard().hold = true;

					// The 2% pulse returns to the scale stored before it, so quick repeated taps
					// don't make the card grow.
					holdPulse.Append(pile.firstCard().gameObject.transform.DOScale(cardScale * 1.02f, 0.1f).SetEase(Ease.OutQuart));
					holdPulse.Append(pile.firstCard().gameObject.transform.DOScale(cardScale, 0.1f).SetEase(Ease.OutQuart));

					holdPulse.Play();

					if (this.handCount > 0)
					{
						foreach (VideoPokerHandView hand in hands)
						{
							hand.holdSlot(pileIndex);
						}
					}
				}
			
			}
			else if (this.state == GameState.doubleup)
			{
				//clicked a card, stop.
				if (pile.firstCard().isVisible())
					return;

				// Leaving the doubleup state here makes later taps fall through both branches
				// until the last reveal callback sets drawn.
				this.state = GameState.doubleuppicked;

				//select card, flip it, if it has a higher value, you win

				//flip it
				pile.firstCard().flip();

				// Card.Rank compares by its enum order; the pick must rank strictly above pile 0's
				// card to win, and equal ranks are a push.
				Card.Rank firstRank = tablePiles[0].firstCard().rank;
				Card.Rank cardRank = pile.firstCard().rank;


				Sequence cardReveal = DOTween.Sequence();

				cardReveal.AppendInterval(revealTime);
				//lets flip the cards over

				int i = 0;
				// Only still-hidden cards get a flip callback, each followed by revealTime, so the
				// reveal lasts longer the more cards remain hidden; the sound index is the pile
				// position.
				foreach (Pile p in tablePiles)
				{


					currentCards.Add(p.firstCard());

					if (!p.firstCard().isVisible())
					{
						
						Pile current = p;
						int index = i;
						cardReveal.AppendCallback(delegate ()
						{

							current.firstCard().flip();
							playDealSoundForCard(index);
						}
						);

						cardReveal.AppendInterval(revealTime);
					}
					i++;
				}

				cardReveal.AppendCallback(delegate () //always set back to default after flipping is done
				{
					this.state = GameState.drawn;
					flashMessageTimer = 4f;

					// On a win the doubled lastWinTotal stays set and the double button is left
					// showing, so the player can double again; a push or loss resets lastWinTotal
					// to 0 and swaps the double button for buy credits.
					if (firstRank < cardRank)
					{
						winTitleLabel.gameObject.SetActive(true);
						winTitleLabel.text = "YOU WIN";

						long totalBet = PlayerPrefsX.GetLong("video_poker_bet");

						lastWinTotal *= 2;

						PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");

						inventory.Add("coin", lastWinTotal);

						// Shown in bet units by integer division, e.g. 1000 coins on a bet of 100
						// shows WIN 10.
						long multiple = lastWinTotal / totalBet;

						if (winBackground)
						{
							winBackground.gameObject.SetActive(true);
							winBackground.color = videoPokerGame.winColor;
						}
						this.currentWinLabel.gameObject.SetActive(true);
						this.currentWinLabel.text = "WIN " + multiple;
					}
					else if (firstRank == cardRank)
					{
						dealButton.GetComponent<VideoPokerDealButton>().doubleButton.gameObject.SetActive(false);
						dealButton.GetComponent<VideoPokerDealButton>().buyCreditsButton.gameObject.SetActive(true);


						long totalBet = PlayerPrefsX.GetLong("video_poker_bet");

						PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");

						inventory.Add("coin", lastWinTotal);

						long multiple = lastWinTotal / totalBet;

						if (winBackground)
						{
							winBackground.gameObject.SetActive(true);
							winBackground.color = videoPokerGame.winColor;
						}

						winTitleLabel.gameObject.SetActive(true);
						winTitleLabel.text = "PUSH";

						lastWinTotal = 0;

						this.currentWinLabel.gameObject.SetActive(true);
						this.currentWinLabel.text = "WIN " + multiple;

					}
					else
					{
						dealButton.GetComponent<VideoPokerDealButton>().doubleButton.gameObject.SetActive(false);
						dealButton.GetComponent<VideoPokerDealButton>().buyCreditsButton.gameObject.SetActive(true);

						if (winBackground)
						{
							winBackground.gameObject.SetActive(true);
							winBackground.color = videoPokerGame.winColor;
						}
						winTitleLabel.gameObject.SetActive(true);
						winTitleLabel.text = "GAME OVER";

						lastWinTotal = 0;
					}

					PSApplication.SaveProfileToPrefs();

					enableUI();
				}
					);

				cardReveal.Play();
			}
			
		}

		/// <summary>
		/// Each branch ends its sequence with a callback that clears dealing, so a press is only
		/// accepted again once the animation has finished.
		/// </summary>
		private void deal()
        {
			//clear labels
			winTitleLabel.gameObject.SetActive(false);
			currentWinLabel.gameObject.SetActive(false);

			if(winBackground)
            {
				winBackground.gameObject.SetActive(false);
			}
			
			flashingInfo.gameObject.SetActive(false);
			dealButton.GetComponent<VideoPokerDealButton>().doubleButton.gameObject.SetActive(false);
			dealButton.GetComponent<VideoPokerDealButton>().buyCreditsButton.gameObject.SetActive(true);

			currentCards.Clear();
			if (this.state == GameState.initial)
			{
				// Initial: the hand laid by loadVideoPokerGame is only turned face up, with no
				// reshuffle.
				Sequence cardDeal = DOTween.Sequence();

				cardDeal.AppendCallback(delegate ()
				{
					this.state = GameState.dealt;

				}
				);

				cardDeal.AppendInterval(dealTime);

				for (int i = 0; i < 5; i++)
				{
					int index = i; //scoping
					cardDeal.AppendCallback(delegate ()
					{
						tablePiles[index].firstCard().flip();
						playDealSoundForCard(index);

						tablePiles[index].drawDeck();
					}
					);
					cardDeal.AppendInterval(dealTime);
				}

				foreach (pileDeck pile in tablePiles)
				 	currentCards.Add(pile.firstCard());

				drawPile.drawDeck();

				// The cards are already on the piles, so ReadHand can run before the flips play;
				// this branch never shows its result.
				videoPokerGame.ReadHand(currentCards.ToArray());


				cardDeal.AppendCallback(delegate ()
				{
					//put DRAW on the posiional
					dealButton.GetComponentInChildren<TextMeshPro>().text = "DRAW";
                    dealing = false;
                    dealButton.interactable = true; //for 'draw button
				});
				cardDeal.Play();

				// Extra hands get the draw pile before the next draw uses it.
				if (this.handCount > 0)
				{
					foreach (VideoPokerHandView hand in hands)
					{
						hand.setDrawDeck(drawPile);
					}
				}


			}
			else if (this.state == GameState.dealt)
			{

				// Dealt: this press is the draw, and it pays out.
				Sequence cardDeal = DOTween.Sequence();

				cardDeal.AppendInterval(dealTime * 1.3f);

				if(this.handCount > 0)
                {
					foreach (VideoPokerHandView hand in hands)
					{
						VideoPokerHandView h = hand; //scoping
						if (dealTime > 0)
						{
							// With 25 or more hands the per-card interval for the hand animations
							// is halved, e.g. 0.3 s becomes 0.15 s.
							if (handCount >= 25)
							{
								h.dealCardsAnimated(cardDeal, dealTime / 2, this.cardDealSound);
							}
							else
							{
								h.dealCardsAnimated(cardDeal, dealTime, this.cardDealSound);
							}

						}
						else
						{
							h.dealCards();
						}

					}
				}
				

				//clear what is not held, flip up new cards in place of removed cards
				int i = 0;


				foreach (pileDeck pile in tablePiles)
				{

					// Unheld cards go to the waste pile and are replaced from the draw pile right
					// away; only their flips are queued, so ReadHand below already sees the final
					// hand.
					if (!pile.firstCard().hold)
					{
						Pile p = pile; //scoped

						wastePile.addCard(pile.getCard(), false);

						pile.addCard(drawPile.getCard(), false);

						int index = i; //scoping
						if (dealTime > 0)
						{
							cardDeal.AppendCallback(delegate ()
							{
								p.firstCard().flip();
								playDealSoundForCard(index);
							}
						);
							cardDeal.AppendInterval(dealTime);
						}
						else
						{
							p.firstCard().flip();
							playDealSoundForCard(index);

						}

						
					}

					i++;
					
				}

				foreach (Pile pile in tablePiles)
				{
					currentCards.Add(pile.firstCard());

					// With dealTime 0 the pile views are not redrawn here.
					if (dealTime > 0)
					{
						pile.drawDeck();
					}
				}


				videoPokerGame.ReadHand(currentCards.ToArray());

				// The hold markers hide at once, before the new cards are revealed.
				foreach (TextMeshPro holder in holdLabels)
					holder.gameObject.SetActive(false);

				drawPile.drawDeck();
				wastePile.drawDeck();

				cardDeal.AppendCallback(delegate ()
				{
					dealButton.GetComponentInChildren<TextMeshPro>().text = "DEAL";
                    dealing = false;
					this.state = GameState.drawn;

					//highlights paytable stuff
					flashMessageTimer = 4f;

					paytableView.ClearWin();

					long totalWinnings = 0;


					if (winBackground)
					{
						winBackground.gameObject.SetActive(true);
						winBackground.color = videoPokerGame.winColor;
					}
					

					if (videoPokerGame.winningHand)
					{
						winTitleLabel.gameObject.SetActive(true);
						winTitleLabel.text = videoPokerGame.winString;
						//win messaage
						totalWinnings += videoPokerGame.winAmount * this.paytableView.GetBetMultiple();

						paytableView.HighlightWin(videoPokerGame.winResult);

						long totalBet = PlayerPrefsX.GetLong("video_poker_bet");

						// Convert.ToInt32 throws an OverflowException when multiple times bet is
						// outside the int range.
						long actualBet = Convert.ToInt32(paytableView.GetBetMultiple() * totalBet);

						PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");

						// Coins paid are winAmount times multiple times stored bet, while the
						// label shows winAmount times multiple: winAmount 9, multiple 5 and bet
						// 100 pay 4500 coins and show WIN 45.
						long finalWin = videoPokerGame.winAmount * actualBet;
						
						// Saved so a double-up round can take back and double exactly this payout.
						lastWinTotal = finalWin;

						Debug.Log("total won " + finalWin);
						inventory.Add("coin", finalWin);
					}
					else
					{
						winTitleLabel.gameObject.SetActive(true);
						winTitleLabel.text = "GAME OVER";

						lastWinTotal = 0;
					}

					// Each extra hand is evaluated and paid on the same stake, and its pay is
					// added to lastWinTotal, so a double-up risks the total of all hands.
					if (this.handCount > 0)
					{
						long totalWinningsThisRound = 0;

						long totalBet = PlayerPrefsX.GetLong("video_poker_bet");

						long actualBet = Convert.ToInt32(paytableView.GetBetMultiple() * totalBet);


						foreach (VideoPokerHandView hand in hands)
						{
							hand.evaluateHand();

							totalWinningsThisRound += hand.getWinAmount() * actualBet;

							if (hand.winningHand)
							{
								paytableView.HighlightWin(videoPokerGame.winResult);
							}

							totalWinnings += hand.getWinAmount() * this.paytableView.GetBetMultiple();


						}

						

						
						PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");

						inventory.Add("coin", totalWinningsThisRound);


						lastWinTotal += totalWinningsThisRound;

					}

					// The double button appears only for a positive total and when the
					// video_poker_double_up_game_on pref exists and is true.
					if(lastWinTotal > 0)
                    {
						this.currentWinLabel.gameObject.SetActive(true);
						this.currentWinLabel.text = "WIN " + totalWinnings;

						if (PlayerPrefs.HasKey("video_poker_double_up_game_on") && PlayerPrefsX.GetBool("video_poker_double_up_game_on"))
                        {

							dealButton.GetComponent<VideoPokerDealButton>().doubleButton.gameObject.SetActive(true);
							dealButton.GetComponent<VideoPokerDealButton>().doubleButton.interactable = true;
							dealButton.GetComponent<VideoPokerDealButton>().buyCreditsButton.gameObject.SetActive(false);

						}
					}

					PSApplication.SaveProfileToPrefs();

					
				}
				); ;

				// enableUI has its own callback after the payout one, so buttons come back only
				// once coins are settled and saved.
				cardDeal.AppendCallback(delegate ()
				{
					enableUI();
				}
				); ;

				cardDeal.Play();
			}
			else if (this.state == GameState.drawn)
			{

				// Drawn: all cards go back to the draw pile, the hand views are cleared, and a
				// freshly shuffled hand is flipped in after the paid press.
				winTitleLabel.gameObject.SetActive(false);
				this.currentWinLabel.gameObject.SetActive(false);

				if(winBackground)
                {
					winBackground.gameObject.SetActive(false);
				}
				
				flashingInfo.gameObject.SetActive(false);
				dealButton.GetComponent<VideoPokerDealButton>().doubleButton.gameObject.SetActive(false);
				dealButton.GetComponent<VideoPokerDealButton>().buyCreditsButton.gameObject.SetActive(true);

				//drawn, move cards to the drawpie
				//UnHighlight paytable
				Sequence cardDeal = DOTween.Sequence();

				cardDeal.AppendInterval(dealTime * 1.3f);

				foreach (pileDeck pile in tablePiles)
				{
					drawPile.addCard(pile.getCard(), true);
					
				}

				while (wastePile.count() > 0)
					drawPile.addCard(wastePile.getCard(), true);



				if (this.handCount > 0)
				{
					foreach (VideoPokerHandView hand in hands)
					{
						hand.Clear();
					}
					
				}

				dealCards();

				if (this.handCount > 0)
				{
					foreach (VideoPokerHandView hand in hands)
					{
						int i = 0; //scoping
						foreach (pileDeck pile in tablePiles)
						{
							// Every extra hand starts from the same five cards, in the same slot
							// order as the table piles.
							hand.setCardAtSlot(pile.firstCard(), i);
							i++;
						}
					}

					
				}


				int count = 0;
				foreach (Pile pile in tablePiles)
				{

					currentCards.Add(pile.firstCard());

					Pile current = pile;

					int index = count;

					if (dealTime > 0)
                    {
						cardDeal.AppendCallback(delegate ()
						{
							current.firstCard().flip();
							playDealSoundForCard(index);
						}
					);
						cardDeal.AppendInterval(dealTime);
					}
					else
                    {
						current.firstCard().flip();

						playDealSoundForCard(index);

					}

						
					

					count++;
				}

				if (this.handCount > 0)
                {
					foreach (VideoPokerHandView hand in hands)
					{
						hand.setDrawDeck(drawPile);
					}
				}

                videoPokerGame.ReadHand(currentCards.ToArray());

                paytableView.ClearWin();
                drawPile.drawDeck();
				wastePile.drawDeck();

				this.state = GameState.dealt;//a little off for fanciness

				cardDeal.AppendCallback(delegate ()
				{

					// A dealt hand that already wins is only announced and highlighted here; coins
					// are paid at the draw.
					if (videoPokerGame.winningHand)
					{
						if(winBackground)
                        {
							winBackground.gameObject.SetActive(true);
							winBackground.color = videoPokerGame.winColor;
						}
						
						winTitleLabel.gameObject.SetActive(true);
						winTitleLabel.text = videoPokerGame.winString;

						//anicpate
						Sequence anticipate = DOTween.Sequence();
						anticipate.AppendInterval(0.1f);
						anticipate.AppendCallback(delegate ()
						{
							this.winAnticipateSound.Play();
						}
						);
						paytableView.HighlightWin(videoPokerGame.winResult);
					}

					dealButton.GetComponentInChildren<TextMeshPro>().text = "DRAW";
                    dealing = false;
                    dealButton.interactable = true; //for 'draw button
				}
				); ;
				cardDeal.Play();
			}

        }

		/// <summary>
		/// GameObject.Find looks up CanvasPoker by name, and GetComponentsInChildren without
		/// includeInactive returns only active buttons, so hidden buttons are not turned off.
		/// </summary>
		private void disableUI()
        {
			Button[] buttons = GameObject.Find("CanvasPoker").GetComponentsInChildren<Button>();

			foreach (Button button in buttons)
			{
				button.interactable = false;

				

            }

        }

		/// <summary>
		/// Re-enables only the buttons active right now; a button shown later keeps whatever
		/// interactable value it had.
		/// </summary>
		private void enableUI()
        {

			GameObject canvasPoker = GameObject.Find("CanvasPoker");

			if(canvasPoker)
            {
				Button[] buttons = canvasPoker.GetComponentsInChildren<Button>();

				foreach (Button button in buttons)
				{
					

					button.interactable = true;

				}

				

			}
        }


		/// <summary>
		/// Needs the 52 cards from generateCards in the draw pile; it changes that deck for the
		/// variant, refreshes the labels and leaves a hidden hand in the initial state.
		/// </summary>
		public void loadVideoPokerGame(string videoPokerPrefabName)
		{
			if (PlayerPrefs.HasKey("video_poker_hand_count"))
            {
				handCount = PlayerPrefs.GetInt("video_poker_hand_count");

				// With more than one hand the flashing panel sits at the panel's origin; otherwise
				// it is moved 120 units down.
				if(handCount > 1)
                {
					flashingInfo.transform.localPosition = new Vector3(0, 0, 0);
                }
				else
                {
					flashingInfo.transform.localPosition = new Vector3(0, -120, 0);
				}

			}
            

			Debug.Log("PSGlobals.currentVideoPokerGame " + PSGlobals.currentVideoPokerGame);
			Debug.Log("videoPokerPrefabName " + videoPokerPrefabName);

			dealButton = GameObject.Find("DealButton").GetComponent<Button>();
			dealButton.GetComponent<VideoPokerDealButton>().doubleButton.gameObject.SetActive(false);
			dealButton.GetComponent<VideoPokerDealButton>().buyCreditsButton.gameObject.SetActive(true);


			// Update passes the name from PSGlobals.currentVideoPokerGame; the prefab is loaded
			// from the VideoPoker folder and a copy is made.
			videoPokerGame = GameObject.Instantiate(PSAssetManager.Load<VideoPokerGame>("VideoPoker/" + videoPokerPrefabName));

			UnityEngine.Analytics.Experimental.AnalyticsEvent.LevelStart(videoPokerGame.gameName);

			paytableView.setVideoPokerGame(videoPokerGame);

			if(this.handCount > 1)
            {
				foreach (VideoPokerHandView hand in hands)
				{						
					hand.setVideoPokerGame(videoPokerGame);					
				}
			}
			


			if (PlayerPrefs.HasKey("video_poker_background_color"))
			{
				background.color = PlayerPrefsX.GetColor("video_poker_background_color");
                Debug.Log("set the color" + background.color);
			}

			if (PlayerPrefs.HasKey("video_poker_card_back"))
			{
				drawPile.setBack(PlayerPrefs.GetString("video_poker_card_back"));
			}
			// Deal speeds 0 to 4 map to 0.5, 0.4, 0.3, 0.1 and 0 seconds; any other value uses
			// 0.3.
			if (PlayerPrefs.HasKey("video_poker_deal_speed"))
            {
                //speed of reveal is implemented
                switch (PlayerPrefs.GetInt("video_poker_deal_speed"))
                {
					case 0:
						this.dealTime = 0.5f;
						break;
					case 1:
						this.dealTime = 0.4f;
						break;
					case 2:
						this.dealTime = 0.3f;
						break;
					case 3:
						this.dealTime = 0.1f;
						break;
					case 4:
						this.dealTime = 0.0f;
						break;
					default:
						this.dealTime = 0.3f;
						break;

					
				}
            }

			// A jokersWild of 1 adds one joker and 2 adds both; a value above 2 adds only the
			// first.
			if (videoPokerGame.jokersWild > 0)
			{
				if (videoPokerGame.jokersWild >= 1)
				{
					jokerOne = CardFactory.Instance.getJoker(0);

					drawPile.addCard(jokerOne, false);
				}
				if (videoPokerGame.jokersWild == 2)
				{
					jokerTwo = CardFactory.Instance.getJoker(1);

					drawPile.addCard(jokerTwo, false);
				}
			}

			// Every card of rank Two leaves the draw pile and four wild cards from CardFactory are
			// added.
			if (videoPokerGame.deucesWild)
			{
				//remove 2's, and add wilds

				List<Card> toRemove = new List<Card>();
				// Matches are gathered first and removed after the loop, so drawPile.cards is not
				// changed while it is being enumerated.
				foreach (Card card in drawPile.cards)
				{
					if (card.rank == Card.Rank.Two)
						toRemove.Add(card);
				}

				foreach(Card card in toRemove)
                {
					drawPile.removeCard(card);

				}

				Card wildClubs = CardFactory.Instance.getWild(0, 1);
				Card wildDiamonds = CardFactory.Instance.getWild(1, 1);
				Card wildHearts = CardFactory.Instance.getWild(3, 1);
				Card wildSpades = CardFactory.Instance.getWild(2, 1);

				drawPile.addCard(wildClubs, false);
				drawPile.addCard(wildDiamonds, false);
				drawPile.addCard(wildHearts, false);
				drawPile.addCard(wildSpades, false);
			}

            gameNameLabel.text = videoPokerGame.gameName;


			long betAmount = PlayerPrefsX.GetLong("video_poker_bet");

			double readBet = ((float)betAmount) / 100.0f;

			TextMeshProUGUI currentBetLabel = GameObject.Find("BetAmountLabel").GetComponent<TextMeshProUGUI>();

			currentBetLabel.text = "$" + readBet.ToString(".##");

			Debug.Log("Read and Set new bet amount " + currentBetLabel);

			PSInventory coins = PSGlobals.GetManager<PSPlayer>().GetInventory("currency");
			long credit = coins.GetCount("coin");

			VideoPokerCreditsDisplay ledger = GameObject.Find("CreditsDisplay").GetComponent<VideoPokerCreditsDisplay>();
			ledger.SetAmount(credit);

			winTitleLabel.gameObject.SetActive(false);

			if(winBackground)
            {
				winBackground.gameObject.SetActive(false);
			}
			
			currentWinLabel.gameObject.SetActive(false);

			paytableView.ClearWin();

			dealButton.GetComponentInChildren<TextMeshPro>().text = "DEAL";

			foreach (TextMeshPro holder in holdLabels)
				holder.gameObject.SetActive(false);

			// Shuffles and lays the first hand face down; deal in the initial state only flips it.
			dealCards();

			this.state = GameState.initial;

			// Extra hands copy the table cards into their slots by pile index.
			if(this.handCount > 0)
            {
				foreach (VideoPokerHandView hand in hands)
				{
					int id = 0; //scoping
					foreach (pileDeck pile in tablePiles)
					{
						hand.setCardAtSlot(pile.firstCard(), id);
						id++;
					}
				}
			}
			
		}


		/// <summary>
		/// Reverses the deck changes of loadVideoPokerGame: all cards return to the draw pile, the
		/// saved jokers are removed, rank-Two cards are swapped for four CardFactory cards of value
		/// 1, and the variant object is destroyed.
		/// </summary>
		public void unloadVideoPokerGame()
		{
			Debug.Log("unloadVideoPokerGame");

			// Reads videoPokerGame before the null check further down.
			UnityEngine.Analytics.Experimental.AnalyticsEvent.LevelQuit(videoPokerGame.gameName);


			foreach (pileDeck pile in tablePiles)
			{
				this.drawPile.addCard(pile.getCard(),true);
				pile.drawDeck();
			}
			while (wastePile.count() > 0)
				this.drawPile.addCard(wastePile.getCard(),true);

			drawPile.drawDeck();
			wastePile.drawDeck();
			//remove jokers
			if (videoPokerGame.jokersWild > 0)
			{
				if (videoPokerGame.jokersWild >= 1)
				{
					drawPile.removeCard(jokerOne);
				
				}
				if (videoPokerGame.jokersWild == 2)
				{
					drawPile.removeCard(jokerTwo);
				}

			}
			if (videoPokerGame.deucesWild)
			{
				//Add 2's and Remove the Wild

				List<Card> toRemove = new List<Card>();
				foreach (Card card in drawPile.cards)
				{
					if (card.rank == Card.Rank.Two)
						toRemove.Add(card);
				}

				foreach (Card card in toRemove)
				{
					drawPile.removeCard(card);

				}

				Card c2 = CardFactory.Instance.getCard(0, 1);
				Card d2 = CardFactory.Instance.getCard(1, 1);
				Card h2= CardFactory.Instance.getCard(3, 1);
				Card s2 = CardFactory.Instance.getCard(2, 1);

				drawPile.addCard(c2, false);
				drawPile.addCard(d2, false);
				drawPile.addCard(h2, false);
				drawPile.addCard(s2, false);

			}


			if (videoPokerGame != null)
				Destroy(videoPokerGame.gameObject);

			if(this.handCount > 0)
            {
				foreach (VideoPokerHandView hand in hands)
				{
					hand.Clear();
				}
			}



		}

		/// <summary>
		/// Skins are applied only after every card exists.
		/// </summary>
		void initGame()
		{
			this.generateCards();
			this.updateDeckSkin();

		}


		public void updateDeckSkin()
		{
			foreach (Card card in cardList)
			{
				card.updateDeckSkin();
			}
		}

		/// <summary>
		/// Asks CardFactory for 4 suit indexes by values 1 to 13, 52 calls in all; a null result is
		/// logged but still added to cardList and the draw pile.
		/// </summary>
		public void generateCards()
		{
			//52 Cards
			for (int i = 0; i < 4; i++)
			{
				for (int j = 1; j < 14; j++)
				{
					Card card = CardFactory.Instance.getCard(i,j);

					if(card == null)
					{
						Debug.LogWarning("Card is null!, for " + i + " " + j);
					}
					cardList.Add(card);
					drawPile.addCard(card,false);
				}
			}

            drawPile.drawDeck();
		}

        /// <summary>
        /// Each table pile takes the top card after the shuffle, so the draw pile must hold at
        /// least as many cards as there are table piles.
        /// </summary>
        public void dealCards()
        {
			drawPile.shuffle();
			foreach (pileDeck pile in tablePiles)
			{
				pile.addCard(drawPile.getCard(), false);
				pile.drawDeck();
			}

		}

		private void ResizeBackground()
		{
			Debug.Log("resizing sprite background");
		}

		/// <summary>
		/// Plays the tap sound and closes with the current multiplied win.
		/// </summary>
		public void OnTakeWinnings()
		{
			PSEngineNotifications.RaiseSound("sndTap");
			PSGameNotifications.RaiseDoubleUpCloseEvent(currentWin);
		}

		/// <summary>
		/// currentWin becomes 0 first, so the close event raised after the 2 second delay reports
		/// 0.
		/// </summary>
		public void HandleLoss()
		{
			Debug.Log("lose game");
			ApplyMultiplier(0);

			Sequence loseThenClose = DOTween.Sequence();

			loseThenClose.AppendInterval(2.0f);

			loseThenClose.AppendCallback(closeGame);

			loseThenClose.Play();
		}

		public void closeGame()
        {
			Debug.Log("Close doubleUp Game");


			if (PSUIManager.Instance != null)
			{
				PSGameNotifications.RaiseDoubleUpCloseEvent(currentWin);
			}

		}

	/// <summary>
	/// A positive lastWinMultiple multiplies currentWin, e.g. 1 times 2 gives 2; zero or less takes
	/// the loss path, and the multiple is cleared either way.
	/// </summary>
	protected void finishGuess()
	{

			if (lastWinMultiple > 0)
			{
				ApplyMultiplier(lastWinMultiple);
			}	
		else
			{
				HandleLoss();
			}

			lastWinMultiple = 0;
	}

	private void UpdateDisplay()
	{
	}

	private void ApplyMultiplier(long multiplier)
	{
		currentWin = currentWin * multiplier;
		UpdateDisplay();
	}


		/// <summary>
		/// Loads the variant on the first frame that has none, then drives the flashing message
		/// cycle.
		/// </summary>
		void Update()
		{

			if(videoPokerGame == null)
            {
				loadVideoPokerGame(PSGlobals.currentVideoPokerGame);

			}

			if(this.state == GameState.initial || this.state == GameState.drawn)
			{
				flashMessageTimer -= Time.deltaTime;

				// The panel alternates 2 seconds hidden and 2 seconds shown, and each showing
				// swaps its text between two messages; while dealing it stays hidden and the timer
				// restarts.
				if(flashMessageTimer <= 0)
				{

					if(flashingInfo.gameObject.activeInHierarchy)
					{

						flashingInfo.gameObject.SetActive(false);

						flashMessageTimer = 2.0f;
					}
					else
					{

						if (!dealing)
						{
							if (flashingInfo.GetComponentInChildren<TextMeshProUGUI>(true).text == "Good Luck")
                            {


								flashingInfo.GetComponentInChildren<TextMeshProUGUI>(true).text = "Play 5 Credits";

							}
							else
                            {
								flashingInfo.GetComponentInChildren<TextMeshProUGUI>(true).text = "Good Luck";

							}

							flashingInfo.gameObject.SetActive(true);
						}

						flashMessageTimer = 2.0f;
					}

				}
			}
		}
    }

}
