/*
 * Free-play table. Start asks CardFactory for suits 0–3 and ranks 1–13, which is 52 cards, puts
 * them in drawPile and shuffles. DealCard moves one card at a time to wastePile and flips it.
 * ShuffleCards gathers the waste pile back and reshuffles, then redraws both piles. OnMenuButton
 * pushes the VideoPokerMenuState found on the GameManager object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
    public class FreePlayScene : PSScene
    {
        public pileDeck      drawPile;
        public pileDeck      wastePile;
        public Button        shuffleButton;

        // Use this for initialization
        void Start()
        {
            generateCards();
        }

        public void generateCards()
        {
            for (int suit = 0; suit < 4; suit++)
                for (int rank = 1; rank < 14; rank++)
                {
                    Card card = CardFactory.Instance.getCard(suit, rank);
                    if (card == null)
                        Debug.LogWarning("Card is null!, for " + suit + " " + rank);
                    drawPile.addCard(card, false);
                }

            drawPile.drawDeck();
            drawPile.shuffle();
        }

        public void OnMenuButton()
        {
            Debug.Log("OnVideoPokerMenu");
            PSGameStateManager gmMan = PSGlobals.GetManager<PSGameStateManager>();
            // When no PSGameStateManager is registered, the button does nothing.
            if (gmMan != null)
            {
                GameObject go = GameObject.Find("GameManager");
                var menu = go.GetComponent<VideoPokerMenuState>();
                gmMan.PushGameState(menu);
            }
        }

        public void ShuffleCards()
        {
            // Every waste card goes back to the draw pile before shuffling, so the whole deck is
            // shuffled, not just the undealt part.
            while (wastePile.count() > 0)
            {
                Debug.Log("Count : " + wastePile.count());
                drawPile.addCard(wastePile.getCard(), true);
            }

            drawPile.shuffle();
            drawPile.drawDeck();
            wastePile.drawDeck();
        }

        public void DealCard()
        {
            // With an empty draw pile, dealing does nothing until ShuffleCards refills it.
            if (drawPile.count() > 0)
            {
                Card dealt = drawPile.getCard();
                wastePile.addCard(dealt, false);
                dealt.flip();
            }
        }

        void Update()
        {
        }
    }

}
