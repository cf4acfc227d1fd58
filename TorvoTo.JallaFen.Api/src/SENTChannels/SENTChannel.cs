namespace TorvoTo.JallaFen.Api.SENTChannels
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.CompilerServices;

	using Misc;

	using RequestMessages;
	using RequestMessages.SENTBasicConfiguration;
	using RequestMessages.SENTExtendedConfiguration;

	using Utils;


	/// <summary>
	/// Represents a single sent channel.
	/// </summary>
	/// <seealso cref="T:TorvoTo.JallaFen.Api.SENTChannels.ChannelBase" />
	public class SENTChannel : ChannelBase
	{
		private bool replaying;

		private bool autoStart;
		private bool pulsePause;
		private bool spcEnabled;
		private byte nibbleCount;
		private decimal unitTime;
		private ushort pulsePauseFramePeriod;
		private Direction direction;
		private CrcMode crcMode;
		private ForwardEchoMode fwEchoMode;
		private SlowChannelMode slowChannelMode;
		private bool swapFastDataNibbles;
		private bool slowChannelTXCrcFault;
		private bool slowTXEcho;
		private bool invertPolarity;
		private byte spcPulseLengthMin;
		private byte spcPulseLengthMax;
		private byte spcPulseLength;
		private byte spcPeriod;
		private ChannelLogMode channelLogMode;
		private LogMode logMode;

		// The properties each part's request carries; writing or setting one part accepts only
		// their changes.
		private static readonly string[] basicPropertyNames = {
			nameof(AutoStart), nameof(PulsePause), nameof(SPCEnabled), nameof(NibbleCount), nameof(CrcMode),
			nameof(Direction), nameof(UnitTime), nameof(FwEchoMode), nameof(SlowChannelMode), nameof(PulsePauseFramePeriod),
			nameof(SwapFastDataNibbles), nameof(SlowChannelTXCrcFault), nameof(SlowTXEcho), nameof(InvertPolarity)
		};
		private static readonly string[] spcPropertyNames = {
			nameof(SPCPulseLengthMin), nameof(SPCPulseLengthMax), nameof(SPCPulseLength), nameof(SPCPeriod)
		};
		private static readonly string[] loggingPropertyNames = {
			nameof(LoggingEnabled), nameof(ChannelLogMode), nameof(LogMode)
		};

		/// <summary>
		/// Gets the channel identifier.
		/// </summary>
		/// <value>
		/// The channel identifier.
		/// </value>
		public ChannelId ChannelId { get; }


		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="SENTChannel"/> is replaying.
		/// </summary>
		/// <value>
		///   <c>true</c> if replaying; otherwise, <c>false</c>.
		/// </value>
		public bool Replaying
		{
			// Replaying is raised through OnPropertyChanged rather than the tracked variant. It is
			// not part of GetConfiguration and is never sent to the device.
			get { return this.replaying; }
			set { OnPropertyChanged(ref this.replaying, value, nameof(Replaying)); }
		}

		/// <summary>
		/// Gets a value indicating whether configured as tx.
		/// </summary>
		/// <value>
		///   <c>true</c> if tx; otherwise, <c>false</c>.
		/// </value>
		public bool IsTX => this.direction == Direction.TX;

		/// <summary>
		/// Gets or sets the slow channel mode.
		/// </summary>
		/// <value>
		/// The slow channel mode.
		/// </value>
		public SlowChannelMode SlowChannelMode
		{
			get { return this.slowChannelMode; }
			set { OnTrackedPropertyChanged(ref this.slowChannelMode, value, nameof(SlowChannelMode)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a slow channel autostarts.
		/// </summary>
		/// <value>
		/// <c>true</c> if autostart; otherwise, <c>false</c>.
		/// </value>
		public bool AutoStart
		{
			get { return this.autoStart; }
			set { OnTrackedPropertyChanged(ref this.autoStart, value, nameof(AutoStart)); }
		}

		/// <summary>
		/// Gets or sets the channel's direction.
		/// </summary>
		/// <value>
		/// The channel's direction.
		/// </value>
		public Direction Direction
		{
			get { return this.direction; }
			set
			{
				// IsTX is derived from direction, so its notification is raised by hand after the
				// tracked change.
				OnTrackedPropertyChanged(ref this.direction, value, nameof(Direction));
				InvokePropertyChanged("IsTX");
			}
		}

		/// <summary>
		/// Gets or sets the crc mode.
		/// </summary>
		/// <value>
		/// The crc mode.
		/// </value>
		public CrcMode CrcMode
		{
			get { return this.crcMode; }
			set { OnTrackedPropertyChanged(ref this.crcMode, value, nameof(CrcMode)); }
		}

		/// <summary>
		/// Gets or sets the number of nibbles in the fast channel message.
		/// </summary>
		/// <value>
		/// The nibble count.
		/// </value>
		public byte NibbleCount
		{
			get { return this.nibbleCount; }
			set {
				// FrameTimeMin and FrameTimeMax depend on the nibble count, so bound views are
				// told to re-read them.
				OnTrackedPropertyChanged(ref this.nibbleCount, value, nameof(NibbleCount));
				InvokePropertyChanged(nameof(FrameTimeMax));
				InvokePropertyChanged(nameof(FrameTimeMin));
			}
		}

		/// <summary>
		/// Gets or sets the speed of the channel as defined by the SENT SAE specification.
		/// </summary>
		/// <value>
		/// The speed of the unit time in µs.
		/// </value>
		public decimal UnitTime
		{
			get { return this.unitTime; }
			set
			{
				// The frame time bounds are re-announced whenever the unit time changes, even
				// though the shown formulas use only PulsePause and NibbleCount.
				OnTrackedPropertyChanged(ref this.unitTime, value, nameof(UnitTime));
				InvokePropertyChanged(nameof(FrameTimeMax));
				InvokePropertyChanged(nameof(FrameTimeMin));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether pulse pause is selected.
		/// </summary>
		/// <value>
		///   <c>true</c> if pulse pause; otherwise, <c>false</c>.
		/// </value>
		public bool PulsePause
		{
			get { return this.pulsePause; }
			set
			{
				// PulsePause switches both bounds between "no limit" and the nibble-based formula,
				// so both are re-announced.
				OnTrackedPropertyChanged(ref this.pulsePause, value, nameof(PulsePause));
				InvokePropertyChanged(nameof(FrameTimeMax));
				InvokePropertyChanged(nameof(FrameTimeMin));
			}
		}

		/// <summary>
		/// Gets or sets the pulse pause frame period that is used transmitting the sync pulse of the sent frame.
		/// </summary>
		/// <value>
		/// The pulse pause frame period in µs.
		/// </value>
		public ushort PulsePauseFramePeriod
		{
			get { return this.pulsePauseFramePeriod; }
			set { OnTrackedPropertyChanged(ref this.pulsePauseFramePeriod, value, nameof(PulsePauseFramePeriod)); }
		}

		/// <summary>
		/// Gets or sets the forward echo mode.
		/// </summary>
		/// <value>
		/// The forward echo mode.
		/// </value>
		public ForwardEchoMode FwEchoMode
		{
			get { return this.fwEchoMode; }
			set { OnTrackedPropertyChanged(ref this.fwEchoMode, value, nameof(FwEchoMode)); }
		}

		/// <summary>
		/// Gets the minimum frame run time.
		/// </summary>
		/// <value>
		/// The frame time minimum in µs.
		/// </value>
		/// <remarks>
		/// PulsePause disabled: NO dependency
		/// PulsePause enabled: >= (120 + 27 * N) SENT clock ticks
		/// </remarks>
		public ushort FrameTimeMin
		{
			// With pulse pause off there is no lower bound, so 0 is returned; with it on the bound
			// grows with the nibble count.
			get
			{
				if (PulsePause == false)
				{
					return 0;
				}
				else
				{
					// Byte NibbleCount keeps this within ushort: N = 6 gives 120 + 162 = 282, and
					// even N = 255 gives 7005.
					var result = 120 + 27 * NibbleCount;
					return (ushort)result;
				}
			}
		}

		/// <summary>
		/// Gets the maximum frame run time.
		/// </summary>
		/// <value>
		/// The frame time maximum in µs.
		/// </value>
		/// <remarks>
		/// PulsePause disabled: NO dependency
		/// PulsePause enabled: &lt;= (848 + 12N) SENT clock ticks
		/// </remarks>
		public ushort FrameTimeMax
		{
			// With pulse pause off there is no upper bound, so UInt16.MaxValue stands for
			// "unlimited".
			get
			{
				if (PulsePause == false)
				{
					return UInt16.MaxValue;
				}
				else
				{
					// N = 6 gives 848 + 72 = 920. A byte N tops out at 848 + 3060 = 3908, which is
					// below UInt16.MaxValue.
					var result = 848 + 12 * NibbleCount;
					return (ushort)Math.Min(result, UInt16.MaxValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to swap fast data nibbles.
		/// </summary>
		/// <value>
		/// <c>true</c> if swap fast data nibbles; otherwise, <c>false</c>.
		/// </value>
		public bool SwapFastDataNibbles
		{
			get { return this.swapFastDataNibbles; }
			set { OnTrackedPropertyChanged(ref this.swapFastDataNibbles, value, nameof(SwapFastDataNibbles)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether global slow channel transmit crc is modified.
		/// </summary>
		/// <value>
		/// <c>true</c> if global slow channel transmit crc is modified; otherwise, <c>false</c>.
		/// </value>
		public bool SlowChannelTXCrcFault
		{
			get { return this.slowChannelTXCrcFault; }
			set { OnTrackedPropertyChanged(ref this.slowChannelTXCrcFault, value, nameof(SlowChannelTXCrcFault)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to echo slow channel tx messages to rx.
		/// </summary>
		/// <value>
		/// <c>true</c> if echo slow tx to rx; otherwise, <c>false</c>.
		/// </value>
		public bool SlowTXEcho
		{
			get { return this.slowTXEcho; }
			set { OnTrackedPropertyChanged(ref this.slowTXEcho, value, nameof(SlowTXEcho)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to invert polarity on the channel.
		/// </summary>
		/// <value>
		/// <c>true</c> if invert polarity; otherwise, <c>false</c>.
		/// </value>
		public bool InvertPolarity
		{
			get { return this.invertPolarity; }
			set
			{
				// InvertPolarity and SPCEnabled are mutually exclusive. Turning this on first
				// clears SPCEnabled, which raises its own tracked change. Turning it off leaves
				// SPCEnabled as it is.
				if ((value == true && this.SPCEnabled == true))
				{
					this.SPCEnabled = false;
				}

				OnTrackedPropertyChanged(ref this.invertPolarity, value, nameof(InvertPolarity));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the SPC operation of the channel is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if SPCEnabled; otherwise, <c>false</c>.
		/// </value>
		public bool SPCEnabled
		{
			get { return this.spcEnabled; }
			set
			{
				// This mirrors the rule in InvertPolarity, so enabling SPC clears polarity
				// inversion. The two setters cannot recurse endlessly, because each clears the
				// other only while the other is true.
				if ((value == true && this.InvertPolarity == true))
				{
					this.InvertPolarity = false;
				}

				OnTrackedPropertyChanged(ref this.spcEnabled, value, nameof(SPCEnabled));
			}
		}

		/// <summary>
		/// Gets or sets the SPC minimum pulse length in units of SENT Ticks (3µs ... 90µs).
		/// </summary>
		/// <value>
		/// The SPC pulse length minimum value.
		/// </value>
		public byte SPCPulseLengthMin
		{
			get { return this.spcPulseLengthMin; }
			set { OnTrackedPropertyChanged(ref this.spcPulseLengthMin, value, nameof(SPCPulseLengthMin)); }
		}


		/// <summary>
		/// Gets or sets the SPC maximum pulse length in units of SENT Ticks (3µs ... 90µs).
		/// </summary>
		/// <value>
		/// The SPC pulse length maximum value.
		/// </value>
		public byte SPCPulseLengthMax
		{
			get { return this.spcPulseLengthMax; }
			set { OnTrackedPropertyChanged(ref this.spcPulseLengthMax, value, nameof(SPCPulseLengthMax)); }
		}

		/// <summary>
		/// Gets or sets the current SPC pulse length in units of SENT Ticks (3µs ... 90µs).
		/// </summary>
		/// <value>
		/// The SPC pulse length.
		/// </value>
		public byte SPCPulseLength
		{
			get { return this.spcPulseLength; }
			set { OnTrackedPropertyChanged(ref this.spcPulseLength, value, nameof(SPCPulseLength)); }
		}

		/// <summary>
		/// Gets or sets the SPC period in 32 frame increments (32 frames ... 1632 frames).
		/// </summary>
		/// <value>
		/// The SPC period in 32 frame increments.
		/// </value>
		public byte SPCPeriod
		{
			get { return this.spcPeriod; }
			set { OnTrackedPropertyChanged(ref this.spcPeriod, value, nameof(SPCPeriod)); }
		}

		/// <summary>
		/// Gets or sets the channel log mode.
		/// </summary>
		/// <value>
		/// The channel log mode.
		/// </value>
		public ChannelLogMode ChannelLogMode

		{
			get { return this.channelLogMode; }
			set { OnTrackedPropertyChanged(ref this.channelLogMode, value, nameof(ChannelLogMode)); }
		}

		/// <summary>
		/// Gets or sets the log mode.
		/// </summary>
		/// <value>
		/// The log mode.
		/// </value>
		public LogMode LogMode
		{
			get { return this.logMode; }
			set { OnTrackedPropertyChanged(ref this.logMode, value, nameof(LogMode)); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SENTChannel"/> class.
		/// </summary>
		/// <param name="id">The channel identifier.</param>
		/// <exception cref="ArgumentException">Channel {id} is not supported.</exception>
		public SENTChannel(ChannelId id)
		{
			// Channel ids marked for internal use are refused, so a SENTChannel can only be built
			// for channels a caller may address.
			if (id.HasAttribute<InternalUsageAttribute>())
				throw new ArgumentException("Channel is not supported.");

			this.ChannelId = id;
		}


		/// <summary>
		/// Reads the configuration.
		/// </summary>
		/// <param name="port">The port.</param>
		public void ReadConfiguration(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			// This only sends the request. The reply is expected to come back through
			// SetConfiguration and is not read here.
			var requestMessage = new SENTReadCfgRequestMessage {
				ChannelId = ChannelId
			};

			requestMessage.SendTo(port);
		}

		/// <summary>
		/// Writes the configuration.
		/// </summary>
		/// <param name="port">The port.</param>
		public void WriteConfiguration(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			// The write carries all basic settings, not just the fields that changed; the nested
			// SPC and logging parts go out in their own requests.
			var requestMessage = new SENTWriteCfgRequestMessage(GetConfiguration()) {
				ChannelId = ChannelId
			};

			// Changes are accepted only after SendTo returns. If sending throws, the edits stay
			// tracked as pending, as do SPC and logging edits.
			requestMessage.SendTo(port);

			AcceptChanges(basicPropertyNames);
		}

		/// <summary>
		/// Reads the SPC configuration.
		/// </summary>
		/// <param name="port">The port.</param>
		public void ReadSPCConfiguration(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			var requestMessage = new SENTReadSPCCfgRequestMessage {
				ChannelId = ChannelId
			};

			requestMessage.SendTo(port);
		}

		/// <summary>
		/// Writes the SPC configuration.
		/// </summary>
		/// <param name="port">The port.</param>
		public void WriteSPCConfiguration(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			var requestMessage = new SENTWriteSPCCfgRequestMessage(GetSPCConfiguration()) {
				ChannelId = ChannelId
			};

			// The SPC values are sent on their own here, and only their changes are accepted, after
			// SendTo returns.
			requestMessage.SendTo(port);

			AcceptChanges(spcPropertyNames);
		}

		/// <summary>
		/// Reads the logging configuration.
		/// </summary>
		/// <param name="port">The port.</param>
		public override void ReadLoggingConfiguration(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			var requestMessage = new SENTReadLoggingInfoRequestMessage {
				ChannelId = ChannelId
			};

			requestMessage.SendTo(port);
		}

		/// <summary>
		/// Writes the logging configuration.
		/// </summary>
		/// <param name="port">The port.</param>
		public override void WriteLoggingConfiguration(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			var requestMessage = new SENTWriteLoggingInfoRequestMessage
			{
				ChannelId = ChannelId,
				LoggingEnabled = LoggingEnabled,
				ChannelLogMode = ChannelLogMode,
				LogMode = LogMode
			};

			// Logging settings are sent on their own, and only their changes are accepted, once the
			// send has completed.
			requestMessage.SendTo(port);

			AcceptChanges(loggingPropertyNames);
		}

		/// <summary>
		/// Starts the channel.
		/// </summary>
		/// <param name="port">The port.</param>
		public override void StartChannel(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			var requestMessage = new SENTStartRequestMessage {
				ChannelId = ChannelId
			};

			requestMessage.SendTo(port);
		}

		/// <summary>
		/// Stops the channel.
		/// </summary>
		/// <param name="port">The port.</param>
		public override void StopChannel(TorvoTo.JallaFen.Api.Connection.Ports.IPort port)
		{
			var requestMessage = new SENTStopRequestMessage {
				ChannelId = ChannelId
			};

			requestMessage.SendTo(port);
		}

		/// <summary>
		/// Gets the channel configuration.
		/// </summary>
		/// <returns>SENTChannelConfiguration.</returns>
		public SENTChannelConfiguration GetConfiguration()
		{
			// The SPC and logging parts are built fresh on each call, so the returned object
			// shares no instances with the channel.
			return new SENTChannelConfiguration {
				AutoStart = AutoStart,
				PulsePause = PulsePause,
				SPCEnabled = SPCEnabled,
				NibbleCount = NibbleCount,
				CrcMode = CrcMode,
				Direction = Direction,
				UnitTime = UnitTime,
				FwEchoMode = FwEchoMode,
				SlowChannelMode = SlowChannelMode,
				PulsePauseFramePeriod = PulsePauseFramePeriod,
				SwapFastDataNibbles = SwapFastDataNibbles,
				SlowChannelTXCrcFault = SlowChannelTXCrcFault,
				SlowTXEcho = SlowTXEcho,
				InvertPolarity = InvertPolarity,
				SPCConfiguration = GetSPCConfiguration(),
				LoggingConfiguration = GetLoggingConfiguration()
			};
		}

		/// <summary>
		/// Gets the SPC channel configuration.
		/// </summary>
		/// <returns>SENTChannelSPCConfiguration.</returns>
		public SENTChannelSPCConfiguration GetSPCConfiguration()
		{
			return new SENTChannelSPCConfiguration {
				SPCPulseLengthMin = SPCPulseLengthMin,
				SPCPulseLengthMax = SPCPulseLengthMax,
				SPCPulseLength = SPCPulseLength,
				SPCPeriod = SPCPeriod
			};
		}

		/// <summary>
		/// Gets the logging configuration from the SENT channel.
		/// </summary>
		/// <returns>SENTChannelLoggingConfiguration.</returns>
		public SENTChannelLoggingConfiguration GetLoggingConfiguration()
		{
			return new SENTChannelLoggingConfiguration()
			{
				LoggingEnabled = LoggingEnabled,
				ChannelLogMode = ChannelLogMode,
				LogMode = LogMode,
			};
		}

		/// <summary>
		/// Sets the channel configuration.
		/// </summary>
		/// <param name="config"></param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "config is not user provided")]
		public virtual void SetConfiguration(SENTChannelConfiguration config)
		{
			AutoStart = config.AutoStart;
			CrcMode = config.CrcMode;
			Direction = config.Direction;
			FwEchoMode = config.FwEchoMode;
			NibbleCount = config.NibbleCount;
			PulsePause = config.PulsePause;
			PulsePauseFramePeriod = config.PulsePauseFramePeriod;
			SlowChannelMode = config.SlowChannelMode;
			// SPCEnabled is applied before InvertPolarity. If a configuration has both set to
			// true, the later InvertPolarity assignment clears SPCEnabled, so InvertPolarity wins.
			SPCEnabled = config.SPCEnabled;
			UnitTime = config.UnitTime;
			SlowChannelTXCrcFault = config.SlowChannelTXCrcFault;
			SwapFastDataNibbles = config.SwapFastDataNibbles;
			SlowTXEcho = config.SlowTXEcho;
			InvertPolarity = config.InvertPolarity;

			// A null SPC or logging sub-configuration is skipped and the channel keeps its current
			// values for that part, rather than resetting them.
			if (config.SPCConfiguration != null)
				SetSPCConfiguration(config.SPCConfiguration);
			if (config.LoggingConfiguration != null)
				SetLoggingConfiguration(config.LoggingConfiguration);

			// Accepting changes only after every setter has run means that loading a configuration
			// received from the device does not leave the channel marked as changed.
			AcceptChanges();
		}

		/// <summary>
		/// Sets the SPC channel configuration.
		/// </summary>
		/// <param name="spcConfig"></param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "spcConfig is not user provided")]
		public void SetSPCConfiguration(SENTChannelSPCConfiguration spcConfig)
		{
			// Min and max are assigned before the current pulse length, but no range check is made
			// between them here.
			SPCPulseLengthMin = spcConfig.SPCPulseLengthMin;
			SPCPulseLengthMax = spcConfig.SPCPulseLengthMax;
			SPCPulseLength = spcConfig.SPCPulseLength;
			// SPCPeriod counts in steps of 32 frames: a value of 1 means 32 frames and 51 means
			// 1632 frames.
			SPCPeriod = spcConfig.SPCPeriod;

			// Only the SPC changes are accepted here; a SetConfiguration call accepts the rest at
			// its end.
			AcceptChanges(spcPropertyNames);
		}

		/// <summary>
		/// Sets the SENT channel logging configuration.
		/// </summary>
		/// <param name="loggingConfig"></param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "loggingConfig is not user provided")]
		public void SetLoggingConfiguration(SENTChannelLoggingConfiguration loggingConfig)
		{
			// LoggingEnabled is a base-class property and is set together with the two log modes
			// declared here.
			LoggingEnabled = loggingConfig.LoggingEnabled;
			ChannelLogMode = loggingConfig.ChannelLogMode;
			LogMode = loggingConfig.LogMode;

			AcceptChanges(loggingPropertyNames);
		}

		/// <summary>
		/// Returns a <see cref="string" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="string" /> that represents this instance.</returns>
		public override string ToString()
		{
			// Only the change-tracking state is shown, which helps when inspecting channels in a
			// debugger or a log.
			return String.Format("Changed = {0}", IsChanged);
		}
	}
}
