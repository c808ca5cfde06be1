// Stand-in for SRDebugger: shortcuts to its services.
using SRDebugger.Services;
using SRF.Service;

namespace SRDebugger.Internal
{
    public static class Service
    {
        public static IConsoleService Console
        {
            get { return SRServiceManager.GetService<IConsoleService>(); }
        }
    }
}
