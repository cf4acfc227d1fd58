using System;
using System.Data.SQLite;
using System.IO;
using Brarivik.Model.DataModel;
using Xunit;

namespace DtmUi.Tests
{
    /// <summary>
    /// Builds the shipped device database from its SQL script in a folder of its own (with an edit
    /// plugin on parameter Length) and removes the folder afterwards.
    /// </summary>
    public sealed class ModuleFixture : IDisposable
    {
        public string Folder { get; }
        public string DevicePath { get; }

        public ModuleFixture()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Folder = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("TMPDIR", Folder);
            DevicePath = Path.Combine(Folder, "DeviceModel.db");
            using (var connection = new SQLiteConnection("Data Source=" + DevicePath))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceModel.sql"));
                    cmd.ExecuteNonQuery();
                }
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "UPDATE Parameters SET EditPlugin = @plugin, editPluginArguments = @args WHERE ParameterId = @id";
                    cmd.Parameters.AddWithValue("@plugin", "Slider");
                    cmd.Parameters.AddWithValue("@args", "Min=1, MAX = 10,flag,Color=0000FF");
                    cmd.Parameters.AddWithValue("@id", "Length");
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public CBase_Module LoadModule()
        {
            var module = new CBase_Module();
            module.SetSourcePath(DevicePath);
            module.SetLanguage(9);
            Assert.True(module.Load("TESTMOD"));
            return module;
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Module")]
    public class ModuleCollection : ICollectionFixture<ModuleFixture> { }
}
