/*
 * Serializable snapshot of an analogue output channel's settings, filled and applied by
 * AnalogueOutputChannel.GetConfiguration and SetConfiguration.
 */
using System;
using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
	/// <summary>
	/// Only members marked DataMember, here and in the base, take part in data-contract
	/// serialization.
	/// </summary>
	[DataContract()]
	public class AnalogueOutputChannelConfiguration : AnalogueChannelBaseConfiguration
	{
		#region Properties
		[DataMember]
		public UInt16 MinOut { get => _MinOut; set => _MinOut = value; }
		[DataMember]
		public UInt16 MaxOut { get => _MaxOut; set => _MaxOut = value; }
		[DataMember]
		public Int16 VoltageOutputMultiplier { get => _VoltageOutputMultiplier; set => _VoltageOutputMultiplier = value; }
		#endregion

		#region Private Members
		private UInt16 _MinOut;
		private UInt16 _MaxOut;
		private Int16 _VoltageOutputMultiplier;
		#endregion
	}
}
