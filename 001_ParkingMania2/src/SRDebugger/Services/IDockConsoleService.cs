/*
 * Docked console settings: visibility, expansion, and Top or Bottom alignment.
 */
namespace SRDebugger.Services
{
    public interface IDockConsoleService
    {
        bool IsVisible { get; set; }

        bool IsExpanded { get; set; }

        ConsoleAlignment Alignment { get; set; }
    }
}
