using System;
using System.Collections.ObjectModel;
using Brarivik.Fdt2.RfidDtm.Ui.Entities;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Fdt2.RfidDtm.Ui.Models.ReaderStatus;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>Enabled and checked state of the screen's buttons.</summary>
    public interface IBasicUiButtons
    {
        bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property);

        void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable);
    }

    /// <summary>The log list of the screen.</summary>
    public interface IFeatureLogView
    {
        void AddLog(ELogType logType, string message);
    }

    /// <summary>The tag list and the tag memory actions of the screen.</summary>
    public interface IFeatureRfidTagActions
    {
        ObservableCollection<RfidTag> RfidTags { get; }

        bool TagOperationsActive { get; set; }

        event EventHandler<TagActionRequestEventArgs> OnReadTagMemory;
        event EventHandler<TagActionRequestEventArgs> OnWriteTagMemory;
        event EventHandler<TagActionRequestEventArgs> OnWriteIncrementTagMemory;
        event EventHandler<TagActionRequestEventArgs> OnWriteDecrementTagMemory;

        void AddOrUpdateRfidTag(RfidTag tag);

        void ClearTagList();

        bool SetStatusMessage(byte[] epc, string message);

        void UpdateRfidEpcId(byte[] existingEpcId, byte[] newEpcId);

        bool SetRfidTagTid(byte[] epc, byte[] tiDstream);
    }

    /// <summary>Transmit and reverse power and the status history of the reader.</summary>
    public interface IFeatureReaderCommonValues
    {
        string TransmitPower { get; set; }

        string ReversePower { get; set; }

        void AddStatus(ReaderStatus status);
    }

    /// <summary>Device information and progress of a firmware update.</summary>
    public interface IFeatureFirmwareUpdate
    {
        void CleanUpFirmwareDeviceInformations();

        void AddFirmwareDeviceInformation(string description, string value);

        void SetFirmwareUpload(bool active, int percent, string message);
    }

    /// <summary>Custom RFID information lines of the basic test view.</summary>
    public interface IFeatureBasic
    {
        bool AddCustomRfidInformation(int id, string description, bool value);

        bool RemoveCustomRfidInformation(int id);

        bool GetActivationRfidInformation(int id);

        bool SetActivationRfidInformation(int id, bool value);

        void ClearCustomRfidInformations();
    }
}

namespace Brarivik.Fdt2.RfidDtm.Ui.Interfaces
{
    /// <summary>The HF diagnosis chart.</summary>
    public interface IFeatureHfDiagnosis
    {
        void AddMeasurement(byte[] stream, byte responseCode);
    }

    /// <summary>The RFID test screen as the UI function that hosts it sees it.</summary>
    public interface IBasicUi
    {
        event EventHandler<ActionRequestEventArgs> OnRequestAction;

        void Initialize(string pathToCommonResources);

        IResourceServer ResourceServer { get; }

        IFeatureLogView LogView { get; }

        IFeatureBasic BasicFunctions { get; }

        IFeatureRfidTagActions RfidTagActions { get; }

        IFeatureFirmwareUpdate FirmwareUpdate { get; }

        IFeatureHfDiagnosis HfDiagnosis { get; }

        IFeatureReaderCommonValues ReaderCommonInformations { get; }

        bool IsEnabled { get; set; }

        string ModuleType { get; set; }

        string ModuleDescription { get; set; }

        string ModulePictureURI { get; set; }

        void SetReaderType(bool isQ300);

        void SetPreliminaryVersion(bool enable, string additionalText);

        void LoadLayoutSettings();

        void SaveLayoutSettings();

        void ResetUiLayout();

        bool ExportTaglistToCsv(string filename);

        void EnableFirmwareUpdateFeature();

        void DisableFirmwareUpdateFeature();

        void CleanUp();
    }
}

namespace Brarivik.Fdt2.RfidDtm.Ui.Helpers
{
    /// <summary>A view model with a caption for its panel.</summary>
    public interface IViewModelHeader
    {
        string Header { get; }
    }
}
