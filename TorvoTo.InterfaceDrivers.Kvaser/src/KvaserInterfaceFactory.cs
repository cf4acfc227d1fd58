/*
 * Lists the CAN channels that the Kvaser CANlib library reports and wraps each named channel as an
 * interface object. The constructor initializes the library before any query runs. GetInterfaces
 * reads the channel count, then each channel's name and card serial number, and throws
 * KvaserException on any negative status. Deinitialize unloads the library, and Refresh unloads it
 * and then initializes it again.
 */
using System.Collections.Generic;
using Kvaser.CanLib;
namespace TorvoTo.InterfaceDrivers.Kvaser
{
    public class KvaserInterfaceFactory : TorvoTo.InterfaceDrivers.Common.IInterfaceFactory
    {
        private static NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reads the count straight from the library on each access and returns it without checking
        /// the returned status.
        /// </summary>
        public static int NumberOfChannels
        {
            get
            {
                int numberOfChannels = 0;
                Canlib.canGetNumberOfChannels(out numberOfChannels);
                return numberOfChannels;
            }
        }
        
        public KvaserInterfaceFactory()
        {
            Canlib.canInitializeLibrary();
        }

        public IEnumerable<Common.IInterface> GetInterfaces()
        {
            List<Common.IInterface> l = new List<Common.IInterface>();
            int numberOfChannels = 0;

            Canlib.canStatus status = Canlib.canGetNumberOfChannels(out numberOfChannels);
            // CANlib status codes below zero are errors, so zero and positive values continue.
            if (status < 0)
            {
                throw new KvaserException("Factory: Error while getting number of channels.", status, null, null);
            }

            for (int i = 0; i < numberOfChannels; ++i)
            {
                object chName;
                status = Canlib.canGetChannelData(i, Canlib.canCHANNELDATA_CHANNEL_NAME, out chName);
                if (status < 0)
                {
                    throw new KvaserException(string.Format("Factory: Error while getting cahnnel name.; ChannelID: {0}", i), status, null, null);
                }
                object serialNumber;
                status = Canlib.canGetChannelData(i, Canlib.canCHANNELDATA_CARD_SERIAL_NO, out serialNumber);
                if (status < 0)
                {
                    throw new KvaserException(string.Format("Factory: Error while getting channel serial number.; ChannelID: {0}; ChannelName: {1}", i, chName), status, null, null);
                }
                // Channels with a null name are skipped, so three reported channels with one
                // unnamed give a list of two.
                if (chName != null)
                {
                    // Casts assume the library returns the name as a string and the serial as a
                    // long.
                    KvaserCanInterface intf = KvaserCanInterface.Create((string)chName, i, (long)serialNumber);
                    l.Add(intf);
                    Logger.Info("Interface: " + intf.ToString() + " (Created)");
                }
            }
            return l;
        }

        public void Deinitialize()
        {
            Canlib.canUnloadLibrary();
        }

        public void Refresh()
        {
            // Unloads first so the library is initialized again from a released state.
            Deinitialize();
            Canlib.canInitializeLibrary();
        }
    }
}
