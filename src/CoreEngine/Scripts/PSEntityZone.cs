/*
 * Scene zone that, in Awake, registers itself with PSEntitiesManager.Instance under ZoneKey, so
 * the manager has to have woken first.
 */
using UnityEngine;

namespace Ixlaria
{
    public class PSEntityZone : MonoBehaviour
    {
        public string ZoneKey;

        void Awake()
        {
            PSEntitiesManager.Instance.AddZone(this);
        }
  

        void Update()
        {

        }
    }
}
