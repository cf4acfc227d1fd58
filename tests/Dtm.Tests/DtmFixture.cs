using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Brarivik.Fdt2.Ui.Messages;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Brarivik.Model.DataModel.DaoWrapper;
using FdtFrame;
using Microsoft.Win32;
using Xunit;
using CommConfiguration = Brarivik.Fdt2.RfidDtm.CommDtm.Configuration.DtmConfiguration;
using DeviceConfiguration = Brarivik.Fdt2.RfidDtm.DeviceDtm.Configuration.DtmConfiguration;

namespace Dtm.Tests
{
    /// <summary>
    /// Installs both DTMs in a folder of its own with their setup step (RfidDtmSetup, shipped with the frame stand-in).
    /// The folder is the working directory while the tests run, so a pty linked there as "COMn" is serial port n.
    /// </summary>
    public sealed class DtmFixture : IDisposable
    {
        private const string Fdt2Key = @"SOFTWARE\Brarivik\FDT2";
        private readonly string _oldDirectory;
        private int _nextPort = 7;

        public string Folder { get; }
        public string DtmRoot { get; }

        public DtmFixture()
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Folder = Path.Combine(Path.GetTempPath(), "DtmTests_" + Guid.NewGuid().ToString("N"));
            DtmRoot = Path.Combine(Folder, "dtms");
            RfidDtmSetup.Install(DtmRoot);
            _oldDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Folder;
        }

        /// <summary>A frame with the communication DTM (serial port: a pty with the reader stand-in) and one device DTM below it.</summary>
        public Rig NewRig() => new Rig(this, Interlocked.Increment(ref _nextPort));

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDirectory;
            Registry.LocalMachine.DeleteSubKeyTree(Fdt2Key, false);
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    public sealed class Rig : IDisposable
    {
        private readonly Process _socat;

        public Frame Frame { get; }
        public DtmType CommDtm { get; }
        public DtmType DeviceDtm { get; }
        public DtmInstance Comm { get; }
        public DtmInstance Device { get; }
        public DeBusReader.Reader Reader { get; } = new DeBusReader.Reader();
        public string Channel => "Channel 1";

        internal Rig(DtmFixture fixture, int port)
        {
            string project = Path.Combine(fixture.Folder, "project" + port);
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={fixture.Folder}/COM{port} pty,raw,echo=0,link={project}.reader") { UseShellExecute = false });
            var end = DateTime.Now.AddSeconds(5);
            while (!(File.Exists($"{fixture.Folder}/COM{port}") && File.Exists($"{project}.reader")) && DateTime.Now < end)
                Thread.Sleep(20);
            Reader.ServeSerial($"{project}.reader");

            Frame = new Frame(fixture.DtmRoot, project);
            CommDtm = Frame.LoadDtm(typeof(CommConfiguration));
            DeviceDtm = Frame.LoadDtm(typeof(DeviceConfiguration));
            Comm = Frame.CreateInstance(CommDtm, CommDtm.GetDeviceTypes().Single(), "RFID communication");
            SetModelValue(Comm, "Comport", port.ToString());
            Device = Frame.CreateInstance(DeviceDtm, DeviceDtm.GetDeviceTypes().Single(), "RFID reader", Comm, Channel);
        }

        /// <summary>Changes one value of an instance's dataset as its parameter editor does.</summary>
        public static void SetModelValue(DtmInstance instance, string parameter, string value)
        {
            var container = ((DatasetLoadResponseMessage)instance.SendUiMessages(new DatasetLoadRequestMessage()).Single()).VarialbleContainer;
            var data = new IndexedDictionary<string>();
            foreach (var entry in container.ModelData.Kvp)
                data.Add(entry.Key.EndsWith(";" + parameter) ? value : entry.Value, entry.Key);
            instance.SendUiMessages(new DatasetWriteRequestMessage(new VariableContainer(container.DatabaseFile, container.ModuleType, container.DatasetId, data)));
        }

        public static string GetModelValue(DtmInstance instance, string parameter)
        {
            var container = ((DatasetLoadResponseMessage)instance.SendUiMessages(new DatasetLoadRequestMessage()).Single()).VarialbleContainer;
            return container.ModelData.Kvp.Single(e => e.Key.EndsWith(";" + parameter)).Value;
        }

        public void Dispose()
        {
            Frame.Dispose();
            try { _socat.Kill(); } catch (InvalidOperationException) { }
            _socat.WaitForExit(5000);
        }
    }

    [CollectionDefinition("Dtm")]
    public class DtmCollection : ICollectionFixture<DtmFixture> { }
}
