using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using SPIGenTool;

namespace TrayServer
{
    /// <summary>
    /// --devices: exports the known gateways (order number and device type of the gateway list in
    /// the web content) to devices.csv in the current folder and to the console.
    /// </summary>
    public class DeviceList
    {
        public const string GatewayListPath = "/devices/device/Resource/gw_db.json";

        public void ExportDevices()
        {
            var json = SpiFlashContent.FromBytes(Brarivik.Tas.Resources.Resources.flashcontent).GetFlashContent(GatewayListPath);
            var devices = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(json))
                          ?? new Dictionary<string, string>();

            var lines = new[] { "OrderNumber;DeviceType" }
                .Concat(devices.OrderBy(d => d.Key).Select(d => d.Key + ";" + d.Value)).ToList();
            var file = Path.Combine(Environment.CurrentDirectory, "devices.csv");
            File.WriteAllLines(file, lines);
            lines.ForEach(Console.WriteLine);
            Console.WriteLine("{0} devices exported to {1}", devices.Count, file);
        }
    }
}
