// Stand-in for the AWS SDK for Unity: a service region, known by its system name.
using System.Collections.Generic;

namespace Amazon
{
    public sealed class RegionEndpoint
    {
        private static readonly Dictionary<string, RegionEndpoint> _regions = new Dictionary<string, RegionEndpoint>();

        public static readonly RegionEndpoint USEast1 = GetBySystemName("us-east-1");

        private RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; private set; }

        public static RegionEndpoint GetBySystemName(string systemName)
        {
            RegionEndpoint region;
            if (!_regions.TryGetValue(systemName, out region))
                _regions[systemName] = region = new RegionEndpoint(systemName);
            return region;
        }

        /// <summary>
        /// Only the system name here; the SDK's RegionEndpoint adds its display name.
        /// </summary>
        public override string ToString()
        {
            return SystemName;
        }
    }
}
