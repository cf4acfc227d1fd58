using Fdt;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarivik.Model.DataModel.Extensions
{
    public static class CBaseModuleExtension
    {
        public static BusCategory GetSupportedBusCategory(this CBase_Module moduleType)
        {
            // Returns null when no supported category exists; only the first match is used.
            return moduleType.GetBusCategories().FirstOrDefault(x => x.CommunicationType == BusCategory.CategoryType.Supported);
        }

        public static IEnumerable<BusCategory> GetRequiredBusCategories(this CBase_Module moduleType)
        {
            return moduleType.GetBusCategories().Where(x => x.CommunicationType == BusCategory.CategoryType.Required);
        }

        /// <summary>
        /// Gets all bus categories (required and supported) of the module type, skipping the first entry.
        /// </summary>
        /// <returns>Collection of bus categories</returns>
        public static IEnumerable<BusCategory> GetBusCategories(this CBase_Module moduleType)
        {
            var busCategories = new List<BusCategory>();

            // Reads through null-conditional access, so a missing module or spec gives an empty
            // list, not an exception.
            var categories = moduleType?.Spec?.fdtDeviceTypeInformation.busCategories;

            if (categories == null || categories.Length <= 1)
                return busCategories;

            // The first entry is always skipped, so a single-entry array yields nothing, which is
            // why lengths up to one return early.
            foreach (var bc in categories.Skip(1))
            {
                // Entries whose communication type is not a CategoryType name (case-insensitive)
                // are dropped silently.
                if (Enum.TryParse(bc.CommunicationTypeEntry, true, out BusCategory.CategoryType categoryType))
                {
                    // Guid.Parse throws on a malformed busCategory string, and nothing here
                    // catches it.
                    var addedBc = new BusCategory(
                        Guid.Parse(bc.busCategory),
                        bc.busCategoryName,
                        categoryType);

                    busCategories.Add(addedBc);
                }
            }

            return busCategories;
        }

        public static string GetDeviceType(this CBase_Module module)
        {
            return module.Spec.desc["FDTdeviceTypeId"].ToString();
        }

        public static string GetSubDeviceType(this CBase_Module module)
        {
            return module.Spec.desc["FDTsubDeviceType"].ToString();
        }

        public static int GetDeviceTypeId(this CBase_Module module)
        {
            var deviceType = module.Spec.desc["FDTdeviceTypeId"].ToString();

            // A non-numeric FDTdeviceTypeId is reported as an ArgumentException that includes the
            // raw text.
            if (!int.TryParse(deviceType, out var deviceTypeId))
                throw new ArgumentException($"Could not convert {deviceType} to an integer value!");

            return deviceTypeId;
        }

        public static DeviceTypeIdInfo GetDeviceTypeInfo(this CBase_Module module)
        {
            return DeviceTypeIdInfo.FromString(module.Spec.desc["FDTsubDeviceType"].ToString());
        }

        public static string GetFdt2Id(this CBase_Module moduleType, string format)
        {
            try
            {
                // The cast requires the stored value to be a boxed int; any other type fails and
                // is rewrapped with the module's GUI name.
                int id = (int)moduleType.Spec.desc["FDT2ID"];
                return id.ToString(format);
            }
            catch (Exception e)
            {
                throw new Exception($"Could not retrieve FDT2ID from {moduleType.Gui.name}!", e);
            }
        }

        public static string GetModuleImagePath(this CBase_Module moduleType, string fdt2Id)
        {
            try
            {
                // Only an integer id reaches the SQL text, so the query holds digits and an
                // optional sign, formatted culture-invariantly.
                if (!long.TryParse(fdt2Id, System.Globalization.NumberStyles.Integer,
                        System.Globalization.CultureInfo.InvariantCulture, out var numericId))
                    return string.Empty;

                var obj = moduleType.mDB.Execute(
                    $"Select ModuleImage from ModuleTypes where FDT2ID = {numericId.ToString(System.Globalization.CultureInfo.InvariantCulture)}")
                    .Fields["ModuleImage"];

                // A database NULL is mapped to an empty string as well.
                return obj != DBNull.Value ? obj.ToString() : string.Empty;
            }
            catch (Exception)
            {
                // Any failure, including a missing row or field, degrades to an empty path.
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// The device type id information of a module type, handling both the legacy and new format.
    /// If the module is an unparameterized one, the subsubdevicetypeid is not set and zero.
    /// </summary>
    public class DeviceTypeIdInfo
    {
        /// <summary>
        /// Combi-Modul / sub module or the unparameterized module revision type? 
        /// In the new format corresponds to the revision type.
        /// </summary>
        public int CombiModule { get; set; }

        /// <summary>
        /// First number after the slash. Corresponds to the SU online key of 
        /// the unparameterized modules or the location of custom modules.
        /// </summary>
        public int OnlineKey { get; set; }

        /// <summary>
        /// Zero if unparameterized, otherwise the module ID in the database.
        /// </summary>
        public int SubSubDeviceTypeId { get; set; }


        public DeviceTypeIdInfo(int onlineKey, int combiModule = 0, int subSubDeviceTypeId = 0)
        {
            OnlineKey = onlineKey;
            CombiModule = combiModule;
            SubSubDeviceTypeId = subSubDeviceTypeId;
        }

        /// <summary>
        /// Creates an info instance from a string of the scheme: SubChannelType/Combi-Module[,Rev-Type]/SubSubDeviceTypeId.
        /// This method handles the old and new format.
        /// </summary>
        /// <param name="deviceTypeId">The device type id in string format.</param>
        public static DeviceTypeIdInfo FromString(string deviceTypeId)
        {
            var info = deviceTypeId.Split('/');
            // Split always returns at least one element, so this check never fires; an empty
            // string gives an all-zero info.
            if (info.Length == 0) throw new ArgumentException("FDTsubDeviceType property is empty!");

            // Padding to three entries with nulls lets shorter strings parse; for example "1A/2"
            // gives info = {"1A", "2", null}.
            Array.Resize(ref info, 3);

            // The first part is read as hex: "1A" gives an online key of 26. Parse failures leave
            // zero.
            int.TryParse(info[0], System.Globalization.NumberStyles.AllowHexSpecifier, null, out var onlineKey);

            // The new format carries "combi,revision" in the second part; the revision then fills
            // SubSubDeviceTypeId and any third part is ignored.
            if (info[1] != null && info[1].Contains(','))
            {
                var twoParts = info[1].Split(',');
                int.TryParse(twoParts[0], out var combiModule);
                // With nothing after the comma, the revision is zero.
                int.TryParse(twoParts[1], out var revType);

                return new DeviceTypeIdInfo(onlineKey, combiModule, revType);
            }

            int.TryParse(info[1], out var cm);
            // TryParse on a null third part leaves the id at zero, as for unparameterized modules.
            int.TryParse(info[2], out var id);

            return new DeviceTypeIdInfo(onlineKey, cm, id);
        }
    }
}
