/*
 * Holds one parameter by id, instance number and value, all set after the empty constructor.
 */
namespace Brarivik.Protocols.EthernetIp
{
    public class EipParameter  
    {
        public string ParameterId
        {
            get;
            set;
        }
        public int Instance
        {
            get;
            set;
        }
        public string Value
        {
            get;
            set;
        }

        public EipParameter()
        {
        }
    }
}
