/*
 * Gives each enum type one lazily created EnumInfo, kept for the process lifetime, and routes all
 * parsing through it.
 */
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Config
{
    public static class EnumManager
    {
        private static Dictionary<Type, EnumInfo> _enumsInfo = new Dictionary<Type, EnumInfo>();

        public static object Parse(Type enumType, string value, object defaultValue = null)
        {
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(string.Format("Type {0} is not enum type.", enumType.Name));
            }

            if (!_enumsInfo.ContainsKey(enumType))
            {
                _enumsInfo[enumType] = new EnumInfo(enumType);
            }

            return _enumsInfo[enumType].Parse(value, defaultValue);
        }

        /// <summary>
        /// The default is boxed as T, so an unmatched string returns it rather than zero; a
        /// non-enum T throws ArgumentException.
        /// </summary>
        public static T Parse<T>(string value, T defaultValue = default(T))
        {
            return (T)Parse(typeof(T), value, defaultValue);
        }
    }
}
