// Stand-in for SRDebugger: the debugger's entry point, without its panel UI.
using System.Runtime.CompilerServices;
using SRDebugger;
using SRDebugger.Internal;
using SRDebugger.Services;
using SRF.Service;

public static class SRDebug
{
    private static IDebugService _instance;

    public static IDebugService Instance
    {
        get { return _instance ?? (_instance = new DebugService()); }
    }

    /// <summary>
    /// Starts the console when this assembly loads, as the debugger starts with the game, so the
    /// console holds the log from then on.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        SRServiceManager.GetService<IConsoleService>();
    }
}
