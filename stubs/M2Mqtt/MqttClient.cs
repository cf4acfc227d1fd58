// Stand-in for the M2Mqtt client (uPLibrary.Networking.M2Mqtt.MqttClient): a small MQTT 3.1.1 client over TCP
// (connect, subscribe, publish with QoS 0-2, receive with QoS 0-2, keep-alive pings), members as the callers use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using uPLibrary.Networking.M2Mqtt.Exceptions;
using uPLibrary.Networking.M2Mqtt.Messages;
using uPLibrary.Networking.M2Mqtt.Utility;

namespace uPLibrary.Networking.M2Mqtt
{
    public enum MqttSslProtocols
    {
        None,
        SSLv3,
        TLSv1_0,
        TLSv1_1,
        TLSv1_2
    }

    public class MqttClient
    {
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);

        public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);

        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        public event ConnectionClosedEventHandler ConnectionClosed;

        public const int MQTT_BROKER_DEFAULT_PORT = 1883;
        const ushort KeepAliveSeconds = 60;
        const int AckTimeoutMs = 5000;

        readonly string _host;
        readonly int _port;
        readonly bool _secure;
        readonly X509Certificate _caCert;
        readonly X509Certificate _clientCert;
        readonly MqttSslProtocols _sslProtocol;
        readonly RemoteCertificateValidationCallback _validation;
        readonly LocalCertificateSelectionCallback _selection;

        TcpClient _tcp;
        Stream _stream;
        Thread _reader;
        Timer _pingTimer;
        readonly object _writeLock = new object();
        readonly object _ackLock = new object();
        readonly Dictionary<ushort, byte> _acks = new Dictionary<ushort, byte>();
        readonly Dictionary<ushort, MqttMsgPublishEventArgs> _incomingQos2 = new Dictionary<ushort, MqttMsgPublishEventArgs>();
        byte? _connAck;
        int _nextId;

        public bool IsConnected { get; private set; }

        public string ClientId { get; private set; }

        public MqttClient(string brokerHostName) : this(brokerHostName, MQTT_BROKER_DEFAULT_PORT, false, null, null, MqttSslProtocols.None, null, null)
        {
        }

        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert,
            MqttSslProtocols sslProtocol, RemoteCertificateValidationCallback userCertificateValidationCallback,
            LocalCertificateSelectionCallback userCertificateSelectionCallback)
        {
            _host = brokerHostName;
            _port = brokerPort;
            _secure = secure;
            _caCert = caCert;
            _clientCert = clientCert;
            _sslProtocol = sslProtocol;
            _validation = userCertificateValidationCallback;
            _selection = userCertificateSelectionCallback;
        }

        public byte Connect(string clientId)
        {
            return Connect(clientId, null, null);
        }

        /// <summary>
        /// Sends CONNECT (clean session) and returns the CONNACK return code; 0 is accepted.
        /// </summary>
        public byte Connect(string clientId, string username, string password)
        {
            try
            {
                _tcp = new TcpClient();
                _tcp.Connect(_host, _port);
                _stream = _tcp.GetStream();
                if (_secure)
                {
                    var ssl = new SslStream(_stream, false, _validation, _selection);
                    var certs = new X509CertificateCollection();
                    if (_clientCert != null) certs.Add(_clientCert);
                    ssl.AuthenticateAsClient(_host, certs, _sslProtocol == MqttSslProtocols.TLSv1_2 ? SslProtocols.Tls12 : SslProtocols.Default, false);
                    _stream = ssl;
                }
            }
            catch (Exception ex)
            {
                throw new MqttConnectionException("Exception connecting to the broker", ex);
            }

            ClientId = clientId;
            var body = new List<byte>();
            MqttEncoding.AddString(body, "MQTT");
            body.Add(4); // protocol level 3.1.1
            byte flags = 0x02; // clean session
            if (username != null) flags |= 0x80;
            if (password != null) flags |= 0x40;
            body.Add(flags);
            body.Add((byte)(KeepAliveSeconds >> 8));
            body.Add((byte)KeepAliveSeconds);
            MqttEncoding.AddString(body, clientId);
            if (username != null) MqttEncoding.AddString(body, username);
            if (password != null) MqttEncoding.AddString(body, password);

            _reader = new Thread(ReadLoop) { IsBackground = true, Name = "MqttClient reader" };
            _reader.Start();
            Write(0x10, body);

            lock (_ackLock)
            {
                var end = DateTime.Now.AddMilliseconds(AckTimeoutMs);
                while (_connAck == null && DateTime.Now < end)
                    Monitor.Wait(_ackLock, 100);
            }
            if (_connAck == null)
            {
                Close();
                throw new MqttCommunicationException("no CONNACK from broker");
            }
            IsConnected = _connAck == 0;
            if (IsConnected)
                _pingTimer = new Timer(_ => Ping(), null, KeepAliveSeconds * 500, KeepAliveSeconds * 500);
            return _connAck.Value;
        }

        /// <summary>
        /// Subscribes and waits for the broker's SUBACK, so messages published afterwards reach this client.
        /// </summary>
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            var id = NextId();
            var body = new List<byte> { (byte)(id >> 8), (byte)id };
            for (int i = 0; i < topics.Length; i++)
            {
                MqttEncoding.AddString(body, topics[i]);
                body.Add(qosLevels[i]);
            }
            Write(0x82, body);
            WaitAck(id, 0x90);
            return id;
        }

        /// <summary>
        /// Publishes a message; for QoS 1 and 2 it returns once the broker has taken the message over.
        /// </summary>
        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            ushort id = 0;
            var body = new List<byte>();
            MqttEncoding.AddString(body, topic);
            if (qosLevel > 0)
            {
                id = NextId();
                body.Add((byte)(id >> 8));
                body.Add((byte)id);
            }
            body.AddRange(message ?? new byte[0]);
            Write((byte)(0x30 | (qosLevel << 1) | (retain ? 1 : 0)), body);
            if (qosLevel == 1)
            {
                WaitAck(id, 0x40);
            }
            else if (qosLevel == 2)
            {
                WaitAck(id, 0x50);
                Write(0x62, new List<byte> { (byte)(id >> 8), (byte)id });
                WaitAck(id, 0x70);
            }
            return id;
        }

        public void Disconnect()
        {
            try
            {
                Write(0xE0, new List<byte>());
            }
            catch (Exception)
            {
            }
            Close();
        }

        ushort NextId()
        {
            var id = (ushort)(Interlocked.Increment(ref _nextId) & 0xFFFF);
            return id == 0 ? NextId() : id;
        }

        void Ping()
        {
            try
            {
                Write(0xC0, new List<byte>());
            }
            catch (Exception)
            {
            }
        }

        void Write(byte header, List<byte> body)
        {
            var packet = new List<byte> { header };
            MqttEncoding.AddRemainingLength(packet, body.Count);
            packet.AddRange(body);
            lock (_writeLock)
            {
                if (_stream == null)
                    throw new MqttCommunicationException("not connected");
                _stream.Write(packet.ToArray(), 0, packet.Count);
                _stream.Flush();
            }
        }

        void WaitAck(ushort id, byte type)
        {
            lock (_ackLock)
            {
                var end = DateTime.Now.AddMilliseconds(AckTimeoutMs);
                while (!(_acks.TryGetValue(id, out var got) && got == type))
                {
                    if (DateTime.Now > end || _stream == null)
                        throw new MqttCommunicationException($"no acknowledge 0x{type:X2} for packet {id}");
                    Monitor.Wait(_ackLock, 100);
                }
                _acks.Remove(id);
            }
        }

        void SetAck(ushort id, byte type)
        {
            lock (_ackLock)
            {
                _acks[id] = type;
                Monitor.PulseAll(_ackLock);
            }
        }

        void ReadLoop()
        {
            try
            {
                while (true)
                {
                    var header = MqttEncoding.ReadByte(_stream);
                    var length = MqttEncoding.ReadRemainingLength(_stream);
                    var body = MqttEncoding.ReadExactly(_stream, length);
                    Handle(header, body);
                }
            }
            catch (Exception)
            {
            }
            Close();
        }

        void Handle(byte header, byte[] body)
        {
            var type = (byte)(header & 0xF0);
            switch (type)
            {
                case 0x20: // CONNACK
                    lock (_ackLock)
                    {
                        _connAck = body[1];
                        Monitor.PulseAll(_ackLock);
                    }
                    break;
                case 0x40: // PUBACK
                case 0x50: // PUBREC
                case 0x70: // PUBCOMP
                case 0x90: // SUBACK
                    SetAck((ushort)((body[0] << 8) | body[1]), type);
                    break;
                case 0x30: // PUBLISH
                {
                    var qos = (header >> 1) & 0x03;
                    var topicLength = (body[0] << 8) | body[1];
                    var topic = Encoding.UTF8.GetString(body, 2, topicLength);
                    var pos = 2 + topicLength;
                    ushort id = 0;
                    if (qos > 0)
                    {
                        id = (ushort)((body[pos] << 8) | body[pos + 1]);
                        pos += 2;
                    }
                    var message = new byte[body.Length - pos];
                    Array.Copy(body, pos, message, 0, message.Length);
                    var args = new MqttMsgPublishEventArgs(topic, message, (header & 0x08) != 0, (byte)qos, (header & 0x01) != 0);
                    if (qos == 2)
                    {
                        // Delivered once the broker releases it (PUBREL), as QoS 2 asks.
                        lock (_incomingQos2) _incomingQos2[id] = args;
                        Write(0x50, new List<byte> { (byte)(id >> 8), (byte)id });
                    }
                    else
                    {
                        if (qos == 1)
                            Write(0x40, new List<byte> { (byte)(id >> 8), (byte)id });
                        Deliver(args);
                    }
                    break;
                }
                case 0x60: // PUBREL
                {
                    var id = (ushort)((body[0] << 8) | body[1]);
                    MqttMsgPublishEventArgs args;
                    lock (_incomingQos2)
                    {
                        _incomingQos2.TryGetValue(id, out args);
                        _incomingQos2.Remove(id);
                    }
                    Write(0x70, new List<byte> { (byte)(id >> 8), (byte)id });
                    if (args != null)
                        Deliver(args);
                    break;
                }
            }
        }

        void Deliver(MqttMsgPublishEventArgs args)
        {
            // Handed to the pool so a handler may publish and wait for acknowledges read by this thread.
            ThreadPool.QueueUserWorkItem(_ => MqttMsgPublishReceived?.Invoke(this, args));
        }

        void Close()
        {
            bool wasOpen;
            lock (_writeLock)
            {
                wasOpen = _stream != null;
                _stream = null;
            }
            _pingTimer?.Dispose();
            _pingTimer = null;
            try
            {
                _tcp?.Close();
            }
            catch (Exception)
            {
            }
            lock (_ackLock) Monitor.PulseAll(_ackLock);
            if (wasOpen)
            {
                IsConnected = false;
                ConnectionClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
