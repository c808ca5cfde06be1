/*
 * Caches the lowercased member names of one enum type and parses text against them, returning a
 * default instead of throwing when the text does not match.
 */
using System;
using System.Linq;

namespace ParkingMania2.Economy.Config
{
    public class EnumInfo
    {
        private Type _enumType;
        private string[] _names;

        public EnumInfo(Type enumType)
        {
            _enumType = enumType;
            _names = Enum.GetNames(enumType).Select(n => n.ToLower()).ToArray();
        }

        public bool IsDefined(string value)
        {
            // Every comma- or space-separated token must be a member name, case-insensitively. So
            // flag text like "a, b" passes, while a numeric string such as "3" is rejected even
            // though Enum.Parse would accept it.
            return value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).All(s => _names.Contains(s.ToLower()));
        }

        public object Parse(string value, object defaultValue = null)
        {
            if (IsDefined(value))
            {
                try
                {
                    return Enum.Parse(_enumType, value, true);
                }
                catch (Exception e)
                {
                    if (HelperFunctions.IsDebugMode)
                    {
                        TorralioLogger.Exception(e);
                    }
                    return defaultValue ?? 0;
                }
            }
            if (HelperFunctions.IsDebugMode)
            {
                TorralioLogger.LogFormat("Enum {0} not contains value {1}", _enumType, value);
            }
            return defaultValue ?? 0;
        }
    }
}
