/*
 * Handler type for the IConsoleService.Updated event; it is passed the console service.
 */
namespace SRDebugger.Services
{
    public delegate void ConsoleUpdatedEventHandler(IConsoleService console);
}
