/*
 * Builds the tray icon's context menu and keeps the tray icon's tooltip, icon and balloon tips in
 * step with service events. Create wires each menu item to a click handler and subscribes to
 * static notification and connection-state events from the REST controllers and IO-Link services.
 * Those events are marshalled onto the menu's UI thread before they touch the NotifyIcon stored by
 * Create. Menu handlers open the browser or log file, switch between simulated and USB master
 * services, show the About box, or stop the service and exit.
 */
using IOLinkMasterService;
using RestService;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brarivik.Common.Logging;
using Brarivik.Common.Logging.SimpleLogger;
using Brarivik.Tas.Resources;

namespace TrayServer
{
    internal class ContextMenus
    {
        /// <summary>
        /// Set by Create and used by every notification handler, so Create must run before any
        /// subscribed event fires.
        /// </summary>
        NotifyIcon _ni = null;
        ToolStripMenuItem startStopItem;
        /// <summary>
        /// Set while the About dialog is open so that a second click cannot open another one.
        /// </summary>
        bool isAboutLoaded = false;
        /// <summary>
        /// Items are added in display order: open in browser, the optional simulation and log-file
        /// items, About, a separator, then Exit. Each call adds another set of handlers to the
        /// static service events, so calling it twice would update the tray icon twice per event.
        /// </summary>
        public ContextMenuStrip Create(NotifyIcon ni)
        {
            _ni = ni;
            ContextMenuStrip menu = new ContextMenuStrip();

            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = Multilanguage.Messages.labelOpenInBrowser;
            item.Click += new EventHandler(Explorer_Click);
            item.Image = Properties.Resources.Explorer;
            menu.Items.Add(item);

            // The simulation toggle is offered only when the program options enable simulation.
            if (Program.Options.EnableSimulation)
            {
                item = new ToolStripMenuItem();
                item.Text = Multilanguage.Messages.labelSimulateUsbMaster;
                item.Click += new EventHandler(SimulateDevice_Click);
                item.Image = Properties.Resources.Explorer;
                menu.Items.Add(item);
            }

            item = new ToolStripMenuItem();
            item.Text = Multilanguage.Localized.Message("labelAbout", "");
            item.Click += new EventHandler(About_Click);
            item.Image = Properties.Resources.About;
            menu.Items.Add(item);

            // The log-file item appears only when the file logger reports a log file name.
            if(!string.IsNullOrEmpty(SimpleFileLogger.LogFilename))
            {
                item = new ToolStripMenuItem();
                item.Text = Multilanguage.Messages.labelOpenLogFile;
                item.Click += new EventHandler(OpenLogFile);
                item.Image = Properties.Resources.Explorer;
                menu.Items.Add(item);
            }

            ToolStripSeparator separator = new ToolStripSeparator();
            menu.Items.Add(separator);

            item = new ToolStripMenuItem();
            item.Text = Multilanguage.Messages.labelExit;
            item.Click += new EventHandler(Exit_Click);
            item.Image = Properties.Resources.Exit;
            menu.Items.Add(item);

            // These events may be raised on worker threads, so Invoke runs the handler on the
            // thread that owns the menu before the NotifyIcon is touched.
            RestService.Controller.SerialPortController.Notification += (info) =>
            {
                if (menu.InvokeRequired)
                    menu.Invoke((MethodInvoker)delegate () { Notification(info); });
                else
                    Notification(info);
            };

            RestService.Controller.ServerbaseController.Notification += (info) =>
            {
                if (menu.InvokeRequired)
                    menu.Invoke((MethodInvoker)delegate () { Notification(info); });
                else
                    Notification(info);
            };

            // Connection-state changes from both the USB master controller and the IO-Link service
            // go to the same tray update.
            UsbMasterController.ServiceStartStopped += (aFlag) =>
            {
                if (menu.InvokeRequired)
                    menu.Invoke((MethodInvoker)delegate () { UsbMasterController_ServiceStartStopped(aFlag); });
                else
                    UsbMasterController_ServiceStartStopped(aFlag);
            };
            IOLinkMasterService.IoLinkService.ServiceStartStopped += (aFlag) =>
            {
                if (menu.InvokeRequired)
                    menu.Invoke((MethodInvoker)delegate () { UsbMasterController_ServiceStartStopped(aFlag); });
                else
                    UsbMasterController_ServiceStartStopped(aFlag);
            };

            return menu;
        }

        private void ReleaseLock(object sender, EventArgs e)
        {
            RestService.User.UserService.Instance.Sessions.Clear();
        }

        /// <summary>
        /// Hands the log file path to the shell so that it opens in the associated program; on
        /// failure, a localized message box shows the path and the error text.
        /// </summary>
        private void OpenLogFile(object sender, EventArgs e)
        {
           var logFile = SimpleFileLogger.LogFilename;
            try
            {
                ShellStarter.Start(logFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Multilanguage.Localized.Message("msgCouldNotDisplayLogfile", logFile, ex.Message));
                return;
            }
        }

        private void UsbMasterController_ServiceStartStopped(IOLinkMasterService.Model.ConnectionState serviceStarted)
        {
            var AppName = Properties.Settings.Default.AppName;
            // Only the three listed states change the text and icon; any other state keeps the
            // current ones but still shows them again as a balloon tip.
            switch (serviceStarted)
            {
                case IOLinkMasterService.Model.ConnectionState.Connected:
                    _ni.Text = Multilanguage.Messages.msgUsbMasterConnected;
                    _ni.Icon = Properties.Resources.TASTE;
                    break;
                case IOLinkMasterService.Model.ConnectionState.DeviceDisconnected:
                    _ni.Text = Multilanguage.Messages.msgUsbMasterDisconnected;
                    _ni.Icon = Properties.Resources.TASTE_error;
                    break;
                case IOLinkMasterService.Model.ConnectionState.MasterDisconnected:
                    _ni.Text = Multilanguage.Messages.msgUsbMasterNoDevice;
                    _ni.Icon = Properties.Resources.TASTE_error;
                    break;
            }

            try
            {
                // The balloon repeats the tooltip text chosen above, titled with the configured
                // application name, and asks for a 1000 ms display time.
                _ni.BalloonTipText = _ni.Text;
                _ni.BalloonTipTitle = AppName;
                _ni.ShowBalloonTip(1000);
            }
            catch (Exception ex)
            {
                return;
            }

        }

        /// <summary>
        /// Shows the given text both as the tooltip and as a balloon tip; an exception from these
        /// calls ends the method without a balloon.
        /// </summary>
        private void Notification(string info)
        {
            try
            {
                _ni.Text = info;
                _ni.BalloonTipText = info;
                _ni.BalloonTipTitle = Properties.Settings.Default.AppName;
                _ni.ShowBalloonTip(1000);
            }
            catch (Exception ex)
            {
                return;
            }

        }

        void StartStopService(object sender, EventArgs e)
        {
            // Runs on the thread pool so that the UI thread is not blocked: a connected service is
            // stopped; otherwise it is started and awaited.
            Task.Run(async () => {

                if (UsbMasterController.ServiceIsConnected())
                {
                    UsbMasterController.StopService();
                    return;
                }

                await UsbMasterController.StartService();

            });


        }


        void Explorer_Click(object sender, EventArgs e)
        {
            ShellStarter.Start(Program.Options.StartIndexUrl);
        }

        /// <summary>
        /// Stops the running service, flips the service type between Mock and UsbMaster after
        /// telling the user which way it goes, and then starts the service again with the new type.
        /// </summary>
        async void SimulateDevice_Click(object sender, EventArgs e)
        {
            UsbMasterController.StopService();
            if (IOLinkMasterService.BaseIoLinkService.ServiceType == IolinkServiceType.Mock)
            {
                MessageBox.Show(Multilanguage.Messages.msgSimulationSwitchOff);
                IOLinkMasterService.BaseIoLinkService.ServiceType = IolinkServiceType.UsbMaster;
            }
            else
            {
                MessageBox.Show(Multilanguage.Messages.msgSimulationSwitchOn);
                IOLinkMasterService.BaseIoLinkService.ServiceType = IolinkServiceType.Mock;
            }
            await UsbMasterController.StartService();
        }

        private void About_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the box closes, and the flag is cleared only after that.
            if(!isAboutLoaded)
            {
                isAboutLoaded = true;
                var aboutbox = new AboutBox();
                aboutbox.ShowDialog();
                isAboutLoaded = false;
            }
        }

        void Exit_Click(object sender, EventArgs e)
        {
            // The service is stopped before Application.Exit ends the message loops.
            UsbMasterController.StopService();
            Application.Exit();
        }
    }
}
