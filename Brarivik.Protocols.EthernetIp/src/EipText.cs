/*
 * Holds one text in one language; lookups match the text id and the language together. Only these
 * three properties are marked as data members.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EipText
    {
        [DataMember]
        public string TextId { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string Text { get; set; }

        public EipText()
        {
        }

        public EipText(string textId, string language, string text)
        {
            TextId   = textId;
            Language = language;
            Text     = text;
        }
    }
}
