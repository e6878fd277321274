/*
 * Button action that calls whatever OnActivateMethod holds, passing itself, and does nothing when
 * that is null.
 */
using Ixlaria;
using UnityEngine;

namespace Ixlaria
{
public class PSButtonCallDelegate : PSButtonAction {

	public OnActivate OnActivateMethod;
	public delegate void OnActivate(PSButtonCallDelegate dispatchingComponent);


	protected override void PerformAction()
	{
		if (OnActivateMethod != null)
			OnActivateMethod(this);
	}
}
}
