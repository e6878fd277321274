/*
 * Clicking this object sends the waste pile back to the deck through GameScript.instance, shows a
 * rising "-100" label near it and deducts 100 points.
 */
using UnityEngine;

public class TurnDeck : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnMouseUp() {
		GameScript.instance.turnDeck();
		GameObject riser  = Instantiate(Resources.Load ("Prefabs/risingText")) as GameObject;
		riser.transform.position = transform.position;
		// Moves the label left of the deck and one unit lower in z.
		riser.transform.position = riser.transform.position + new Vector3(-0.6f,0,-1f);
		riser.gameObject.GetComponent<TextMesh>().text="-100";
		GameScript.instance.alterScore(-100);
	}
}
