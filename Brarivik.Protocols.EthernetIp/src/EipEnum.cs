/*
 * Groups one enum's items, each a text id with a value, under the enum's id.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class EipEnum
    {
        public string EnumId { get; set; }

        public List<EipEnumItem> EnumItems { get; set; }

        public EipEnum()
        {
            EnumItems = new List<EipEnumItem>();
        }

        public EipEnum(string enumId, List<EipEnumItem> enumItems)
        {
            // Keeps the given list itself; a null list stays null.
            EnumItems = enumItems;
            EnumId    = enumId;
        }

    }
}
