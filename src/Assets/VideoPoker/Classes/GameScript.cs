/*
 * Base controller for a card table. It builds a 52-card deck from CardFactory into the deck pile,
 * shuffles it, and draws cards to the waste pile. For single draws it plays a DOTween flip, then
 * repositions both piles and calls the virtual finishGuess hook for subclasses. Start publishes
 * the static instance, which other scripts such as TurnDeck use to reach it.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

using DG.Tweening;

public class GameScript : MonoBehaviour {
	private List<Card> cardList = new List<Card>();
	public pileDeck deckPile;
	public pileWaste wastePile;
	public Card cardPrefab;
	protected bool isUpdateNeccessary;
	protected bool isGameWon;

	public Transform timeDisplay;
	public Transform scoreDisplay;
	protected int deckSet = 1;
	protected int cardsToDraw = 1;
	protected bool redrawAllowed = true;

	public static GameScript instance;	

	private int score=0;
	private int actualTime = 0;
	private float timer = 0;

	public enum GameState {playing,pausing,gameover,gamewon}
	protected GameState gameState = GameState.playing;
	public Texture2D gamePaused;
	public Texture2D gameWon;
	public GameObject pauseTable;


	void Start() {

		gameState = GameState.playing;
		isGameWon = false;
		instance = this;
	}

	public void generateCards() {
		// Four suits (0–3) times thirteen ranks (1–13) gives 52 cards; cardList keeps all of them
		// for skin updates even after they move between piles.
		for (int c=0;c<4;c++) {
			for (int n=1;n<14;n++) {
				Card tmpCard = CardFactory.Instance.getCard(c,n);
				cardList.Add(tmpCard);
				deckPile.addCard(tmpCard);
			}			
		}

	}

	public void shuffleCards() {

		deckPile.shuffle();
	}

	public void drawCard(int cardsToDraw) {
		for (int i=0;i<cardsToDraw;i++) {
			// Takes the last card in the deck's list and gets null once the deck is empty, so
			// extra draws are skipped.
			Card tmp = deckPile.getCard();

			if(tmp!=null) {
				Debug.Log("draw a card "+tmp.suit +" "+tmp.rank);
				wastePile.addCard(tmp);
				wastePile.lastCard().flip();
			} 
		}
		isUpdateNeccessary=true;
	}

	public void drawCardAnimated(Card card,bool win) {

					
		if(card!=null) {
						
			Debug.Log("draw a card "+card.suit+" "+card.rank);

			Sequence sequence = DOTween.Sequence();



			float scaleupDuration = 0.3f;
			float scaledownDuration = 0.3f;

			float movetowasteDuration = 0.3f;
			// The card grows to 1.1×, squeezes to zero width, flips at that midpoint so the face
			// change is hidden, widens again and returns to its old scale: 4 × 0.3 = 1.2 s.
			Vector3 newScale = card.gameObject.transform.localScale*1.1f;
			Vector3 oldScale = card.gameObject.transform.localScale;
		
			float movetowinRatio = 0.7f;
			sequence.Append( card.gameObject.transform.DOScale(newScale,scaleupDuration) );
			sequence.Append( card.gameObject.transform.DOScaleX(0,scaledownDuration) );
			sequence.AppendCallback(card.flip);
			sequence.Append( card.gameObject.transform.DOScaleX(newScale.x,scaledownDuration) );
			sequence.Append( card.gameObject.transform.DOScale(oldScale,scaleupDuration) );

			Debug.Log("local position"+wastePile.gameObject.transform.localPosition.x);
				if (win) {
				// With 3 cards already in the waste pile, tx is -300, so each new card lands 100
				// units further left.
				float tx = wastePile.count()*-100f;

					float totalTime = scaleupDuration*2 + scaledownDuration*2;
					sequence.Append(card.gameObject.transform.DOLocalMoveX(tx,movetowasteDuration,false ) );
					// Inserted at 1.2 s, the shrink to 0.7 runs alongside the move, and
					// addCardAnimated delays the pile shift by the same time.
					sequence.Insert(totalTime,card.gameObject.transform.DOScale(movetowinRatio,movetowasteDuration ));
				// The card joins the waste list right away, so count() already includes it while
				// the animation is still running.
				wastePile.addCardAnimated(card,totalTime);


			}

			sequence.AppendCallback(this.completeCardFlip);
			sequence.Play();
		}
		isUpdateNeccessary = true;

	}

	/// <summary>
	/// Runs as the last step of the draw sequence, redrawing both piles before the subclass hook.
	/// </summary>
	void completeCardFlip() {
		Debug.Log("completeCardFlip");
		deckPile.drawDeck();
		wastePile.drawDeck();
		finishGuess();
	}

	protected virtual void finishGuess() {
		
	}

	public void allowRedraw(bool redraw) {
		redrawAllowed = redraw;
	}

	public bool isRedrawAllowed() {
		return redrawAllowed;
	}


	public void updateDeckSkin() {
		foreach(Card card in cardList) {
			card.updateDeckSkin();
		}
	}

	public void setCardsToDraw(int amount) {
		cardsToDraw = amount;
	}

	/// <summary>
	/// Each card is taken from the end of the waste list, so the cards return to the deck in
	/// reverse order, each flipped.
	/// </summary>
	public void turnDeck() {
		while(	wastePile.count()>0 ) {
			Card card = wastePile.getCard();
			card.flip();
			deckPile.addCard(card);
		}
		isUpdateNeccessary = true;
	}

	public void fireUpdate() {
		isUpdateNeccessary = true;
	}

	/// <summary>
	/// Negative values subtract, as in TurnDeck's -100.
	/// </summary>
	public void alterScore(int _score) {
		score += _score;
	}

}
