/*
 * Declares a delegate type that takes no arguments and returns nothing.
 */
namespace Ixlaria
{
	public delegate void Callback();
}
