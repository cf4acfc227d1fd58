using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Response of the DatasetLoadRequestMessage to load the data in the DTM from Fdt by the host.
	/// </summary>
	[DataContract]
	public sealed class DatasetLoadResponseMessage : DtmResponseMessage 
	{
        [DataMember]
        public VariableContainer VarialbleContainer { get; private set; }

		[DataMember]
		public string PathDtm
		{
			get;
			private set;
		}

        /// <summary>
        /// Both values are stored as given. The container is shared with the caller, and a null
        /// path is not rejected.
        /// </summary>
        public DatasetLoadResponseMessage(VariableContainer container, string path)
        {
            VarialbleContainer = container;
            PathDtm = path;
        }
    }
}
