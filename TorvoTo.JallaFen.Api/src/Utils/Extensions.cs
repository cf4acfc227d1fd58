/*
 * Shared helpers: enum reflection (attribute lookup, display names, protocol byte mapping), byte
 * bit and mask arithmetic, array and collection utilities, Unix-time conversion, clamping, and two
 * routines that move a CAN sample point or data baud rate to a value another setting accepts.
 * Protocol conversion and both nearest-value routines fall back on EnumUtils.GetDefaultValue when
 * nothing matches, so the enum's DefaultValueAttribute decides the result for unknown input.
 */
using TorvoTo.JallaFen.Api.Misc;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Globalization;

namespace TorvoTo.JallaFen.Api.Utils
{
    public static class Extensions
    {
        public static bool HasAttribute<TAttribute>(this Enum enumValue) where TAttribute : Attribute
        {
            var type = enumValue.GetType();
            // A combined flag value or an undeclared number has no named member, so GetMember
            // would return an empty array and the [0] below would throw.
            if (!Enum.IsDefined(type, enumValue)) return false;

            var attribute = type.GetMember(enumValue.ToString())[0].GetCustomAttribute<TAttribute>();

            return attribute != null;
        }

        public static TAttribute GetAttributeOfType<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var type = value.GetType();
            // There is no IsDefined check here: for a value with no named member, GetMember
            // returns an empty array and memInfo[0] throws IndexOutOfRangeException.
            var memInfo = type.GetMember(value.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(TAttribute), false);

            return attributes.Length > 0 ? (TAttribute)attributes[0] : default(TAttribute);
        }

        public static string GetDisplayName(this Enum enumValue)
        {
            // Falls back to ToString when there is no member, no DisplayAttribute, or the
            // attribute's Name is null.
            return enumValue.GetType()?
                .GetMember(enumValue.ToString())?
                .FirstOrDefault()?
                .GetCustomAttribute<DisplayAttribute>()
                ?.Name ?? enumValue.ToString();
        }

        public static ObservableCollection<KeyValuePair<string, Enum>> GetNamesValues(Type type)
        {
            if (!type.IsEnum) throw new InvalidOperationException();
            var list = new ObservableCollection<KeyValuePair<string, Enum>>();
            var fields = type.GetFields();
            foreach (var fieldInfo in fields)
            {
                var attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(DisplayAttribute)) as DisplayAttribute;
                // GetFields also returns the enum's instance value__ field; IsLiteral keeps only
                // the declared constants, each labelled with its Display name or, failing that,
                // its ToString text.
                if (fieldInfo.IsLiteral)
                {
                    var value = fieldInfo.GetValue(null);
                    var name = attribute != null ? attribute.Name : value.ToString();
                    list.Add(new KeyValuePair<string, Enum>(name, (Enum)value));
                }
            }

            return list;
        }

        /// <summary>
        /// Bit numbers start at 0 for the least significant bit, so GetBit(0b0000_0100, 2) is true.
        /// </summary>
        public static bool GetBit(this byte b, byte bit)
        {
            return ((1 << bit) & b) != 0;
        }

        /// <summary>
        /// Example with mask 0x30 (offset 4): GetMaskedData on 0xB5 gives (0xB5 &amp; 0x30)
        /// &gt;&gt; 4 = 3, and ShiftWithMask on 3 gives (3 &lt;&lt; 4) &amp; 0x30 = 0x30; bits
        /// outside the mask are dropped.
        /// </summary>
        public static byte GetMaskedData(this byte b, byte mask) => (byte)((b & mask) >> GetMaskOffset(mask));
        public static byte ShiftWithMask(this byte value, byte mask) => (byte)((value << GetMaskOffset(mask)) & mask);

        /// <summary>
        /// Counts trailing zero bits, e.g. 0x30 gives 4; a zero mask returns 0 because the loop
        /// would otherwise never find a set bit.
        /// </summary>
        private static byte GetMaskOffset(byte b)
        {
            byte offset = 0;
            if (b != 0)
            {
                while (true)
                {
                    if ((b & 1) == 1)
                    {
                        break;
                    }
                    ++offset;
                    b >>= 1;
                }
            }

            return offset;
        }

        /// <summary>
        /// Array.Copy throws if index plus length runs past the end of data.
        /// </summary>
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// Parses the text as one hex byte and returns it in decimal, e.g. "1F" gives "31"; text
        /// that is not hex or exceeds FF returns a fixed string.
        /// </summary>
        public static string ConvertFromHex(this string str)
        {
            byte tmp;
            if (byte.TryParse(str, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out tmp))
            {
                return tmp.ToString();
            }
            return "4A V 91";
        }

        /// <summary>
        /// Parses a decimal byte and returns uppercase hex without padding, e.g. "10" gives "A" and
        /// "255" gives "FF"; values outside 0–255 return a fixed string.
        /// </summary>
        public static string ConvertToHex(this string str)
        {
            byte tmp;
            if (byte.TryParse(str, out tmp))
            {
                return tmp.ToString("X");
            }
            return "1A V 35";
        }

        /// <summary>
        /// Drains the collection with TryTake until Count reaches zero; a null collection is
        /// ignored.
        /// </summary>
        public static void Clear<T>(this BlockingCollection<T> self)
        {
            if (self == null)
                return;
            while (self.Count > 0)
            { T item; self.TryTake(out item); }
        }

        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> tuple, out TKey key, out TValue value)
        {
            key = tuple.Key;
            value = tuple.Value;
        }

        /// <summary>
        /// Linear search in Enum.GetValues order; the first member whose ProtocolValueAttribute
        /// equals the byte wins, and members without the attribute are skipped.
        /// </summary>
        public static TEnum ConvertFromProtocolValue<TEnum>(this byte protocolValue) where TEnum : Enum
        {
            foreach (TEnum enumValue in Enum.GetValues(typeof(TEnum)))
            {
                var attribute = enumValue.GetAttributeOfType<ProtocolValueAttribute>();
                if (attribute is null)
                {
                    continue;
                }
                if (attribute.Value == protocolValue)
                    return enumValue;
            }
            return EnumUtils.GetDefaultValue<TEnum>();
        }

        public static byte ConvertToProtocolValue<TEnum>(this TEnum value) where TEnum : Enum
        {
            // Tries the value's own protocol byte, then the enum default member's byte, then 0.
            return value.GetAttributeOfType<ProtocolValueAttribute>()?.Value
                ?? EnumUtils.GetDefaultValue<TEnum>()?.GetAttributeOfType<ProtocolValueAttribute>()?.Value
                ?? 0;
        }

        /// <summary>
        /// The epoch is marked Local, and DateTime subtraction and AddSeconds ignore Kind, so no
        /// time-zone conversion happens in either direction.
        /// </summary>
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);

        public static DateTime FromUnixTimestampToDateTime(this double unixTimestamp) => Epoch.AddSeconds(unixTimestamp);

        /// <summary>
        /// Fractions of a second are dropped: 1.9 s after the epoch gives 1.
        /// </summary>
        public static double ToUnixTimestamp(this DateTime timestamp) => Math.Floor((timestamp - Epoch).TotalSeconds);

        /// <summary>
        /// Adjusts only when the sample point needs more time quanta than the baud rate provides;
        /// if either attribute is missing, the input is returned unchanged.
        /// </summary>
        public static SamplePoint ToNearestAcceptableFor(this SamplePoint samplePoint, Enum canBaudRate)
        {
            var canBaudRateProperties = canBaudRate.GetAttributeOfType<CANBaudRatePropertiesAttribute>();
            var spProperties = samplePoint.GetAttributeOfType<SamplePointPropertiesAttribute>();

            if (canBaudRateProperties is null || spProperties is null || spProperties.MinTimeQuantaCount <= canBaudRateProperties.TimeQuantaCount)
            {
                return samplePoint;
            }

            SamplePoint? nearestSamplePoint = null;
            var minDiffValue = 0.0;

            // Candidates are members whose minimum time-quanta count fits the baud rate, minus
            // those a data baud rate's exclusion list names.
            foreach (SamplePoint sp in Enum.GetValues(typeof(SamplePoint)))
            {
                var sppTmp = sp.GetAttributeOfType<SamplePointPropertiesAttribute>();

                if (sppTmp is null || sppTmp.MinTimeQuantaCount > canBaudRateProperties.TimeQuantaCount)
                {
                    continue;
                }

                if (canBaudRate is CANDeviceDataBaudRate dataBaudRate)
                {
                    var excludeForDataBaudRatesAttribute = sp.GetAttributeOfType<ExcludeForDataBaudRatesAttribute>();

                    if (!(excludeForDataBaudRatesAttribute is null) &&
                        excludeForDataBaudRatesAttribute.DataBaudRates.Contains(dataBaudRate))
                    {
                        continue;
                    }
                }

                var diff = spProperties.Value - sppTmp.Value;
                // The first candidate is taken unconditionally; a later one replaces it only when
                // its Value is below the input's and closer than the current pick. Example: input
                // 87.5 with candidates 75 then 80 picks 75 (diff 12.5), then 80 (diff 7.5).
                if (nearestSamplePoint is null || (diff > 0 && diff < minDiffValue))
                {
                    nearestSamplePoint = sp;
                    minDiffValue = diff;
                }
            }

            // With no candidate at all, the SamplePoint default from EnumUtils is used.
            return nearestSamplePoint.HasValue
                ? nearestSamplePoint.Value
                : EnumUtils.GetDefaultValue<SamplePoint>();
        }

        /// <summary>
        /// The data rate is returned unchanged unless the arbitration rate's attribute lists it as
        /// not allowed.
        /// </summary>
        public static CANDeviceDataBaudRate ToNearestAcceptableFor(this CANDeviceDataBaudRate dataBaudRate, CANDeviceArbitrationBaudRate arbitrationBaudRate)
        {
            var arbitrationBaudRateProperties = arbitrationBaudRate.GetAttributeOfType<CANArbitrationBaudRatePropertiesAttribute>();

            if (arbitrationBaudRateProperties is null || arbitrationBaudRateProperties.NotAllowedDataBaudRates is null
                || !arbitrationBaudRateProperties.NotAllowedDataBaudRates.Contains(dataBaudRate))
            {
                return dataBaudRate;
            }

            var notAllowedBaudRates = arbitrationBaudRateProperties.NotAllowedDataBaudRates;
            CANDeviceDataBaudRate? nearestDataBaudRate = null;
            var minDiffValue = 0.0;

            foreach (CANDeviceDataBaudRate cdrbTmp in Enum.GetValues(typeof(CANDeviceDataBaudRate)))
            {
                if (notAllowedBaudRates.Contains(cdrbTmp))
                {
                    continue;
                }

                // The difference is taken between the enum members' underlying numbers, and
                // candidates are chosen with the same rule as for sample points.
                var diff = dataBaudRate - cdrbTmp;

                if (nearestDataBaudRate is null || (diff > 0 && diff < minDiffValue))
                {
                    nearestDataBaudRate = cdrbTmp;
                    minDiffValue = diff;
                }
            }

            return nearestDataBaudRate.HasValue
                ? nearestDataBaudRate.Value
                : EnumUtils.GetDefaultValue<CANDeviceDataBaudRate>();
        }

        /// <summary>
        /// Throws for non-enum types; otherwise returns every declared member not marked with
        /// InternalUsageAttribute, as an array of boxed Enum values.
        /// </summary>
        public static Array GetExternalUsageValues(this Type enumType)
        {
            if (!enumType.IsEnum) throw new InvalidOperationException();

            var values = Enum.GetValues(enumType)
                .OfType<Enum>()
                .Where(x => !x.HasAttribute<InternalUsageAttribute>());

            return values.ToArray();
        }

        /// <summary>
        /// Comparing with != 0 instead of == 1 makes negative numbers work: -3 % 2 is -1, so -3
        /// counts as odd.
        /// </summary>
        public static bool IsOdd(this int value) => value % 2 != 0;

        /// <summary>
        /// Throws ArgumentException when min exceeds max; otherwise, for example, Clamp(15, 0, 10)
        /// gives 10 and Clamp(-2, 0, 10) gives 0.
        /// </summary>
        public static int Clamp(this int value, int min, int max)
        {
            if (min > max) throw new ArgumentException();
            return Math.Min(Math.Max(value, min), max);
        }

        /// <summary>
        /// The byte, ushort and uint overloads apply the same check and bounds.
        /// </summary>
        public static byte Clamp(this byte value, byte min, byte max)
        {
            if (min > max) throw new ArgumentException();
            return Math.Min(Math.Max(value, min), max);
        }

        public static ushort Clamp(this ushort value, ushort min, ushort max)
        {
            if (min > max) throw new ArgumentException();
            return Math.Min(Math.Max(value, min), max);
        }

        public static uint Clamp(this uint value, uint min, uint max)
        {
            if (min > max) throw new ArgumentException();
            return Math.Min(Math.Max(value, min), max);
        }
    }
}
