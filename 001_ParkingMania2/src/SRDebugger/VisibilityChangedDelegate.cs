/*
 * Delegate that takes a single visibility flag.
 */
namespace SRDebugger
{
    public delegate void VisibilityChangedDelegate(bool isVisible);
}
