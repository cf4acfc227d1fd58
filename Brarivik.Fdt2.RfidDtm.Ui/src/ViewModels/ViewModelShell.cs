/*
 * Groups seven child view models for the RFID test UI behind one shell that views reach through
 * the VM properties. The constructor rejects null for any child. Initialize runs the base setup
 * with the repositories path, then hands the inherited resource server to each child; the tag view
 * model also gets the path. CleanUp runs the base cleanup and then the cleanup of the children it
 * lists. IsEnabled is a notifying flag that starts true.
 */
using System;
using log4net;
using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    internal class ViewModelShell : ViewModelBaseResourceServer
    {
        /// <summary>
        /// These two are fixed at construction; the other five can be replaced through their
        /// setters.
        /// </summary>
        private readonly ViewModelBasicTest _viewModelBasic;
        private readonly ViewModelRfidTagActions _viewModelRfidTags;
        private ViewModelCommandBuilder _viewModelCommandBuilder;
        private ViewModelCommonLogger _viewModelCommonLogger;
        private ViewModelHfDiagnosis _viewModelHfDiagnosis;
        private ViewModelFirmwareUpdate _viewModelFirmwareUpdate;
        private ViewModelCommonReaderValues _viewModelCommonReaderValues;

        /// <summary>
        /// Assigned directly in the constructor, so the shell starts enabled without a change
        /// notification.
        /// </summary>
        private bool _isEnabled;

        #region Properties

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public ViewModelBasicTest VMBasic => _viewModelBasic;

        public ViewModelRfidTagActions VMRFIDTags => _viewModelRfidTags;

        /// <summary>
        /// A plain field setter: it raises no notification, and a replacement is neither
        /// null-checked nor initialized here.
        /// </summary>
        public ViewModelCommandBuilder VMCommandBuilder
        {
            get => _viewModelCommandBuilder;
            set => _viewModelCommandBuilder = value;
        }

        public ViewModelCommonLogger VMCommonLogger
        {
            get => _viewModelCommonLogger;
            set => _viewModelCommonLogger = value;
        }

        public ViewModelHfDiagnosis VMHFDiagnosis
        {
            get => _viewModelHfDiagnosis;
            set => _viewModelHfDiagnosis = value;
        }

        public ViewModelFirmwareUpdate VMFirmwareUpdate
        {
            get => _viewModelFirmwareUpdate;
            set => _viewModelFirmwareUpdate = value;
        }

        public ViewModelCommonReaderValues VMCommonReaderValues
        {
            get => _viewModelCommonReaderValues;
            set => _viewModelCommonReaderValues = value;
        }

        #endregion Properties

        /// <summary>
        /// Exposes the resource server inherited from the base class, the same instance handed to
        /// every child in Initialize.
        /// </summary>
        public IResourceServer ResourceServer => _resourceServer;

        #region Methods

        /// <summary>
        /// All seven children are required; the first null argument causes an
        /// ArgumentNullException.
        /// </summary>
        public ViewModelShell(
            ViewModelBasicTest viewModelBasic,
            ViewModelRfidTagActions viewModelTagTest,
            ViewModelCommandBuilder viewModelCommandBuilder,
            ViewModelCommonLogger viewModelCommonLogger,
            ViewModelHfDiagnosis viewModelHfDiag,
            ViewModelFirmwareUpdate viewModelFirmwareupdate,
            ViewModelCommonReaderValues viewModelreaderCommonValues)
        {
            log.Debug("Starting RFID Test viewmodel shell...");

            _isEnabled = true;
            _viewModelBasic = viewModelBasic ?? throw new ArgumentNullException(nameof(viewModelBasic));
            _viewModelRfidTags = viewModelTagTest ?? throw new ArgumentNullException(nameof(viewModelTagTest));
            _viewModelCommandBuilder = viewModelCommandBuilder ?? throw new ArgumentNullException(nameof(viewModelCommandBuilder));
            _viewModelCommonLogger = viewModelCommonLogger ?? throw new ArgumentNullException(nameof(viewModelCommonLogger));
            _viewModelHfDiagnosis = viewModelHfDiag ?? throw new ArgumentNullException(nameof(viewModelHfDiag));
            _viewModelFirmwareUpdate = viewModelFirmwareupdate ?? throw new ArgumentNullException(nameof(viewModelFirmwareupdate));
            _viewModelCommonReaderValues = viewModelreaderCommonValues ?? throw new ArgumentNullException(nameof(ViewModelCommonReaderValues));

        }

        public override void Initialize(string repositoriesPath)
        {
            log.Debug("Initializing RFID Test viewmodel shell...");

            // The base setup runs first. The children then receive _resourceServer, and the logger
            // and HF diagnosis view models throw ArgumentNullException if it is null.
            base.Initialize(repositoriesPath);
            // The tag view model is the only child that also receives repositoriesPath.
            _viewModelRfidTags.Initialize(_resourceServer, repositoriesPath);
            _viewModelBasic.Initialize(_resourceServer);
            _viewModelCommonLogger.Initialize(_resourceServer);
            _viewModelCommandBuilder.Initialize(_resourceServer);
            _viewModelHfDiagnosis.Initialize(_resourceServer);
            _viewModelFirmwareUpdate.Initialize(_resourceServer);
            _viewModelCommonReaderValues.Initialize(_resourceServer);

        }

        public void CleanUp()
        {
            log.Debug("Cleaning up RFID Test viewmodel shell...");
            // Base cleanup runs before the children's.
            base.CleanUp();
            _viewModelRfidTags.CleanUp();
            _viewModelBasic.CleanUp();
            _viewModelHfDiagnosis.CleanUp();
            _viewModelCommandBuilder.CleanUp();
            _viewModelFirmwareUpdate.CleanUp();
            _viewModelCommonReaderValues.CleanUp();
        }

        #endregion Methods

        #region Definitions

        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelShell));

        #endregion Definitions
    }
}
