using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    /// <summary>
    /// The CommunicationControllerWithChannels class extends the communication controller with the handling of child DTMs (channels).
    /// <para>It must be inherited by a class that implements a device depending communication behavior </para>
    /// </summary>
    public abstract class CommunicationControllerWithChannels : CommunicationController
    {
        /// <summary>
        /// Returns the device model to which the communication controller belongs to.
        /// </summary>
        private DeviceModelWithChannels DeviceModel
        {
            get
            {
                // The cast succeeds because the constructor only accepts a
                // DeviceModelWithChannels.
                return (DeviceModelWithChannels)GetDeviceModel();
            }
        }
        private static readonly ILog log = LogManager.GetLogger(typeof(CommunicationControllerWithChannels));

        private bool _hasChilds;
        private bool _hasActiveChilds;

        protected CommunicationControllerWithChannels(IDtmComponent dtmComponent, DeviceModelWithChannels deviceModel) : base(dtmComponent, deviceModel)
        {
            _hasChilds = false;
            _hasActiveChilds = false;
        }

        /// <summary>
        /// Clean-up all pending transactions.
        /// </summary>
        protected override void OnBeginParentChannelDisconnect()
        {
            // Child connections are aborted before the parent channel disconnect begins, because
            // the base Disconnect calls this hook before BeginDisconnect.
            DeviceModel.AbortChildConnections();
        }

        public override string GetCommunicationState()
        {
            lock (SyncObject)
            {
                return String.Format("{0}, HasActiveChilds={1}, HasChilds={2}", base.GetCommunicationState(),
                    _hasActiveChilds, _hasChilds);
            }
        }

        protected override bool IsConnectNeedeOnStartCommunication
        {
            get
            {
                // The added ConnectMode check repeats the base condition, so this override returns
                // the same value as the base.
                return base.IsConnectNeedeOnStartCommunication || (ConnectMode == ConnectMode.OnlineAlways);
            }
        }

        protected override void ParentChannelAbortCallback(AbortMessage abortMessage)
        {
            // First turn off all children DTMs
            DeviceModel.AbortChildConnections();
        }

        /// <summary>
        /// Returns true, if the component has child DTMs (channels).
        /// </summary>
        public bool HasChilds
        {
            get
            {
                lock (SyncObject)
                {
                    return _hasChilds;
                }
            }
            set
            {
                lock (SyncObject)
                {
                    _hasChilds = value;
                }
            }
        }

        /// <summary>
        /// Returns true, if at least one child DTM (channel) is connected.
        /// </summary>
        public bool HasActiveChilds
        {
            get
            {
                lock (SyncObject)
                {
                    return _hasActiveChilds;
                }
            }
            set
            {
                lock (SyncObject)
                {
                    _hasActiveChilds = value;
                }
            }
        }

        /// <summary>
        /// Returns true, if the activate child DTM (channel) connect is waiting for parent channel connection.
        /// </summary>
        public bool IsConnectPending
        {
            get
            {
                lock (SyncObject)
                {
                    // True when an active child needs the parent connection and the controller is
                    // allowed and idle, so a Connect would be accepted.
                    return _hasActiveChilds && CanConnect;
                }
            }
        }

        /// <summary>
        /// Returns true, if a child DTM (channel) can be connected. The connection to children is possible if CommunicationAllowed is set to on.
        /// </summary>
        public bool CanConnectChild
        {
            get
            {
                lock (SyncObject)
                {
                    // Children may connect while the parent is still connecting or not connected
                    // at all. Only stopped communication or a running disconnect blocks them.
                    return CommunicationAllowed && !DisconnectInProgress;
                }
            }
        }

        /// <summary>
        /// Returns true, if the activate child DTM (channel) disconnect is waiting for parent channel disconnect.
        /// </summary>
        public bool IsDisconnectPending
        {
            get
            {
                lock (SyncObject)
                {
                    // True when no child is active any more and the parent connection can be
                    // closed.
                    return !_hasActiveChilds && CanDisconnect;
                }
            }
        }
    }
}
