/*
 * Holds the whole parameter set: the classes with their attributes, the texts in each language,
 * and the enums. EipParameterHelpers looks up texts and enums in it.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class EipParameterContainer
    {
        public List<EipClass> Classes { get; set; }

        public List<EipText> Texts { get; set; }

        public List<EipEnum> Enums { get; set; }

        public EipParameterContainer()
        {
            Classes = new List<EipClass>();
            Texts   = new List<EipText>();
            Enums   = new List<EipEnum>();
        }

        public EipParameterContainer(List<EipClass> classes, List<EipText> texts, List<EipEnum> enums)
        {
            // Keeps the given lists themselves, so a null list stays null.
            Classes = classes;
            Texts   = texts;
            Enums   = enums;
        }
    }
}
