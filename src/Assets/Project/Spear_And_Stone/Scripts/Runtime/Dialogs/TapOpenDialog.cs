/*
 * Raises the open-settings-dialog notification when touched, leaving the opening itself to whoever
 * handles it.
 */
using UnityEngine;

namespace Ixlaria
{
    public class TapOpenDialog : MonoBehaviour
    {
      public void OnTouch()
        {
            Debug.Log("Touch Settings. Try and open");
            PSEngineNotifications.RaiseUIOpenSettingsDialog();
        }
    }
}
