/*
 * Higher-or-lower card game: the player guesses whether the next card from drawPile outranks the
 * face-up top card of wastePile. Each guess moves the drawn card onto the waste pile, where it
 * becomes the next reference. It also updates the streak, the remaining count and the result text.
 * The best streak is kept in PlayerPrefs under "top_high_low_streak". StartGame pulls every waste
 * card back and deals a fresh first card, and it runs on both enable and Start.
 */
using UnityEngine;
using TMPro;

namespace Ixlaria
{
    public class HighOrLowScene : PSScene
    {
        public TextMeshProUGUI cardCountText;
        public TextMeshProUGUI StreakText;
        public TextMeshProUGUI TopStreakText;
        public TextMeshProUGUI GameOverMessage;
        /// <summary>
        /// Count of consecutive correct guesses: a TIE leaves it unchanged and a wrong guess resets
        /// it to 0.
        /// </summary>
        private int streak = 0;

        // Use this for initialization
        void Start()
        {
            // Unity calls OnEnable before Start, so the first StartGame can run before
            // generateCards has filled drawPile; this second call deals from the full deck.
            generateCards();
            StartGame();
        }

        public void OnMenuButton()
        {
            Debug.Log("OnVideoPokerMenu");
            PSGameStateManager gmMan = PSGlobals.GetManager<PSGameStateManager>();
            if (gmMan != null)
            {
                GameObject go = GameObject.Find("GameManager");
                var menu = go.GetComponent<VideoPokerMenuState>();
                gmMan.PushGameState(menu);
            }
        }

        public pileDeck      drawPile;
        public pileDeck      wastePile;

        public void generateCards()
        {

            for (int i = 0; i < 4; i++)
                for (int j = 1; j < 14; j++)
                {
                    Card card = CardFactory.Instance.getCard(i, j);
                    if (card == null)
                        Debug.LogWarning("Card is null!, for " + i + " " + j);
                    drawPile.addCard(card, false);


                }

            // No shuffle here; StartGame shuffles before it deals.
            drawPile.drawDeck();
        }

		private void OnEnable()
		{
			// get pref vaslue
			if( PlayerPrefs.HasKey( "top_high_low_streak" ) )
			{			
				TopStreakText.text = PlayerPrefs.GetInt("top_high_low_streak").ToString();
			}
			cardCountText.text = drawPile.count().ToString();
			StartGame();
		}


        void StartGame()
        {
            streak = 0;
            StreakText.text = "Streak " + streak.ToString();		
            ShuffleCards();
            // Guards an empty draw pile; otherwise the top card is flipped and laid on the waste
            // pile as the first reference card.
            if (drawPile.count() > 0) 
            {
			    Card card = drawPile.getCard();
			    card.flip();
			    wastePile.addCard(card, false);

            }


			cardCountText.text = drawPile.count().ToString();
			GameOverMessage.text = "HIGHER OR LOWER";


        }

        public void ShuffleCards()
        {
            while (wastePile.count() > 0)
            {
                Debug.Log("Count : " + wastePile.count());
                drawPile.addCard(wastePile.getCard(), true);
            }

            drawPile.shuffle();
            drawPile.drawDeck();
            wastePile.drawDeck();
        }

		private void OnDisable()
		{
		    // Returns all dealt cards to drawPile when the scene is disabled, so the deck is whole
		    // on the next enable.
		    ShuffleCards();
		}

		public void OnHigh()
		{

			//check cards
			if (drawPile.count() > 0)
			{
                Card card = drawPile.getCard();

                if (wastePile.count() > 0)
                {
                    // Strictly higher wins. With a 5 showing, drawing 9 adds one to streak,
                    // drawing 3 resets it, and drawing another 5 is a TIE.
                    if (wastePile.lastCard().rank < card.rank)
                    {
                        streak += 1;
                        StreakText.text = "Streak " + streak.ToString();
                        // GetInt yields 0 when the key is absent, so the first streak of 1 is
                        // saved as the record.
                        if (streak > PlayerPrefs.GetInt("top_high_low_streak"))
                        {
                            PlayerPrefs.SetInt("top_high_low_streak", streak);
                            TopStreakText.text = streak.ToString();
                        }
                        GameOverMessage.text = "WIN";
                    }
                    else if (wastePile.lastCard().rank > card.rank)
                    {
                        streak = 0;
                        StreakText.text = "Streak " + streak.ToString();
                        GameOverMessage.text = "LOSE";
                    }
                    else
                    {
                        GameOverMessage.text = "TIE";
                    }
                }

			    // The drawn card goes onto the waste pile whatever the outcome, so it is the
			    // reference for the next guess.
			    wastePile.addCard(card, false);
                card.flip();

			    cardCountText.text = drawPile.count().ToString();
			}

        }

        public void OnLow()
        {

            //check cards
            if (drawPile.count() > 0)
            {
                Card card = drawPile.getCard();

                if (wastePile.count() > 0)
                {
                    // Mirror of OnHigh: strictly lower wins, so with a 5 showing, drawing a 3 adds
                    // one to the streak.
                    if (wastePile.lastCard().rank > card.rank)
                    {
                        streak += 1;
                        StreakText.text = "Streak " + streak.ToString();
                        if (streak > PlayerPrefs.GetInt("top_high_low_streak"))
                        {
                            PlayerPrefs.SetInt("top_high_low_streak", streak);
                            TopStreakText.text = streak.ToString();
                        }
                        GameOverMessage.text = "WIN";
                    }
                    else if (wastePile.lastCard().rank < card.rank)
                    {
                        streak = 0;
                        StreakText.text = "Streak " + streak.ToString();
                        GameOverMessage.text = "LOSE";
                    }
                    else
                    {
                        GameOverMessage.text = "TIE";
                    }
                }

                wastePile.addCard(card, false);
                card.flip();

                cardCountText.text = drawPile.count().ToString();
			}

        }

        public void NextCard()
        {
        }

        void Update()
        {
        }
    }

}
