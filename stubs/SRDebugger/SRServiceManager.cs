// Stand-in for SRF: the service container, holding one instance per service interface.
using System;
using System.Collections.Generic;
using SRDebugger.Internal;
using SRDebugger.Services;

namespace SRF.Service
{
    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>
        {
            { typeof(IBugReportService), () => new BugReportService() },
            { typeof(IConsoleService), () => new ConsoleService() },
            { typeof(ISystemInformationService), () => new SystemInformationService() },
        };

        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>
        /// The service of type T, made on first request; null when no such service exists.
        /// </summary>
        public static T GetService<T>() where T : class
        {
            object service;
            if (!_services.TryGetValue(typeof(T), out service))
            {
                Func<object> factory;
                if (!_factories.TryGetValue(typeof(T), out factory))
                    return null;
                _services[typeof(T)] = service = factory();
            }
            return (T)service;
        }
    }
}
