using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixlaria
{
    /// <summary>
    /// A component with no state or logic of its own.
    /// </summary>
    public class PSProgressBar : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
