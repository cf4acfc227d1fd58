/*
 * Abstract channel that subclasses start, stop and read or write logging configuration for through
 * an IPort, plus three bool flags for its state. Running and Logging are set through ModelBase's
 * OnPropertyChanged, while LoggingEnabled goes through OnTrackedPropertyChanged, so only that flag
 * takes the tracked path.
 */
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api
{
    public abstract class ChannelBase : ModelBase
    {
        private bool running;
        private bool logging;
        private bool loggingEnabled;

        public abstract void StartChannel(IPort port);

        public abstract void StopChannel(IPort port);

        public abstract void ReadLoggingConfiguration(IPort port);

        public abstract void WriteLoggingConfiguration(IPort port);

        public bool Running
        {
            get => running;
            set => this.OnPropertyChanged(ref running, value, nameof(Running));
        }
        
        public bool Logging
        {
            get => logging;
            set => this.OnPropertyChanged(ref logging, value, nameof(Logging));
        }

        public bool LoggingEnabled
        {
            get => loggingEnabled;
            set => this.OnTrackedPropertyChanged(ref loggingEnabled, value, nameof(LoggingEnabled));
        }

        /// <summary>
        /// The fields are assigned directly rather than through the properties, so no change
        /// handler runs during construction.
        /// </summary>
        protected ChannelBase()
        {
            running = false;
            logging = false;
            loggingEnabled = false;
        }

    }
}
