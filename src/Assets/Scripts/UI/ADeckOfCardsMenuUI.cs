/*
 * Menu button handlers. Each finds its game-state component, FreePlayState or HighOrLowState, on
 * the object named GameManager and pushes it onto the registered PSGameStateManager. It does
 * nothing when no manager is registered.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixlaria;

public class ADeckOfCardsMenuUI : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }

    public void OnFreePlay()
    {
        PSGameStateManager gmMan = PSGlobals.GetManager<PSGameStateManager>();
        if (gmMan != null)
        {
            // GameObject.Find looks the object up by name on every press.
            GameObject go = GameObject.Find("GameManager");
            var freePlayState = go.GetComponent<FreePlayState>();
            gmMan.PushGameState(freePlayState);
        }

    }

    public void OnHighOrLow()
    {
        PSGameStateManager gmMan = PSGlobals.GetManager<PSGameStateManager>();
        if (gmMan != null)
        {
            GameObject go = GameObject.Find("GameManager");
            var highOrLowState = go.GetComponent<HighOrLowState>();
            gmMan.PushGameState(highOrLowState);
        }

    }

    // Update is called once per frame
    void Update () {
		
	}
}
