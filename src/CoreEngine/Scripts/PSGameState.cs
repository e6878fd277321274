/*
 * Base class for a stackable game state. Entering it swaps in its HUD and scene prefabs through
 * the UI and scene managers, then runs Setup on the first entry only.
 */
using UnityEngine;

namespace Ixlaria
{
    public class PSGameState : MonoBehaviour
    {
        public GameObject HudPrefab;
        public GameObject ScenePrefab;

        public bool guiTouchSwallow = true;

        public bool isPersistent;

        bool _isSetup = false;

        public virtual void Setup()
        {
        }

        public virtual void OnEnterState()
        {
            PSUIManager.Instance.SwitchHUD( HudPrefab );
            PSSceneManager.Instance.SwitchScene( ScenePrefab );

            // Setup runs after both switches, and only once per instance. Re-entering after a pop
            // switches the prefabs again but skips Setup.
            if ( !_isSetup ) 
            {
                Setup();
                _isSetup = true;
            }
        }

        public virtual void OnExitState()
        {

        }

    }
}
