/*
 * Pile tagged with one of four suits: the constructor casts an integer 0–3 to Suit, and hasSuit
 * returns it.
 */
using UnityEngine;

public class pileSuit : Pile {

	public enum Suit {diamond=0,heart=1,spade=2,club=3};

	public  Suit suit;


	public pileSuit(Vector3 position,string name,string tex, int suit) : base(position, name) {


			this.suit = (Suit)suit;

	}

	
	

	//diamond=0,heart=1,spade=2,club=3
	public Suit hasSuit {
		get {
			return suit;
		}
	}

	

}
