/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Ixlaria
{
	public class AdminDialog : MonoBehaviour {

	}
}
