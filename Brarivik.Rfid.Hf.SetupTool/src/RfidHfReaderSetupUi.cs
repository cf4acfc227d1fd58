/*
 * Drives a Windows Forms tool that finds an HF RFID reader on a serial port and changes its bus
 * address and baud rate. Button clicks start a worker thread, which runs Read or
 * ChangeAdressAndBaudrate. Both use TryToReadBaudrateAndAddress to probe baud rates, and
 * SendDataAndGetResponse to open the shared _serialPort, send a frame built by Transmit and
 * Checksum, wait, and collect the reply as hex text from GetResponse. The fields _readerAddress,
 * _readerBaudrate and _programState are shared by the UI thread and the worker. Worker-side
 * control updates go through helpers that marshal onto the UI thread with Invoke, and
 * UpdateButtons turns _programState into enabled and disabled controls.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brarivik.Rfid.Hf.SetupTool.My;
using System.Runtime.CompilerServices;

namespace Brarivik.Rfid.Hf.SetupTool
{
    public partial class RfidHfReaderSetupUi
    {
        /// <summary>
        /// Baud rate at which the reader last answered; SendDataAndGetResponse uses it for the
        /// address and baud rate change commands.
        /// </summary>
        private int _readerBaudrate;
        /// <summary>
        /// Address reported by the reader, or 0 while no reader has been read; CheckAddress rejects
        /// every entry while it is 0.
        /// </summary>
        private int _readerAddress;
        /// <summary>
        /// Candidate rates, in the order they fill the combo box and the probe list.
        /// </summary>
        private readonly List<int> _baudrates;
        /// <summary>
        /// Kept in step with the baud rate combo box by its SelectedIndexChanged handler; it is
        /// probed first and is the rate a change request asks for.
        /// </summary>
        private int _selectedBaudrateInCombobox;
        /// <summary>
        /// Port name taken from the port combo box; empty until a port is selected.
        /// </summary>
        private string _serialPortName;
        /// <summary>
        /// Milliseconds SendDataAndGetResponse sleeps between sending and reading, so the reply has
        /// time to arrive in the input buffer.
        /// </summary>
        private readonly int _waitForResponseTime;
        /// <summary>
        /// While true, the probe loop in TryToReadBaudrateAndAddress stops before trying another
        /// rate.
        /// </summary>
        private bool _globalAbort;
        private Localization _localization;
        private string _language;
        /// <summary>
        /// Worker started by the Read, change and default buttons; Abort stops it.
        /// </summary>
        private Thread _operationThread;
        /// <summary>
        /// Address 68 is accepted by CheckAddress even though it is outside the normal range of 1
        /// to 32.
        /// </summary>
        private int _defaultReaderAddress;
        private int _defaultBaudrate;
        /// <summary>
        /// Drives UpdateButtons; written by both the UI thread and worker threads.
        /// </summary>
        private ProgramState _programState;
        private static readonly Brarivik.Common.Logging.ILog Log = Brarivik.Common.Logging.LogManager.GetLogger(typeof(RfidHfReaderSetupUi));

        /// <summary>
        /// Sets the defaults and the log configuration before InitializeComponent creates the
        /// controls, because control events raised during InitializeComponent may read these
        /// fields.
        /// </summary>
        public RfidHfReaderSetupUi()
        {
            // Shown, rather than Load, fills the lists once the window is on screen; KeyDown
            // closes on Escape.
            Shown += RfidHfReaderSetupUi_Shown;
            KeyDown += RfidHfReaderSetupUi_KeyDown;
            _serialPort = new SerialPort();
            _readerBaudrate = 115200;
            _readerAddress = 0;
            _baudrates = new List<int>() { 4800, 9600, 19200, 38400, 57600, 115200 };
            _selectedBaudrateInCombobox = 115200;
            _serialPortName = "";
            _waitForResponseTime = 100;
            _globalAbort = false;
            _localization = Localization.GetInstance();
            _language = "en";  // language uses ISO 639-1 (http://en.wikipedia.org/wiki/ISO_639-1)
            _defaultReaderAddress = 68;
            _defaultBaudrate = 115200;

            // Logging is configured before InitializeComponent, so log calls from event handlers
            // fired while the controls are built already have a configuration.
            SetupLog4Net("log4netConfig.xml");

            InitializeComponent();
        }

        /// <summary>
        /// Same set-up as the parameterless constructor, except the UI language code is taken from
        /// the caller. This code replaces "en" only after the log set-up.
        /// </summary>
        public RfidHfReaderSetupUi(string language)
        {
            Shown += RfidHfReaderSetupUi_Shown;
            KeyDown += RfidHfReaderSetupUi_KeyDown;
            _serialPort = new SerialPort();
            _readerBaudrate = 115200;
            _readerAddress = 0;
            _baudrates = new List<int>() { 4800, 9600, 19200, 38400, 57600, 115200 };
            _selectedBaudrateInCombobox = 115200;
            _serialPortName = "";
            _waitForResponseTime = 100;
            _globalAbort = false;
            _localization = Localization.GetInstance();
            _language = "en";  // language uses ISO 639-1 (http://en.wikipedia.org/wiki/ISO_639-1)
            _defaultReaderAddress = 68;
            _defaultBaudrate = 115200;

            SetupLog4Net("log4netConfig.xml");

            _language = language;

            InitializeComponent();
        }

        /// <summary>
        /// The steps run in a fixed order. The state is set first so that FillListOfComPorts can
        /// lower it to OperationNotPossible when no port exists. The lists are filled before
        /// UpdateButtons applies the state, and the labels are localized after that.
        /// </summary>
        private void RfidHfReaderSetupUi_Shown(object sender, EventArgs e)
        {
            _programState = ProgramState.WaitingForUserInput;
            FillListOfComPorts();
            FillListOfBautrates();
            UpdateButtons();
            SetLanguage();
            CheckMusterkennzeichnung();
            ComboBox_Ports.Focus();
        }

        /// <summary>
        /// Runs the change on a new thread so the UI stays responsive during the serial waits; the
        /// thread is kept in _operationThread so Abort can reach it.
        /// </summary>
        private void Button_Send_Click()
        {
            _operationThread = new Thread(ChangeAdressAndBaudrateToEnteredValues);
            _operationThread.Start();
        }

        /// <summary>
        /// Runs on the worker. It reads the address text straight from the text box and takes the
        /// baud rate from the cached combo box value.
        /// </summary>
        private void ChangeAdressAndBaudrateToEnteredValues()
        {
            ChangeAdressAndBaudrate(TextBox_Address.Text, _selectedBaudrateInCombobox.ToString());
        }

        /// <summary>
        /// Sends address 68 and 115200 baud. The UI is updated only when both changes succeeded, so
        /// a failed attempt leaves the user's entries in place.
        /// </summary>
        private void ChangeAdressAndBaudrateToDefaultValues()
        {
            if (ChangeAdressAndBaudrate(_defaultReaderAddress.ToString(), _defaultBaudrate.ToString()))
            {
                SetAddressInTextbox(_defaultReaderAddress);
                SetBaudrateInCombobox(_defaultBaudrate);
            }
        }

        /// <summary>
        /// Returns true only when the address change and the baud rate change were both
        /// acknowledged. It first probes the reader so that _readerBaudrate matches the speed the
        /// reader listens on, then sends the address change. It parses the new address from the
        /// reply and then sends the baud rate change. Status lines accumulate in statusMessage,
        /// separated by CRLF, and are shown once at the end.
        /// </summary>
        private bool ChangeAdressAndBaudrate(string address, string baudrate)
        {

            // Sets the address and the baudrate from the input values.
            bool changed = false;
            // Working disables the inputs while the serial exchange runs.
            _programState = ProgramState.Working;
            UpdateButtons();
            string statusMessage = "";
            int foundBaudrate, foundAddress;
            // Passing the address explicitly validates the value being sent, which may be the
            // default 68 rather than the text box content.
            if (CheckAddress(address))
            {
                Log.Debug("CheckAddress was successful.");

                string errorMessage = "";
                // The probe answers with the baud rate and address the reader currently uses;
                // later commands are sent at that rate.
                var bRead = TryToReadBaudrateAndAddress(out foundBaudrate, out foundAddress, out errorMessage);
                if (!bRead)
                {
                    statusMessage = _localization.Get(("Kein Reader gefunden. Bitte COM-Port prüfen."), _language);
                }
                else
                {
                    _readerAddress = foundAddress;
                    _readerBaudrate = foundBaudrate;
                    // Starts as null; ChangeAddress resets it to "", so any non-empty value
                    // afterwards means a serial error occurred.
                    string addressChangeErrorMessage = null; // "" equals not set
                    string responseOnAddressChange = ChangeAddress(address, ref addressChangeErrorMessage);
                    // A serial error is shown at once and leaves statusMessage empty, so the final
                    // display does not overwrite it.
                    if (addressChangeErrorMessage != "")
                    {
                        DisplayStatusMessage(addressChangeErrorMessage);
                    }
                    else if (responseOnAddressChange.Length == 24 || responseOnAddressChange.Length == 21) // length of correct response for 32 and 64 Bit reader
                    {
                        // The reply is text made of three characters per byte ("XX "), so position
                        // 10 (1-based) is the fourth byte. For "..  ..  ..  05 ..." this yields
                        // address 5.
                        _readerAddress = (int)Math.Round(Conversion.Val("&H" + Strings.Mid(responseOnAddressChange, 10, 2)));
                        statusMessage = _localization.Get(("Adresse geändert in: "), _language) + Conversions.ToString(_readerAddress);
                        string baudrateChangeErrorMessage = null;   // "" equals not set
                        // The baud rate is converted to its one-byte command code, for example
                        // "115200" to "01", and sent at the rate found by the probe.
                        string responseOnBaudrateChange = ChangeBaudrate(ConvertBaudrateToCommandValue(baudrate), ref baudrateChangeErrorMessage);
                        if (baudrateChangeErrorMessage != "")
                        {
                            statusMessage += "\r\n" + baudrateChangeErrorMessage;
                        }
                        else if (responseOnBaudrateChange.Length == 24 || responseOnBaudrateChange.Length == 21) // length of correct response for 32 and 64 Bit reader
                        {
                            // Always true at this point, because the address line was written
                            // above; the check keeps the separator from leading an empty message.
                            if (statusMessage != "")
                            {
                                statusMessage += "\r\n";
                            }

                            statusMessage += _localization.Get(("Baudrate geändert in: "), _language) + baudrate;
                            changed = true;
                        }
                        else
                        {
                            statusMessage += "\r\n" + _localization.Get(("Fehler beim Ändern der Baudrate."), _language);
                        }
                    }
                    else
                    {
                        DisplayStatusMessage(_localization.Get(("Fehler beim Ändern der Adresse."), _language));
                    }
                }

                // Address errors were already displayed directly, so this covers the success text
                // and the baud rate error texts.
                if (statusMessage != "")
                {
                    DisplayStatusMessage(statusMessage);
                }

                _programState = ProgramState.WaitingForUserInput;
                UpdateButtons();
            }

            return changed;
        }

        /// <summary>
        /// Builds the command "BC BD 00 xx", where xx is the code from
        /// ConvertBaudrateToCommandValue, and sends it at the current reader baud rate.
        /// </summary>
        private string ChangeBaudrate(string baudrate, ref string baudrateChangeErrorMessage)
        {
            // Changes the baud rate of the reader and returns the response.
            string data = "BC BD 00 " + baudrate;
            // "" equals not set
            baudrateChangeErrorMessage = "";
            // The out message is reset to "" first, so a non-empty value after the call comes from
            // this exchange only.
            return SendDataAndGetResponse(_serialPort, _serialPortName, _readerBaudrate, data, ref baudrateChangeErrorMessage);
        }

        /// <summary>
        /// Builds "BC AD 00 hh", where hh is the new address as two hex digits. For example, "5"
        /// becomes "05" and 68 becomes "44". Non-numeric text gives Val 0, which becomes "00".
        /// </summary>
        private string ChangeAddress(string newAddress, ref string addressChangeErrorMessage)
        {
            // Changes the address of the reader and returns the response.
            string data = "BC AD 00 ";
            // Val parses the leading number of the text; Hex turns it into upper-case hex without
            // padding, so single digits need the zero added below.
            var hexAddress = Conversion.Hex(Conversion.Val(newAddress));
            if (hexAddress.Length < 2)
            {
                data += "0";
            }

            data += hexAddress;
            // "" equals not set
            addressChangeErrorMessage = "";
            return SendDataAndGetResponse(_serialPort, _serialPortName, _readerBaudrate, data, ref addressChangeErrorMessage);
        }

        /// <summary>
        /// Maps a rate string to the reader's one-byte code: 115200→01, 57600→02, 38400→04,
        /// 19200→08, 9600→10, 4800→20. Any other string, including one with spaces, gives "00". The
        /// comparison is an exact, case-sensitive string match.
        /// </summary>
        public string ConvertBaudrateToCommandValue(string baudrate)
        {
            string value = "00";
            if (Operators.CompareString(baudrate, "115200", false) == 0)
                value = "01";
            else if (Operators.CompareString(baudrate, "57600", false) == 0)
                value = "02";
            else if (Operators.CompareString(baudrate, "38400", false) == 0)
                value = "04";
            else if (Operators.CompareString(baudrate, "19200", false) == 0)
                value = "08";
            else if (Operators.CompareString(baudrate, "9600", false) == 0)
                value = "10";
            else if (Operators.CompareString(baudrate, "4800", false) == 0)
                value = "20";

            return value;
        }

        /// <summary>
        /// Probing can take several 100 ms rounds, so it runs on a worker thread that Abort can
        /// stop.
        /// </summary>
        private void Button_Read_Click()
        {
            _operationThread = new Thread(Read);
            _operationThread.Start();
        }

        /// <summary>
        /// Runs on the worker. When a reader is found, the fields are updated before the UI is. The
        /// text box change then raises TextChanged, so CheckAddress sees a non-zero _readerAddress
        /// and can accept the address.
        /// </summary>
        private void Read()
        {
            // Tries to find a valid baudrate and an valid address by sending a command to the reader.
            // Sets the found values and displays a result message.
            _programState = ProgramState.Working;
            UpdateButtons();
            int foundBaudrate = -1, foundAddress = -1;
            string errorMessage = "";
            // Clears any earlier message so the user sees that a new search started.
            DisplayStatusMessage("");
            bool readerFound;
            if (TryToReadBaudrateAndAddress(out foundBaudrate, out foundAddress, out errorMessage))
            {
                _readerBaudrate = foundBaudrate;
                _readerAddress = foundAddress;
                SetBaudrateInCombobox(foundBaudrate);
                SetAddressInTextbox(foundAddress);
                errorMessage = _localization.Get(("Reader gefunden."), _language) + "\r\n" + _localization.Get(("Adresse"), _language) + ": " + foundAddress.ToString() + "\r\n" + _localization.Get(("Baudrate"), _language) + ": " + Conversions.ToString(foundBaudrate);
                readerFound = true;
            }
            else
            {
                readerFound = false;
                // An empty message means every rate was tried without a valid reply, as opposed to
                // a port error, which already carries its own text.
                if (Operators.CompareString(errorMessage, "", false) == 0)
                {
                    errorMessage = _localization.Get(("Kein Reader gefunden. Bitte COM-Port prüfen."), _language);
                }
            }

            // Set after the UI updates above, so this state overrides whatever CheckAddress chose
            // when the address text changed.
            if (readerFound)
            {
                _programState = ProgramState.WaitingForUserInput;
            }
            else
            {
                _programState = ProgramState.NoReaderFound;
            }

            // On success errorMessage holds the found-reader text, so this shows either the result
            // or the error.
            if (errorMessage != "")
            {
                DisplayStatusMessage(errorMessage);
            }

            UpdateButtons();
        }

        /// <summary>
        /// Callable from any thread; on a worker it re-enters itself through Invoke, which blocks
        /// until the UI thread has set the text.
        /// </summary>
        private void SetAddressInTextbox(int newAddress)
        {
            if (InvokeRequired)
            {
                Log.Debug("InvokeRequired");
                Invoke(new Action(() => SetAddressInTextbox(newAddress)));
                return;
            }

            TextBox_Address.Text = newAddress.ToString();
        }

        /// <summary>
        /// The same marshalling pattern as SetAddressInTextbox. Setting SelectedIndex raises
        /// SelectedIndexChanged, which also updates _selectedBaudrateInCombobox.
        /// </summary>
        private void SetBaudrateInCombobox(int newBaudrate)
        {
            if (InvokeRequired)
            {
                Log.Debug("InvokeRequired");
                Invoke(new Action(() => SetBaudrateInCombobox(newBaudrate)));
                return;
            }

            ComboBox_Baudrate.SelectedIndex = GetComboboxIndexOfBaudrate(newBaudrate);
        }

        /// <summary>
        /// Replaces, not appends, the status text; an empty string clears it.
        /// </summary>
        public void DisplayStatusMessage(string statusMessage)
        {
            if (InvokeRequired)
            {
                Log.Debug("InvokeRequired");
                Invoke(new Action(() => DisplayStatusMessage(statusMessage)));
                return;
            }

            TextBox_StatusMessage.Text = statusMessage;
            Log.Debug("TextBox_StatusMessage.Text = " + statusMessage);
        }

        /// <summary>
        /// Compares the string forms of the items with the rate and keeps the last match. When
        /// nothing matches it returns 0, the first item, which is 4800 in the filled list.
        /// </summary>
        private int GetComboboxIndexOfBaudrate(int baudrate)
        {
            int index = 0;
            checked
            {
                int lastItemIndex = ComboBox_Baudrate.Items.Count - 1;
                for (int i = 0; i <= lastItemIndex; i++)
                {
                    if (Operators.CompareString(ComboBox_Baudrate.Items[i].ToString(), baudrate.ToString(), false) == 0)
                    {
                        index = i;
                    }
                }

                return index;
            }
        }

        /// <summary>
        /// The probe order is the selected rate followed by the remaining list entries in list
        /// order. For example, selecting 9600 gives 9600, 4800, 19200, 38400, 57600, 115200. A rate
        /// not in the list is still tried first.
        /// </summary>
        private bool TryToReadBaudrateAndAddress(out int foundBaudrate, out int foundAddress, out string errorMessage)
        {
            // Returns true, if a valid baud rate and a valid address could found.

            // Sends a command (BC E0 00) to the reader to get the address and the baud rate.
            // Starts at the selected baud rate in the user interface and continues to the
            // lowest baud rate, until a valid baud rate and a valid address could found.

            // The reader only sends a valid response on the command with the current
            // baudrate and address. In all other cases the reader will be send nothing back.

            bool result = false;
            bool continueSearch = true;
            foundBaudrate = -1; // nothing found
            foundAddress = -1; // nothing found
            // Shared by every round and never reset inside the loop, so the first serial error
            // ends the search without trying the other rates.
            errorMessage = "";

            string readFWCommand = "BC E0 00";
            var baudratesToTest = new List<int>();
            baudratesToTest.AddRange(_baudrates);
            baudratesToTest.Remove(_selectedBaudrateInCombobox);
            baudratesToTest.Insert(0, _selectedBaudrateInCombobox);
            int i = 0;
            while (!_globalAbort && continueSearch && i < baudratesToTest.Count)
            {
                Log.Debug("Set serial port to PortName = " + _serialPortName + " and BaudRate = " + baudratesToTest[i].ToString());
                string response = SendDataAndGetResponse(_serialPort, _serialPortName, baudratesToTest[i], readFWCommand, ref errorMessage);
                // A port or transfer failure stops the search; a silent reader only yields an
                // empty response and lets the loop go on.
                if (errorMessage != "")
                {
                    Log.Debug("ErrorMessage from SendDataAndGetResponse(...): " + errorMessage);
                    continueSearch = false;
                }

                if (continueSearch)
                {
                    // 36 characters are 12 bytes at three characters each, which is treated as a
                    // complete reply to the read command.
                    if (response.Length == 36)
                    {
                        // valid response;
                        foundAddress = (int)Math.Round(Conversion.Val("&H" + Strings.Mid(response, 10, 2)));
                        foundBaudrate = baudratesToTest[i];
                        result = true;
                        continueSearch = false; // stop searching
                        Log.Debug("Found values: baudrate = " + foundBaudrate.ToString() + " and address = " + foundAddress.ToString());
                    }
                }

                i++;
            }

            Log.Debug("Result of TryToReadBaudrateAndAddress = " + result.ToString());
            return result;
        }

        /// <summary>
        /// Each call closes and disposes the port if it is open, configures it, opens it, sends one
        /// frame, sleeps, reads, and closes it again. The steps after the first failure are
        /// skipped. The return value is "" on failure, and errorMessage is only ever assigned,
        /// never cleared, so callers pass it in empty. Transmit and GetResponse use the _serialPort
        /// field, so the port passed in must be that same object, as the callers here do.
        /// </summary>
        public string SendDataAndGetResponse(SerialPort serialPort, string portName, int baudrate, string dataToTransmit, ref string errorMessage)
        {
            // Transmits the data via the serial port object.
            // Uses the given port name and the given baud rate for sending.

            // Returns the answer of the reader or an empty string.
            // If an error occurred,string errorMessage contains a value.

            bool noErrorOccurred = true;
            string response = "";

            // A port left open, for example by an earlier exchange, is closed first so that its
            // settings can be changed.
            if (serialPort.IsOpen)
            {
                try
                {
                    serialPort.Close();
                    serialPort.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    noErrorOccurred = false;
                    errorMessage = _localization.Get((""), _language);
                }
            }

            if (noErrorOccurred)
            {
                try
                {
                    // ConfigureSerialPort throws when the port is still open, which the message
                    // here reports.
                    ConfigureSerialPort(serialPort, portName, baudrate);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    noErrorOccurred = false;
                    errorMessage = _localization.Get(("Der COM-Port ist bereits geöffnet und kann nicht geschlossen werden."), _language);
                }
            }

            if (noErrorOccurred)
            {
                try
                {
                    serialPort.Open();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    noErrorOccurred = false;
                    errorMessage = _localization.Get(("Der COM-Port kann nicht geöffnet werden."), _language);
                }
            }

            if (noErrorOccurred)
            {
                try
                {
                    Transmit(dataToTransmit);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    noErrorOccurred = false;
                    errorMessage = _localization.Get(("Fehler beim Senden von Daten über COM-Port"), _language) + " '" + serialPort.PortName + "'";
                }
            }

            if (noErrorOccurred)
            {
                // Blocks the calling thread for the configured wait; GetResponse then takes only
                // what has arrived by then.
                Thread.Sleep(_waitForResponseTime);
                try
                {
                    response = GetResponse();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    noErrorOccurred = false;
                    errorMessage = _localization.Get(("Fehler beim Empfangen von Daten von COM-Port"), _language) + " '" + serialPort.PortName + "'";
                }
            }

            // Runs only after a successful exchange; if the close fails, the message is set but
            // the reply already read is still returned.
            if (noErrorOccurred)
            {
                try
                {
                    serialPort.Close();
                    serialPort.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    errorMessage = _localization.Get(("Der COM-Port kann nicht geschlossen werden."), _language);
                }
            }

            if (Operators.CompareString(errorMessage, "", false) != 0)
            {
                Log.Error(errorMessage);
            }

            return response;
        }

        /// <summary>
        /// Turns the received bytes into text, three characters per byte. For example, bytes 0x0A
        /// and 0xBC become "0A BC ". Each pass reads one byte while BytesToRead reports data. The
        /// loop ends when a pass finds no bytes pending, or only the byte it just read. It throws
        /// when the port is closed.
        /// </summary>
        public string GetResponse()
        {
            // Receives the response of the reader and returns it.
            var response = new StringBuilder();
            if (_serialPort.IsOpen)
            {
                int bytesToRead;
                int readByte;
                do
                {
                    bytesToRead = _serialPort.BytesToRead;
                    checked
                    {
                        if (bytesToRead > 0)
                        {
                            readByte = _serialPort.ReadByte();
                            // Hex omits the leading zero, so values below 16 are padded to keep
                            // every byte at two digits; parsers elsewhere rely on fixed
                            // three-character positions.
                            if (readByte < 16)
                            {
                                response.Append("0");
                                response.Append(Conversion.Hex(readByte));
                                response.Append(" ");
                            }
                            else
                            {
                                response.Append(Conversion.Hex(readByte));
                                response.Append(" ");
                            }

                            bytesToRead -= 1;
                        }
                    }
                }
                while (bytesToRead != 0);
                Log.Debug("Read response: " + response.ToString());
            }
            else
            {
                throw new Exception("Serial port is not open!");
            }

            return response.ToString();
        }

        /// <summary>
        /// Builds and writes one frame: 0xAA, the frame length twice, the payload bytes, then a
        /// 16-bit checksum, low byte first. The input is space-separated hex pairs. For example,
        /// "BC AD 00 05" (11 characters) gives dataLength = Int(12*2/6) = 4 payload bytes. The
        /// frame is AA 09 09 BC AD 00 05 plus 2 checksum bytes, 9 bytes in total.
        /// </summary>
        public void Transmit(string data)
        {
            if (_serialPort.IsOpen)
            {
                // Each pair plus its separator takes three characters, and the +1 accounts for the
                // missing trailing space. So 8 characters give 3 bytes, and 11 give 4.
                int dataLength = (int)Math.Round(Conversion.Int((data.Length + 1) * 2 / 6d));
                // Room for the start byte, the two length bytes and the payload, which are the
                // bytes the checksum covers.
                byte[] dataArray = new byte[(dataLength + 2) + 1];
                int checksum;
                byte[] checksumArray = new byte[2];
                int j = 1;
                string hexString;

                do
                {
                    // The j-th pair starts at character 3j-2 (1-based): 1, 4, 7, 10 and so on. The
                    // pair is parsed as hex via Val and stored after the three header bytes.
                    hexString = "&H" + Strings.Mid(data, 3 * j - 2, 2);
                    checked
                    {
                        dataArray[j + 2] = (byte)Math.Round(Conversion.Val(hexString));
                    }

                    j += 1;
                }
                while (j <= dataLength);
                dataArray[0] = 0xAA;
                checked
                {
                    // The length byte counts the whole frame: header 3 + payload + checksum 2 =
                    // dataLength + 5. The checked cast throws if that passes 255.
                    dataArray[1] = (byte)(dataLength + 5);
                    dataArray[2] = (byte)(dataLength + 5);
                }

                // The checksum covers the start byte and both length bytes as well as the payload.
                checksum = Checksum(dataArray);
                checksumArray[0] = (byte)(checksum & 0xFF);
                checksumArray[1] = (byte)((checksum & 0xFF00) >> 8);
                byte[] dataStream = new byte[(dataLength + 4) + 1];
                for (int i = 0, lastIndex = dataLength + 2; i <= lastIndex; i++)
                    dataStream[i] = dataArray[i];
                dataStream[checked(dataLength + 3)] = checksumArray[0];
                dataStream[checked(dataLength + 4)] = checksumArray[1];
                Log.Debug("Write data to serial port: " + BitConverter.ToString(dataStream).Replace("-", "\u00A0").ToUpper());
                _serialPort.Write(dataStream, 0, dataLength + 5);
            }
            else
            {
                throw new Exception("Serial port is not open");
            }
        }

        /// <summary>
        /// Computes a 16-bit CRC: the value starts at 0xFFFF, each byte is XORed in, then eight
        /// right shifts follow. A shift XORs in 0x8420 whenever the bit shifted out was 1. The
        /// result is complemented to 16 bits. Transmit appends it low byte first.
        /// </summary>
        public int Checksum(params byte[] x)
        {
            int digest = 0xFFFF;
            int counter = 0;
            int arrayLength = x.Length;
            for (int i = 1; i <= arrayLength; i++)
            {
                digest ^= x[counter];
                checked
                {
                    int j = 1;
                    do
                    {
                        if ((digest & 1) == 1)
                        {
                            digest = Conversion.Int(digest >> 1) ^ 0x8420;
                        }
                        else
                        {
                            digest = Conversion.Int(digest >> 1);
                        }

                        j += 1;
                    }
                    while (j <= 8);
                    counter += 1;
                }
            }

            // The complement also sets bits above 16, so the mask keeps the result in the range 0
            // to 0xFFFF.
            digest = ~digest & 0xFFFF;

            Log.Debug("Calculated checksum = " + string.Format("{0:X}", digest));
            return digest;
        }

        private void Button_SetDefault_Click(object sender, EventArgs e)
        {
            SetReaderToDefault();
        }

        /// <summary>
        /// Public entry for the default reset; like the other actions, it runs the serial work on a
        /// new thread stored in _operationThread.
        /// </summary>
        public void SetReaderToDefault()
        {
            _operationThread = new Thread(ChangeAdressAndBaudrateToDefaultValues);
            _operationThread.Start();
        }

        /// <summary>
        /// The form has KeyPreview enabled, so Escape closes the window even when a child control
        /// has focus.
        /// </summary>
        private void RfidHfReaderSetupUi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Log.Debug("ESC pressed. Closing form");
                Close();
            }
        }

        /// <summary>
        /// Applies 8 data bits, no parity and one stop bit at the given rate. It checks the
        /// _serialPort field rather than the parameter, so callers must pass that field. It throws
        /// when the port is open, because the settings are changed only on a closed port.
        /// </summary>
        private void ConfigureSerialPort(SerialPort serialPort, string portName, int readerBaudrate)
        {
            if (!_serialPort.IsOpen)
            {
                Log.Debug("Set serial port to port name = " + portName + " and baud rate to = " + Conversions.ToString(readerBaudrate));
                serialPort.PortName = portName;
                serialPort.BaudRate = readerBaudrate;
                serialPort.Parity = Parity.None;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Encoding = Encoding.Unicode;
            }
            else
            {
                Log.Error("Serial port is already open.");
                throw new Exception("Serial port is already open.");
            }
        }

        /// <summary>
        /// Any Release registry value other than exactly "RELEASE", including an absent value,
        /// appends the localized preliminary-version mark to the window title.
        /// </summary>
        private void CheckMusterkennzeichnung()
        {
            // Expression für die Musterkennzeichnung
            string musterkennKey = @"EEC6534D-C438-4826-A473-BCB39EF6F911";
            var releaseIdentifier = Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Brarivik\\Products\\" + musterkennKey, "Release", ""));
            // gibt "RELEASE" bei den finalen Versionen zurück
            if (Operators.CompareString(releaseIdentifier, "RELEASE", false) != 0)
            {
                Log.Info("Setting preliminary versions mark");
                Text = Text + " - " + _localization.Get(("Vorläufige Version"), _language);
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then enables controls by state. Working enables only Abort,
        /// and NoReaderFound allows only a new read with another port or rate. InvalidAddress keeps
        /// the port and rate fixed but allows reading, default reset and address editing.
        /// </summary>
        private void UpdateButtons()
        {
            if (InvokeRequired)
            {
                Log.Debug("InvokeRequired");
                Invoke(new Action(() => UpdateButtons()));
                return;
            }

            Log.Debug("_programState = " + _programState.ToString());
            switch (_programState)
            {
                case ProgramState.OperationNotPossible:
                    {
                        button_Read.Enabled = false;
                        button_Send.Enabled = false;
                        Button_SetDefault.Enabled = false;
                        Button_Abort.Enabled = false;
                        ComboBox_Ports.Enabled = false;
                        ComboBox_Baudrate.Enabled = false;
                        TextBox_Address.Enabled = false;
                        break;
                    }

                case ProgramState.WaitingForUserInput:
                    {
                        button_Read.Enabled = true;
                        button_Send.Enabled = true;
                        Button_SetDefault.Enabled = true;
                        Button_Abort.Enabled = false;
                        ComboBox_Ports.Enabled = true;
                        ComboBox_Baudrate.Enabled = true;
                        TextBox_Address.Enabled = true;
                        break;
                    }

                case ProgramState.Working:
                    {
                        button_Read.Enabled = false;
                        button_Send.Enabled = false;
                        Button_SetDefault.Enabled = false;
                        Button_Abort.Enabled = true;
                        ComboBox_Ports.Enabled = false;
                        ComboBox_Baudrate.Enabled = false;
                        TextBox_Address.Enabled = false;
                        break;
                    }

                case ProgramState.NoReaderFound:
                    {
                        button_Read.Enabled = true;
                        button_Send.Enabled = false;
                        Button_SetDefault.Enabled = false;
                        Button_Abort.Enabled = false;
                        ComboBox_Ports.Enabled = true;
                        ComboBox_Baudrate.Enabled = true;
                        TextBox_Address.Enabled = false;
                        break;
                    }

                case ProgramState.InvalidAddress:
                    {
                        button_Read.Enabled = true;
                        button_Send.Enabled = false;
                        Button_SetDefault.Enabled = true;
                        Button_Abort.Enabled = false;
                        ComboBox_Ports.Enabled = false;
                        ComboBox_Baudrate.Enabled = false;
                        TextBox_Address.Enabled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Values are read and written by both the UI thread and worker threads through
        /// _programState.
        /// </summary>
        public enum ProgramState
        {
            OperationNotPossible,
            Working,
            WaitingForUserInput,
            NoReaderFound,
            InvalidAddress
        }

        /// <summary>
        /// Fills the port list from the system, sorts it and selects the first port, which sets
        /// _serialPortName through SelectedIndexChanged. With no ports, the state becomes
        /// OperationNotPossible, and the next UpdateButtons disables everything.
        /// </summary>
        private void FillListOfComPorts()
        {
            var ports = MyProject.Computer.Ports.SerialPortNames;
            checked
            {
                if (ports.Count > 0)
                {
                    int lastPortIndex = ports.Count - 1;
                    for (int i = 0; i <= lastPortIndex; i++)
                    {
                        ComboBox_Ports.Items.Add(ports[i]);
                        Log.Debug("Found serial port: " + ports[i]);
                    }

                    ComboBox_Ports.Sorted = true;
                    ComboBox_Ports.SelectedIndex = 0;
                }
                else
                {
                    Log.Warn("No serial ports found");
                    _programState = ProgramState.OperationNotPossible;
                }
            }
        }

        /// <summary>
        /// Selects the last item, 115200, which raises SelectedIndexChanged and sets
        /// _selectedBaudrateInCombobox to match.
        /// </summary>
        private void FillListOfBautrates()
        {
            ComboBox_Baudrate.Items.Clear();
            // Iterate over all items and add them to the combobox
            foreach (int baudrate in _baudrates)
                ComboBox_Baudrate.Items.Add(baudrate);
            checked
            {
                if (ComboBox_Baudrate.Items.Count > 0)
                {
                    ComboBox_Baudrate.SelectedIndex = ComboBox_Baudrate.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Replaces the placeholder texts from the designer with localized strings; the German
        /// texts are the lookup keys passed with _language.
        /// </summary>
        private void SetLanguage()
        {
            Label_Ports.Text = _localization.Get(("COM-Port"), _language);
            Label_Baudrate.Text = _localization.Get(("Baudrate"), _language);
            Label_Address.Text = _localization.Get(("Adresse"), _language);
            Label_StatusMessage.Text = _localization.Get(("Statusmeldung"), _language);
            button_Read.Text = _localization.Get(("Lesen"), _language);
            button_Send.Text = _localization.Get(("Ändern"), _language);
            Button_SetDefault.Text = _localization.Get(("Setze Default-Einstellungen"), _language);
            Button_Abort.Text = _localization.Get(("Abbrechen"), _language);
        }

        private void TextBox_Address_TextChanged(object sender, EventArgs e)
        {
            CheckAddress();
        }

        /// <summary>
        /// Valid means a whole number from 1 to 32, or the default 68, and a reader already read
        /// (_readerAddress not 0). Empty, non-numeric or out-of-range Int16 text is caught and
        /// counts as invalid. With no argument it checks the text box. A pass clears the error only
        /// if the state was InvalidAddress; a failure switches to InvalidAddress and shows a
        /// message.
        /// </summary>
        private bool CheckAddress(string address = null)
        {
            bool result = true;
            int newAddress;
            // Attempt to convert the string to a number.
            try
            {
                newAddress = Convert.ToInt16((address ?? TextBox_Address.Text).Trim());
                // Uses non-short-circuit operators; with these plain comparisons the result
                // matches the short-circuit form. For example, 40 fails and 68 passes.
                if (newAddress < 1 | (newAddress > 32 & newAddress != _defaultReaderAddress))
                {
                    Log.Debug("newAddress < 1 Or (newAddress > 32 and not defaultReaderAddress)");
                    result = false;
                }

                if (_readerAddress == 0)
                {
                    Log.Debug("_readerAdress is 0. No change allowed");
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Failed to convert address to an integer value");
                Log.Warn(ex.ToString());
                result = false;
            }

            if (result)
            {
                if (_programState == ProgramState.InvalidAddress)
                {
                    _programState = ProgramState.WaitingForUserInput;
                    DisplayStatusMessage("");
                }
            }
            else
            {
                _programState = ProgramState.InvalidAddress;
                DisplayStatusMessage(_localization.Get(("Ungültige Adresse."), _language));
            }

            UpdateButtons();
            Log.Debug("CheckAddress result = " + result.ToString());
            return result;
        }

        /// <summary>
        /// Keeps _serialPortName in step with the port list; the worker thread reads the field
        /// rather than the control.
        /// </summary>
        private void ComboBox_Ports_SelectedIndexChanged(object sender, EventArgs e)
        {
            _serialPortName = ComboBox_Ports.Text;
        }

        /// <summary>
        /// Items are the integers from _baudrates, so the text always parses.
        /// </summary>
        private void ComboBox_Baudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedBaudrateInCombobox = Convert.ToInt32(ComboBox_Baudrate.Text);
        }

        private void Button_Abort_Click(object sender, EventArgs e)
        {
            Abort();
        }

        /// <summary>
        /// The flag stops a probe loop between rounds, and the thread abort ends the worker. The
        /// port is closed so the next exchange starts from a closed port, and the flag is cleared
        /// again so later searches can run.
        /// </summary>
        private void Abort()
        {
            _globalAbort = true; // stops TryToReadBaudrateAndAddress

            // abort the thread
            Log.Debug("Abrot thread");
            _operationThread.Abort();

            // close the serial port if open
            Log.Debug("Close serial port");
            _serialPort.Close();
            _serialPort.Dispose();
            _globalAbort = false;
            DisplayStatusMessage(_localization.Get(("Aktion abgebrochen."), _language));
            _programState = ProgramState.WaitingForUserInput;
            UpdateButtons();
        }

        /// <summary>
        /// The helper reports whether the configuration file was applied; a missing file is logged
        /// as an error, and start-up continues.
        /// </summary>
        private void SetupLog4Net(string filePath)
        {
            if (Brarivik.Common.Logging.Log4Net.Log4NetLogger.SetupLog4Net(filePath))
                Log.Debug(Conversions.ToString(Operators.ConcatenateObject("log4net configuration file set to ", filePath)));
            else
                Log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("log4net configuration file ", filePath), " does not exist.")));
        }
    }
}
