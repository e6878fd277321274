/*
 * Declares the signature for a handler that receives a level manager and a proto level and returns
 * nothing.
 */
namespace Ixlaria
{
    public delegate void LevelUpHandler(PSLevelManager levelManager, ProtoLevel protoLevel);
}
