/*
 * Holds one numbered attribute with its text id, buffer string and the items it is made of.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class EipAttribute
    {
        public string TextId { get; set; }

        public string Buffer { get; set; }

        public int Attribute { get; set; }

        public List<EipAttributeItem> EipAttributeItems { get; set; }

        public EipAttribute()
        {
            // Starts the item list empty rather than null, so items can be added at once.
            EipAttributeItems = new List<EipAttributeItem>();
        }
    }
}
