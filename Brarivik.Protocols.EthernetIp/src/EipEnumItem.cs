/*
 * Pairs one enum value string with the id of its text.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EipEnumItem
    {
        public string TextId { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Leaves both fields null until they are set.
        /// </summary>
        public EipEnumItem()
        {

        }

        public EipEnumItem(string textId, string value)
        {
            TextId = textId;
            Value  = value;
        }
    }
}
