// Stand-in for SRDebugger: an options-panel entry. Only named by the tree's interfaces; the
// options panel is not part of the stand-in.
namespace SRDebugger.Internal
{
    public sealed class OptionDefinition
    {
    }
}
