/*
 * Holds one numbered class with ids for its title, button and description texts, and the list of
 * its attributes.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class EipClass
    {
        public string TextId { get; set; }

        public string ButtonTextId { get; set; }

        public string DescriptionTextId { get; set; }

        public int Class { get; set; }

        public List<EipAttribute> EipAttributes { get; set; }

        public EipClass()
        {
            // Starts the attribute list empty rather than null.
            EipAttributes = new List<EipAttribute>();
        }
    }
}
