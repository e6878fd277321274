/*
 * Waste pile for drawn cards: it slides itself right as cards arrive, can lay its cards out at
 * 100-unit steps, and shrinks them to 0.7 scale when drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class pileWaste : Pile {
	public pileWaste(Vector3 position,string name):base(position,name) {

		this.texture = Resources.Load("Textures/frame1") as Sprite;
		this.gameObject.GetComponent<Image>().sprite = texture;
	}

	public void addCardAnimated(Card card,float delay) {
		float duration = 0.5f;
		Sequence shiftSequence =  DOTween.Sequence();
		shiftSequence.AppendInterval(delay);
	
		// Checked before addCard, so adding the first card does not move the pile; each later card
		// shifts it 100 units right.
		if(count() >0 ) {
			shiftSequence.Append( this.gameObject.transform.DOLocalMoveX(this.gameObject.transform.localPosition.x+100,duration ));
			shiftSequence.Play();
		
		}

		addCard(card);
	}

	public void layoutDeck() {
		int i=0;

		foreach(Card card in cards) {
			// Three cards end at x 0.7, -99.3 and -199.3, and the pile then moves to 0.7 + 100 × 5
			// = 500.7.
			card.gameObject.transform.localPosition =  new Vector3(0.7f -(100*i),0,-0f);	
			i++;
		}

			this.gameObject.transform.localPosition =  new Vector3(0.7f+(100*(i+2)),0,-0f);
	}


	public override void drawDeck() {

		foreach(Card card in cards) {

			card.gameObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);

		}	
	}



	

}
