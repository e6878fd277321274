/*
 * Floating score text that rises, fades out and destroys itself, turned to face the main camera
 * every frame.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class RisingText : MonoBehaviour {
	
	// color of text
	public Color color = Color.white;
	
	/// <summary>
	/// Without setup, the text rises 1 unit per second.
	/// </summary>
	Vector3 crds_delta = new Vector3(0,1,0);
	
	// transparent
	float alpha;
	
	// parameter of rate of transparent
	float life_loss = 0.5f;
	
	// main camera
	private Camera cam;
	
	public void setup(int points, float duration, float rise_speed){
		GetComponent<TextMesh>().text = points.ToString();
		// A duration of 2 gives a loss of 0.5 per second, so alpha falls from 1 to 0 in 2 seconds.
		life_loss = 1f/duration;
		crds_delta = new Vector3(0,rise_speed,0);
	}
	
	void Start () {
		alpha = 1f;
		cam = Camera.main;
	}
	
	void Update () {
		transform.Translate (crds_delta * Time.deltaTime);
		alpha -= Time.deltaTime*life_loss;
		GetComponent<Renderer>().material.color = new Color(color.r,color.g,color.b,alpha);
		if (alpha <= 0) {
			Destroy(gameObject);
		}
		transform.LookAt (cam.transform.position);
		// Copying the camera's rotation after LookAt keeps the text turned the same way as the
		// camera.
		transform.rotation = cam.transform.rotation;
	}
}
