/*
 * Runs the double-up side game that follows a win. The player guesses the colour or suit of the
 * next card from the deck pile. A correct colour guess doubles currentWin, a correct suit guess
 * quadruples it, and a wrong guess multiplies it by zero. Each guess handler records its multiple
 * in lastWinMultiple and starts the card animation; the overridden finishGuess then applies that
 * multiple, either counting the win or ending the game. The game closes by raising the double-up
 * close event with the final currentWin, after five winning guesses, when the player takes the
 * winnings, or two seconds after a loss.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;

namespace Ixlaria
{
    public class DoubleUpGameDialog : GameScript
    {
        public GameObject dialogToClose;
        /// <summary>
        /// The amount at stake; each winning guess multiplies it, and the close event reports it.
        /// </summary>
        public int currentWin = 1;
        /// <summary>
        /// Blocks further guess buttons from the moment a card is drawn. Only a winning finishGuess
        /// clears it; after a loss the dialog closes instead.
        /// </summary>
        bool guessInProgress;
        public TextMeshPro currentWinLabel;
        public TextMeshPro doubleWinLabel;
        public TextMeshPro quadWinLabel;
        /// <summary>
        /// 0 means no winning guess is pending. It is set to 2 or 4 by a correct guess and reset to
        /// 0 after each finishGuess.
        /// </summary>
        int lastWinMultiple = 0;
        public Image background;

        /// <summary>
        /// Counts only winning guesses, because OnGuess is called only from the winning branch of
        /// finishGuess.
        /// </summary>
        int guessCount;

        void Start()
        {
            Debug.Log("Start double up game");
            UpdateDisplay();
            ResizeBackground();

            gameState = GameState.playing;

            // Both piles are initialised before initGame generates, skins, shuffles and deals the
            // cards into them.
            deckPile.initDeck();
            wastePile.initDeck();
            initGame();
        }

        void initGame()
        {
            generateCards();
            updateDeckSkin();
            shuffleCards();
            distributeCards();
        }

        public void distributeCards()
        {		// init card layout

            drawCard(6);

            deckPile.drawDeck();
            wastePile.drawDeck();    // show the top card

            wastePile.layoutDeck();   // deal cards
        }

        void ResizeBackground()
        {
            Debug.Log("resizing sprite background");
            Camera cam = (Camera)FindObjectOfType(typeof(Camera));

            float worldScreenHeight = cam.orthographicSize * 2;
            worldScreenHeight = Screen.height;
            float worldScreenWidth = Screen.width;

            Debug.Log("ResizeBackground " + worldScreenHeight + " " + worldScreenWidth + " " + background.rectTransform.rect.width + " " + background.rectTransform.rect.height);
            Debug.Log("Screen " + Screen.height + " " + Screen.width);

            // Each axis is scaled to the background rect's size divided by the screen size, times
            // 2. For example, a rect 540 wide on a 1080-pixel-wide screen gets an x scale of 1.
            background.transform.localScale = new Vector3(background.rectTransform.rect.width / worldScreenWidth * 2, background.rectTransform.rect.height / worldScreenHeight * 2, 1);
        }

        public void OnTakeWinnings()
        {
            PSEngineNotifications.RaiseSound("sndTap");

            // The close event carries currentWin as it stands; the piles are cleared before the
            // dialog closes.
            PSGameNotifications.RaiseDoubleUpCloseEvent(currentWin);
            wastePile.Clear();
            deckPile.Clear();
            PSUIManager.Instance.CloseDialog(dialogToClose);
        }

        public void OnGuess()
        {
            Debug.Log("On Guess");
            this.guessCount++;
            // The fifth winning guess ends the game automatically. Starting from 1 with five
            // correct colour guesses, the close event reports 32. The event is raised even when
            // PSUIManager.Instance is null, but the dialog is closed only when it is set.
            if (this.guessCount == 5)
            {
                isGameWon = true;
                PSGameNotifications.RaiseDoubleUpCloseEvent(currentWin);
                if (PSUIManager.Instance != null)
                {
                    wastePile.Clear();
                    deckPile.Clear();
                    PSUIManager.Instance.CloseDialog(dialogToClose);
                }
            }
        }

        public void HandleLoss()
        {
            this.isGameWon = false;

            Debug.Log("lose game");

            // Multiplying by zero sets currentWin to 0, so the close event reports nothing won.
            ApplyMultiplier(0);

            // The two-second delay lets the losing card stay on screen before closeGame runs.
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(2.0f);
            sequence.AppendCallback(this.closeGame);
            sequence.Play();
        }

        public void closeGame(){

            Debug.Log("Close doubleUp Game");
            if (PSUIManager.Instance != null) {
                PSGameNotifications.RaiseDoubleUpCloseEvent (this.currentWin);
                PSUIManager.Instance.CloseDialog (this.dialogToClose);
            }
        }

        public void OnRed()
        {
            if (!guessInProgress)
            {
                guessInProgress = true;
                Debug.Log("On Red");
                var card = deckPile.getCard();
                // The multiple is set before the animation starts, so finishGuess knows the result
                // when it runs.
                if (card.isRed())
                {
                    this.lastWinMultiple = 2;
                    drawCardAnimated(card, true);
                }
                else
                {
                    drawCardAnimated(card, false);
                }
            }
        }

        public void OnBlack()
        {
            if (!guessInProgress)
            {
                guessInProgress = true;
                Debug.Log("On Black");
                var card = deckPile.getCard();
                if (!card.isRed())
                {
                    this.lastWinMultiple = 2;
                    drawCardAnimated(card, true);
                }
                else
                {
                    drawCardAnimated(card, false);
                }
            }
        }

        protected override void finishGuess()
        {
            // Any positive multiple counts as a win. For example, currentWin 5 with a correct suit
            // guess becomes 20, and the labels then read $20, $40 and $80.
            if (this.lastWinMultiple > 0)
            {

                ApplyMultiplier(this.lastWinMultiple);
                this.OnGuess();
                this.guessInProgress = false;
            }
            else
            {
                this.HandleLoss();
            }

            this.lastWinMultiple = 0;
        }

        public void OnHearts()
        {
            if (!guessInProgress)
            {
                guessInProgress = true;
                var card = deckPile.getCard();
                if (card.suit == Card.Suit.Heart)
                {
                    this.lastWinMultiple = 4;
                    drawCardAnimated(card, true);
                }
                else
                {
                    drawCardAnimated(card, false);
                }
            }
        }

        public void OnDiamonds()
        {
            if (!guessInProgress)
            {
                guessInProgress = true;
                var card = deckPile.getCard();
                if (card.suit == Card.Suit.Diamond)
                {
                    this.lastWinMultiple = 4;
                    drawCardAnimated(card, true);
                }
                else
                {
                    drawCardAnimated(card, false);
                }
            }
        }

        public void OnClubs()
        {
            if (!guessInProgress)
            {
                guessInProgress = true;
                var card = deckPile.getCard();
                if (card.suit == Card.Suit.Club)
                {
                    this.lastWinMultiple = 4;
                    drawCardAnimated(card, true);
                }
                else
                {
                    drawCardAnimated(card, false);
                }
            }
        }

        public void OnSpades()
        {
            if (!guessInProgress)
            {
                guessInProgress = true;
                var card = deckPile.getCard();
                if (card.suit == Card.Suit.Spade)
                {
                    this.lastWinMultiple = 4;
                    drawCardAnimated(card, true);
                }
                else
                {
                    drawCardAnimated(card, false);
                }
            }
        }

        /// <summary>
        /// Shows the current win and what a correct colour guess or a correct suit guess would turn
        /// it into.
        /// </summary>
        void UpdateDisplay()
        {
            currentWinLabel.text = "$" + currentWin;
            doubleWinLabel.text = "$" + (currentWin * 2);
            quadWinLabel.text = "$" + (currentWin * 4);
        }

        void ApplyMultiplier(int multiplier)
        {
            currentWin = currentWin * multiplier;
            UpdateDisplay();
        }

        void Update()
        {

        }
    }
}
