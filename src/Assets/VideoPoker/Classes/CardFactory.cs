using UnityEngine;

// Makes new card objects. Every card sprite is loaded from Resources "Cards/<sprite name>":
// faces "Two of Clubs" .. "Ace of Hearts", jokers "Black Joker" and "Red Joker",
// wild deuces "Wild Two of Clubs", and the backs by their own name, e.g. "Back_5".
public class CardFactory {

	private static CardFactory instance;

	private static readonly string[] rankNames = {"Joker","Two","Three","Four","Five","Six","Seven","Eight","Nine","Ten","Jack","Queen","King","Ace"};
	private static readonly string[] suitNames = {"Clubs","Diamonds","Spades","Hearts"};

	public static CardFactory Instance {
		get {
			if(instance == null) {
				instance = new CardFactory();
			}
			return instance;
		}
	}

	// suit: Club=0, Diamond=1, Spade=2, Heart=3; rank: Two=1 .. Ace=13
	public Card getCard(int suit, int rank) {
		string name = faceName(suit, rank);
		return makeCard(name, suit, rank, loadSprite(name));
	}

	// joker 0 is the black one, joker 1 the red one
	public Card getJoker(int number) {
		Card.Suit suit = (number % 2 == 0) ? Card.Suit.Club : Card.Suit.Diamond;
		string name = (number % 2 == 0) ? "Black Joker" : "Red Joker";
		return makeCard(name, (int)suit, (int)Card.Rank.Joker, loadSprite(name));
	}

	// a card marked wild, e.g. the deuces of deuces wild games
	public Card getWild(int suit, int rank) {
		string name = "Wild " + faceName(suit, rank);
		return makeCard(name, suit, rank, loadSprite(name));
	}

	public Card copyCard(Card card) {
		Card copy = makeCard(card.name, (int)card.suit, (int)card.rank, card.face);
		copy.back = card.back;
		if(card.isVisible()) {
			copy.flip();
		} else {
			copy.setTexture();
		}
		return copy;
	}

	public Sprite getBack(string backName) {
		return loadSprite(backName);
	}

	private string faceName(int suit, int rank) {
		return rankNames[rank] + " of " + suitNames[suit];
	}

	// a new face down card, showing the card back chosen in the settings
	private Card makeCard(string name, int suit, int rank, Sprite face) {
		GameObject cardObject = new GameObject(name);
		cardObject.AddComponent<SpriteRenderer>();
		Card card = cardObject.AddComponent<Card>();
		card.suit = (Card.Suit)suit;
		card.rank = (Card.Rank)rank;
		card.face = face;
		card.updateDeckSkin();
		return card;
	}

	private Sprite loadSprite(string name) {
		Sprite sprite = Resources.Load<Sprite>("Cards/" + name);
		if(sprite == null) {
			Debug.LogWarning("Card sprite not found: Cards/" + name);
		}
		return sprite;
	}
}
