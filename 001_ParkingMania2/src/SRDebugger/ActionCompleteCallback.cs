/*
 * Callback that takes one success flag for a finished action.
 */
namespace SRDebugger
{
    public delegate void ActionCompleteCallback(bool success);
}
