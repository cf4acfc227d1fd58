using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using Brarivik.Model.DataModel;
using Xunit;

namespace DataModel.Tests
{
    /// <summary>
    /// Builds the shipped device and resource databases from their SQL scripts in a folder of its
    /// own (temporary copies of the data model go there too) and removes it afterwards.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        public string Folder { get; }
        public string DevicePath { get; }
        public string ResourcePath { get; }

        public DatabaseFixture()
        {
            // Values are formatted with the culture's decimal separator; the tests expect ".".
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Folder = Path.Combine(Path.GetTempPath(), "DataModelTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("TMPDIR", Folder);
            DevicePath = Build("DeviceModel");
            ResourcePath = Build("TE_ControlsRes");
            using (var de = new Bitmap(2, 2)) { de.SetPixel(0, 0, Color.Red); de.Save(Path.Combine(Folder, "logo_de.png")); }
            using (var en = new Bitmap(2, 2)) { en.SetPixel(0, 0, Color.Blue); en.Save(Path.Combine(Folder, "logo_en.png")); }
        }

        private string Build(string name)
        {
            string path = Path.Combine(Folder, name + ".db");
            string sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".sql"));
            using (var connection = new SQLiteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            return path;
        }

        /// <summary>A module of type TESTMOD as the DTMs load one.</summary>
        public CBase_Module LoadModule(int language = 9)
        {
            var module = new CBase_Module();
            module.SetSourcePath(DevicePath);
            module.SetLanguage(language);
            Assert.True(module.Load("TESTMOD"));
            return module;
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }
}
