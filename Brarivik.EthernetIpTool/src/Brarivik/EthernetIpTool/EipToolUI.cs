using Brarivik.Common.Logging;
using Brarivik.Protocols.EthernetIp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Brarivik.EthernetIpTool
{
    /// <summary>
    /// Main window: hosts the parameter grid and reads and writes the QuickConnect and Ethernet port settings of
    /// the listed devices over EtherNet/IP when the grid asks for it.
    /// </summary>
    internal class EipToolUI : Form
    {
        private static ILog log = LogManager.GetLogger(typeof(EipToolUI));

        private const ushort EthernetIpPort = 44818;
        private const int TcpIpInterfaceClass = 0xF5;
        private const int EthernetLinkClass = 0xF6;
        private const string QuickConnectId = "QuickConnect";
        private const string AutoNegotiationId = "AutoNegotiation";
        private const string ForcedDuplexModeId = "ForcedDuplexMode";
        private const string ForcedInterfaceSpeedId = "ForcedInterfaceSpeed";
        // The grid adds this selector to every class whose items carry no instance of their own.
        private const string PortInstanceId = "InstanceForClass_246";

        private readonly List<IPAddress> _ipAddresses;
        private readonly string _language;
        private readonly Localization _translation = Localization.GetInstance();
        private readonly EipPropertyGrid.EipPropertyGrid _eipPropertyGrid;
        private readonly Label _startupMessageLabel;
        private byte _portInstance = 1;

        internal EipToolUI(List<IPAddress> ipAddresses, string language, string startupMessage)
        {
            _ipAddresses = ipAddresses;
            _language = string.IsNullOrEmpty(language) ? "en" : language;

            Text = "EtherNet/IP Tool " + ThisAssembly.Git.SemVer.Major + "." + ThisAssembly.Git.SemVer.Minor + "." +
                   ThisAssembly.Git.SemVer.Patch + ThisAssembly.Git.SemVer.DashLabel;
            if (ThisAssembly.Git.SemVer.Label != string.Empty)
            {
                Text += " - " + _translation.Get("Vorläufige Version", _language);
            }

            ClientSize = new Size(640, 480);

            _eipPropertyGrid = new EipPropertyGrid.EipPropertyGrid { Dock = DockStyle.Fill };
            _startupMessageLabel = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = false,
                Height = 24,
                TextAlign = ContentAlignment.MiddleLeft,
                ForeColor = Color.DarkRed,
                Text = startupMessage,
                Visible = !string.IsNullOrEmpty(startupMessage)
            };

            Controls.Add(_eipPropertyGrid);
            Controls.Add(_startupMessageLabel);

            // Runs after the grid's own Load handler, which prepares the toolbar and the translations.
            _eipPropertyGrid.Load += EipPropertyGrid_Load;
            _eipPropertyGrid.ReadEvent += EipPropertyGrid_ReadEvent;
            _eipPropertyGrid.WriteEvent += EipPropertyGrid_WriteEvent;
            _eipPropertyGrid.CloseButtonPressedEvent += Close;
            FormClosing += (sender, e) => _eipPropertyGrid.SaveSettings();
        }

        private void EipPropertyGrid_Load(object sender, EventArgs e)
        {
            _eipPropertyGrid.SetLanguage(_language);
            _eipPropertyGrid.SetEipParameterContainer(CreateParameterContainer());
            _eipPropertyGrid.SetIpAddresses(_ipAddresses);
        }

        private void EipPropertyGrid_ReadEvent(object sender, EipPropertyGrid.ReadEventArgs e)
        {
            var parameterIds = e.ParameterValues.Select(x => x.ParameterId).ToList();
            var result = new ReadParametersResult();
            List<EipParameter> shownValues = null;

            foreach (var ipAddress in e.IpAddresses)
            {
                var values = ReadParameters(ipAddress, parameterIds, result.ErrorMessages);
                // The grid shows one device: the first one that answered.
                if (shownValues == null && values.Count > 0)
                {
                    shownValues = values;
                }
            }

            if (shownValues != null)
            {
                _eipPropertyGrid.UpdateParameters(shownValues);
            }

            ShowResult(result.ErrorMessages, "Die folgenden Fehler sind beim Lesen aufgetreten:",
                "Die Parameter wurden erfolgreich gelesen.", "Beim Lesen der Parameter traten Fehler auf.");
        }

        private List<EipParameter> ReadParameters(IPAddress ipAddress, List<string> parameterIds, List<string> errorMessages)
        {
            var values = new List<EipParameter>();
            var eipCommunication = new EipCommunication();

            if (!Connect(eipCommunication, ipAddress, errorMessages))
            {
                return values;
            }

            if (parameterIds.Contains(QuickConnectId))
            {
                try
                {
                    values.Add(new EipParameter { ParameterId = QuickConnectId, Instance = 1, Value = eipCommunication.GetQuickConnect() ? "1" : "0" });
                }
                catch (Exception exception)
                {
                    log.Warn(exception.ToString());
                    errorMessages.Add(_translation.Get("Lesen der QuickConnect Einstellungen gescheitert. IP = ", _language) + ipAddress);
                }
            }

            if (parameterIds.Contains(PortInstanceId))
            {
                values.Add(new EipParameter { ParameterId = PortInstanceId, Instance = -1, Value = _portInstance.ToString() });
            }

            if (parameterIds.Any(IsPortParameter))
            {
                try
                {
                    var settings = new InterfaceControlSettings();
                    if (eipCommunication.TryGetInterfaceControlSettings(_portInstance, ref settings))
                    {
                        values.Add(new EipParameter { ParameterId = AutoNegotiationId, Instance = -1, Value = settings.AutoNegotiationEnabled ? "1" : "0" });
                        values.Add(new EipParameter { ParameterId = ForcedDuplexModeId, Instance = -1, Value = ((byte)settings.ForcedDuplexMode).ToString() });
                        values.Add(new EipParameter { ParameterId = ForcedInterfaceSpeedId, Instance = -1, Value = settings.ForcedInterfaceSpeed.ToString() });
                    }
                    else
                    {
                        errorMessages.Add(_translation.Get("Lesen der Port-Einstellungen gescheitert. IP = ", _language) + ipAddress);
                    }
                }
                catch (Exception exception)
                {
                    log.Warn(exception.ToString());
                    errorMessages.Add(_translation.Get("Lesen der Port-Einstellungen gescheitert. IP = ", _language) + ipAddress);
                }
            }

            Disconnect(eipCommunication);
            return values;
        }

        private void EipPropertyGrid_WriteEvent(object sender, EipPropertyGrid.WriteEventArgs e)
        {
            var errorMessages = new List<string>();

            // The port instance is a setting of the tool, not of the device: it selects the port the other values go to.
            var instanceParameter = e.ParameterValues.Find(x => x.ParameterId == PortInstanceId);
            if (instanceParameter != null && byte.TryParse(instanceParameter.Value, out var instance))
            {
                _portInstance = instance;
            }

            foreach (var ipAddress in e.IpAddresses)
            {
                WriteParameters(ipAddress, e.ParameterValues, errorMessages);
            }

            ShowResult(errorMessages, "Die folgenden Fehler sind beim Schreiben aufgetreten:",
                "Die Parameter wurden erfolgreich geschrieben.", "Beim Schreiben der Parameter traten Fehler auf.");
        }

        private void WriteParameters(IPAddress ipAddress, List<EipParameter> parameterValues, List<string> errorMessages)
        {
            var eipCommunication = new EipCommunication();

            if (!Connect(eipCommunication, ipAddress, errorMessages))
            {
                return;
            }

            var quickConnect = parameterValues.Find(x => x.ParameterId == QuickConnectId);
            if (quickConnect != null)
            {
                try
                {
                    eipCommunication.SetQuickConnect(quickConnect.Value == "1");
                }
                catch (Exception exception)
                {
                    log.Warn(exception.ToString());
                    errorMessages.Add(_translation.Get("Schreiben der QuickConnect Einstellungen gescheitert. IP = ", _language) + ipAddress);
                }
            }

            var portParameters = parameterValues.FindAll(x => IsPortParameter(x.ParameterId));
            if (portParameters.Count > 0)
            {
                try
                {
                    // The three values share one attribute, so the unchanged ones are taken from the device.
                    var settings = new InterfaceControlSettings();
                    if (!eipCommunication.TryGetInterfaceControlSettings(_portInstance, ref settings))
                    {
                        throw new InvalidOperationException("Interface control settings not readable");
                    }

                    foreach (var parameter in portParameters)
                    {
                        switch (parameter.ParameterId)
                        {
                            case AutoNegotiationId:
                                settings.AutoNegotiationEnabled = parameter.Value == "1";
                                break;
                            case ForcedDuplexModeId:
                                settings.ForcedDuplexMode = (ForcedDuplexModeType)byte.Parse(parameter.Value);
                                break;
                            case ForcedInterfaceSpeedId:
                                settings.ForcedInterfaceSpeed = ushort.Parse(parameter.Value);
                                break;
                        }
                    }

                    eipCommunication.SetInterfaceControlSettings(_portInstance, settings);
                }
                catch (Exception exception)
                {
                    log.Warn(exception.ToString());
                    errorMessages.Add(_translation.Get("Schreiben der Port-Einstellungen gescheitert. IP = ", _language) + ipAddress);
                }
            }

            Disconnect(eipCommunication);
        }

        private bool Connect(EipCommunication eipCommunication, IPAddress ipAddress, List<string> errorMessages)
        {
            try
            {
                return eipCommunication.Connect(ipAddress, EthernetIpPort, new byte[1]);
            }
            catch (ConnectFailedException exception)
            {
                log.Warn(exception.ToString());
                errorMessages.Add(_translation.Get("Verbindungsaufbau gescheitert. IP = ", _language) + ipAddress);
                return false;
            }
        }

        private static void Disconnect(EipCommunication eipCommunication)
        {
            try
            {
                eipCommunication.Disconnect();
            }
            catch (VerifyCipFailedException exception)
            {
                log.Warn(exception.ToString());
            }
        }

        private static bool IsPortParameter(string parameterId)
        {
            return parameterId == AutoNegotiationId || parameterId == ForcedDuplexModeId || parameterId == ForcedInterfaceSpeedId;
        }

        private void ShowResult(List<string> errorMessages, string errorHeader, string successText, string failText)
        {
            if (errorMessages.Count == 0)
            {
                _eipPropertyGrid.ShowMessageInStatusStrip(_translation.Get(successText, _language));
                return;
            }

            _eipPropertyGrid.ShowMessageInStatusStrip(_translation.Get(failText, _language), Color.Red);
            MessageBox.Show(this, _translation.Get(errorHeader, _language) + "\r\n\r\n" + string.Join("\r\n", errorMessages),
                Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The parameters the tool offers: QuickConnect of the TCP/IP Interface object (class 0xF5, instance 1) and the
        /// interface control of the Ethernet Link object (class 0xF6), whose instance is chosen in the grid.
        /// </summary>
        private static EipParameterContainer CreateParameterContainer()
        {
            var container = new EipParameterContainer();

            var quickConnect = new EipAttribute { Attribute = 0x0C, TextId = "QuickConnectAttribute" };
            quickConnect.EipAttributeItems.Add(new EipAttributeItem { Id = QuickConnectId, TextId = "QuickConnectItem", DesciptionTextId = "QuickConnectDescription", Type = TypeEnum.Enum, EnumId = "OnOff", DefaultValue = "0", Instance = 1 });
            var tcpIpClass = new EipClass { Class = TcpIpInterfaceClass, TextId = "EthernetIpClass", ButtonTextId = "EthernetIpButton", DescriptionTextId = "EthernetIpDescription" };
            tcpIpClass.EipAttributes.Add(quickConnect);
            container.Classes.Add(tcpIpClass);

            var interfaceControl = new EipAttribute { Attribute = 0x06, TextId = "InterfaceControlAttribute" };
            interfaceControl.EipAttributeItems.Add(new EipAttributeItem { Id = AutoNegotiationId, TextId = "AutoNegotiationItem", DesciptionTextId = "AutoNegotiationDescription", Type = TypeEnum.Enum, EnumId = "OnOff", DefaultValue = "1", BitPosition = 0, BitLength = 1 });
            interfaceControl.EipAttributeItems.Add(new EipAttributeItem { Id = ForcedDuplexModeId, TextId = "ForcedDuplexModeItem", DesciptionTextId = "ForcedDuplexModeDescription", Type = TypeEnum.Enum, EnumId = "DuplexMode", DefaultValue = "255", BitPosition = 1, BitLength = 1 });
            interfaceControl.EipAttributeItems.Add(new EipAttributeItem { Id = ForcedInterfaceSpeedId, TextId = "ForcedInterfaceSpeedItem", DesciptionTextId = "ForcedInterfaceSpeedDescription", Type = TypeEnum.Integer, DefaultValue = "100", BitPosition = 16, BitLength = 16 });
            var ethernetLinkClass = new EipClass { Class = EthernetLinkClass, TextId = "InterfaceModeClass", ButtonTextId = "InterfaceModeButton", DescriptionTextId = "InterfaceModeDescription" };
            ethernetLinkClass.EipAttributes.Add(interfaceControl);
            container.Classes.Add(ethernetLinkClass);

            container.Enums.Add(new EipEnum("OnOff", new List<EipEnumItem> { new EipEnumItem("Off", "0"), new EipEnumItem("On", "1") }));
            container.Enums.Add(new EipEnum("DuplexMode", new List<EipEnumItem> { new EipEnumItem("HalfDuplex", "0"), new EipEnumItem("FullDuplex", "1"), new EipEnumItem("NoInformation", "255") }));

            AddText(container, "EthernetIpButton", "TCP/IP", "TCP/IP");
            AddText(container, "EthernetIpDescription", "TCP/IP-Schnittstelle (Klasse 0xF5)", "TCP/IP interface (class 0xF5)");
            AddText(container, "QuickConnectAttribute", "QuickConnect (Attribut 12)", "QuickConnect (attribute 12)");
            AddText(container, "QuickConnectItem", "QuickConnect", "QuickConnect");
            AddText(container, "QuickConnectDescription", "Schneller Verbindungsaufbau nach dem Einschalten", "Fast connection after power-up");
            AddText(container, "InterfaceModeButton", "Ethernet-\nPorts", "Ethernet\nports");
            AddText(container, "InterfaceModeDescription", "Ethernet-Verbindung (Klasse 0xF6)", "Ethernet link (class 0xF6)");
            AddText(container, "InterfaceControlAttribute", "Schnittstellensteuerung (Attribut 6)", "Interface control (attribute 6)");
            AddText(container, "AutoNegotiationItem", "Autonegotiation", "Auto-negotiation");
            AddText(container, "AutoNegotiationDescription", "Geschwindigkeit und Duplex selbst aushandeln", "Negotiate speed and duplex automatically");
            AddText(container, "ForcedDuplexModeItem", "Duplex (erzwungen)", "Forced duplex mode");
            AddText(container, "ForcedDuplexModeDescription", "Duplex ohne Autonegotiation", "Duplex mode without auto-negotiation");
            AddText(container, "ForcedInterfaceSpeedItem", "Geschwindigkeit (erzwungen) [MBit/s]", "Forced speed [Mbit/s]");
            AddText(container, "ForcedInterfaceSpeedDescription", "Geschwindigkeit ohne Autonegotiation", "Speed without auto-negotiation");
            AddText(container, "Off", "Aus", "Off");
            AddText(container, "On", "Ein", "On");
            AddText(container, "HalfDuplex", "Halbduplex", "Half duplex");
            AddText(container, "FullDuplex", "Vollduplex", "Full duplex");
            AddText(container, "NoInformation", "Keine Angabe", "No information");

            return container;
        }

        private static void AddText(EipParameterContainer container, string textId, string german, string english)
        {
            container.Texts.Add(new EipText(textId, "de", german));
            container.Texts.Add(new EipText(textId, "en", english));
        }
    }
}
