/*
 * Supplies the TRFID protocol's name and identifier, parsed on first use from the string constant,
 * and builds bus categories tagged with both.
 */
using System;
using Fdt;

namespace Brarivik.Fdt2.Datatypes.Trfid.Basic
{
    public sealed class TRFIDBasicInfo : TRFIDInfo
    {
        public const string ProtocolName = "TRFID";
        public const string ProtocolIdString = "EFD4AF80-A279-4156-AED6-4B8EB5CE95BB";

        private static Guid _ProtocolGuid;
        public static Guid ProtocolId
        {
            get {
                // A static Guid starts as Guid.Empty, so Empty means the string is not parsed yet.
                if (_ProtocolGuid == Guid.Empty)
                {
                    _ProtocolGuid = new Guid(ProtocolIdString);
                }
                return _ProtocolGuid;
            }
        }

        /// <summary>
        /// Each call returns a new BusCategory pairing the given category with this protocol's id
        /// and name.
        /// </summary>
        public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
        {
            return new BusCategory(ProtocolId, ProtocolName, category);
        }

        //Basic class does not implement any additional features
    }
}
