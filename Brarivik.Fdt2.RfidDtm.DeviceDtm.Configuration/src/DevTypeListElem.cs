/*
 * Serializable record pairing a device type's identity text with the database name and table name
 * it was read from.
 */
using System;

namespace Brarivik.Fdt2.RfidDtm.DeviceDtm.Configuration
{
    [Serializable]
    public class DevTypeListElem
    {
        public string id { get; set; }
        public string dbName { get; set; }
        public string modelType { get; set; }
    }
}
