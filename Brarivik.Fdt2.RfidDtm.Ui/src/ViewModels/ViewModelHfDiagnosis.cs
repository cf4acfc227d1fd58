/*
 * Drives an HF diagnosis chart. AddMeasurement decodes a reader response into a basic frequency, a
 * frequency step and one signed value per channel. It keeps the latest value of each channel in
 * Measurement and the lowest and highest values seen in MeasurementMinMax, then widens the chart's
 * value range around them. The toolbar holds a start/stop check button and a clear button.
 * Start/stop flips IsRecording and forwards the click to a handler registered from outside, while
 * GetButtonStatus and SetButtonStatus read and set that button's state. Initialize must run before
 * measurements arrive, because it stores the resource server and builds both commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using log4net;
using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
using Brarivik.Fdt2.RfidDtm.Ui.Interfaces;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.BaseViewModel;

namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    internal class ViewModelHfDiagnosis : BaseViewModel, IViewModelHeader, IBasicUiButtons, IFeatureHfDiagnosis
    {
        #region Definitions

        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelHfDiagnosis));

        #endregion Definitions

        #region Fields

        private IResourceServer _resourceServer;
        /// <summary>
        /// Holds the latest value of each channel in Value1; index i is channel i+1.
        /// </summary>
        private readonly SeriesPointMinMaxCollection _measurement;
        /// <summary>
        /// Uses the same channel order as _measurement. Value1 holds the lowest and Value2 the
        /// highest value seen since the last clear.
        /// </summary>
        private readonly SeriesPointMinMaxCollection _measurementMinMax;

        private UiToolbarCommand _commandClearDiagnosis;
        private UiToolbarCommand _commandStartStopHfDiagnosis;
        private string _headerViewModel;
        private int _maximumRange;
        private int _minimumRange;
        private int _maxChannels;
        private string _labelXAxis;
        private string _labelYAxis;
        private string _labelCurrentMeasurement;
        private string _labelRanges;

        /// <summary>
        /// Called on each start/stop click. It is null until RegisterToolbarActionHandler is called
        /// and becomes null again after CleanUp.
        /// </summary>
        private Action<object> _actionHandlerToolbar;
        private string _mainToolbarCaption;
        private double _basicFrequency;

        private double _frequencyDifference;
        private bool _isRecording;
        private string _headerBasicFrequency;
        private string _headerFrequencyDifference;
        private AntennaHfConfig _selectedAntenna;

        #endregion Fields

        #region DependendyProperties

        public static readonly DependencyProperty ToolbarItemsMainProperty =
            DependencyProperty.Register(nameof(ToolbarItemsMain), typeof(ObservableCollection<UiToolbarCommand>), typeof(ViewModelHfDiagnosis));

        #endregion DependendyProperties

        #region Properties

        public ObservableCollection<UiToolbarCommand> ToolbarItemsMain
        {
            get => (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsMainProperty);
            set => SetValue(ToolbarItemsMainProperty, value);
        }

        public ObservableCollection<AntennaHfConfig> AntennaConfigurations { get; }

        public AntennaHfConfig SelectedAntenna
        {
            get => _selectedAntenna;
            set
            {
                // Both series are emptied only when SetProperty reports a change, so values from
                // different antennas are not merged into one min/max. Reselecting the same antenna
                // keeps them.
                if(SetProperty(ref _selectedAntenna, value))
                {
                    if(_measurement.Count > 0)
                    {
                        _measurement.Clear();
                    }
                    if(_measurementMinMax.Count > 0)
                    {
                        _measurementMinMax.Clear();
                    }
                }
            }
        }

        public string MainToolbarCaption
        {
            get => _mainToolbarCaption;
            set => SetProperty(ref _mainToolbarCaption, value);
        }

        public int MaxChannels
        {
            get => _maxChannels;
            set => SetProperty(ref _maxChannels, value);
        }

        public int MinimumRange
        {
            get => _minimumRange;
            set => SetProperty(ref _minimumRange, value);
        }

        public int MaximumRange
        {
            get => _maximumRange;
            set => SetProperty(ref _maximumRange, value);
        }

        public string LabelXAxis
        {
            get => _labelXAxis;
            set => SetProperty(ref _labelXAxis, value);
        }

        public string LabelYAxis
        {
            get => _labelYAxis;
            set => SetProperty(ref _labelYAxis, value);
        }

        public string LabelCurrentMeasurement
        {
            get => _labelCurrentMeasurement;
            set => SetProperty(ref _labelCurrentMeasurement, value);
        }

        public string LabelRanges
        {
            get => _labelRanges;
            set => SetProperty(ref _labelRanges, value);
        }

        public SeriesPointMinMaxCollection Measurement => _measurement;

        public SeriesPointMinMaxCollection MeasurementMinMax => _measurementMinMax;

        public bool IsRecording
        {
            get => _isRecording;
            set
            {
                SetProperty(ref _isRecording, value);
                // Stopping resets both frequencies to 0; the next AddMeasurement sets them again.
                if (!value)
                {
                    BasicFrequency = 0;
                    FrequencyDifference = 0;
                }
            }
        }

        public double BasicFrequency
        {
            get => _basicFrequency;
            set => SetProperty(ref _basicFrequency, value);
        }

        public double FrequencyDifference
        {
            get => _frequencyDifference;
            set => SetProperty(ref _frequencyDifference, value);
        }

        public string HeaderBasicFrequency
        {
            get => _headerBasicFrequency;
            set => SetProperty(ref _headerBasicFrequency, value);
        }

        public string HeaderFrequencyDifference
        {
            get => _headerFrequencyDifference;
            set => SetProperty(ref _headerFrequencyDifference, value);
        }

        #endregion Properties

        #region Methods

        public ViewModelHfDiagnosis()
        {
            _measurement = new SeriesPointMinMaxCollection();
            _measurementMinMax = new SeriesPointMinMaxCollection();
            AntennaConfigurations = new ObservableCollection<AntennaHfConfig>();
            ToolbarItemsMain = new ObservableCollection<UiToolbarCommand>();

            // English texts used until Initialize replaces them from the resource server.
            LabelRanges = "Value range [dB]";
            LabelCurrentMeasurement = "Current measurement value [dB]";

            Header = " ";

            SetLanguage(Thread.CurrentThread.CurrentUICulture);
        }

        private void ClearToolbar()
        {
            // Works on a snapshot. Items with sub-items have those lists emptied first, then the
            // main collection is cleared.
            List<UiToolbarCommand> items = ToolbarItemsMain.ToList().FindAll(x => x.SubItems.Count > 0);
            foreach (UiToolbarCommand item in items)
            {
                item.SubItems.Clear();
            }
            ToolbarItemsMain.Clear();
        }

        private void BuildToolbarMain()
        {
            ClearToolbar();
            // A CheckButton so the toggled state can be shown. It starts with the start glyph, and
            // SetButtonStatus swaps glyphs as the checked state changes.
            _commandStartStopHfDiagnosis = new UiToolbarCommand(
                OnStartStopHfDiagnosis, OnCanStartStopHFDiagnosis,
                ERfidBasicCommandAction.StartStopHfDiagnosis,
                ERfidItemType.CheckButton,
                true, true, false)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_START_STOP_HFDIAGNOSIS"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart),
            };
            _commandClearDiagnosis = new UiToolbarCommand(
                OnClearHfDiagnosis, OnCanClearHfDiagnosis,
                ERfidBasicCommandAction.Custom,
                ERfidItemType.Button,
                true, true, false)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_CLEAR_HF_DIAGNOSIS"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.Clear),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.Clear),
            };

            // Order of adding sets the order of the buttons: start/stop first, then clear.
            ToolbarItemsMain.Add(_commandStartStopHfDiagnosis);
            ToolbarItemsMain.Add(_commandClearDiagnosis);
        }

        private bool OnCanClearHfDiagnosis(object parameter)
        {
            // Enabled only while at least one channel exists; AddMeasurement and
            // OnClearHfDiagnosis raise CanExecuteChanged so the button follows.
            return _measurement.Count > 0;
        }

        private void OnClearHfDiagnosis(object parameter)
        {
            _measurement.Clear();
            _measurementMinMax.Clear();
            _commandClearDiagnosis.RaiseCanExecuteChanged();
        }

        private bool OnCanStartStopHFDiagnosis(object parameter)
        {
            // The command itself never blocks execution; SetButtonStatus sets the button's
            // IsEnabled flag directly.
            return true;
        }

        private void OnStartStopHfDiagnosis(object parameter)
        {
            // IsRecording is flipped before the handler runs, so the handler sees the new state.
            // Turning it off also zeroes both frequencies through the setter.
            IsRecording = !IsRecording;
            if (_actionHandlerToolbar != null)
            {
                // The parameter is passed through unchanged; it is null when StartStopHfDiagnosis
                // triggers the click.
                _actionHandlerToolbar.Invoke(parameter);
            }
            else
            {
                // Reached only before any registration or after CleanUp. Registering null installs
                // a logging stub instead, so that case ends in the stub's warning.
                log.Warn("No action handler defined for function 'record HF diagnosis'!");
            }
        }

        public void Initialize(IResourceServer resourceServer)
        {
            // Stored before BuildToolbarMain, which reads the button captions from it.
            _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));

            BuildToolbarMain();
            // Initial value range of -5 to 5, kept until the first measurement recomputes it.
            MinimumRange = -5;
            MaximumRange = 5;
            LabelXAxis = _resourceServer.GetText("IDS_RFID_BASIC_CHART_LABEL_XAXIS");
            LabelYAxis = _resourceServer.GetText("IDS_RFID_BASIC_CHART_LABEL_YAXIS");
            LabelCurrentMeasurement = _resourceServer.GetText("IDS_RFID_BASIC_CHART_LABEL_CURRENT_MEASUREMENT");
            LabelRanges = _resourceServer.GetText("IDS_RFID_BASIC_CHART_LABEL_RANGES");
            MainToolbarCaption = _resourceServer.GetText("IDS_RFID_BASIC_TOOLBAR_CAPTION_HFDIAGNOSIS");
            HeaderBasicFrequency = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_BASIC_FREQUENCY");
            HeaderFrequencyDifference = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_FREQUENCY_DIFFERENCE");
            Header = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_HFDIAGNOSIS");
        }

        public void RegisterToolbarActionHandler(Action<object> actionHandler)
        {
            // A null handler is replaced by a stub that logs a warning on each call, so after any
            // registration the field is not null.
            if (actionHandler != null)
            {
                _actionHandlerToolbar = actionHandler;
            }
            else
            {
                _actionHandlerToolbar = (object x) =>
                {
                    log.Warn("Invalid actionhandler set!");
                };
            }
        }

        /// <summary>
        /// Expects at least 12 bytes. Bytes 1 to 4 hold the basic frequency and bytes 5 to 8 the
        /// frequency difference, least significant byte first, each divided by 1,000,000. Byte 9
        /// gives the channel count and channel values start at byte 10. Byte 0 is not read.
        /// Initialize must have run, because the clear command is used at the end.
        /// </summary>
        public void AddMeasurement(byte[] stream, byte responseCode)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream), "Datastream must exist!");
            }
            if (stream.Length < 12)
            {
                throw new ArgumentOutOfRangeException(nameof(stream), "Length is smaller than 12 bytes or invalid datastream!");
            }

            //Error flag set?
            if (responseCode > 32)
            {
                log.Warn("Invalid measurement. Error code > 0x20h!");
                return;
            }

            // Example: bytes 1 to 4 = 0x40, 0x42, 0x0F, 0x00 give 0x000F4240 = 1,000,000, so
            // BasicFrequency becomes 1.0.
            BasicFrequency = (double)((stream[4] * 0x1000000) + (stream[3] * 0x10000) + (stream[2] * 0x100) + stream[1]) / 1000000;
            FrequencyDifference = (double)((stream[8] * 0x1000000) + (stream[7] * 0x10000) + (stream[6] * 0x100) + stream[5]) / 1000000;

            for (int i = 0; i < stream[9]; i++)
            {
                // Each raw byte is offset by 128: 128 gives 0, 100 gives -28 and 200 gives 72.
                double value = (double)(stream[10 + i]) - 128;

                // Because i counts up from 0, a channel missing from the series is always the next
                // one, so new channels are appended in order.
                if (_measurement.Count < (i + 1))
                {
                    //New channel
                    string chanNumber = (i + 1).ToString();
                    // The label is "channel / frequency", where channel i's frequency is the basic
                    // frequency plus i steps, shown to two decimals. For example, basic 13.5,
                    // difference 0.25 and i = 2 give "3 / 14.00".
                    string frequency = string.Format("{0} / {1:f2}", chanNumber, BasicFrequency + ((double)i * FrequencyDifference));

                    // Two separate objects, so updating the current value does not move the
                    // min/max point; both start at the first value.
                    SeriesPointMinMax sp = new SeriesPointMinMax(chanNumber, frequency, value, value);
                    SeriesPointMinMax sp2 = new SeriesPointMinMax(chanNumber, frequency, value, value);

                    _measurement.Add(sp);
                    _measurementMinMax.Add(sp2);
                    // Set to one more than the current channel count.
                    MaxChannels = _measurement.Count + 1;
                }
                else
                {
                    // An existing channel gets its current value overwritten, then the stored
                    // minimum or maximum is widened if exceeded. For example, with min -3 and max
                    // 4, a new value of 6 makes max 6 and leaves min unchanged.
                    _measurement[i].Value1 = value;
                    //Minimum
                    if (_measurement[i].Value1 < _measurementMinMax[i].Value1)
                    {
                        _measurementMinMax[i].Value1 = _measurement[i].Value1;
                    }
                    //Maximum
                    if (_measurement[i].Value1 > _measurementMinMax[i].Value2)
                    {
                        _measurementMinMax[i].Value2 = _measurement[i].Value1;
                    }
                }
            }
            // Pads the range by 5 on each side, and the int cast truncates toward zero. For
            // example, min -12.4 becomes -17.4 and then -17, and max 3.6 becomes 8.6 and then 8.
            // With no channels the previous range stays.
            if (_measurementMinMax.Count > 0)
            {
                MinimumRange = (int)(_measurementMinMax.ToList().Min(x => x.Value1) - 5);
                MaximumRange = (int)(_measurementMinMax.ToList().Max(x => x.Value2) + 5);
            }
            // Re-evaluated on every accepted measurement, even when no channel was added.
            _commandClearDiagnosis.RaiseCanExecuteChanged();
        }

        public string Header
        {
            get => _headerViewModel;
            set => SetProperty(ref _headerViewModel, value);
        }

        public void CleanUp()
        {
            // The handler is dropped, so later clicks only log a warning; the toolbar is emptied
            // as well.
            _actionHandlerToolbar = null;
            ClearToolbar();
        }

        /// <summary>
        /// Only StartStopHfDiagnosis is supported. IsEnabled returns the enabled flag, and any
        /// other property returns the checked flag. Other buttons throw.
        /// </summary>
        public bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property)
        {
            log.Debug($"Get status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");

            switch (button)
            {
                case ERfidBasicButton.StartStopHfDiagnosis:

                    return property == ERfidBasicButtonProperty.IsEnabled ? _commandStartStopHfDiagnosis.IsEnabled : _commandStartStopHfDiagnosis.IsChecked;

                default:
                    throw new ArgumentOutOfRangeException(nameof(button), button, null);
            }
        }

        public void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable)
        {
            log.Debug($"Set status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");

            switch (button)
            {
                case ERfidBasicButton.StartStopHfDiagnosis:

                    // IsEnabled changes only the enabled flag. Any other property sets the checked
                    // state and IsRecording, and shows the stop glyph while recording or the start
                    // glyph otherwise. The registered handler is not called here.
                    if (property == ERfidBasicButtonProperty.IsEnabled)
                    {
                        _commandStartStopHfDiagnosis.IsEnabled = enable;
                    }
                    else
                    {
                        _commandStartStopHfDiagnosis.IsChecked = enable;
                        IsRecording = enable;
                        if (!enable)
                        {
                            _commandStartStopHfDiagnosis.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
                            _commandStartStopHfDiagnosis.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
                        }
                        else
                        {
                            _commandStartStopHfDiagnosis.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
                            _commandStartStopHfDiagnosis.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
                        }
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(button), button, null);
            }
        }

        public void StartStopHfDiagnosis()
        {
            // Takes the same path as a toolbar click with a null parameter. It toggles IsRecording
            // and calls the handler, but leaves the button's checked state and glyph as they are.
            OnStartStopHfDiagnosis(null);
        }

        #endregion Methods
    }
}
