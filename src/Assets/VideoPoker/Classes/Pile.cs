/*
 * Card pile backed by a list: getCard and lastCard work on the end of the list, getTopCard and
 * firstCard on its start. Adding a card clears its hold flag and points it back at this pile.
 * drawDeck stacks every card on the pile's position, and subclasses override it with their own
 * layouts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pile : MonoBehaviour {

	public Sprite texture;

	public List<Card> cards=new List<Card>();

	public Pile(Vector3 position,string name) {

	
	}
	

	public void initDeck() {
		
	}

	public void addCard(Card card, bool faceDown=false) {
		// Flips only when a face-down add is requested and the card is showing, so a card already
		// face down stays that way.
		if(faceDown && card.isVisible()) {
			card.flip();
		}
		card.hold=false;
		cards.Add(card);
		card.setPile(this);
	}

	public void flipDeck() {
		foreach(Card card in cards) {
			card.flip();
		}
	}

	public void addCards(List<Card> addList) {
		foreach(Card card in addList) {
			cards.Add(card);
			card.setPile(this);
		}
	}

	public Card getCard() {
		if (cards.Count==0) return null;
		Card tmp = cards[cards.Count-1];
		cards.RemoveAt(cards.Count-1);
		return tmp;
	}

	public Card getTopCard() {
		// There is no empty check here, unlike getCard; calling it on an empty pile throws.
		Card tmp = cards[0];
		cards.RemoveAt(0);
		return tmp;
	}

	public void removeCards() {
		while(cards.Count > 0) {
			cards.RemoveAt(cards.Count-1);
		}
	}

	public void destroyCards() {
		while(cards.Count > 0) {
			Card tmp = cards[cards.Count-1];
			cards.RemoveAt(cards.Count-1);
			DestroyObject(tmp.gameObject);
		}
	}


	public void removeCard(Card card) {
		cards.Remove(card);
	}

	/// <summary>
	/// With cards [A,B,C,D] and card B, it returns [B,C,D] and leaves [A]; the card must be in the
	/// pile, or the loop starts at index -1.
	/// </summary>
	public List<Card> removeToEnd(Card card) {
		List<Card> removedCards = new List<Card>();
		int lastIndex = cards.Count-1;
		int cardIndex = cards.IndexOf(card);
		for(int i=cardIndex;i<=lastIndex;i++) {
			removedCards.Add(cards[i]);
			// remove **after** enumeration
		}
		// Cards are removed only after they are collected, because removing inside the index loop
		// would shift the indices being read.
		foreach(Card removedCard in removedCards) {
			cards.Remove(removedCard);	
		}
		return removedCards;
	}

	public int count() {
		return cards.Count;
	}

	public Card firstCard() {
		if (cards.Count==0) return null;

		return cards[0];
	}

	public Card lastCard() {
		if (cards.Count==0) return null;

		return cards[cards.Count-1];
	}

	public List<Card> getCardList() {		
		return cards;
	}

	public void Clear() {
		cards.Clear();
	}

	public void setBack(string backName) {
		CardFactory.Instance.getBack(backName);

		foreach(Card card in cards) {
			card.back = CardFactory.Instance.getBack(backName);
			card.setTexture();      
		}    
	}

	public virtual void drawDeck() {		
	
		float x = gameObject.transform.position.x;
		float y = gameObject.transform.position.y;
		float z = gameObject.transform.position.z;
		foreach(Card card in cards) {
			if(card!=null) {
				card.gameObject.transform.position =  new Vector3(x,y,z);
			} 
		}
	
	}

	/// <summary>
	/// A Fisher–Yates shuffle: the integer Random.Range excludes its maximum, so r falls in 0..i
	/// and each position swaps with one at or below it.
	/// </summary>
	public void shuffle() {
		for(int i=cards.Count-1;i>=0;i--) {
			int r = Random.Range(0,i+1);
			Card tmp = cards[i];
			cards[i] = cards[r];
			cards[r] = tmp;
		}

	}
	//gets the game obj name
	public string getPileName() {
		return gameObject.name.ToString();

	}


}
