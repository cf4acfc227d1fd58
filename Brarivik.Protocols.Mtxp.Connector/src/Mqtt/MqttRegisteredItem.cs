namespace Brarivik.Protocols.Mtxp.Connector.Mqtt
{
    using System;

    /// <summary>
    /// Payload contract for "proxy/register" messages.
    /// </summary>
    public class MqttRegisteredItem
    {
        /// <summary>
        /// A contract for serializing/deserializing the messages shown on "proxy/register" topic.
        /// </summary>
        public MqttRegisteredItem()
        {
            // Local time, not UTC; ConnectTime is serialized with that offset.
            ConnectTime = DateTime.Now;
            IsActive = false;
            IsOnline = false;
            Hostname = "";
            ActiveClientId = "";
            Id = "";
        }

        public string GroupId { get; set; }
        public string Id { get; set; }
        public bool IsOnline { get; set; }
        public bool IsActive { get; set; }
        public string Hostname { get; set; }
        public string ActiveClientId { get; set; }
        public DateTime ConnectTime { get; set; }

        /// <summary>
        /// This clones
        /// </summary>
        /// <returns>A clone of that one with IsOnline=false</returns>
        /// <param name="aOnlineItem">Online item.</param>
        public static MqttRegisteredItem GetOfflineItem(MqttRegisteredItem aOnlineItem)
        {
            // ActiveClientId and IsActive are not copied, and ConnectTime is reset to now by the
            // constructor.
            var mOfflineItem = new MqttRegisteredItem
            {
                Id = aOnlineItem.Id,
                GroupId = aOnlineItem.GroupId,
                Hostname = aOnlineItem.Hostname,
                IsOnline = false
            };
            return mOfflineItem;
        }
    }
}
