using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Brarivik.Rfid.Hf.SetupTool;
using RfidHfReader;
using Xunit;

namespace RfidHfSetupTool.Tests
{
    /// <summary>
    /// Runs the setup form on its own UI thread against a reader stand-in on a pty, and works it
    /// as a user does: choose the port, type, click, read the status box.
    /// </summary>
    public class SetupToolTests : IDisposable
    {
        private const string Port = "/dev/ttyACM90";
        private readonly HfReader reader = new HfReader(Port, 7, 9600);
        private RfidHfReaderSetupUi form;

        public SetupToolTests()
        {
            var shown = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                form = new RfidHfReaderSetupUi("en");
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.Wait(20000));
            OnUi(() => ((ComboBox)Find("ComboBox_Ports")).SelectedItem = Port);
        }

        public void Dispose()
        {
            OnUi(() => form.Close());
            reader.Dispose();
        }

        private void OnUi(Action action) => form.Invoke(action);

        private Control Find(string name) => form.Controls.Find(name, true).Single();

        private string Status => (string)form.Invoke(new Func<string>(() => Find("TextBox_StatusMessage").Text));

        private void Type(string name, string text) => OnUi(() => Find(name).Text = text);

        private void SelectBaudrate(int rate) => OnUi(() => ((ComboBox)Find("ComboBox_Baudrate")).SelectedItem = rate);

        /// <summary>Clicks and waits until the tool is idle again with a status message.</summary>
        private string Click(string button, string expected)
        {
            OnUi(() => ((Button)Find(button)).PerformClick());
            var until = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < until && !Status.Contains(expected)) Thread.Sleep(50);
            Thread.Sleep(100);
            return Status;
        }

        [Fact]
        public void ReadFindsReaderTryingTheBaudRates()
        {
            var status = Click("button_Read", "Reader found.");
            Assert.Equal("Reader found.\r\nAddress: 7\r\nBaud rate: 9600", status);
            Assert.Equal("7", Find("TextBox_Address").Text);
            Assert.Equal(9600, ((ComboBox)Find("ComboBox_Baudrate")).SelectedItem);
        }

        [Fact]
        public void ChangeAddressAndBaudrateThenReadAgain()
        {
            Click("button_Read", "Reader found.");
            Type("TextBox_Address", "12");
            SelectBaudrate(19200);
            var status = Click("button_Send", "Baud rate changed");
            Assert.Equal("Address changed to: 12\r\nBaud rate changed to: 19200", status);
            Assert.Equal(12, reader.Address);
            Assert.Equal(19200, reader.Baudrate);

            SelectBaudrate(115200);
            Assert.Equal("Reader found.\r\nAddress: 12\r\nBaud rate: 19200", Click("button_Read", "Reader found."));
        }

        [Fact]
        public void RefusedBaudrateChangeStaysShownAfterTheAddressChange()
        {
            Click("button_Read", "Reader found.");
            reader.RefusesBaudrateChange = true;
            Type("TextBox_Address", "12");
            Assert.Equal("Address changed to: 12\r\nFailed to change baud rate.", Click("button_Send", "Failed"));
        }

        [Fact]
        public void SetDefaultGivesAddress68At115200EvenAfterAnInvalidEntry()
        {
            Click("button_Read", "Reader found.");
            Type("TextBox_Address", "40");
            Assert.Equal("Invalid address.", Status);
            Click("Button_SetDefault", "Baud rate changed");
            Assert.Equal(68, reader.Address);
            Assert.Equal(115200, reader.Baudrate);
            Assert.Equal("68", Find("TextBox_Address").Text);
        }

        [Theory]
        [InlineData("0")]
        [InlineData("33")]
        [InlineData("x")]
        public void AddressOutOfRangeSendsNothing(string address)
        {
            Click("button_Read", "Reader found.");
            var frames = reader.FramesReceived;
            Type("TextBox_Address", address);
            Assert.Equal("Invalid address.", Status);
            Assert.False(Find("button_Send").Enabled);
            Assert.Equal(frames, reader.FramesReceived);
            Assert.Equal(7, reader.Address);
        }
    }
}
