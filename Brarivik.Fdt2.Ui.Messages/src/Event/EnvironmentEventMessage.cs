using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.Event
{
	/// <summary>
	/// A message to provide a changing environment from the dtm to its host or the service middleware.
	/// </summary>
	[DataContract]
	public sealed class EnvironmentEventMessage : DtmEventMessage
	{	
		/// <summary>
		/// Action of the environment changed event
		/// </summary>
		[DataMember]
		public string Key
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Value of the environment changed event.
		/// </summary>
		[DataMember]
		public object Value
		{
			// Typed object, so its runtime type must be one the data contract serializer knows,
			// such as a primitive.
			get;
			private set;
		}
			
		/// <summary>
		/// A message to provide a changing environment from the dtm to its host or the service middleware.
        /// Messages will be send if for example the ProjectMode appears.
		/// </summary>
        /// <param name="key">Action of the environment changed event</param>
        /// <param name="value">Value of the environment changed event</param>
		public EnvironmentEventMessage(string key, object value)
		{
			Value = value;
			Key = key;
		}
		
		public override string ToString() 
		{
			// E.g. Key "ProjectMode" with Value true gives "Environment changed: ProjectMode =
			// True". A null Value leaves nothing after "=".
			return string.Format("{0} {1} = {2}", "Environment changed:", Key, Value);
		}
	}
}
