using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Brarivik.EthernetIpTool;
using Brarivik.Protocols.EthernetIp;
using EipDeviceStandIn;
using Xunit;
using Grid = Brarivik.EthernetIpTool.EipPropertyGrid.EipPropertyGrid;

// The WinForms tests share one UI; they run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EthernetIp.Tests
{
    public class EthernetIpToolTests : IDisposable
    {
        // The tool talks to the standard EtherNet/IP port; the stand-in device listens there on loopback only.
        private readonly EipDevice _device = new EipDevice(IPAddress.Loopback, 44818);
        private EipToolUI _form;

        public void Dispose()
        {
            _form?.Dispose();
            _device.Dispose();
        }

        [Theory]
        [InlineData(new[] { "tool.exe", "-language", "de", "-startupmessage", "Hallo", "-ip", "127.0.0.1", "127.0.0.2" }, "de", "Hallo", 2)]
        [InlineData(new[] { "tool.exe", "/ip", "127.0.0.1", "-startupmessage" }, "", "", 1)]
        [InlineData(new[] { "tool.exe", "ip", "127.0.0.1", "-language" }, "", "", 1)]
        public void CommandLineGivesAddressesLanguageAndMessage(string[] args, string language, string message, int ipCount)
        {
            var parameters = new object[] { args, null, null, null };
            typeof(EipToolUI).Assembly.GetType("Brarivik.EthernetIpTool.Program")
                .GetMethod("ParseCommandLineArguments", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, parameters);

            Assert.Equal(ipCount, ((List<IPAddress>)parameters[1]).Count);
            Assert.Equal(language, parameters[2]);
            Assert.Equal(message, parameters[3]);
        }

        [Theory]
        [InlineData("de", "Lese\nAlle", "Ausgewählte IPs: 127.0.0.1")]
        [InlineData("en", "Read\nall", "Selected IPs: 127.0.0.1")]
        public void StartShowsLanguageAndStartupMessage(string language, string readAllText, string status)
        {
            Open(language, "Gerät danach neu starten", IPAddress.Loopback);

            Assert.Equal(readAllText, Button("toolStripButton_ReadAll").Text);
            Assert.Equal(status, StatusText());
            Assert.Contains(_form.Controls.OfType<Label>(), x => x.Visible && x.Text == "Gerät danach neu starten");
        }

        [Fact]
        public void ReadAllAndReadSelectedShowDeviceValues()
        {
            _device[0xF6, 1, 0x06] = new byte[] { 0x02, 0x00, 0x0A, 0x00 };
            _device[0xF5, 1, 0x0C] = new byte[] { 0x01 };
            Open("en", "", IPAddress.Loopback);

            ClassButton("InterfaceModeClass").PerformClick();
            Button("toolStripButton_ReadAll").PerformClick();
            Assert.Equal("Off", RowValue("AutoNegotiation"));
            Assert.Equal("Full duplex", RowValue("ForcedDuplexMode"));
            Assert.Equal("10", RowValue("ForcedInterfaceSpeed"));

            ClassButton("EthernetIpClass").PerformClick();
            Assert.Equal("Off", RowValue("QuickConnect"));
            PropertyGrid().SelectedGridItem = PropertyGrid().SelectedGridItem.Parent.GridItems[0];
            Button("toolStripButton_ReadSelected").PerformClick();
            Assert.Equal("On", RowValue("QuickConnect"));
            Assert.Equal("The parameters have been read successfully.", StatusText());
        }

        [Fact]
        public void WrittenValueIsReadBackOnPortTwo()
        {
            Open("en", "", IPAddress.Loopback);
            ClassButton("InterfaceModeClass").PerformClick();
            Button("toolStripButton_ReadAll").PerformClick();

            // Port 2 is chosen in the Instance row as the grid shows it, under its category of the same name.
            var root = PropertyGrid().SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            root.GridItems.Cast<GridItem>().SelectMany(x => x.GridItems.Cast<GridItem>()).Single(x => x.Label == "Instance").PropertyDescriptor.SetValue(null, "2");
            Row("ForcedInterfaceSpeed").Value = "10";
            Button("toolStripButton_WriteAll").PerformClick();
            Assert.Equal(new byte[] { 0x01, 0x00, 0x0A, 0x00 }, _device[0xF6, 2, 0x06]);
            Assert.Equal(new byte[] { 0x01, 0x00, 0x64, 0x00 }, _device[0xF6, 1, 0x06]);

            _device[0xF6, 2, 0x06] = new byte[] { 0x00, 0x00, 0xE8, 0x03 };
            Button("toolStripButton_ReadAll").PerformClick();
            Assert.Equal("1000", RowValue("ForcedInterfaceSpeed"));
        }

        [Fact]
        public void DeviceThatDoesNotAnswerGivesErrorMessage()
        {
            Open("en", "", IPAddress.Parse("127.0.0.2"));
            ClassButton("EthernetIpClass").PerformClick();

            // The error box is modal; a timer reads and closes it.
            string boxText = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return;
                boxText = string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(box)));
                timer.Stop();
                box.Close();
            };
            timer.Start();
            Button("toolStripButton_ReadAll").PerformClick();

            Assert.Contains("Connection failed. IP = 127.0.0.2", boxText);
            Assert.Equal("Reading parameters failed.", StatusText());
        }

        [Theory]
        [InlineData(true, ForcedDuplexModeType.FullDuplex, 100, new byte[] { 0x03, 0x00, 0x64, 0x00 })]
        [InlineData(false, ForcedDuplexModeType.HalfDuplex, 10, new byte[] { 0x00, 0x00, 0x0A, 0x00 })]
        public void InterfaceControlSettingsRoundTrip(bool auto, ForcedDuplexModeType duplex, ushort speed, byte[] bytes)
        {
            var eipCommunication = new EipCommunication();
            eipCommunication.Connect(IPAddress.Loopback, 44818, new byte[1]);
            eipCommunication.SetInterfaceControlSettings(2, new InterfaceControlSettings(auto, duplex, speed));
            var read = new InterfaceControlSettings();
            Assert.True(eipCommunication.TryGetInterfaceControlSettings(2, ref read));
            eipCommunication.Disconnect();

            Assert.Equal(bytes, _device[0xF6, 2, 0x06]);
            Assert.Equal(auto, read.AutoNegotiationEnabled);
            Assert.Equal(duplex, read.ForcedDuplexMode);
            Assert.Equal(speed, read.ForcedInterfaceSpeed);
        }

        private void Open(string language, string message, IPAddress ipAddress)
        {
            _form = new EipToolUI(new List<IPAddress> { ipAddress }, language, message);
            _form.Show();
            Application.DoEvents();
        }

        private Grid GridControl() => _form.Controls.OfType<Grid>().Single();

        private PropertyGridEx.PropertyGridEx PropertyGrid() => (PropertyGridEx.PropertyGridEx)Field("propertyGridEx");

        private object Field(string name) =>
            typeof(Grid).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GridControl());

        private ToolStripItem Button(string name) => (ToolStripItem)Field(name);

        private ToolStripItem ClassButton(string name) => PropertyGrid().ToolStrip.Items[name];

        private string StatusText() => ((ToolStripItem)Field("toolStripStatusLabel")).Text;

        private PropertyGridEx.CustomProperty Row(string id) =>
            PropertyGrid().Item.Cast<PropertyGridEx.CustomProperty>().Single(x => (x.Tag as EipAttributeItem)?.Id == id);

        private string RowValue(string id) => Convert.ToString(Row(id).Value);
    }
}
