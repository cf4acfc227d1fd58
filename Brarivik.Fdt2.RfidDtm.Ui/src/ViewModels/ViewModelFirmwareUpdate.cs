/*
 * Backs the firmware update view: a list of device information rows, the chosen firmware file
 * path, and upload progress. Initialize loads the texts and builds the read, select-file and
 * update toolbar buttons, all of which forward clicks to one handler set by
 * RegisterToolbarActionHandler. The owner reports progress through SetFirmwareUpload, which sets
 * IsDownloading and makes every button re-query its can-execute, so all three are disabled during
 * an upload. Update additionally needs a non-empty SelectedFirmwareFile.
 */
namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
  using System;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Input;

  using log4net;

  using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
  using Brarivik.Fdt2.RfidDtm.Ui.Models;
  using Brarivik.Model.DataModel.Resources;
  using Brarivik.Model.Ui.BaseViewModel;

  internal class ViewModelFirmwareUpdate : BaseViewModel, IViewModelHeader, IBasicUiButtons, IFeatureFirmwareUpdate
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelFirmwareUpdate));

    private IResourceServer _resourceServer;
    private UiToolbarCommand _commandReadDeviceInformations;
    private UiToolbarCommand _commandUpdateFirmware;
    private UiToolbarCommand _commandSelectFirmwareFile;
    private string _headerViewModel;
    private bool _isDownloading;
    private string _labelSelectedFirmwareFile;
    private string _selectedFirmwareFile;
    private string _firmwareUpdateMessage;
    private int _percentDdownloading;
    private Action<object> _actionHandlerToolbar;
    /// <summary>
    /// Readonly and created in the constructor, so bindings to LastDeviceInformations always see
    /// the same instance. It starts with one "-" / "-" row.
    /// </summary>
    private readonly ObservableCollection<FirmwareupdateInfo> _lastDeviceInformations;

    public static readonly DependencyProperty ToolbarItemsMainProperty =
        DependencyProperty.Register("ToolbarItemsMain",
            typeof(ObservableCollection<UiToolbarCommand>), typeof(ViewModelFirmwareUpdate),
            new PropertyMetadata(null));

    public ObservableCollection<UiToolbarCommand> ToolbarItemsMain
    {
      get => (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsMainProperty);
      set => SetValue(ToolbarItemsMainProperty, value);
    }

    /// <summary>
    /// Exposes the select-file command for binding outside the toolbar. It is null until Initialize
    /// builds it.
    /// </summary>
    public ICommand CommandSelectFirmware => _commandSelectFirmwareFile;

    private string _mainToolbarCaption;
    public string MainToolbarCaption
    {
      get => _mainToolbarCaption;

      set => SetProperty(ref _mainToolbarCaption, value);
    }
    public bool IsDownloading
    {
      get => _isDownloading;

      set => SetProperty(ref _isDownloading, value);
    }

    private string _buttonSelectFileText;

    private string _headerDeviceInformations;
    public string HeaderDeviceInformations
    {
      get => _headerDeviceInformations;

      set => SetProperty(ref _headerDeviceInformations, value);
    }

    private string _headerUpdateInformation;
    public string HeaderUpdateInformation
    {
      get => _headerUpdateInformation;

      set => SetProperty(ref _headerUpdateInformation, value);
    }

    public string FirmwareUpdateMessage
    {
      get => _firmwareUpdateMessage;

      set => SetProperty(ref _firmwareUpdateMessage, value);
    }

    public int PercentDownloading
    {
      get => _percentDdownloading;

      set => SetProperty(ref _percentDdownloading, value);
    }

    public ObservableCollection<FirmwareupdateInfo> LastDeviceInformations => _lastDeviceInformations;

    public string LabelSelectedFile
    {
      get => _labelSelectedFirmwareFile;

      set => SetProperty(ref _labelSelectedFirmwareFile, value);
    }

    public string SelectedFirmwareFile
    {
      get => _selectedFirmwareFile;

      set
      {
        // Only a real change, with SetProperty returning true, makes the update button re-query
        // OnCanUpdateFirmware. The update command exists from the constructor on, so this does not
        // throw before Initialize.
        if (SetProperty(ref _selectedFirmwareFile, value))
        {
          _commandUpdateFirmware.RaiseCanExecuteChanged();
        }
      }
    }

    public string ButtonSelectFileText
    {
      get => _buttonSelectFileText;
      set => SetProperty(ref _buttonSelectFileText, value);
    }

    public ViewModelFirmwareUpdate()
    {
      ToolbarItemsMain = new ObservableCollection<UiToolbarCommand>();

      SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);

      // Created here so the SelectedFirmwareFile setter has a command to notify before Initialize.
      // BuildToolbarAndCommands replaces this instance with a captioned one.
      _commandUpdateFirmware = new UiToolbarCommand(OnUpdateFirmware, OnCanUpdateFirmware,
        ERfidBasicCommandAction.UpdateRfidFirmware, ERfidItemType.Button, true, true, false);

      _lastDeviceInformations = new ObservableCollection<FirmwareupdateInfo> {
        new FirmwareupdateInfo { Description = "-", Value = "-", }
      };

      // An empty path keeps the update button disabled until a file is chosen.
      _selectedFirmwareFile = string.Empty;

      Header = " ";
    }

    private void ClearToolbar()
    {
      foreach (var x in ToolbarItemsMain.ToList().FindAll(x => x.SubItems.Count > 0))
      {
        x.SubItems.Clear();
      }

      ToolbarItemsMain.Clear();
    }

    private void BuildToolbarAndCommands()
    {
      ClearToolbar();

      _commandReadDeviceInformations = new UiToolbarCommand(OnReadDeviceInformations, OnCanReadDeviceInformations,
        ERfidBasicCommandAction.ReadDeviceInformationsFirmwareUpdate, ERfidItemType.Button, true, true, false)
      { Caption = _resourceServer.GetText("IDS_RFID_BASIC_READ_DEVICE_INFORMATIONS"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetVersion), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetVersion) };

      _commandSelectFirmwareFile = new UiToolbarCommand(OnSelectFirmwareFile, OnCanSelectFirmwareFile,
        ERfidBasicCommandAction.SelectUhfFirmwareFile, ERfidItemType.Button, true, true, false)
      { Caption = _resourceServer.GetText("IDS_RFID_BASIC_BUTTON_FIRMWARE_SELECT_FILE"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.FirmwareSelectFile), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.FirmwareSelectFile) };

      _commandUpdateFirmware = new UiToolbarCommand(OnUpdateFirmware, OnCanUpdateFirmware,
        ERfidBasicCommandAction.UpdateRfidFirmware, ERfidItemType.Button, true, true, false)
      { Caption = _resourceServer.GetText("IDS_RFID_BASIC_UPDATE_FIRMWARE"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.FirmwareUpdate), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.FirmwareUpdate) };

      // The select button also gets Content set to the same resource text as its Caption.
      _commandSelectFirmwareFile.Content = _resourceServer.GetText("IDS_RFID_BASIC_BUTTON_FIRMWARE_SELECT_FILE");

      ToolbarItemsMain.Add(_commandReadDeviceInformations);
      ToolbarItemsMain.Add(_commandSelectFirmwareFile);
      ToolbarItemsMain.Add(_commandUpdateFirmware);

      // Re-queries can-execute on the new update command so it matches the current path and
      // download flag.
      _commandUpdateFirmware.RaiseCanExecuteChanged();
    }

    // ReSharper disable once UnusedParameter.Local
    private bool OnCanSelectFirmwareFile(object arg)
    {
      // Selecting a file is blocked while an upload is running.
      return !IsDownloading;
    }

    private void OnSelectFirmwareFile(object obj)
    {
      if (_actionHandlerToolbar != null)
      {
        _actionHandlerToolbar.Invoke(obj);
      }
      else
      {
        log.Warn("No action handler defined for function 'OnSelectFirmwareFile'!");
      }
    }

    // ReSharper disable once UnusedParameter.Local
    private bool OnCanReadDeviceInformations(object parameter)
    {
      return !IsDownloading;
    }

    private void OnReadDeviceInformations(object parameter)
    {
      if (_actionHandlerToolbar != null)
      {
        _actionHandlerToolbar.Invoke(parameter);
      }
      else
      {
        log.Warn("No action handler defined for function 'OnReadDeviceInformations'!");
      }
    }

    // ReSharper disable once UnusedParameter.Local
    private bool OnCanUpdateFirmware(object parameter)
    {
      // Both conditions must hold: a null or empty path or an ongoing download each yield false.
      // Example: with path "a.bin" and IsDownloading false, this gives true.
      return _selectedFirmwareFile?.Length > 0 && !IsDownloading;
    }

    private void OnUpdateFirmware(object parameter)
    {
      if (_actionHandlerToolbar != null)
      {
        // Unlike the other two buttons, the handler receives the update command object itself, not
        // the click parameter.
        _actionHandlerToolbar.Invoke(_commandUpdateFirmware);
      }
      else
      {
        log.Warn("No action handler defined for function 'OnUpdateFirmware'!");
      }
    }

    public void Initialize(IResourceServer resourceServer)
    {
      _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));

      LabelSelectedFile = _resourceServer.GetText("IDS_RFID_BASIC_FIRMWARE_LABEL_SELECTED_FILE");
      MainToolbarCaption = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_FIRMWAREUPDATE");
      Header = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_FIRMWAREUPDATE");
      HeaderUpdateInformation = _resourceServer.GetText("IDS_RFID_BASIC_FIRMWARE_HEADER_UPDATE_INFORMATION");
      HeaderDeviceInformations = _resourceServer.GetText("IDS_RFID_BASIC_FIRMWARE_HEADER_DEVICE_INFORMATION");
      FirmwareUpdateMessage = _resourceServer.GetText("IDS_RFID_BASIC_FIRMWARE_UPDATE_STATUS");
      ButtonSelectFileText = _resourceServer.GetText("IDS_RFID_BASIC_FIRMWARE_SELECT_FILE");

      BuildToolbarAndCommands();
    }

    public void RegisterToolbarActionHandler(Action<object> actionHandler)
    {
      if (actionHandler != null)
      {
        _actionHandlerToolbar = actionHandler;
      }
      else
      {
        // A null argument installs a handler that only logs, so clicks still reach a delegate.
        _actionHandlerToolbar = param => log.Warn("Invalid actionhandler set!");
      }
    }

    public string Header
    {
      get => _headerViewModel;
      set => SetProperty(ref _headerViewModel, value);
    }

    public void CleanUp()
    {
      // Drops the handler and clears the toolbar, while the command fields keep their objects.
      _actionHandlerToolbar = null;
      ClearToolbar();
    }

    public bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property)
    {
      // No button is handled here: every call logs and then throws ArgumentOutOfRangeException.
      log.Debug($"Get status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");
      throw new ArgumentOutOfRangeException(nameof(button), button, null);
    }

    public void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable)
    {
      log.Debug($"Set status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");
      // Likewise every set request logs and throws, whatever the button or property.
      throw new ArgumentOutOfRangeException(nameof(button), button, null);
    }

    /// <summary>
    /// Appends without removing the initial "-" row. CleanUpFirmwareDeviceInformations removes all
    /// rows, that one included.
    /// </summary>
    public void AddFirmwareDeviceInformation(string description, string value)
    {
      _lastDeviceInformations.Add(new FirmwareupdateInfo { Description = description, Value = value });
    }

    public void CleanUpFirmwareDeviceInformations()
    {
      _lastDeviceInformations.Clear();
    }

    /// <summary>
    /// Needs Initialize first, because it reads the resource server and the select and read
    /// commands, which are null before then.
    /// </summary>
    public void SetFirmwareUpload(bool active, int percent, string message)
    {
      IsDownloading = active;
      // The message is always the localized status prefix, a space, then the given text.
      FirmwareUpdateMessage = _resourceServer.GetText("IDS_RFID_BASIC_FIRMWARE_UPDATE_STATUS") + " " + message;
      // Values above 100 are clamped to 100, and lower values, negatives included, are kept.
      // Example: percent 120 shows 100.
      PercentDownloading = percent <= 100 ? percent : 100;

      // All three can-execute checks depend on IsDownloading, so each command is told to re-query.
      _commandUpdateFirmware.RaiseCanExecuteChanged();
      _commandSelectFirmwareFile.RaiseCanExecuteChanged();
      _commandReadDeviceInformations.RaiseCanExecuteChanged();
    }
  }
}
