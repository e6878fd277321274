using UnityEngine;

namespace Ixlaria
{
    public class ReviewHighDialog : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Bound to the dialog that SubmitRating opens for ratings above 4.
        /// </summary>
        public void OpenRatePage()
        {
            Utility.OpenRatePage();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }

}
