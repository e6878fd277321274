using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
    public class FreeSpinButton : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        public void showTapjoy() {
        }
        
        // Update is called once per frame
        void Update()
        {
            
        }

    }
}
