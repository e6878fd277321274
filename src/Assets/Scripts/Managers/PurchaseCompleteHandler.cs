/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Ixlaria
{
    /// <summary>
    /// Any parameterless void method or lambda can be assigned here.
    /// </summary>
    public delegate void PurchaseCompleteHandler();
}
