using UnityEngine;

public class PSScene : MonoBehaviour
{

        // Use this for initialization
        void Start () {
        }


        void Awake () {
        }

        /// <summary>
        /// Virtual so derived scenes can add their own cleanup.
        /// </summary>
        public virtual void OnDestroy()
        {
        }

        // Update is called once per frame
        void Update ()
        {
        }
}
