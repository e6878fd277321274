using UnityEngine;

namespace Ixlaria 
{
    // PSRequestManager is a base class for all request management
    public class PSRequestManager : MonoBehaviour
    {
        
        // Use this for initialization
        void Start () {
    
        }

         // Update is called once per frame
        void Update () {
    
        }
    }
}
