/*
 * Docked console placement: Top is 0 and Bottom is 1.
 */
namespace SRDebugger
{
    public enum ConsoleAlignment
    {
        Top,
        Bottom
    }
}
