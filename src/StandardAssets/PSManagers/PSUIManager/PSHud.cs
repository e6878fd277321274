using UnityEngine;

namespace Ixlaria
{
    public class PSHud : MonoBehaviour
    {
        public PSHudResourceDisplay[] ResourceDisplays;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Returns the Hud Display associated with the given ResourceName
        /// </summary>
        public PSHudResourceDisplay GetHudDisplayForResourceName(string resourceName)
        {
            // Exact string match. The first match wins, and null is returned when none matches.
            foreach (PSHudResourceDisplay display in ResourceDisplays)
            {
                if (display.ResourceName == resourceName)
                {
                    return display;
                }
            }
            return null;
        }
    }
}
