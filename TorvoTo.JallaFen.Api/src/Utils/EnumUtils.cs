/*
 * Reads enum metadata: the default member named by a DefaultValueAttribute on the enum type, and
 * the members a firmware version may use according to MinFirmwareVersionRequiredAttribute on each
 * member.
 */
using TorvoTo.JallaFen.Api.Misc;
using System;
using System.Linq;

namespace TorvoTo.JallaFen.Api.Utils
{
    public static class EnumUtils
    {
        public static TEnum GetDefaultValue<TEnum>() where TEnum : Enum
        {
            var type = typeof(TEnum);

            // The attribute is looked up on the enum type itself, not on a member; without it,
            // default(TEnum) is the value with underlying number 0, even if no member has that
            // value.
            var defaultValue = (Attribute.GetCustomAttribute(type, typeof(System.ComponentModel.DefaultValueAttribute)) as System.ComponentModel.DefaultValueAttribute)?.Value;
            if (defaultValue is null)
            {
                defaultValue = default(TEnum);
            }

            return (TEnum)defaultValue;
        }

        public static TEnum[] GetAllowedValues<TEnum>(int firmwareVersionMajor, int firmwareVersionMinor) where TEnum : Enum
        {
            var values = (TEnum[])Enum.GetValues(typeof(TEnum));

            // Members without the attribute are always kept; members with it are kept only when
            // Passed returns true for the given major and minor version.
            return values
                .Where(x => (x.GetAttributeOfType<MinFirmwareVersionRequiredAttribute>()?.Passed(firmwareVersionMajor, firmwareVersionMinor) ?? true))
                .ToArray();
        }
    }
}
