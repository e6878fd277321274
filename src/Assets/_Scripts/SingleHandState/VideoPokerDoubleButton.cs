using UnityEngine;

namespace Ixlaria
{
	public class VideoPokerDoubleButton : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{

		}

		/// <summary>
		/// Raises the double-up notification and nothing else.
		/// </summary>
		public void OnClick ()
		{
			PSGameNotifications.RaiseVideoPokerDoubleUpEvent ();    
		}

		// Update is called once per frame
		void Update ()
		{

		}
	}
}
