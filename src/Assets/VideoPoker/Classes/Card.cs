using UnityEngine;

// A playing card lying on a pile. It shows its face or its back through the SpriteRenderer beside it.
public class Card : MonoBehaviour {

	public enum Rank {Joker=0,Two=1,Three=2,Four=3,Five=4,Six=5,Seven=6,Eight=7,Nine=8,Ten=9,Jack=10,Queen=11,King=12,Ace=13};

	public enum CardValue {TWO=1,THREE=2,FOUR=3,FIVE=4,SIX=5,SEVEN=6,EIGHT=7,NINE=8,TEN=9,JACK=10,QUEEN=11,KING=12,ACE=13};

	public enum Suit {Club=0,Diamond=1,Spade=2,Heart=3};

	public Rank rank;
	public Suit suit;
	public bool hold;

	public Sprite face;
	public Sprite back;

	[SerializeField]
	private bool faceUp;

	private Pile pile;

	public void flip() {
		faceUp = !faceUp;
		setTexture();
	}

	public bool isVisible() {
		return faceUp;
	}

	public bool isRed() {
		return suit == Suit.Diamond || suit == Suit.Heart;
	}

	public void setTexture() {
		GetComponent<SpriteRenderer>().sprite = faceUp ? face : back;
	}

	// the card back chosen in the customize dialog
	public void updateDeckSkin() {
		string backName = DefaultAppSpecificConstants.VideoPokerDefaultBackImage;
		if(PlayerPrefs.HasKey("video_poker_card_back")) {
			backName = PlayerPrefs.GetString("video_poker_card_back");
		}
		back = CardFactory.Instance.getBack(backName);
		setTexture();
	}

	public void setPile(Pile pile) {
		this.pile = pile;
		transform.SetParent(pile.transform);
	}
}
