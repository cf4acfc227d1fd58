/*
 * Backs the view that shows a reader's transmit and reverse power and a running list of status
 * entries. Initialize loads the captions and then builds the three toolbar buttons. It must run
 * before any button callback, GetButtonStatus or SetButtonStatus call, because they dereference
 * the command fields. The read and start/stop buttons forward clicks to the single handler set by
 * RegisterToolbarActionHandler, while the clear button empties the list locally. The owner feeds
 * results back through AddStatus and keeps button states in step through SetButtonStatus.
 */
namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
  using System;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows;

  using log4net;

  using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
  using Brarivik.Fdt2.RfidDtm.Ui.Models;
  using Brarivik.Fdt2.RfidDtm.Ui.Models.ReaderStatus;
  using Brarivik.Model.DataModel.Resources;
  using Brarivik.Model.Ui.BaseViewModel;

  internal class ViewModelCommonReaderValues : BaseViewModel, IViewModelHeader, IBasicUiButtons, IFeatureReaderCommonValues
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelCommonReaderValues));

    private IResourceServer _resourceServer;

    private UiToolbarCommand _commandReadDeviceInformation;
    private UiToolbarCommand _commandStartStopContinuousReading;
    private UiToolbarCommand _commandClearStatusList;

    private string _headerViewModel;
    /// <summary>
    /// Single outside callback shared by the read and start/stop buttons. It receives the click
    /// parameter unchanged and is set to null by CleanUp.
    /// </summary>
    private Action<object> _actionHandlerToolbar;

    /// <summary>
    /// Registered as a dependency property, not through SetProperty. Its default is null until the
    /// constructor assigns a collection.
    /// </summary>
    public static readonly DependencyProperty ToolbarItemsMainProperty =
        DependencyProperty.Register("ToolbarItemsMain",
            typeof(ObservableCollection<UiToolbarCommand>), typeof(ViewModelCommonReaderValues),
            new PropertyMetadata(null));

    public ObservableCollection<UiToolbarCommand> ToolbarItemsMain
    {
      get => (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsMainProperty);
      set => SetValue(ToolbarItemsMainProperty, value);
    }

    private string _mainToolbarCaption;
    public string MainToolbarCaption
    {
      get => _mainToolbarCaption;

      set => SetProperty(ref _mainToolbarCaption, value);
    }
    private string _headerTransmitPower;
    public string HeaderTransmitPower
    {
      get => _headerTransmitPower;

      set => SetProperty(ref _headerTransmitPower, value);
    }

    private string _headerReversePower;
    public string HeaderReversePower
    {
      get => _headerReversePower;

      set => SetProperty(ref _headerReversePower, value);
    }

    private string _transmitPower;
    public string TransmitPower
    {
      get => _transmitPower;

      set => SetProperty(ref _transmitPower, value);
    }

    private string _reversePower;
    public string ReversePower
    {
      get => _reversePower;

      set => SetProperty(ref _reversePower, value);
    }

    /// <summary>
    /// Flips on each start/stop click. SetButtonStatus only changes the button itself, never this
    /// flag.
    /// </summary>
    private bool _continiousReadActive;
    public bool ContiniousReadActive
    {
      get => _continiousReadActive;

      set => SetProperty(ref _continiousReadActive, value);
    }

    /// <summary>
    /// Starts empty. AddStatus appends to it without limit, and the clear-list button empties it.
    /// </summary>
    private ObservableCollection<ReaderStatus> _statusList = new ObservableCollection<ReaderStatus>();
    public ObservableCollection<ReaderStatus> StatusList
    {
      get => _statusList;

      set => SetProperty(ref _statusList, value);
    }

    private ReaderStatus _currentStatus;
    public ReaderStatus CurrentStatus
    {
      get => _currentStatus;

      set => SetProperty(ref _currentStatus, value);
    }
    public ViewModelCommonReaderValues()
    {
      // The collection must exist before Initialize, because ClearToolbar iterates it.
      ToolbarItemsMain = new ObservableCollection<UiToolbarCommand>();

      SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);

      // Header holds a single space until Initialize replaces it with the resource text.
      Header = " ";
    }

    /// <summary>
    /// Empties the sub-item lists of any buttons that have them, then clears the toolbar itself.
    /// ToList is used so List.FindAll can filter the buttons.
    /// </summary>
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
      // Clearing first means a repeated Initialize replaces the three buttons instead of adding a
      // second set.
      ClearToolbar();

      // All three can-execute predicates return true. Enabling and disabling happen only through
      // IsEnabled in SetButtonStatus.
      _commandReadDeviceInformation = new UiToolbarCommand(OnReadDeviceInformation, x => true,
        ERfidBasicCommandAction.ReadDeviceInformationsCommonValues, ERfidItemType.Button, true, true, false)
      { Caption = _resourceServer.GetText("IDS_RFID_COMMON_READ_COMMON_VALUES"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetVersion), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetVersion) };

      // A CheckButton whose image switches between the start and stop glyphs according to
      // IsChecked.
      _commandStartStopContinuousReading = new UiToolbarCommand(OnStartStopContinuousReading, x => true,
        ERfidBasicCommandAction.StartStopContinousReadingCommonValues, ERfidItemType.CheckButton, true, true, false)
      { Caption = _resourceServer.GetText("IDS_RFID_BASIC_START_STOP_READ_COMMON_VALUES"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart) };

      // There is no case for this button in GetButtonStatus or SetButtonStatus, so its state
      // cannot be read or set through them.
      _commandClearStatusList = new UiToolbarCommand(OnClearStatusList, x => true,
        ERfidBasicCommandAction.Custom, ERfidItemType.Button, true, true, false)
      { Caption = _resourceServer.GetText("IDS_RFID_CLEAR_LIST"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.Clear), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.Clear) };

      ToolbarItemsMain.Add(_commandReadDeviceInformation);
      ToolbarItemsMain.Add(_commandStartStopContinuousReading);
      ToolbarItemsMain.Add(_commandClearStatusList);
    }

    private void OnClearStatusList(object obj)
    {
      StatusList.Clear();
    }

    /// <summary>
    /// Drops the handler and empties the toolbar. The command fields keep their objects, so
    /// GetButtonStatus still answers afterwards.
    /// </summary>
    public void CleanUp()
    {
      _actionHandlerToolbar = null;
      ClearToolbar();
    }

    private void OnReadDeviceInformation(object parameter)
    {
      // Without a registered handler the click is only logged.
      if (_actionHandlerToolbar != null)
      {
        _actionHandlerToolbar.Invoke(parameter);
      }
      else
      {
        log.Warn("No action handler defined for function 'OnReadDeviceInformation'!");
      }
    }

    private void OnStartStopContinuousReading(object parameter)
    {
      // The flag flips on every click, whatever IsChecked is. The glyph below follows IsChecked
      // instead: unchecked shows the start image, checked shows the stop image.
      ContiniousReadActive = !ContiniousReadActive;

      if (!_commandStartStopContinuousReading.IsChecked)
      {
        _commandStartStopContinuousReading.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
        _commandStartStopContinuousReading.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
      }
      else
      {
        _commandStartStopContinuousReading.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
        _commandStartStopContinuousReading.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
      }

      // The handler runs after the flag and glyph updates, so it sees the new ContiniousReadActive
      // value.
      if (_actionHandlerToolbar != null)
      {
        _actionHandlerToolbar.Invoke(parameter);
      }
      else
      {
        log.Warn("No action handler defined for function 'read continously common reader values'!");
      }
    }

    public void Initialize(IResourceServer resourceServer)
    {
      _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));

      MainToolbarCaption = _resourceServer.GetText("IDS_RFID_HEADER_COMMON_READER_VALUES");
      Header = _resourceServer.GetText("IDS_RFID_HEADER_COMMON_READER_VALUES");
      HeaderReversePower = _resourceServer.GetText("IDS_RFID_COMMON_VAL_READER_REVERSE_POWER");
      HeaderTransmitPower = _resourceServer.GetText("IDS_RFID_COMMON_VAL_READER_TRANSMIT_POWER");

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
        // A null argument installs a logging handler rather than leaving the field null. Later
        // clicks therefore log "Invalid actionhandler set!" instead of the missing-handler
        // warning.
        _actionHandlerToolbar = param => log.Warn("Invalid actionhandler set!");
      }
    }

    public string Header
    {
      get => _headerViewModel;
      set => SetProperty(ref _headerViewModel, value);
    }

    public bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property)
    {
      log.Debug($"Get status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");

      // Any property other than IsChecked is answered with IsEnabled. Buttons other than the two
      // reading buttons throw ArgumentOutOfRangeException.
      switch (button)
      {
        case ERfidBasicButton.ReadDeviceInformationsCommonValues:
          {
            if (property == ERfidBasicButtonProperty.IsChecked)
            {
              return _commandReadDeviceInformation.IsChecked;
            }
            else
            {
              return _commandReadDeviceInformation.IsEnabled;
            }
          }

        case ERfidBasicButton.StartStopContinousReadingCommonValues:
          {
            if (property == ERfidBasicButtonProperty.IsChecked)
            {
              return _commandStartStopContinuousReading.IsChecked;
            }
            else
            {
              return _commandStartStopContinuousReading.IsEnabled;
            }
          }

        default:
          {
            throw new ArgumentOutOfRangeException(nameof(button), button, null);
          }
      }
    }

    public void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable)
    {
      log.Debug($"Set status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");

      switch (button)
      {
        case ERfidBasicButton.ReadDeviceInformationsCommonValues:
          {
            // For the read button only IsEnabled is applied, and a request for IsChecked is
            // ignored without error.
            if (property == ERfidBasicButtonProperty.IsEnabled)
            {
              _commandReadDeviceInformation.IsEnabled = enable;
            }

            break;
          }

        case ERfidBasicButton.StartStopContinousReadingCommonValues:
          {
            // Setting IsChecked updates the glyph the same way a click does, but neither toggles
            // ContiniousReadActive nor calls the handler. Example: enable=true sets IsChecked true
            // and shows the stop image.
            if (property == ERfidBasicButtonProperty.IsChecked)
            {
              _commandStartStopContinuousReading.IsChecked = enable;

              if (!_commandStartStopContinuousReading.IsChecked)
              {
                _commandStartStopContinuousReading.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
                _commandStartStopContinuousReading.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
              }
              else
              {
                _commandStartStopContinuousReading.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
                _commandStartStopContinuousReading.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
              }
            }
            else
            {
              // Any property other than IsChecked lands here and sets IsEnabled.
              _commandStartStopContinuousReading.IsEnabled = enable;
            }

            break;
          }

        default:
          {
            throw new ArgumentOutOfRangeException(nameof(button), button, null);
          }
      }
    }

    /// <summary>
    /// Appends the entry, copies its two power values into the display strings via ToString, and
    /// makes it the current status. A null status is added to the list first and then throws at the
    /// ReversePower access.
    /// </summary>
    public void AddStatus(ReaderStatus status)
    {
      StatusList.Add(status);

      ReversePower = status.ReversePower.ToString();
      TransmitPower = status.TransmitPower.ToString();

      CurrentStatus = status;
    }
  }
}
