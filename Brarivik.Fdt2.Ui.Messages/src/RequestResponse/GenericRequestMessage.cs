using System;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// A generic request message to send a message with Context, Action and Value to other gateway or dtm or host.
	/// This message is send from the host to the dtm.
	/// </summary>
	[DataContract]
	public sealed class GenericRequestMessage : DtmRequestMessage 
	{
		/// <summary>
		/// The current context.
		/// </summary>
		[DataMember]
		public string Context 
		{ 
			get;
			set;
		}
		
		/// <summary>
		/// The current action
		/// </summary>
		[DataMember]
		public string Aktion
		{ 
			// The serialized member name comes from the property name, so renaming it changes the
			// message format.
			get;
			set;
		}

		/// <summary>
		/// The current value
		/// </summary>
		[DataMember]
		public string Value
		{ 
			get;
			set;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="context">current context</param>
		/// <param name="aktion">current aktion</param>
		/// <param name="value">current value</param>
		public GenericRequestMessage(string context = "", string aktion = "", string value = "")
		{
			// Omitted arguments become empty strings, while an explicit null stays null.
			Context = context;
			Aktion = aktion;
			Value = value;
		}
	}
}
