/*
 * Shifts a background horizontally by a fraction of how far the scroll view sits from the
 * background's starting x.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSParallaxBackground : MonoBehaviour {

    public ScrollRect scrollView;

    public float BackgroundSpeedRatio = 0.5f;

    private Vector3 originalPosition;

    // Use this for initialization
    void Start() {
        originalPosition = transform.position;
    }

    // Update is called once per frame
    void Update() {
        // With ratio 0.5, start x 10 and the scroll view at 0, x = 10 - 10 * 0.5 = 5; y and z are
        // kept.
        transform.position = new Vector3(originalPosition.x - (originalPosition.x - scrollView.transform.position.x) * BackgroundSpeedRatio, transform.position.y, transform.position.z);
    }
}
