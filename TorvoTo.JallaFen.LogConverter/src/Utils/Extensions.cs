/*
 * Small extension helpers for the converter: a ForEach that does nothing for a null sequence,
 * conversions of boxed raw values into a channel TimeSpan or an RTC DateTime, a check that an
 * int-keyed dictionary has a key for every value of an enum, and a test of an exception's HResult
 * against two fixed codes. Only the enum check keeps state, a static cache of enum values per
 * type.
 */
using System;
using System.Collections.Generic;

namespace TorvoTo.JallaFen.LogConverter.Utils
{
    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> src, Action<T> action)
        {
            if (src != null)
            {
                foreach (T next in src)
                {
                    action(next);
                }
            }
        }

        public static TimeSpan ConvertToChannelTimestamp(this object rawValue)
        {
            // The value is multiplied by 10 because a TimeSpan tick is 100 ns, so the raw value is
            // read as microseconds: 1500 becomes 15000 ticks, or 1.5 ms.
            return TimeSpan.FromTicks(((long)Convert.ToUInt64(rawValue) * 10L));
        }

        public static DateTime ConvertToRTCTimestamp(this object rawValue)
        {
            return JallaFen.Api.Utils.Extensions.FromUnixTimestampToDateTime(Convert.ToUInt32(rawValue));
        }

        static readonly Dictionary<Type, List<int>> EnumValuesCache = new Dictionary<Type, List<int>>();

        public static bool CheckEnumKeysInDictionary<T>(this Dictionary<int, object> dict) where T : struct, Enum
        {
            return dict.CheckEnumKeysInDictionary(typeof(T));
        }

        public static bool CheckEnumKeysInDictionary(this Dictionary<int, object> dict, Type enumType)
        {
            if (!EnumValuesCache.TryGetValue(enumType, out List<int> enumValuesList))
            {
                enumValuesList = new List<int>();
                foreach (object enumValue in Enum.GetValues(enumType))
                {
                    enumValuesList.Add((int)enumValue);
                }
                EnumValuesCache[enumType] = enumValuesList;
            }

            // Keys in the dictionary that are not enum values are ignored, and an enum with no
            // values gives true.
            foreach (int val in enumValuesList)
            {
                if (!dict.ContainsKey(val))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsNotEnoughSpace(this Exception e)
        {
            return e.HResult == -2147024857 || e.HResult == -2147024784;
        }
    }
}
