namespace Brarivik.Protocols.Mtxp.Connector.Mqtt
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Net.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;

    using System.Threading;

    using uPLibrary.Networking.M2Mqtt;
    using uPLibrary.Networking.M2Mqtt.Messages;

    using Newtonsoft.Json;

    using Brarivik.Protocols.Mtxp.Connector.Exceptions;
    using Brarivik.Protocols.Mtxp.Connector.Adapter;
    using Brarivik.Protocols.Mtxp.Connector.Enums;

    /// <summary>
    /// Builds the hashed proxy topics and runs one request/response exchange over an MqttClient.
    /// Topics have the form "proxy/&lt;kind&gt;/&lt;command&gt;/&lt;client&gt;/&lt;hash&gt;", five
    /// segments split on '/'.
    /// </summary>
    public static class MqttHelper
    {
        /// <summary>
        /// Extracts the client identifier from topic string.
        /// </summary>
        /// <returns>The client identifier from topic.</returns>
        /// <param name="aTopic">Topic string.</param>
        public static string ParseClientIdFromTopic(string aTopic)
        {
            // Index 3 is the client-id segment of
            // "proxy/request|response/<command>/<client>/<hash>".
            return ParseElementFromTopic(aTopic, 3);
        }

        /// <summary>
        /// Extracts the type of the request from topic.
        /// </summary>
        /// <returns>The request type from topic.</returns>
        /// <param name="aTopic">A topic.</param>
        public static MtxpProxyCommandTypes ParseRequestTypeFromTopic(string aTopic)
        {
            // Index 2 is the command segment; the topic must still have at least five segments.
            string mRequestType = ParseElementFromTopic(aTopic, 2);

            MtxpProxyCommandTypes mResult;
            // Case-sensitive parse, so "MTXP" does not match the lower-case enum names used in
            // topics.
            if (Enum.TryParse(mRequestType, false, out mResult))
            {
                return mResult;
            }
            throw new BrarivikProtocolException("command type " + mRequestType + " is not valid in topic " + aTopic);
        }

        /// <summary>
        /// Parses a element from topic string.
        /// </summary>
        /// <returns>The element from topic by index.</returns>
        /// <param name="aTopic">A topic.</param>
        /// <param name="aIndex">Index of element.</param>
        /// <param name="aExpectedLength">the expected lenght of topic to check validation</param>
        public static string ParseElementFromTopic(string aTopic, int aIndex, int aExpectedLength = 5)
        {
            // A client or group id that itself contains '/' shifts every later segment and breaks
            // index-based parsing.
            var mParts = aTopic.Split('/');
            // Only a lower bound is checked; extra segments are accepted and the element is still
            // taken by index.
            if (mParts.Length < aExpectedLength)
            {
                throw new BrarivikProtocolException("topic " + aTopic +" is invalid");
            }
            return mParts[aIndex];
        }

        /// <summary>
        /// MTXP: Create end get request topic string.
        /// </summary>
        /// <returns>Topic string</returns>
        /// <param name="aCommandType">MtxpProxyCommandTypes</param>
        /// <param name="aServiceId">Server identifier.</param>
        /// <param name="aClientId">Client identifier.</param>
        public static string GetRequestCommandTopic(MtxpProxyCommandTypes aCommandType, string aGroupId, string aGroupSecret, string aServiceId, string aClientId)
        {
            // The group secret is only ever used inside this hash, so the topic never carries it
            // in clear.
            var mGroupServerTopicId = GroupAndServerIdHash(aGroupId, aGroupSecret, aServiceId);

            return string.Format("proxy/request/{0}/{1}/{2}", aCommandType, aClientId, mGroupServerTopicId);
        }

        /// <summary>
        /// MTXP: Create end get response topic string.
        /// </summary>
        /// <returns>Topic string</returns>
        /// <param name="aCommandType">MtxpProxyCommandTypes</param>
        /// <param name="aServiceId">Server identifier.</param>
        /// <param name="aClientId">Client identifier.</param>
        public static string GetResponseCommandTopic(MtxpProxyCommandTypes aCommandType, string aGroupId, string aGroupSecret, string aServiceId, string aClientId)
        {
            var mGroupServerTopicId = GroupAndServerIdHash(aGroupId, aGroupSecret, aServiceId);

            return string.Format("proxy/response/{0}/{1}/{2}", aCommandType, aClientId, mGroupServerTopicId);
        }

        /// <summary>
        /// MTXP: Create end get the MTXP register topic string.
        /// </summary>
        /// <returns>Topic string</returns>
        /// <param name="aServiceId">MqttRegisteredItem</param>
        public static string GetRegisterTopic(string aServiceId, string aGroupId, string aGroupSecret)
        {
            var mGroupTopicId = GroupIdHash(aGroupId, aGroupSecret);

            // "#" passes through unhashed so the result is the MQTT multi-level wildcard covering
            // every service of the group.
            var mServiceTopicId = aServiceId == "#"
                ? "#" : GroupAndServerIdHash(aGroupId, aGroupSecret, aServiceId);

            return "proxy/register/" + mGroupTopicId + "/" + mServiceTopicId;
        }


        /// <summary>
        /// MTXP: Create end get the MTXP proxy who topic string.
        /// </summary>
        /// <returns>Topic string</returns>
        /// <param name="aGroupId">MqttRegisteredItem</param>
        public static string GetProxyWhoTopic(string aGroupId)
        {
            return "proxy/who/" + aGroupId;
        }

        /// <summary>
        /// Sends the specified data to topic and receive a response on another topic
        /// </summary>
        /// <returns>The response data.</returns>
        /// <param name="aResponseType">Response type keyword in topic</param>
        /// <param name="aGroupId">group-id</param>
        /// <param name="aGroupSecret">group-secret</param>
        /// <param name="aServiceId">service-id</param>
        /// <param name="aClientId">client-id</param>
        /// <param name="aRequestData">Data for request topic</param>
        public static byte[] RequestAndResponse(this MqttClient me, string aGroupId, string aGroupSecret, string aServiceId, string aClientId, MtxpProxyCommandTypes aResponseType, byte[] aRequestData, int aReceiveTimeout = 500)
        {
            try
            {
                byte[] mResult = null;
                // The async call runs on a pool thread so blocking here cannot deadlock a captured
                // synchronization context.
                var tmpTask = Task.Run(async () =>
                {
                    mResult = await me.RequestAndResponseAsync(aGroupId, aGroupSecret, aServiceId, aClientId, aResponseType, aRequestData, aReceiveTimeout);
                });
                tmpTask.Wait();
                return mResult;
            }
            catch (AggregateException ae)
            {
                // Unwraps the task failure so callers see the same exception type as from the
                // async path.
                throw ae.InnerException;
            }
        }


        /// <summary>
        /// Publishes one request and waits for the matching response or error topic. Returns the
        /// payload, throws the broker error decoded from JSON, or throws a network exception on
        /// timeout.
        /// </summary>
        public static async Task<byte[]> RequestAndResponseAsync(this MqttClient me, string aGroupId, string aGroupSecret, string aServiceId, string aClientId, MtxpProxyCommandTypes aResponseType, byte[] aRequestData, int aReceiveTimeout = 500)
        {
            // Starts at zero with maximum one: the wait blocks until the first matching message
            // releases it.
            SemaphoreSlim mSemaphore = new SemaphoreSlim(0, 1);
            var mRequestTopic = MqttHelper.GetRequestCommandTopic(aResponseType, aGroupId, aGroupSecret, aServiceId, aClientId);
            var mResponseTopic = MqttHelper.GetResponseCommandTopic(aResponseType, aGroupId, aGroupSecret, aServiceId, aClientId);

            byte[] mReceivedResult = null;
            string mReceivedTopic = "";
            int mTaken = 0;

            MqttClient.MqttMsgPublishEventHandler mHandler = (sender, args) =>
            {
				// The handler sees every publish on the client, so only this command's response
				// topic and the shared error topic for the same client and service are taken.
				if ((args.Topic == MqttHelper.GetResponseCommandTopic(MtxpProxyCommandTypes.error, aGroupId, aGroupSecret, aServiceId, aClientId) || args.Topic == mResponseTopic)
				    && Interlocked.CompareExchange(ref mTaken, 1, 0) == 0)
                {
                    mReceivedResult = args.Message;
                    mReceivedTopic = args.Topic;
                    // Only the first matching message is taken, so the count never exceeds its
                    // maximum of one.
                    mSemaphore.Release();
                }
            };

            // Subscribed before publishing so a fast reply cannot arrive before the handler
            // exists.
            me.MqttMsgPublishReceived += mHandler;
            try
            {
				me.Publish(mRequestTopic, aRequestData, MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE, false);

                // The boolean result is ignored; a timeout is detected below by the received topic
                // still being empty.
                await mSemaphore.WaitAsync(aReceiveTimeout);

				if(mReceivedTopic == MqttHelper.GetResponseCommandTopic(MtxpProxyCommandTypes.error, aGroupId, aGroupSecret, aServiceId, aClientId))
				{
					var mErrorMessage = System.Text.Encoding.ASCII.GetString(mReceivedResult);

                    Exception mException = null;
                    try
                    {
                        // The error payload is expected to be a serialized ExceptionContainer;
                        // anything else falls back to a plain exception holding the text.
                        mException = JsonConvert.DeserializeObject<ExceptionContainer>(mErrorMessage).GetNativeException();
                    }
                    catch
                    {
                        mException = new BrarivikException(mErrorMessage);
                    }

					throw mException;
				}

				// Reaching here without a match means nothing arrived within aReceiveTimeout
				// milliseconds.
				if(mReceivedTopic == mResponseTopic)
				{
                    return mReceivedResult;
				}

				throw new BrarivikNetworkException("timeout while wait for topic " + mResponseTopic);

            }
            finally
            {
                // Always detached, even on throw, so handlers do not pile up on a long-lived
                // client.
                me.MqttMsgPublishReceived -= mHandler;
            }
        }

        /// <summary>
        /// Returns the first 23 lowercase hex characters of the SHA-256 of the ASCII input, e.g. 32
        /// bytes give 64 chars, cut to 23.
        /// </summary>
        private static string HashString(string aString)
        {
            // Create a SHA256   
            using (SHA256 mSha256Hash = new SHA256Managed())
            {
                // ComputeHash - returns byte array  
                byte[] bytes = mSha256Hash.ComputeHash(Encoding.ASCII.GetBytes(aString));

                // Convert byte array to a string   
                string builder = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder += bytes[i].ToString("x2");
                }

                // The prefix length is part of the topic contract; changing it changes every topic
                // and breaks matching with peers.
                return builder.Substring(0, 23);
            }
        }

        public static string GroupAndServerIdHash(string aGroupId, string aGroupSecret, string aServerId)
        {
            // The '-' separator means "a-b" + "c" and "a" + "b-c" produce the same hash input.
            return HashString(aGroupId + "-" + aGroupSecret + "-" + aServerId);
        }

        public static string GroupIdHash(string aGroupId, string aGroupSecret)
        {
            return HashString(aGroupId + "-" + aGroupSecret);
        }

        /// <summary>
        /// Converts the register item to a json serialized json string
        /// </summary>
        /// <returns>The register item as string.</returns>
        /// <param name="aRegistryItem">MqttRegisteredItem.</param>
        public static string GetRegisterMessageString(MqttRegisteredItem aRegistryItem)
        {
            return JsonConvert.SerializeObject(aRegistryItem);
        }

        /// <summary>
        /// converts the register item to serialized json byte array
        /// </summary>
        /// <returns>The register message as byte array.</returns>
        /// <param name="aRegistryItem">MqttRegisteredItem.</param>
        public static byte[] GetRegisterMessageBytes(MqttRegisteredItem aRegistryItem)
        {
            // ASCII replaces non-ASCII characters in host names or ids with '?'.
            return Encoding.ASCII.GetBytes(GetRegisterMessageString(aRegistryItem));
        }
    }
}
