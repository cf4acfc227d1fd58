/*
 * Licence entry page for a DTM. The constructor prepares the licence UI with a resource database,
 * CallbackLoadDataModel initialises it from the DTM's dataset once the load response arrives, and
 * the OK action saves the entered code and reports the outcome. The level read at load time is
 * kept in mLicType, so the success message appears only when saving changes the level.
 */
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.Functions;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.License;
using Brarivik.Model.Ui.License;
using log4net;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    public partial class WpfLicenseControl : WpfFunction
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WpfLicenseControl));
        #region C'tor
        public WpfLicenseControl() : base()
        {
            // Must run first: it creates licenseUi, which the next lines use.
            InitializeComponent();
            // The resource database is located relative to the executing assembly's folder, so it
            // does not depend on the process's current directory.
            rs = new ResourceServer(Path.GetFullPath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "\\CommonResource\\TE_ControlsRes.db", 7);
            this.licenseUi.SetResourceServer(rs);
        }

        IResourceServer rs;
        /// <summary>
        /// Licence level read right after initialisation; OK compares against it to decide whether
        /// to report success.
        /// </summary>
        private tLicTypes mLicType;
        #endregion

        #region Callback
        public void CallbackLoadDataModel(System.IAsyncResult handle)
        {
            FdtList<DtmResponseMessage> responses = new FdtList<DtmResponseMessage>();
            bool ex = false;
            try
            {
                // A failed exchange is shown in a message box and ends the callback without
                // touching the UI.
                responses = DtmUiMessaging.EndSendMessages(handle);
            }
            catch (Exception exx)
            {
                System.Windows.Forms.MessageBox.Show(exx.Message);
                ex = true;
            }
            if (!ex)
            {
                // Dispatched because licenseUi must be used on the UI thread. An empty response
                // list makes First throw, which DispatchCall logs.
                this.DispatchCall(() =>
                {
                    if (responses.First() is DatasetLoadResponseMessage)
                    {
                        DatasetLoadResponseMessage response = (DatasetLoadResponseMessage)responses.First();
                        // the licence file is named after the DTM's module database (TRFIDDevice.db: TRFIDDevice.lic)
                        licenseUi.Init(Path.ChangeExtension(response.VarialbleContainer.DatabaseFile, ".lic"), response.VarialbleContainer.ModuleType, tLicTypes.Light | tLicTypes.Prof);
                        // Captured after Init so it reflects the licence file as it was before any
                        // new code is saved.
                        mLicType = licenseUi.GetLicenceLevel();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("InvalidMessageTypeMessage in CallbackLoadDataModel");
                    }
                });
            }
        }
        #endregion

        #region InvokeStandardAction
        public override void InvokeStandardAction(StandardActionId action)
        {
            if (action == StandardActionId.OK)
            {
                // Save reports "OK" or "ERR"; any other result is ignored without a message.
                string retVal = licenseUi.Save();
                if (retVal == "OK")
                {
                    // A valid code that leaves the level unchanged shows nothing.
                    if (this.mLicType != licenseUi.GetLicenceLevel())
                    {
                        System.Windows.Forms.MessageBox.Show("Successfully licensed!", "DTM licensing");
                    }
                }
                else if (retVal == "ERR")
                {
                    System.Windows.Forms.MessageBox.Show("Wrong license code!", "DTM licensing");
                }
            }

            // Close goes through the base state check and close request; OK is never forwarded to
            // the base class.
            if (action == StandardActionId.Close)
            {
                base.InvokeStandardAction(StandardActionId.Close);
            }

        }
        #endregion
    }
}
