// Stand-in for SRDebugger: system information read from the engine, by category.
using System.Collections.Generic;
using System.Linq;
using SRDebugger.Services;
using UnityEngine;

namespace SRDebugger.Internal
{
    public sealed class SystemInformationService : ISystemInformationService
    {
        private readonly Dictionary<string, IList<ISystemInfo>> _info = new Dictionary<string, IList<ISystemInfo>>();

        public SystemInformationService()
        {
            // Only a few device and application values are gathered here, under two categories;
            // SRDebugger's own service also reports many more, such as system, display, graphics
            // and runtime details.
            Add("Device", "Name", SystemInfo.deviceName);
            Add("Device", "Model", SystemInfo.deviceModel);
            Add("Device", "Type", SystemInfo.deviceType);
            Add("Device", "Unique Identifier", SystemInfo.deviceUniqueIdentifier, true);
            Add("Application", "Version", Application.version);
            Add("Application", "Platform", Application.platform);
            Add("Application", "Unity Version", Application.unityVersion);
            Add("Application", "Language", Application.systemLanguage);
        }

        public IEnumerable<string> GetCategories()
        {
            return _info.Keys;
        }

        public IList<ISystemInfo> GetInfo(string category)
        {
            IList<ISystemInfo> info;
            return _info.TryGetValue(category, out info) ? info : new List<ISystemInfo>();
        }

        public Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate = false)
        {
            return _info.ToDictionary(c => c.Key,
                c => c.Value.Where(i => includePrivate || !i.IsPrivate).ToDictionary(i => i.Title, i => i.Value));
        }

        private void Add(string category, string title, object value, bool isPrivate = false)
        {
            IList<ISystemInfo> info;
            if (!_info.TryGetValue(category, out info))
                _info[category] = info = new List<ISystemInfo>();
            info.Add(new Info { Title = title, Value = value, IsPrivate = isPrivate });
        }

        private sealed class Info : ISystemInfo
        {
            public string Title { get; set; }

            public object Value { get; set; }

            public bool IsPrivate { get; set; }
        }
    }
}
