/*
 * Supplies a fixed X,Y offset that PSUIFollowTarget uses instead of its collider-based offset.
 */
using UnityEngine;

namespace Ixlaria {
public class PSUIFollowTargetUIOverride : MonoBehaviour {
	public int X, Y;
}
}
