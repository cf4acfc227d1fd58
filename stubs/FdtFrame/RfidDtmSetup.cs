// Stand-in for the setup of the two RFID DTMs (their installer; not to be had here), shipped with the frame stand-in
// whose folder holds the DTMs' configuration and DTM assemblies: lays out each DTM's folder under the frame's DTM root
// and writes the type catalogue into the registry (HKLM\SOFTWARE\Brarivik\FDT2).
using System.Data.SQLite;
using System.IO;
using Microsoft.Win32;

namespace FdtFrame
{
    public static class RfidDtmSetup
    {
        /// <summary>
        /// Installs <c>&lt;dtmRoot&gt;/Brarivik/TRFIDComm</c> and <c>.../TRFIDDevice</c>: <c>DTMresource/database</c> (the module
        /// database), <c>DTMresource/images</c> (module image and icon, blank placeholders) and <c>CommonResource</c>
        /// (TE_ControlsRes.db, TE_RFIDRes.db), the databases built from the SQL scripts beside this assembly (RfidDtms/).
        /// </summary>
        public static void Install(string dtmRoot)
        {
            Install(dtmRoot, "TRFIDComm");
            Install(dtmRoot, "TRFIDDevice");
            using (var fdt2 = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Brarivik\FDT2"))
            {
                using (var comm = fdt2.CreateSubKey("TRFIDComm")) { comm.SetValue("NameId0", "0001"); comm.SetValue("Type", "0001"); }
                using (var device = fdt2.CreateSubKey("TRFIDDevice")) { device.SetValue("NameId0", "0002"); device.SetValue("Type", "0002"); }
                using (var database = fdt2.CreateSubKey("Database")) { database.SetValue("0001", "TRFIDComm.db"); database.SetValue("0002", "TRFIDDevice.db"); }
                using (var types = fdt2.CreateSubKey("DtmType")) { types.SetValue("0001", "Communication"); types.SetValue("0002", "Device"); }
            }
        }

        private static void Install(string dtmRoot, string dtm)
        {
            string source = Path.Combine(Path.GetDirectoryName(typeof(RfidDtmSetup).Assembly.Location), "RfidDtms");
            string root = Path.Combine(dtmRoot, "Brarivik", dtm);
            Build(Path.Combine(source, dtm, "database"), Path.Combine(root, "DTMresource", "database"));
            Build(Path.Combine(source, "CommonResource"), Path.Combine(root, "CommonResource"));
            Directory.CreateDirectory(Path.Combine(root, "DTMresource", "images"));
            foreach (string image in Directory.GetFiles(Path.Combine(source, dtm, "images")))
                File.Copy(image, Path.Combine(root, "DTMresource", "images", Path.GetFileName(image)), true);
        }

        /// <summary>Builds X.db in the target folder from each script X.sql of the source folder.</summary>
        private static void Build(string scripts, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string script in Directory.GetFiles(scripts, "*.sql"))
            {
                using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(target, Path.GetFileNameWithoutExtension(script) + ".db")))
                {
                    connection.Open();
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(script);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
