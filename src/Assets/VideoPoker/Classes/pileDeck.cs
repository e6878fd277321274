/*
 * Deck pile that adds nothing to Pile beyond its own type.
 */
using UnityEngine;

public class pileDeck : Pile {
	public pileDeck(Vector3 position,string name) : base(position, name) {

	
	}
	

}
