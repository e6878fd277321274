/*
 * Pile that records the pile its cards came from and lays them out as a downward cascade.
 */
using UnityEngine;

public class pileDrag : Pile {

	public Pile sourcePile;

	public pileDrag(Vector3 position,string name) : base(position, name) {

	}

	public void setSourcePile(Pile pile) {
		sourcePile = pile;
	}

	public Pile getSourcePile() {
		return sourcePile;
	}

	public override void drawDeck() {		

		float x = gameObject.transform.position.x;
		float y = gameObject.transform.position.y;
		float z = gameObject.transform.position.z;
		foreach(Card card in cards) {
			// Each card sits 0.001 lower in z so later cards draw on top; a face-up card takes
			// 0.26 of vertical space and a face-down one takes 0.09.
			z+=-0.001f;
			card.gameObject.transform.position =  new Vector3(x,y,z);
			if(card.isVisible()) {
				y+=-0.26f;
			} else {
				y+=-0.09f;
			}


		}
	
	}


}
