/*
 * Holds one item of an attribute: its type and subtype, its bit position and length, a default
 * value, and the ids of its text, enum and description text.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EipAttributeItem
    {
        public string Id { get; set; }

        public string TextId { get; set; }

        public string EnumId { get; set; }

        public TypeEnum Type { get; set; }

        public string SubType { get; set; }

        public int BitPosition { get; set; }

        public int BitLength { get; set; }

        public string DefaultValue { get; set; }

        public string DesciptionTextId { get; set; }

        /// <summary>
        /// Defaults to -1 rather than 0 when not set.
        /// </summary>
        public int Instance { get; set; } = -1;
    }
}
