/*
 * Insets its RectTransform by fixed pads: resizeScreen sets the lower-left offset to (leftPad,
 * bottomPad) and the upper-right to (rightPad, topPad), so negative right and top pads pull those
 * edges inward.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScreenSafeArea : MonoBehaviour
{
    public bool testMode = false;
    public float leftPad = 100f;
    public float bottomPad = 34f;
    public float rightPad = -100f;
    public float topPad = -8f;
    
    // Use this for initialization
    void Start()
    {
    }

    void resizeScreen()
    {

        gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(leftPad, bottomPad);
        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(rightPad, topPad);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
