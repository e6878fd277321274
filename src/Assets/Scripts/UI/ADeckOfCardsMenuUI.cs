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
            GameObject go = GameObject.Find("GameManager") as GameObject;
            var video = go.GetComponent<FreePlayState>();
            gmMan.PushGameState(video);
        }

    }

    public void OnHighOrLow()
    {
        PSGameStateManager gmMan = PSGlobals.GetManager<PSGameStateManager>();
        if (gmMan != null)
        {
            GameObject go = GameObject.Find("GameManager") as GameObject;
            var video = go.GetComponent<HighOrLowState>();
            gmMan.PushGameState(video);
        }

    }

    // Update is called once per frame
    void Update () {
		
	}
}
