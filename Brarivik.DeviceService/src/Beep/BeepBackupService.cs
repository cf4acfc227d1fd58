/*
 * Backs up a device's configuration objects over an MTXP Ethernet connection and writes them back.
 * BackupDevice walks the beepObjects table, reads instances 0 to Instances-1 of each UID, and
 * stores every instance as one Base64 string in a BeepKonfigRecord. RestoreDevice walks the
 * records of a BeepKonfig and writes each string back as consecutive instances, starting at 0 for
 * every record, so the order of Data entries is the instance order. Each call opens its own
 * connector and disposes it when the call ends, even if a read or write throws, so calls share no
 * connection.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Beep.Model;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.DeviceService.Beep
{
    public class BeepBackupService : BaseService
    {
        /// <summary>
        /// Fixed table of objects to back up, each giving a UID and how many instances are read;
        /// for example BEEP_MST_SCANLIST yields 32 reads (instances 0 to 31), while
        /// BEEP_MST_CYCLE_TIME yields one read of instance 0.
        /// </summary>
        private BeepKonfigDescription[] beepObjects = new BeepKonfigDescription[] {
            new BeepKonfigDescription("BEEP_MST_NUM_DISCOVERED_SLAVES",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_NUM_DISCOVERED_SLAVES,1,4),
            new BeepKonfigDescription("BEEP_MST_CYCLE_TIME",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_CYCLE_TIME,1,4),
            new BeepKonfigDescription("BEEP_MST_SCANLIST",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_SCANLIST,32,64),
            new BeepKonfigDescription("BEEP_MST_SLAVE_PARAM_DATA",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_SLAVE_PARAM_DATA,4,256),
            new BeepKonfigDescription("BEEP_MST_CONV_ARRAY_INPUT",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_CONV_ARRAY_INPUT,32,20),
            new BeepKonfigDescription("BEEP_MST_CONV_ARRAY_OUTPUT",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_CONV_ARRAY_OUTPUT,32,20),
            new BeepKonfigDescription("BEEP_MST_SLAVE_NODE_PARAMS",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_SLAVE_NODE_PARAMS,32,4),
            new BeepKonfigDescription("BEEP_MST_MASTER_NODE_PARAMS",Brarivik.DeviceService.Beep.Model.BeepConstants.BEEP_MST_MASTER_NODE_PARAMS,1,4)
            };

        public async Task<Brarivik.DeviceService.Beep.Model.BeepKonfig> BackupDevice(IPAddress address)
        {
            // The connection string fixes Ethernet transport and port 58554; only the address
            // varies per call.
            using (var mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:{address.ToString()};port:58554"))
            {
                var konfig = new Brarivik.DeviceService.Beep.Model.BeepKonfig();
                foreach (var o in beepObjects)
                {
                    var konfigRecord = new Brarivik.DeviceService.Beep.Model.BeepKonfigRecord();
                    konfigRecord.UID = o.UID;
                    // The loop counter is the instance number, so Data[i] ends up holding instance
                    // i, which RestoreDevice relies on when it counts instances back up from 0.
                    for (ushort i = 0; i < o.Instances; i++)
                    {
                        // Reads are awaited one after another; a failing read propagates out, so
                        // no partial configuration is returned.
                        var data = await mtxp.GetObjAsync(konfigRecord.UID, i, 1);
                        konfigRecord.Data.Add(Convert.ToBase64String(data));
                    }
                    konfig.Objects.Add(konfigRecord);
                }
                return konfig;
            }
        }

        /// <summary>
        /// Writes run in record order and instance order; a string that is not valid Base64 or a
        /// failing write stops the restore, and objects already written stay written on the device.
        /// </summary>
        public async Task RestoreDevice(IPAddress address,Brarivik.DeviceService.Beep.Model.BeepKonfig konfig)
        {
            using (var mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:{address.ToString()};port:58554"))
            {
                foreach (var o in konfig.Objects)
                {
                    var uid = o.UID;
                    var data = o.Data;
                    // Reset for each record, so the first string of every record goes to instance
                    // 0 of its UID.
                    ushort instance = 0;
                    foreach (var d in data)
                    {
                        byte[] bytes;
                        try
                        {
                            bytes = Convert.FromBase64String(d);
                            await mtxp.SetObjAsync(uid, instance, bytes);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        instance++;
                    }
                }
            }
        }

    }
}
