/*
 * Exposes the adapter operations over an MQTT broker, with a remote proxy on the other side. The
 * cached client is created lazily by the MqttClientConnection property, which connects (over TLS
 * when both certificate paths are given) and subscribes to the five response topics. Each send,
 * receive, control or frame operation goes through MqttHelper.RequestAndResponse(Async): it
 * publishes on the matching request topic and waits for the response or error topic, throwing on
 * an error reply or timeout. When the broker closes the connection the cached client is dropped,
 * so the next access reconnects and resubscribes.
 */
namespace Brarivik.Protocols.Mtxp.Connector.Adapter
{
    using FrameConverter;

    using uPLibrary.Networking.M2Mqtt;
    using uPLibrary.Networking.M2Mqtt.Exceptions;
    using uPLibrary.Networking.M2Mqtt.Utility;
    using uPLibrary.Networking.M2Mqtt.Messages;

    using System;
    using System.Linq;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading.Tasks;

    using Brarivik.Protocols.Mtxp.Connector.Mqtt;
    using Brarivik.Protocols.Mtxp.Connector.Enums;
    using Brarivik.Protocols.Mtxp.Connector.Exceptions;

    public class ComAdapterProxy : ComAdapterBase
    {
        /// <summary>
        /// The group id, group secret and server id become the last topic segment, the first 23 hex
        /// chars of a SHA-256 of "group-secret-server", so they must match the proxy's values
        /// exactly.
        /// </summary>
        readonly string _brokerUrl;
        readonly string _clientId;
        readonly string _serverId;
        readonly string _groupId;
        readonly string _groupSecret;
        readonly string _user;
        readonly string _password;
        readonly string _caCertPath;
        readonly string _srvCertPath;

        private MqttClient _mqttClientConnection;

        /// <summary>
        /// Every operation reads this property, so any of them can trigger the initial connect, and
        /// any connect failure surfaces from whatever call touched it first.
        /// </summary>
        private MqttClient MqttClientConnection
        {
            get
            {
                if (_mqttClientConnection == null)
                {
                    _mqttClientConnection = ConnectToMqtt();
                }

                return _mqttClientConnection;
            }
        }

        public ComAdapterProxy(string aBrokerUrl, string aClientId, string aServerId, string aGroupId, string aGroupSecret,
            string aUser = null, string aPassword = null, string aCaCertPath = null, string aSrvCertPath = null)
        {
            _brokerUrl = aBrokerUrl;
            _clientId = aClientId;
            _serverId = aServerId;
            _groupId = aGroupId;
            _groupSecret = aGroupSecret;
            _user = aUser;
            _password = aPassword;
            _caCertPath = aCaCertPath;
            _srvCertPath = aSrvCertPath;
        }

        /// <summary>
        /// Connect the instance to MQTT broker and send MTXP connect type
        /// </summary>
        public override void Connect()
        {
            // init connection
            var tmp = MqttClientConnection;

            // The MQTT connect and subscribe above must finish first, or the proxy's control reply
            // could be published before the response topic is subscribed.
            SendDeviceConnect();
        }

        /// <summary>
        /// Connects to MQTT
        /// </summary>
        /// <returns>MqttClient</returns>
        private MqttClient ConnectToMqtt()
        {
            // create client instance 
            MqttClient mMqttClient;

            // TLS is used only when both paths are set; if either is null or empty the plain
            // constructor is used with the library's default port.
            if (string.IsNullOrEmpty(_caCertPath) || string.IsNullOrEmpty(_srvCertPath))
            {
                mMqttClient = new MqttClient(_brokerUrl);
            }
            else
            {
                var caCert = X509Certificate.CreateFromCertFile(_caCertPath);
                var clientCert = X509Certificate.CreateFromCertFile(_srvCertPath);

                // TLS always targets port 8883 regardless of the broker URL. CertHandler is only
                // registered here, so _caCertPath is non-empty whenever it runs.
                mMqttClient = new MqttClient(_brokerUrl, 8883, true, caCert, clientCert,
                    MqttSslProtocols.TLSv1_2, CertHandler, SelectClientCertificate);
            }

            if (mMqttClient == null)
            {
                throw new BrarivikException("no connection to broker " + _brokerUrl);
            }

            // connect to mqtt and check return code
            byte mReturn = 0;
            // A null user means an anonymous connect. With a user set, the password is passed as
            // is, even when null.
            if (_user != null)
            {
                mReturn = mMqttClient.Connect(_clientId, _user, _password);
            }
            else
            {
                mReturn = mMqttClient.Connect(_clientId);
            }

            // Connect returns the broker's CONNACK code; 0 is accepted, and for example a code of
            // 5 raises "Error 5 while connecting to mqtt-broker".
            if (mReturn > 0)
            {
                throw new BrarivikNetworkException(string.Format("Error {0} while connecting to mqtt-broker", mReturn));
            }

            // Subscribe to all possible response topics
            mMqttClient.Subscribe(new string[] { 
                MqttHelper.GetResponseCommandTopic(MtxpProxyCommandTypes.mtxp, _groupId, _groupSecret, _serverId, _clientId), 
                MqttHelper.GetResponseCommandTopic(MtxpProxyCommandTypes.control, _groupId, _groupSecret, _serverId, _clientId), 
                MqttHelper.GetResponseCommandTopic(MtxpProxyCommandTypes.error, _groupId, _groupSecret, _serverId, _clientId),
                MqttHelper.GetResponseCommandTopic(MtxpProxyCommandTypes.rawread, _groupId, _groupSecret, _serverId, _clientId),
                MqttHelper.GetResponseCommandTopic(MtxpProxyCommandTypes.rawwrite, _groupId, _groupSecret, _serverId, _clientId)
            },
                                  new byte[] { 
                MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE,
                MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE,
                MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE,
                MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE,
                MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE
            });

            // Registered after the subscriptions, so a failed connect never leaves a handler on a
            // half-built client.
            mMqttClient.ConnectionClosed += MqttConnectionClosed;
            return mMqttClient;
        }

        /// <summary>
        /// Validates the broker certificate against the system trust or the configured CA certificate
        /// </summary>
        private bool CertHandler(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }

            // Only chain errors go on to the CA check; a name mismatch, a missing certificate or
            // any other flag is rejected outright.
            if (certificate == null || (errors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None)
            {
                return false;
            }

            var mCaCert = new X509Certificate2(X509Certificate.CreateFromCertFile(_caCertPath));
            using (var mChain = new X509Chain())
            {
                mChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                // This flag lets the chain build to a root that is not in the system store; the
                // thumbprint test below then requires that root to be the configured CA.
                mChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                mChain.ChainPolicy.ExtraStore.Add(mCaCert);

                if (!mChain.Build(new X509Certificate2(certificate)))
                {
                    return false;
                }

                // The last chain element is the root, e.g. broker cert, then CA, so it is element
                // 1 of a two-element chain.
                var mRoot = mChain.ChainElements[mChain.ChainElements.Count - 1].Certificate;
                return mRoot.Thumbprint == mCaCert.Thumbprint;
            }
        }

        private X509Certificate SelectClientCertificate(object sender, string targetHost, X509CertificateCollection localCertificates, X509Certificate remoteCertificate, string[] acceptableIssuers)
        {
            // Offers the first local certificate, or null when there are none.
            return (localCertificates != null && localCertificates.Count > 0) ? localCertificates[0] : null;
        }

        /// <summary>
        /// Clearing the field makes the next MqttClientConnection access build a fresh,
        /// resubscribed client.
        /// </summary>
        private void MqttConnectionClosed(object sender, EventArgs e)
        {
            _mqttClientConnection = null;
        }

        /// <summary>
        /// Disconnect this instance from MQTT of MTXP
        /// </summary>
        public override void Disconnect()
        {
            // Reading the property connects first if no client is cached. The device DISCONNECT is
            // sent while MQTT is still up, since it needs a reply over the same client.
            if ((MqttClientConnection != null) && (MqttClientConnection.IsConnected))
            {
                // first send ask device for disconnect
                SendDeviceDisconnect();

                // then disconnect 
                MqttClientConnection.Disconnect();

                // base disconnect
                base.Disconnect();
            }
        }

        /// <summary>
        /// Sends to MTXP proxy the DEVICE CONNECT type (== request for starting connection)
        /// </summary>
        /// <returns><c>true</c>, if device connect was sent, <c>false</c> otherwise.</returns>
        private bool SendDeviceConnect()
        {
            return SendControlToken("CONNECT");
        }

        /// <summary>
        /// Sends to MTXP proxy the DEVICE DISCONNECT type (== request for stopping connection)
        /// </summary>
        /// <returns><c>true</c>, if device disconnect was sent, <c>false</c> otherwise.</returns>
        private bool SendDeviceDisconnect()
        {
            return SendControlToken("DISCONNECT");
        }

        private bool SendControlToken(string aToken)
        {
            var mRequestData = Encoding.ASCII.GetBytes(aToken);
            // The reply payload is ignored; an error reply or timeout throws from here, so the
            // result is always true when the method returns.
            MqttHelper.RequestAndResponse(MqttClientConnection, _groupId, _groupSecret, _serverId, _clientId, MtxpProxyCommandTypes.control, mRequestData, ReceiveTimeout);
            return true;
        }

        public override void SendBytes(byte[] aBuffer)
        {
            // ReceiveTimeout is not passed here, so MqttHelper's default of 500 ms applies.
            MqttHelper.RequestAndResponse(MqttClientConnection, _groupId, _groupSecret, _serverId, _clientId, MtxpProxyCommandTypes.rawwrite, aBuffer);
        }

        public override async Task SendBytesAsync(byte[] aBuffer)
        {
            await MqttHelper.RequestAndResponseAsync(MqttClientConnection, _groupId, _groupSecret, _serverId, _clientId, MtxpProxyCommandTypes.rawwrite, aBuffer);
        }

        public override byte[] ReceiveBytes(int count)
        {
            // The requested count travels as decimal ASCII text, e.g. 16 becomes the two bytes
            // "16"; the reply is the raw data.
            var mRequestData = Encoding.ASCII.GetBytes(String.Format("{0}", count));
            return MqttHelper.RequestAndResponse(MqttClientConnection, _groupId, _groupSecret, _serverId, _clientId, MtxpProxyCommandTypes.rawread, mRequestData);
        }


        public override async Task<byte[]> ReceiveBytesAsync(int count)
        {
            var mRequestData = Encoding.ASCII.GetBytes(String.Format("{0}", count));
            return await MqttHelper.RequestAndResponseAsync(MqttClientConnection, _groupId, _groupSecret, _serverId, _clientId, MtxpProxyCommandTypes.rawread, mRequestData);
        }


        protected internal override MtxpFrame SendAndReceiveMtxpFrame(MtxpFrame aFrame, bool aCheckFlag = true)
        {
            try
            {
                var frameTask = SendAndReceiveMtxpFrameAsync(aFrame, aCheckFlag);
                // Blocks on the async version so both paths share one implementation.
                frameTask.Wait();
                return frameTask.Result;
            }
            catch (AggregateException ae)
            {
                // Rethrowing the inner exception lets callers catch the BrarivikException types
                // directly rather than the AggregateException wrapper.
                throw ae.InnerException;
            }
        }


        protected internal override async Task<MtxpFrame> SendAndReceiveMtxpFrameAsync(MtxpFrame aFrame, bool aCheckFlag = true)
        {
            byte[] mSendData = _mtxpFrameConverter.ConvertMtxpFrameToByteArray(aFrame);

            // Uses the mtxp command topics and the instance ReceiveTimeout, unlike the raw read
            // and write calls.
            var mRecvData = await MqttHelper.RequestAndResponseAsync(MqttClientConnection, _groupId, _groupSecret, _serverId, _clientId, MtxpProxyCommandTypes.mtxp, mSendData, ReceiveTimeout);

            MtxpFrame mFrameRecv = _mtxpFrameConverter.ConvertByteArrayToMtxpFrame(mRecvData);

            // Passing false for aCheckFlag returns the decoded reply without running
            // CheckMtxpFrame against the request.
            if (aCheckFlag)
            {
                CheckMtxpFrame(aFrame, mFrameRecv);
            }

            return mFrameRecv;
        }

        public override async Task ConnectAsync()
        {
            // Connect blocks on the broker connect and the CONNECT reply, so it is moved onto a
            // pool thread.
            await Task.Run(() => this.Connect());
        }
    }

}
