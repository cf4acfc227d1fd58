/*
 * Hosts a generic datapoint grid for one device function and connects it to the device and to the
 * stored dataset through request and response messages. The function is one of monitor, force,
 * diagnosis, online or offline parameterization, or identification. On load, the function id fixes
 * the block name, parameter kinds and buttons, while a dataset load request brings the container
 * from which InitLoadDataModel builds the data model and grid. Reads and writes go out as
 * DataModelRequestMessage with a fresh invoke id; the matching response arrives later through
 * OnDtmSpecificEventOccurred and is accepted only while that id is still listed. Each outstanding
 * request or save holds an entry in _dictionaryForClosing, and closing and CleanResources wait
 * until that dictionary is empty.
 */
namespace Brarivik.Fdt2.Ui.ConfigContainer
{
	#region Imports

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;
	using DevExpress.Xpf.Core;
	using Fdt;
	using Fdt.Datatypes;
	using Fdt.Dtm;
	using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
	using Fdt.Dtm.CommonComponent.Infrastructure;
	using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
	using Fdt.Dtm.Functions;
	using Fdt.Dtm.Ui;
	using log4net;
	using Messages;
	using Messages.Event;
	using Messages.RequestResponse;
	using Microsoft.Win32;
	using Model.DataModel;
	using Model.DataModel.DaoWrapper;
	using Model.DataModel.Resources;
	using Model.Ui.Common.Enums;
	using Model.Ui.ConfigContainer.Models;
	using Common.ActionQueue;

	#endregion

	/// <summary>
	/// Interaction logic for WpfTreeBlockControl.xaml
	/// </summary>
	public partial class WpfTreeBlockControl : WpfFunction
	{
		/// <summary>
		/// Serves two purposes: it bounds the close-wait loop in CloseAllowed (1000 steps of 10 ms,
		/// roughly 10 s), and it is the fallback polling interval when the database holds no
		/// PollingIntervall entry.
		/// </summary>
		private const int MAX_TIME_OUT = 1000;

		// Device info kind, not available as enum member in FDT 2.0 version
		private const eParameterKind DeviceInfoKind = eParameterKind.eParamKindDeviceIdent;

		#region Fields

		private static readonly ILog log = LogManager.GetLogger(typeof(WpfTreeBlockControl));

		/// <summary>
		/// Main data model, used through Spec for values, consistency checks and dependencies and
		/// through Gui for modified and unknown flags; loaded in InitLoadDataModel and disposed in
		/// CleanResources.
		/// </summary>
		private readonly Brarivik.Model.DataModel.CBase_Module _dataModel;
		private readonly Stopwatch _stopWatch; // Use this stopwatch only for performance diagnostics!
		/// <summary>
		/// Parameters the current block and channel depend on, filled by Gui.GetDependParameters;
		/// while not yet read, the first read fetches only these before the full read.
		/// </summary>
		private readonly IndexedDictionary<IBase_SpecParameter> _dependParameters;
		/// <summary>
		/// Receives dependent variables from the same Gui.GetDependParameters call that fills
		/// _dependParameters.
		/// </summary>
		private readonly IndexedDictionary<IBase_SpecParameter> _dependVariables;
		/// <summary>
		/// Dependent parameters of operative, tuning or device-info kind already sent in a
		/// dependent read; later dependent reads skip them until communication drops or polling is
		/// switched off, which clears the set.
		/// </summary>
		private readonly IndexedDictionary<IBase_SpecParameter> _doNotReadThisDependVariables;
		/// <summary>
		/// Invoke ids of read requests still awaiting a response; a response whose id is missing
		/// here is ignored, and removal on arrival means each response is handled once.
		/// </summary>
		private readonly Dictionary<string, string> _readInvokeIDs;
		/// <summary>
		/// Invoke ids of write requests still awaiting a response, used by
		/// CallbackWriteResponseMessage in the same way as the read ids.
		/// </summary>
		private readonly Dictionary<string, string> _writeInvokeIDs;
		/// <summary>
		/// Pending device writes keyed by parameter full path with the storage value; filled by
		/// CheckAndAddParameterToWrite or the WRITE_PARA environment key, then sent and cleared by
		/// DoCommWrite.
		/// </summary>
		private readonly IndexedDictionary<string> _writeParameterList;
		/// <summary>
		/// Same entries as _writeParameterList but kept after the write is sent, so a following
		/// read response leaves these values alone; cleared after a successful read, a save, a
		/// reset or the Read button.
		/// </summary>
		private readonly IndexedDictionary<string> _writeParameterListHistory;
		/// <summary>
		/// Background operations keyed by request invoke id or "SAVE" that stand for work still in
		/// flight; while any remain, FunctionCloseAllowed returns false and CleanResources does
		/// nothing.
		/// </summary>
		private readonly Dictionary<string, DtmOperation> _dictionaryForClosing;
		/// <summary>
		/// Delayed reads used for cyclic polling and for the follow-up full read after a dependent
		/// read; queued actions are cancelled on close and when buttons are reinitialized for the
		/// polling functions.
		/// </summary>
		private readonly ActionQueue<GridImages> _readQueue;

		/// <summary>
		/// Data source reported to the frame; set per function in WpfFunction_Loaded.
		/// </summary>
		private DataSource _statusDatasource = DataSource.Internal;
		/// <summary>
		/// Last computed summary of the parameters; SetDtmStateButtons compares against it to
		/// decide whether the frame needs refreshing.
		/// </summary>
		private ParametersSummaryState _statusParameter = ParametersSummaryState.Unmodified;

		/// <summary>
		/// Second data model loaded from the same database for the compare view; created lazily by
		/// the Compare button and refreshed after each save.
		/// </summary>
		private IBase_SpecModule _compareDataModel;
		/// <summary>
		/// Parameter kinds handled by the current function, set in WpfFunction_Loaded and passed to
		/// every read, write, consistency and flag call.
		/// </summary>
		private eParameterKind _kinds;

		/// <summary>
		/// Action replayed once the connection is up; DoCommRead stores itself here when it must
		/// call Connect first, and OnOnlineStateChanged invokes it with _connectActionIco.
		/// </summary>
		private Action<GridImages> _connectAction;
		private GridImages _connectActionIco;

		private bool _helpTagsForDeveloperVisible;
		private CBase_Channel _currentChannel;
		private VariableContainer _dataContainer;

		/// <summary>
		/// Block name chosen from the function id, such as PARA_ON; InitLoadDataModel and
		/// InitReLoadDataModel return early while it is still empty.
		/// </summary>
		private string _block;
		/// <summary>
		/// Whether the OK button is offered; true only for the two parameterization functions and
		/// identification.
		/// </summary>
		private bool _buttonOk;
		private bool _onlineAllowed;
		private bool _communicationAllowed;

		/// <summary>
		/// User level passed to grid building and dependency lookup; updated from the UserLevel Get
		/// reply and from user-level change events of the control.
		/// </summary>
		private int _currentUserLevel;
		/// <summary>
		/// Set by a manual reload or by discarding changes; makes InitReLoadDataModel apply the
		/// dataset for any function and keep the recomputed modified flags, after which it is
		/// reset.
		/// </summary>
		private bool _manualLoadOffPara;
		/// <summary>
		/// Alternates on each successful polling read to switch between the single and cyclic
		/// polling icons.
		/// </summary>
		private bool _toggleDynamicValue;
		private string _pathToDtm;

		private IResourceServer _resourceServer;
		private bool _isDependentParameterRead = false;

		/// <summary>
		/// Delay passed to the read queue for polling; read from the database property
		/// PollingIntervall, MAX_TIME_OUT when the property is absent, and 0 when the stored text
		/// does not parse.
		/// </summary>
		private int _currentPollingIntervall;
		/// <summary>
		/// Set by the CbcLock command, which disables the toolbar; the next context change clears
		/// it and re-enables the toolbar.
		/// </summary>
		private bool _switchedFromOrToChannelwiseView;
		/// <summary>
		/// Set when closing was requested while work was pending; every finishing response or save
		/// then calls DoCloseIfNecessary, which forwards the cancel action.
		/// </summary>
		private bool _doCallCloseWhenFinish;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds the XAML tree first, then creates the collections and subscribes to environment
		/// changes of the data model; that subscription is removed again in CleanResources.
		/// </summary>
		public WpfTreeBlockControl()
		{
			_stopWatch = new Stopwatch();
			_stopWatch.Start();
			log.Debug("Initializing config container...");

			InitializeComponent();

			_readQueue = new ActionQueue<GridImages>(2);
			_dataModel = new CBase_Module();
			_dependParameters = new IndexedDictionary<IBase_SpecParameter>();
			_dependVariables = new IndexedDictionary<IBase_SpecParameter>();
			_writeParameterList = new IndexedDictionary<string>();
			_writeParameterListHistory = new IndexedDictionary<string>();
			_dictionaryForClosing = new Dictionary<string, DtmOperation>();
			_doNotReadThisDependVariables = new IndexedDictionary<IBase_SpecParameter>();
			_readInvokeIDs = new Dictionary<string, string>();
			_writeInvokeIDs = new Dictionary<string, string>();

			// Defaults that stay in place until WpfFunction_Loaded sets the function-specific
			// values.
			_buttonOk = true;
			_currentPollingIntervall = MAX_TIME_OUT;
			// WRITE_PARA environment entries trigger an immediate device write through
			// OnEnviromentChanged.
			_dataModel.OnEnvironmentChanged += OnEnviromentChanged;

			InitializeUiWithBrarivikTheme();

			_stopWatch.Stop();
			log.Debug($"Elapsed time to initialize genric config container UI (datapoint tree): {_stopWatch.ElapsedMilliseconds}ms");
		}

		/// <summary>
		/// Looks up the CI theme by name and registers it only if missing, so later instances reuse
		/// the registration; any failure is logged and the control keeps its current theme.
		/// </summary>
		private void InitializeUiWithBrarivikTheme()
		{
			try
			{
				log.Debug("Initializing Ui with Brarivik CI theme...");

				Theme brarivikTheme = Theme.Themes.ToList().Find(x => x.Name == "BrarivikCI2");
				if (brarivikTheme == null)
				{
					brarivikTheme = new Theme("BrarivikCI2", "DevExpress.Xpf.Themes.BrarivikCI2.v17.2", "Standard Themes", null, null)
					{
						AssemblyName = "DevExpress.Xpf.Themes.BrarivikCI2.v17.2, Version = 17.2.10.0, Culture = neutral, processorArchitecture = MSIL, PublicKeyToken = 2de805bc4838fee9"
					};

					Theme.RegisterTheme(brarivikTheme);
				}

				ThemeManager.SetTheme(this, brarivikTheme);

				log.Debug("Brarivik CI theme registered/set.");
			}
			catch (Exception exc)
			{
				log.Error("An error occurred while initializing the Brarivik theme!", exc);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Marks the control as closing and requests the deferred close; returns true only when no
		/// read, write or save is pending, so otherwise the host has to ask again later.
		/// </summary>
		public override bool FunctionCloseAllowed()
		{
			_closeRequest = true;
            _doCallCloseWhenFinish = true;

			return !_dictionaryForClosing.Any();
		}

		/// <summary>
		/// Maps the block name case-insensitively to a localized caption, with an empty caption for
		/// unknown blocks; needs _resourceServer, which InitLoadDataModel creates before calling
		/// this.
		/// </summary>
		private void SetDtmControlContextDisplay()
		{
			switch (_block.ToUpper())
			{
				case "PARA":
					dtmControl1.DisplayContextString = _resourceServer.GetText("PARAMETERIZE");
					break;
				case "PARA_ON":
					dtmControl1.DisplayContextString = _resourceServer.GetText("PARAMETERIZE_ON");
					break;
				case "MONITOR":
					dtmControl1.DisplayContextString = _resourceServer.GetText("IDS_MONITOR_HEADER");
					break;
				case "DIAG":
					dtmControl1.DisplayContextString = _resourceServer.GetText("DIAGNOSIS");
					break;
				case "TREND":
					dtmControl1.DisplayContextString = _resourceServer.GetText("TREND");
					break;
				case "IDENT":
					dtmControl1.DisplayContextString = _resourceServer.GetText("IDS_IDENT_HEADER");
					break;
				case "FORCE":
					dtmControl1.DisplayContextString = _resourceServer.GetText("FORCE");
					break;
				default:
					dtmControl1.DisplayContextString = string.Empty;
					break;
			}
		}

		/// <summary>
		/// Tracks one pending request under its key. With bClose false it registers and starts a
		/// background operation that idles until it is cancelled, until NumRequestedClosings
		/// reaches 5, or for 1000 steps of 10 ms. With bClose true it removes, cancels, waits for
		/// and disposes that operation. After a release while a close is requested, cleanup is
		/// dispatched, and CleanResources still returns early while other keys remain.
		/// </summary>
		private void CloseAllowed(string key, bool bClose)
		{
			if (bClose)
			{
				// Releasing a key that was never registered, or was already released, skips
				// straight to the close check.
				if (_dictionaryForClosing.ContainsKey(key))
				{
					DtmOperation dtmOperation = _dictionaryForClosing[key];
					_dictionaryForClosing.Remove(key);
					try
					{
						dtmOperation.Cancel();
					}
					catch (Exception ex)
					{
						log.Warn("Can't cancel close-operation " + key, ex);
					}
					try
					{
						// Waiting before Dispose lets the wait loop notice the cancellation and
						// return first.
						dtmOperation.Wait();
						dtmOperation.Dispose();
					}
					catch (Exception ex2)
					{
						log.Warn("Can't dispose close-operation " + key, ex2);
					}
				}
			}
			else
			{
				DtmOperation dtmOperation = new DtmOperation("BrarivikOperation.Close"+key,
					delegate(DtmOperationContext content, DtmOperationCancellationToken cancelToken)
					{
						int waitSteps = 0;
						while (!cancelToken.IsCancellationRequested && NumRequestedClosings < 5 && waitSteps < MAX_TIME_OUT)
						{
							Thread.Sleep(10);
							waitSteps++;
						}
						// Reached only when the loop ran all 1000 steps without cancellation and
						// without five close requests.
						if (waitSteps >= MAX_TIME_OUT)
						{
							log.Warn("Timeout in Operation for closing control");
						}
					});

				// Registered before starting, so the key already blocks closing even if Start
				// throws.
				_dictionaryForClosing.Add(key, dtmOperation);
				try
				{
					GuiComponent.DtmOperation.Start("BrarivikOperation " + key,
						dtmOperation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.SeparatedThread);
				}
				catch (Exception exc)
				{
					log.Error("An error occurred!", exc);
				}
			}
			if (!_closeRequest || !bClose)
			{
				return;
			}

			DispatchCall(CleanResources, DispatcherPriority.Normal, false);
		}

		/// <summary>
		/// Collects all writable parameters of the current channel, or of the whole module when no
		/// channel is selected, into both write lists; throws when the model returns no list.
		/// </summary>
		private void CheckAndAddDifferentSettingsForChannelOrModule()
		{
			IndexedDictionary<IBase_SpecParameter> channelOrModuleParameters = _currentChannel != null
				? _currentChannel.GetWriteableParameters(_kinds, _block, true, _currentUserLevel)
				: _dataModel.GetWriteableParameters(_kinds, _block, true, _currentUserLevel);

			if (channelOrModuleParameters == null)
			{
				throw new InvalidDataException("Could not determine all writable parameters of channel or module!");
			}

			foreach (IBase_SpecParameter param in channelOrModuleParameters)
			{
				CheckAndAddParameterToWrite(param);
			}
		}

		/// <summary>
		/// Updates one parameter's entries in both write lists. An old entry is removed first, so
		/// re-adding never hits a duplicate key and a parameter that turned inconsistent drops out.
		/// For ParaOffline and ParaOnline only modified values are queued; for other functions
		/// every consistent writable value is queued. Read-only parameters are left untouched.
		/// </summary>
		private void CheckAndAddParameterToWrite(IBase_SpecParameter parameter)
		{
			// True for both ParaOffline and ParaOnline.
			bool isParameterizeOffline = Function.FunctionId == (int)EUiFunction.ParaOffline ||
			                             Function.FunctionId == (int)EUiFunction.ParaOnline;
			string parameterIndex = parameter.GetFullPath();

			if (parameter.direction == eParameterDirection.eParameterDirectionReadWrite || parameter.direction == eParameterDirection.eParameterDirectionWrite)
			{
				// Build list of all parameters that need to be written to the device
				if (_writeParameterList.Contains(parameterIndex))
				{
					_writeParameterList.Remove(parameterIndex);
				}

				// Write parameter to the module only if the parameter is in a consistent state, and it is modified only for parameterization,
				// and any value independent of modification flag state otherwise
				if (parameter.Gui.consistent(parameter.Gui.value))
				{
					if (isParameterizeOffline)
					{
						if (parameter.Gui.modified)
						{
							_writeParameterList.Add(parameter.realvalueForStorage, parameterIndex);
						}
					}
					else
					{
						_writeParameterList.Add(parameter.realvalueForStorage, parameterIndex);
					}
				}

				// Build list of all parameters that need to be written to the database after reading again!
				if (_writeParameterListHistory.Contains(parameterIndex))
				{
					_writeParameterListHistory.Remove(parameterIndex);
				}

				if (parameter.Gui.consistent(parameter.Gui.value))
				{
					if (isParameterizeOffline)
					{
						if (parameter.Gui.modified)
						{
							_writeParameterListHistory.Add(parameter.realvalueForStorage, parameterIndex);
						}
					}
					else
					{
						_writeParameterListHistory.Add(parameter.realvalueForStorage, parameterIndex);
					}
				}
			}
		}

		/// <summary>
		/// Reacts to a value edited in the grid. In Force mode a writable, consistent value is
		/// written at once, synchronously on the current thread. In the parameterization and
		/// identification modes only the button and summary states are recomputed, and other modes
		/// ignore the edit.
		/// </summary>
		private void DtmControl_OnParameterChangedByUser(object sender, ParameterChangedArgs e)
		{
			log.Debug($"Datapoint '{e.Parameter.name}' (IDX {e.Parameter.Spec.desc("IDX", false)}): new value = {e.Parameter.Spec.realvalue}");

			switch (Function.FunctionId)
			{
				case (int)EUiFunction.Force:
					{
						if ((e.Parameter.Spec.direction == eParameterDirection.eParameterDirectionReadWrite ||
						     e.Parameter.Spec.direction == eParameterDirection.eParameterDirectionWrite) &&
						    e.Parameter.consistent("\u001B"))
						{
							DtmOperation jobWrite = new DtmOperation("Read.Job", delegate(DtmOperationContext context)
							{
								DoCommWrite(false);
							});
							GuiComponent.DtmOperation.Start(jobWrite, DtmOperationExecutionType.Synchronous, DtmOperationThreadType.CurrentThread);
						}
						break;
					}
				case (int)EUiFunction.ParaOffline:
				case (int)EUiFunction.ParaOnline:
				case (int)EUiFunction.Ident:
					SetDtmStateButtons();
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// Checks consistency and updates dependencies on the current channel, or on the module
		/// when none is selected, then derives the summary: Inconsistent, otherwise Modified or
		/// Unmodified. The frame is refreshed only when the modified flag flips relative to a
		/// stored Modified state. For example, going from Inconsistent to consistent and unmodified
		/// updates _statusParameter but not the frame.
		/// </summary>
		private void SetDtmStateButtons()
		{
			bool isConsistent;
			bool stateChange = false;

			if (_currentChannel == null)
			{
				_dataModel.Spec.CheckConsistency();
				_dataModel.Spec.UpdateDependencies();
				isConsistent = _dataModel.Spec.Gui.consistent(_kinds);
				if (_dataModel.Spec.Gui.modified(_kinds) && _statusParameter != ParametersSummaryState.Modified ||
				    !_dataModel.Spec.Gui.modified(_kinds) && _statusParameter == ParametersSummaryState.Modified)
				{
					stateChange = true;
				}
				_statusParameter = isConsistent
					? (_dataModel.Spec.Gui.modified(_kinds)
						? ParametersSummaryState.Modified
						: ParametersSummaryState.Unmodified)
					: ParametersSummaryState.Inconsistent;
			}
			else
			{
				((IBase_SpecChannel)_currentChannel).CheckConsistency();
				((IBase_SpecChannel)_currentChannel).UpdateDependencies();
				isConsistent = _currentChannel.Gui.consistent(_kinds);
				if (_currentChannel.Gui.modified(_kinds) && _statusParameter != ParametersSummaryState.Modified ||
				    !_currentChannel.Gui.modified(_kinds) && _statusParameter == ParametersSummaryState.Modified)
				{
					stateChange = true;
				}
				_statusParameter = isConsistent
					? (_currentChannel.Gui.modified(_kinds)
						? ParametersSummaryState.Modified
						: ParametersSummaryState.Unmodified)
					: ParametersSummaryState.Inconsistent;
			}
			if (!stateChange)
			{
				return;
			}

			SetParametersSummaryState(_statusParameter);
			// The second flag is true only in the Modified state.
			SetActionarea(_buttonOk, _statusParameter == ParametersSummaryState.Modified, true);
		}

		/// <summary>
		/// Ignores repeats of the current level. Otherwise it starts two background operations: one
		/// sends a UserLevel Set request, and the other recomputes dependent parameters for the new
		/// level, reinitializes the buttons and hides the processing overlay. Of those button
		/// reinitializations, only the ParaOnline one starts a read.
		/// </summary>
		private void DtmControl1_OnUserLevelChanged(object sender, UserlevelArgs e)
		{
			if (e.NewUserLevel == _currentUserLevel)
			{
				return;
			}

            _currentUserLevel = e.NewUserLevel;
		    dtmControl1.ShowProcessingContent(true);

            DtmOperation setUserLevelOperation = new DtmOperation("SetNewUserlevel", delegate(DtmOperationContext context)
            {
                GenericRequestMessage genericRequestMessage = new GenericRequestMessage("UserLevel", "Set", e.NewUserLevel.ToString());
                DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>(genericRequestMessage), null, CallbackGenericMessage, null);
            });

            DtmOperation reInitControlAfterSettingNewUserlevel = new DtmOperation("ReInitControlAfterUserLevelSet", delegate(DtmOperationContext context)
            {
                string channelId = string.Empty;
                if (_currentChannel != null) channelId = _currentChannel.id;
                _dataModel.Gui.GetDependParameters(_block, channelId, _dependParameters, _dependVariables, _currentUserLevel);
                // No dependent parameters means the next read goes straight to the full set.
                _isDependentParameterRead = _dependParameters.Count == 0;
                switch (Function.FunctionId)
                {
                    case (int)EUiFunction.ParaOnline:
                        InitControlButtonState(true);
                        break;
                    case (int)EUiFunction.ParaOffline:
                    case (int)EUiFunction.Ident:
                        InitControlButtonState(false);
                        break;
                }
                dtmControl1.ShowProcessingContent(false); 
            });

            GuiComponent.DtmOperation.Start(setUserLevelOperation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.BackgroundThread);
            GuiComponent.DtmOperation.Start(reInitControlAfterSettingNewUserlevel, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.BackgroundThread);
        }

		/// <summary>
		/// Runs before the grid switches context. With unsaved changes in channel grid mode, it
		/// asks whether to write (ParaOnline) or save; the user can also discard or cancel, and
		/// guests always get No. Inconsistent data must be reset or the switch is cancelled. The
		/// new channel, or null for a non-channel context, then becomes current, and dependent
		/// parameters are recomputed before the buttons are reinitialized in the background.
		/// </summary>
		private void DtmControl_OnRequestDtmControlContextChange(object sender, DtmControlContextChangeEventArgs e)
		{
			if (_statusParameter == ParametersSummaryState.Modified &&
			    _writeParameterList.Count > 0 &&
			    dtmControl1.GetContext().DisplayMode == EGridMode.ChannelGrid)
			{
				if (Function.FunctionId == (int) EUiFunction.ParaOnline ||
				    Function.FunctionId == (int) EUiFunction.ParaOffline ||
				    Function.FunctionId == (int) EUiFunction.Ident)
				{
					string msg = _resourceServer.GetText(Function.FunctionId == (int) EUiFunction.ParaOnline
						? "DTM_DOWNLOAD_PARAON_CHECK_CHANGED"
						: "CLOSE_MOECHTEN_SIE_SPEICHERN_DB");
					// Guests are never asked and their changes are discarded.
					MessageBoxResult result = GuiComponent.GetUserInfo().Level == UserLevel.Guest
						? MessageBoxResult.No
						: MessageBox.Show(msg, _resourceServer.GetText("IDS_QUESTION_HEADER"), MessageBoxButton.YesNoCancel,
							MessageBoxImage.Question);
					switch (result)
					{
						case MessageBoxResult.Cancel:
							e.Cancel = true;
							return;
						case MessageBoxResult.Yes:
							if (Function.FunctionId == (int) EUiFunction.ParaOnline)
							{
								if (CheckConsistency())
								{
									DoCommWrite(false);
								}
							}
							else
							{
								if (CheckConsistency())
								{
									DoSaveDataModel();
								}
							}
							break;
						case MessageBoxResult.No:
							// Stays set until the next InitReLoadDataModel, which then applies the
							// dataset for any function and keeps the recomputed modified flags.
							_manualLoadOffPara = true;
							ResetOldValues();
							break;
						default:
							throw new ArgumentOutOfRangeException("Invalid result code from message box!");
					}
				}
			}

			if (_statusParameter == ParametersSummaryState.Inconsistent)
			{
				MessageBoxResult result = MessageBox.Show(_resourceServer.GetText("IDS_QUESTION_INVALID_DATA_RESET"),
					_resourceServer.GetText("IDS_QUESTION_HEADER"), MessageBoxButton.YesNo, MessageBoxImage.Question);
				if (result == MessageBoxResult.Yes)
				{
					ResetOldValues();
				}
				else
				{
					e.Cancel = true;
					return;
				}
			}

			// Only a CBase_Channel context selects a channel; any other context object works on
			// the whole module.
			if (e.NewContextObj is CBase_Channel)
			{
				_currentChannel = (CBase_Channel) e.NewContextObj;
			}
			else
			{
				_currentChannel = null;
			}
			e.Cancel = false;

            string channelId = string.Empty;
            if (_currentChannel != null) channelId = _currentChannel.id;
            _dataModel.Gui.GetDependParameters(_block, channelId, _dependParameters, _dependVariables, _currentUserLevel);
            _isDependentParameterRead = _dependParameters.Count == 0;

            DtmOperation reInitControlOperation = new DtmOperation("ReInitControlInDtmControlContext", delegate (DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
            {
                // Init control button state and (!)updates parameter summary state(!)
                InitControlButtonState(true);
                // Ends the channel-wise view switch started by CbcLock by re-enabling the toolbar
                // and hiding the overlay, since the field is false by then.
                if (_switchedFromOrToChannelwiseView)
                {
                    _switchedFromOrToChannelwiseView = false;
                    dtmControl1.IsToolbarEnabled = true;
                    dtmControl1.ShowProcessingContent(_switchedFromOrToChannelwiseView);
                }
            });

            GuiComponent.DtmOperation.Start(reInitControlOperation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.BackgroundThread);
        }

		/// <summary>
		/// Restores the last loaded or saved values from _dataContainer into the channel or module.
		/// It then clears modified flags for all kinds, drops every pending write and recomputes
		/// the summary.
		/// </summary>
		private void ResetOldValues()
		{
			if (_currentChannel == null)
			{
				dtmControl1.ShowProcessingContent(true);
				_dataModel.Spec.SetModuleData(_kinds, _dataContainer.ModelData, false);
				dtmControl1.ShowProcessingContent(false);
			}
			else
			{
				_currentChannel.SetModuleData(_kinds, _dataContainer.ModelData, false);
			}
			_dataModel.Gui.ClearModified(eParameterKind.all);
			_writeParameterList.Clear();
			_writeParameterListHistory.Clear();
			SetDtmStateButtons();
		}

		/// <summary>
		/// Handles only the WRITE_PARA environment key. Its value names a channel, group and
		/// parameter separated by backslashes; for example C\G\P splits into three lookups. That
		/// parameter is then queued and written synchronously. Other keys and empty values do
		/// nothing, and a failed lookup is only logged as a warning.
		/// </summary>
		private void OnEnviromentChanged(IBase_GuiModule module, string key, object value)
		{
			if (key == "WRITE_PARA" && (string) value != "")
			{
				try
				{
					string[] stringTokens = ((string) value).Split('\\');
					IBase_SpecParameter item = _dataModel.Spec.channels[stringTokens[0]].groups[stringTokens[1]].parameters[stringTokens[2]];
					_writeParameterList.Add(item.realvalueForStorage, item.GetFullPath());

					DtmOperation jobWrite = new DtmOperation("Write.Job", delegate(DtmOperationContext context)
					{
						DoCommWrite(false);
					});
					GuiComponent.DtmOperation.Start(jobWrite, DtmOperationExecutionType.Synchronous, DtmOperationThreadType.CurrentThread);
				}
				catch (Exception exc)
				{
					log.Warn("Environment changed with error!", exc);
				}
			}
		}

        /// <summary>
        /// Called when the host closes the function. It drops queued polling reads and marks the
        /// close. For ParaOffline and Ident it offers to save modified data, except to guests. It
        /// cleans up right away only when no request or save is pending; otherwise the last
        /// response triggers cleanup.
        /// </summary>
        public override void OnDtmFunctionClose(ProgressCallback sender, object asyncObj)
		{
			log.Debug("_ReadQueue.CancelEnqueuedActions()");
			_readQueue.CancelEnqueuedActions();
			_closeRequest = true;

			if (_statusParameter == ParametersSummaryState.Modified)
			{
				if (Function.FunctionId == (int) EUiFunction.ParaOffline ||
				    Function.FunctionId == (int) EUiFunction.Ident)
				{
					string msg = _resourceServer.GetText("CLOSE_MOECHTEN_SIE_SPEICHERN_DB");
					var x = GuiComponent.GetUserInfo().Level == UserLevel.Guest
						? MessageBoxResult.No
						: MessageBox.Show(msg, _resourceServer.GetText("IDS_QUESTION_HEADER"), MessageBoxButton.YesNo,
							MessageBoxImage.Question);
					if (x == MessageBoxResult.Yes && CheckConsistency())
					{
						DoSaveDataModel();
					}
				}
			}

			if (_dictionaryForClosing.Count == 0)
			{
				DispatchCall(CleanResources, DispatcherPriority.Normal, false);
			}
		}

		/// <summary>
		/// Routes device-side events. A dataset update replaces the container and reapplies it in
		/// the background, and an environment message is stored in the model environment. A
		/// DataModelResponseMessage goes to the write or read callback on the dispatcher, chosen by
		/// DoWrite. Exceptions are logged and not passed on.
		/// </summary>
		public override void OnDtmSpecificEventOccurred(DtmEventMessage message)
		{
			try
			{
				if (message is DatasetUpdateMessage)
				{
					DatasetUpdateMessage updateMessage = (DatasetUpdateMessage)message;
					_dataContainer = updateMessage.VarialbleContainer;
					DtmOperation initReloadTask = new DtmOperation("InitLoadDataModel", delegate(DtmOperationContext context)
					{
						InitReLoadDataModel();
					});
					GuiComponent.DtmOperation.Start(initReloadTask, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.BackgroundThread);
				}
				else if (message is EnvironmentEventMessage)
				{
					EnvironmentEventMessage environmentMessage = (EnvironmentEventMessage)message;
					_dataModel.Spec.Environment[environmentMessage.Key] = environmentMessage.Value;
				}
				else
				{
					DataModelResponseMessage response = message as DataModelResponseMessage;
					if (response != null)
					{
						if (response.DoWrite)
						{
							DispatchCall(async () => await CallbackWriteResponseMessage(message as DataModelResponseMessage), DispatcherPriority.Normal, false);
						}
						else
						{
							DispatchCall(async () => await CallbackReadResponseMessage(message as DataModelResponseMessage), DispatcherPriority.Normal, false);
						}
					}
				}
			}
			catch (Exception exc)
			{
				log.Error("An error occurred when processing DTm specific event!", exc);
			}
		}

		/// <summary>
		/// Records both flags on the dispatcher and enables the polling, read, write or reload
		/// buttons according to the function, with write also requiring a level above Guest. It
		/// replays a deferred action once fully online, forgets already-read dependent variables
		/// when communication is lost, and shows any error text.
		/// </summary>
		public override void OnOnlineStateChanged(bool communicationAllowed, bool allowed, string errorMessage)
		{
			DispatchCall(async () =>
			{
				_onlineAllowed = allowed;
				_communicationAllowed = communicationAllowed;

				if (dtmControl1.GetContext().Context != EDtmControlContext.NoData)
				{
					switch (Function.FunctionId)
					{
						case (int)EUiFunction.Force:
						case (int)EUiFunction.Monitor:
						case (int)EUiFunction.Diag:
							dtmControl1.ToolbarItems
								.ToList()
								.FindAll(x => x.CommandAction == ECommandAction.Polling)
								.ForEach(x => { x.IsEnabled = _communicationAllowed; });
							break;
						case (int)EUiFunction.ParaOnline:
							dtmControl1.ToolbarItems
								.ToList()
								.FindAll(x => x.CommandAction == ECommandAction.Read)
								.ForEach(x => { x.IsEnabled = _communicationAllowed; });
							dtmControl1.ToolbarItems
								.ToList()
								.FindAll(x => x.CommandAction == ECommandAction.Write)
								.ForEach(x =>
								{
									x.IsEnabled = _communicationAllowed && GuiComponent.GetUserInfo().Level > UserLevel.Guest;
								});
							break;
						case (int)EUiFunction.Ident:
							dtmControl1.ToolbarItems
								.ToList()
								.FindAll(x => x.CommandAction == ECommandAction.ReLoad || x.CommandAction == ECommandAction.Read)
								.ForEach(x => { x.IsEnabled = _communicationAllowed; });
							break;
					}
				}

				// Uses the communicationAllowed parameter here, which the field was just set to.
				if (_connectAction != null && _onlineAllowed && communicationAllowed)
				{
					_connectAction(_connectActionIco);
				}

                if (!_communicationAllowed)
				{
					// Forgetting them makes static dependent values be read again after the next
					// connection.
					_doNotReadThisDependVariables.Clear();
				}

                if (!String.IsNullOrEmpty(errorMessage))
                {
                    await ShowFrameUiError(errorMessage);
                }
			}, DispatcherPriority.Normal, false);
		}

		/// <summary>
		/// Ignored before a function is set or once closing has started. OK saves (ParaOffline,
		/// Ident) or writes (ParaOnline, Monitor) when the data is consistent. Cancel counts a
		/// close request, which also lets pending wait operations end after five such requests. It
		/// closes at once when nothing is pending and otherwise defers the close until the work
		/// finishes.
		/// </summary>
		public override void InvokeStandardAction(StandardActionId action)
		{
			if (Function == null || _closeRequest)
			{
				return;
			}
			SetActionarea(false, false, false);

			if (action == StandardActionId.Ok && CheckConsistency())
			{
				switch (Function.FunctionId)
				{
					case (int) EUiFunction.ParaOffline:
					case (int) EUiFunction.Ident:
						DoSaveDataModel();
						break;
					case (int) EUiFunction.ParaOnline:
					case (int) EUiFunction.Monitor:
						DoCommWrite(false);
						break;
				}
			}

			if (action == StandardActionId.Cancel)
			{
				NumRequestedClosings++;
				if (_dictionaryForClosing.Count == 0)
				{
					if (_closeRequest)
					{
						return;
					}
					DoClose();
				}
                else _doCallCloseWhenFinish = true;
			}
		}

        /// <summary>
        /// Called at the end of every response and save path, so a close deferred by
        /// InvokeStandardAction or FunctionCloseAllowed happens once the work ends.
        /// </summary>
        private void DoCloseIfNecessary()
        {
            if (_doCallCloseWhenFinish) DoClose();
        }

		/// <summary>
		/// Forwards the cancel action to the base class synchronously on the current thread.
		/// </summary>
		private void DoClose()
		{
			DtmOperation callInvokeStandardAction = new DtmOperation("InvokeStandardAction", delegate(DtmOperationContext context)
			{
				base.InvokeStandardAction(StandardActionId.Cancel);
			});

			GuiComponent.DtmOperation.Start("InvokeStandardActions", callInvokeStandardAction, DtmOperationExecutionType.Synchronous, DtmOperationThreadType.CurrentThread);
		}

		/// <summary>
		/// ParaOffline always checks the whole module, even with a channel selected, while other
		/// functions check only the current channel when one exists. An inconsistent result shows
		/// an error box and returns false.
		/// </summary>
		private bool CheckConsistency()
		{
			bool consistency;
			IBase_GuiChannel currentChannel = _currentChannel;

			if (_currentChannel != null && Function.FunctionId != (int) EUiFunction.ParaOffline)
			{ currentChannel.Spec.CheckConsistency();
			consistency = currentChannel.consistent(_kinds);
			}
			else
			{
				_dataModel.Spec.CheckConsistency();
				consistency = _dataModel.Gui.consistent(_kinds);
			}

			if (!consistency)
			{ 
				MessageBox.Show(_resourceServer.GetText("INCONSISTENT_CANNOT_SAVE"), _resourceServer.GetText("IDS_ERROR_HEADER"), MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			return consistency;
		}

		/// <summary>
		/// Starts two background operations. One fixes block name, kinds, buttons and data source
		/// from the function id; the other sends a dataset load request, answered in
		/// CallbackLoadDataModel. InitLoadDataModel returns early if _block is still empty when the
		/// dataset arrives.
		/// </summary>
		private void WpfFunction_Loaded(object sender, RoutedEventArgs e)
		{
			// Get correct block context for UI and load data
			DtmOperation uiInitTask = new DtmOperation("InitializeForFrameUi", delegate(DtmOperationContext context, DtmOperationCancellationToken cancellationtoken)
			{
				log.Debug("Initializing for frame UI...");

				IsUiInitialized = true;

				Stopwatch stopWatchFrmInit = new Stopwatch();
				stopWatchFrmInit.Start();

				// Each function pairs a block name with parameter kinds: input for monitor and
				// force, dynamic for diagnosis, and tuning, operative and device info for the
				// other three.
				switch (Function.FunctionId)
				{
					case (int) EUiFunction.Monitor:
						_block = "MONITOR";
						_kinds = eParameterKind.input;
						_buttonOk = false;
						_statusDatasource = DataSource.CachedData;
						break;
					case (int) EUiFunction.Force:
						_block = "FORCE";
						_kinds = eParameterKind.input;
						_buttonOk = false;
						_statusDatasource = DataSource.CachedData;
						break;
					case (int) EUiFunction.Diag:
						_block = "DIAG";
						_kinds = eParameterKind.dynamic;
						_buttonOk = false;
						_statusDatasource = DataSource.CachedData;
						break;
					case (int) EUiFunction.ParaOnline:
						_block = "PARA_ON";
						_kinds = eParameterKind.tuning | eParameterKind.operative | DeviceInfoKind;
						_buttonOk = true;
						_statusDatasource = DataSource.CachedData;
						// NotAvailable until the first SetDtmStateButtons call after loading.
						_statusParameter = ParametersSummaryState.NotAvailable;
						break;
					case (int) EUiFunction.ParaOffline:
						_block = "PARA";
						_kinds = eParameterKind.tuning | eParameterKind.operative | DeviceInfoKind;
						_buttonOk = true;
						_statusDatasource = DataSource.Filesystem;
						_statusParameter = ParametersSummaryState.NotAvailable;
						break;
					case (int) EUiFunction.Ident:
						_block = "IDENT";
						_kinds = eParameterKind.tuning | eParameterKind.operative | DeviceInfoKind;
						_buttonOk = true;
						_statusDatasource = DataSource.Internal;
						_statusParameter = ParametersSummaryState.NotAvailable;
						break;
				}
				log.Debug($"Setup context '{_block}' for UI.");

				if (cancellationtoken.IsCancellationRequested)
				{
					log.Debug("Cancellation requested...");
					return;
				}

				Function.SetDataSource(_statusDatasource);
				SetParametersSummaryState(_statusParameter);
				SetActionarea(_buttonOk, false, true);

				stopWatchFrmInit.Stop();
				log.Debug($"Elapsed time to load WPF UI:{stopWatchFrmInit.ElapsedMilliseconds}ms");
			});

			DtmOperation dataModelInitTask = new DtmOperation("CallLoadDataModel", delegate(DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
			{
				log.Debug("Loading data model...");

				FdtList<DtmRequestMessage> requests = new FdtList<DtmRequestMessage>
				{
					new DatasetLoadRequestMessage()
				};

				DtmUiMessaging.BeginSendMessages(requests, null, CallbackLoadDataModel, cancellationToken);
			});

			GuiComponent.DtmOperation.Start(uiInitTask, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.BackgroundThread);
			GuiComponent.DtmOperation.Start(dataModelInitTask, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.BackgroundThread);
		}

		/// <summary>
		/// Completes the dataset load; a failure while getting the token or the responses aborts
		/// with a log entry. Unless cancelled, it starts three background operations. The first
		/// builds model and grid and flags a preliminary build, the second fetches the user level,
		/// and the third initializes the buttons with a read.
		/// </summary>
		public void CallbackLoadDataModel(IAsyncResult handle)
		{
			FdtList<DtmResponseMessage> responses;
			DtmOperationCancellationToken cancellationToken;
			try
			{
				cancellationToken = (DtmOperationCancellationToken) handle.AsyncState;
				responses = DtmUiMessaging.EndSendMessages(handle);
			}
			catch (Exception exc)
			{
				log.Error("An error occurred while initializing / loading the data model! Aborting initialization...", exc);
				return;
			}

			DtmOperation cbInitTask = new DtmOperation("CallbackLoadDataModel", delegate(DtmOperationContext context, DtmOperationCancellationToken cancellationtoken)
			{
				// Only the first response is inspected.
				if (responses.First() is DatasetLoadResponseMessage)
				{
					// Get data container with all data model relevant data and paths
					DatasetLoadResponseMessage loadResponse = (DatasetLoadResponseMessage)responses.First();
					_pathToDtm = loadResponse.PathDtm;
					_dataContainer = loadResponse.VarialbleContainer;

					if (cancellationtoken.IsCancellationRequested)
					{
						return;
					}

					InitLoadDataModel();

					// Get the upgrade code of the module variant from the device database
					string firmwareVariant = string.Empty;
					// The UpgradeCode property of the device database gives the variant, which
					// stays empty when the property is absent.
					Recordset recVariant0 = _dataModel.mDB.Execute("Select value from Databaseproperties where id = 'UpgradeCode'");
					if (!recVariant0.EOF)
					{
						firmwareVariant = recVariant0.Fields["Value"].ToString();
					}
					log.Debug($"Found UpgradeCode {firmwareVariant}...");

					SetupPreliminaryVersion(firmwareVariant, delegate(string release, string version)
					{
						// Any release text other than "release" marks the build as preliminary in
						// the control.
						dtmControl1.SetPreliminaryVersion(release != @"release", version);
                        log.Info($"Dtm Version {version} / {release} build");
					});
				}
				else
				{
					GuiComponent.Logger.LogError(this, "InvalidMessageTypeMessage in CallbackLoadDataModel");
				}
			});

			DtmOperation initUserLevelTask = new DtmOperation("InitUserLevel", delegate (DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
			{
                log.Debug("Begin to set the userlevel...");
                GenericRequestMessage genericRequestMessage = new GenericRequestMessage("UserLevel", "Get", "");
			    DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>(genericRequestMessage), null, CallbackGenericMessage, cancellationToken);
			});

		    DtmOperation initControlButtonStateTask = new DtmOperation("InitControlButtonState", delegate(DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
		    {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                log.Debug("Init control button state...");
                InitControlButtonState(true);
            });

		    bool doStart = true;
		    // A null token means the start cannot be cancelled.
		    if (cancellationToken != null)
			{
				doStart = !cancellationToken.IsCancellationRequested;
			}
			if (doStart)
			{
				GuiComponent.DtmOperation.Start(cbInitTask, DtmOperationExecutionType.Asynchronous,
					DtmOperationThreadType.BackgroundThread);
				GuiComponent.DtmOperation.Start(initUserLevelTask, DtmOperationExecutionType.Asynchronous,
					DtmOperationThreadType.BackgroundThread);
				GuiComponent.DtmOperation.Start(initControlButtonStateTask, DtmOperationExecutionType.Asynchronous,
					DtmOperationThreadType.BackgroundThread);
			}
		}

		/// <summary>
		/// Reads from the device. It runs only on the UI thread and re-dispatches itself otherwise.
		/// When closing it cleans up instead, and when communication is allowed but not online it
		/// connects and defers itself. With dependent parameters pending it first reads only those
		/// and queues a full read after 100. Otherwise it reads every readable parameter and
		/// unchecks polling when there are none. The request is tracked by a new invoke id until
		/// CallbackReadResponseMessage handles it.
		/// </summary>
		private void DoCommRead(GridImages ic = GridImages.Nothing)
		{
			if (!Dispatcher.CheckAccess())
			{
				DispatchCall(() =>
				{
					DoCommRead(ic);
				}, DispatcherPriority.Normal, false);
				return;
			}

			if (_closeRequest)
			{
				DispatchCall(CleanResources, DispatcherPriority.Normal, false);
				return;
			}

			if (_communicationAllowed && !_onlineAllowed)
			{
				Connect();
				_connectAction = DoCommRead;
				_connectActionIco = ic;
				return;
			}
			_connectAction = null;

			IndexedDictionary<IBase_SpecParameter> parameter = new IndexedDictionary<IBase_SpecParameter>();
			if (_isDependentParameterRead)
			{
				parameter = _currentChannel == null
					? _dataModel.GetReadableParameters(_kinds, _block, 99, true)
					: _currentChannel.GetReadableParameters(_kinds, _block, 99);

				if (parameter.Count == 0)
				{
					UiToolbarCommand dynamicValuesToggleButton = dtmControl1.ToolbarItems
						.SingleOrDefault(x => x.CommandAction == ECommandAction.Polling);
					if (dynamicValuesToggleButton != null) dynamicValuesToggleButton.IsChecked = false;
					return;
				}
			}
			else
			{
				foreach (IBase_SpecParameter item in _dependParameters)
				{
					if (!parameter.Contains(item.GetFullPath()) && !_doNotReadThisDependVariables.Contains(item.GetFullPath()))
					{
						parameter.Add(item, item.GetFullPath());
						if (item.kind == eParameterKind.operative || item.kind == eParameterKind.tuning || (int)item.kind == 1024) // eParameterKind.deviceinfo = 1024, not available in FDT 2.0 version
						{
							// These kinds go into the skip set so later dependent reads leave them
							// out.
							_doNotReadThisDependVariables.Add(item, item.GetFullPath());
						}
					}
				}
				_isDependentParameterRead = true;
				// This is the follow-up pass: _isDependentParameterRead is now true, so the queued
				// call reads the full set.
				_readQueue.Enqueue(DoCommRead, ic, 100);
			}

			string invokeIDRead = Guid.NewGuid().ToString();
			DataModelRequestMessage readRequest = new DataModelRequestMessage(parameter, _kinds, false, invokeIDRead);
			foreach (IBase_SpecParameter parameters in parameter)
			{
				// Icons mark only consistent, editable parameters as being read.
				if (parameters.Gui.consistent("\u001B") && parameters.Gui.configState != eParameterConfigState.readOnly)
				{
					dtmControl1.SetParameterIcon(parameters, ic);
				}
			}

			// The read is registered before sending so that closing waits for its response.
			CloseAllowed(invokeIDRead, false);
			_readInvokeIDs.Add(invokeIDRead, "READ");
			parameter.Clear();

			log.Debug("Start reading from device...");
			// The callback only acknowledges the send; the values arrive later as a
			// DataModelResponseMessage event.
			DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage> {readRequest}, null, CallbackModelStateMessage, null);
		}

		/// <summary>
		/// Sets the given icon on every consistent, editable readable parameter of the channel or
		/// module without sending anything.
		/// </summary>
		private void SetParamIcons(GridImages ic = GridImages.Nothing)
		{
			IEnumerable<IBase_SpecParameter> parameter = _currentChannel == null
				? _dataModel.GetReadableParameters(_kinds, _block, 99, true)
				: _currentChannel.GetReadableParameters(_kinds, _block, 99);

			foreach (IBase_SpecParameter parameters in parameter)
			{
				if (parameters.Gui.consistent("\u001B") && parameters.Gui.configState != eParameterConfigState.readOnly)
				{
					dtmControl1.SetParameterIcon(parameters, ic);
				}
			}
		}

		/// <summary>
		/// Applies a read response on the dispatcher; unknown or already handled invoke ids are
		/// ignored. While closing, it releases the request and dispatches cleanup. On SUCCESS, each
		/// key channel;group;parameter is written into the model unless it is still awaiting a
		/// written value. Flags are then cleared, icons show success or failure, and the polling
		/// functions queue the next read. Otherwise icons are cleared, polling is unchecked and the
		/// error is shown. Every path ends by releasing the invoke id.
		/// </summary>
		private async Task CallbackReadResponseMessage(DataModelResponseMessage response)
		{
			if (response == null)
			{
				GuiComponent.Logger.LogError(this, "An error occurred when trying to resolve read response message!");
				return;
			}

			try
			{
				if (!_readInvokeIDs.ContainsKey(response.InvokeId))
				{
					return;
				}
				_readInvokeIDs.Remove(response.InvokeId);

				if (_closeRequest)
				{
					log.Debug("Close request active // cleaning up resources...");
					CloseAllowed(response.InvokeId, true);
					DispatchCall(CleanResources, DispatcherPriority.Normal, false);
					DoCloseIfNecessary();

					return;
				}

				if (response.Status == "SUCCESS")
				{
					try
					{
						foreach (KeyValuePair<string, string> kvp in response.mData.Kvp)
						{
							string[] indexPath = kvp.Key.Split(';');
							// Parameter names may contain a semicolon; for example C;G;a;b splits
							// into four parts and is rejoined to C, G and a;b. Fewer than three
							// parts fail the lookup and land in the catch below.
							if (indexPath.Length > 3)
							{
								// idx path, but value pair may contain a ";"
								List<string> tempList = indexPath.Take(2).ToList();
								tempList.Add(string.Join(";", indexPath.Skip(2)));
								indexPath = tempList.ToArray();
							}

							// Values written before this read are kept and not replaced by the
							// read result.
							if (!_writeParameterListHistory.Contains(kvp.Key))
							{
								_dataModel.Spec.channels[indexPath[0]].groups[indexPath[1]].parameters[indexPath[2]].realvalueForStorage = kvp.Value;
                                // A value the model did not take exactly as given is only logged.
                                if (_dataModel.Spec.channels[indexPath[0]].groups[indexPath[1]].parameters[indexPath[2]].realvalueForStorage != kvp.Value)
                                {
                                    log.Error($@"Datapoint: '{kvp.Key}': An error occurred when trying to overtake data point value {kvp.Value} !");
                                }
                            }
						}
					}
					catch (Exception)
					{
						// After a failed overtake the flags are still cleared and the request
						// released, but icons and polling are left as they were.
						GuiComponent.Logger.LogError(this, "An error occurred when overtaking read values as realValues to data model!");
						_dataModel.Spec.CheckConsistency();
						_dataModel.Spec.UpdateDependencies();
						_dataModel.Gui.ClearModified(eParameterKind.all);
						_dataModel.Gui.ClearUnknown(eParameterKind.all);
						CloseAllowed(response.InvokeId, true);
						DoCloseIfNecessary();
						return;
					}

					_writeParameterListHistory.Clear();
					_dataModel.Spec.CheckConsistency();
					_dataModel.Spec.UpdateDependencies();
					_dataModel.Gui.ClearModified(eParameterKind.all);
					_dataModel.Gui.ClearUnknown(eParameterKind.all);
					_currentChannel?.ClearModified(eParameterKind.all);
					_currentChannel?.ClearUnknown(eParameterKind.all);

					if (!_closeRequest)
					{
						SetDtmStateButtons();
					}

					// Icons come from the module's readable parameters, regardless of the selected
					// channel.
					foreach (IBase_SpecParameter parameters in _dataModel.GetReadableParameters(_kinds, _block, 99, true))
					{
						if (parameters.Gui.consistent("\u001B"))
						{
							dtmControl1.SetParameterIcon(parameters, GridImages.State_Available);
						}
						else if (parameters.Gui.configState == eParameterConfigState.readOnly)
						{
							dtmControl1.SetParameterIcon(parameters, GridImages.State_Available);
						}
						else
						{
							dtmControl1.SetParameterIcon(parameters, GridImages.FailedLast);
						}
					}

					switch (Function.FunctionId)
					{
						case (int) EUiFunction.Monitor:
						case (int) EUiFunction.Force:
						case (int) EUiFunction.Diag:
							try
							{
								UiToolbarCommand dynamicValuesToggleButton = dtmControl1.ToolbarItems
									.Single(x => x.CommandAction == ECommandAction.Polling);

								if (dynamicValuesToggleButton.IsChecked)
								{
									// Alternates icons between single and cyclic polling for each
									// cycle, dropping any previously queued read first.
									_toggleDynamicValue = !_toggleDynamicValue;
									_readQueue.CancelEnqueuedActions();
									_readQueue.Enqueue(DoCommRead, _toggleDynamicValue ? GridImages.PollingSingle : GridImages.PollingCyclic,
										_currentPollingIntervall);
								}
							}
							catch (Exception exc)
							{
								log.Error("Could not read state of toolbar button, and in addition to enqueue read operation!", exc);
							}
							break;
					}
				}
				else
				{
					foreach (IBase_SpecParameter parameters in _dataModel.GetReadableParameters(_kinds, _block, 99, true))
					{
						dtmControl1.SetParameterIcon(parameters, GridImages.Nothing);
					}

					switch (Function.FunctionId)
					{
						case (int) EUiFunction.Monitor:
						case (int) EUiFunction.Force:
						case (int) EUiFunction.Diag:
							try
							{
								UiToolbarCommand dynamicValuesToggleButton = dtmControl1.ToolbarItems
									.Single(x => x.CommandAction == ECommandAction.Polling);
								dynamicValuesToggleButton.IsChecked = false;
							}
							catch (Exception exc)
							{
								log.Error("Could not read state of toolbar button!", exc);
							}
							break;
					}

					// Empty error text is replaced by a space before logging and display.
					if (String.IsNullOrEmpty(response.ErrorDescription))
					{
						response.ErrorDescription = " ";
					}

					DataModelResponseMessage dtmResponseMessage = response;
					GuiComponent.Logger.LogError("Error occurred during read data", dtmResponseMessage.ErrorDescription);
				    await ShowFrameUiError(response.ErrorDescription);
				}

				CloseAllowed(response.InvokeId, true);
				DoCloseIfNecessary();
			}
			catch (Exception exc)
			{
				log.Error("An error occurred when trying to resolve read response message and it's content!", exc);
				CloseAllowed(response.InvokeId, true);
				DoCloseIfNecessary();
			}
		}

		/// <summary>
		/// Handles generic replies, acting only on a UserLevel Get reply, and drops that reply if
		/// the load was cancelled. A value that does not parse gives level 0. A changed level is
		/// applied to the grid on the dispatcher at Send priority. Errors are logged.
		/// </summary>
		private void CallbackGenericMessage(IAsyncResult handle)
		{
		    FdtList<DtmResponseMessage> responses = new FdtList<DtmResponseMessage>();
			DtmOperationCancellationToken cancellationToken = null;
            bool errorOccured = false;
            try
			{
				cancellationToken = (DtmOperationCancellationToken) handle.AsyncState;
				responses = DtmUiMessaging.EndSendMessages(handle);
			}
			catch (Exception exc)
			{
				log.Error("An error occurred when trying to get list of response messages!", exc);
				GuiComponent.Logger.LogError(this, "An error occurred when trying to get list of response messages!");
			    errorOccured = true;
			}

            if (!errorOccured)
            {
                try
                {
                    if (responses.First() is GenericResponseMessage)
                    {
                        GenericResponseMessage response = (GenericResponseMessage)responses.First();
                        if (response.Context == "UserLevel" && response.Aktion == "Get")
                        {
                            if (cancellationToken != null && cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            int newUserLevel;
                            int.TryParse(response.Value, out newUserLevel);

                            if (_currentUserLevel != newUserLevel)
                            {
                                _currentUserLevel = newUserLevel;
                                DispatchCall(() =>
                                {
                                    dtmControl1.SetUserAccessLevel(_currentUserLevel);
                                }, DispatcherPriority.Send, false);
                            }
                        }
                    }
                    else
                    {
                        GuiComponent.Logger.LogError(this, "Invalid message type in callback received!");
                    }
                }
                catch (Exception exc)
                {
                    log.Error("An error occurred when trying to resolve generic response message!", exc);
                }
            }
        }

		/// <summary>
		/// Acknowledges a sent read or write and re-enables the toolbar disabled by DoCommWrite or
		/// the Read button; the data itself comes later as an event.
		/// </summary>
		private void CallbackModelStateMessage(IAsyncResult handle)
		{
			try
			{
				FdtList<DtmResponseMessage> responses = DtmUiMessaging.EndSendMessages(handle);
				if (responses.First() is ResponseStateMessage)
				{
					if (!dtmControl1.IsToolbarEnabled)
					{
						dtmControl1.IsToolbarEnabled = true;
					}
				}
				else
				{
					GuiComponent.Logger.LogError(this, "Invalid message type in callback received!");
				}
			}
			catch (Exception)
			{
				GuiComponent.Logger.LogError(this, "An error occurred when trying to get list of response messages!");
			}
		}

		/// <summary>
		/// Applies a write response; it is ignored unless its invoke id is still pending for close
		/// and is listed as a write. SUCCESS clears modified flags and marks the summary
		/// Unmodified. A failure unchecks polling in the polling functions and shows the error. The
		/// request is then released and any deferred close performed.
		/// </summary>
		private async Task CallbackWriteResponseMessage(DataModelResponseMessage response)
		{
			if (response == null)
			{
				GuiComponent.Logger.LogError(this, "An error occurred when trying to resolve write response message!");
				return;
			}

			if (!_dictionaryForClosing.ContainsKey(response.InvokeId))
			{
				return;
			}
			if (!_writeInvokeIDs.ContainsKey(response.InvokeId))
			{
				return;
			}
			_writeInvokeIDs.Remove(response.InvokeId);

			if (response.Status == "SUCCESS")
			{
				_dataModel.Gui.ClearModified(eParameterKind.all);
				_statusParameter = ParametersSummaryState.Unmodified;
				if (!_closeRequest)
				{
					SetParametersSummaryState(_statusParameter);
				}
				SetActionarea(_buttonOk, false, true);
			}
			else
			{
				// Switch back the *wrong* autochecked dynamic value polling button!
				switch (Function.FunctionId)
				{
					case (int) EUiFunction.Monitor:
					case (int) EUiFunction.Force:
					case (int) EUiFunction.Diag:
						try
						{
							UiToolbarCommand dynamicValuesToggleButton = dtmControl1.ToolbarItems
								.Single(x => x.CommandAction == ECommandAction.Polling);
							dynamicValuesToggleButton.IsChecked = false;
						}
						catch (Exception exc)
						{
							log.Error("Could not switch back the check state of polling button!", exc);
						}
						break;
				}
				GuiComponent.Logger.LogError("Error occurred during write data", response.ErrorDescription);
                await ShowFrameUiError(response.ErrorDescription);
			}
			CloseAllowed(response.InvokeId, true);
            DoCloseIfNecessary();
        }

		/// <summary>
		/// Sends pending writes, doing nothing once closing has started. It refreshes the write
		/// list, wraps it into a request with a new invoke id, logs each path and value, clears the
		/// list and registers the request for close tracking. The toolbar stays disabled until the
		/// send is acknowledged. With unknown true, all values of _kinds are also marked unknown.
		/// </summary>
		private void DoCommWrite(bool unknown)
		{
			if (_closeRequest)
			{
				return;
			}

			CheckAndAddDifferentSettingsForChannelOrModule();

			string invokeIDWrite = Guid.NewGuid().ToString();
			DataModelRequestMessage writeRequest = new DataModelRequestMessage(_writeParameterList, _kinds, true, invokeIDWrite);

			log.Debug($"Now writing of following changed parameters (unknown: {unknown}):");
			foreach (KeyValuePair<string, string> parameters in _writeParameterList.Kvp)
			{
				log.Debug($"{parameters.Key},{parameters.Value}");
			}

			_writeParameterList.Clear();
			_writeInvokeIDs.Add(invokeIDWrite, "WRITE");
			CloseAllowed(invokeIDWrite, false);

			if (unknown)
			{
				_dataModel.Gui.SetUnknown(_kinds); // Set (all!) unknown!
			}

			dtmControl1.IsToolbarEnabled = false;
			DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage> {writeRequest}, null, CallbackModelStateMessage, null);
		}

		/// <summary>
		/// Stores the current values of _kinds in the container and sends it as a dataset write;
		/// the fixed key SAVE holds off closing until SaveCompleted releases it.
		/// </summary>
		private void DoSaveDataModel()
		{
			CloseAllowed("SAVE", false);
			dtmControl1.IsToolbarEnabled = false;
			dtmControl1.ShowProcessingContent(true);
			_dataContainer.ModelData = _dataModel.Spec.GetModelData(_kinds);

			FdtList<DtmRequestMessage> requests = new FdtList<DtmRequestMessage>
			{
				new DatasetWriteRequestMessage(_dataContainer)
			};
			DtmUiMessaging.BeginSendMessages(requests, null, SaveCompleted, null);
		}

		/// <summary>
		/// On failure the UI is re-enabled and SAVE released on the dispatcher. On success a
		/// background operation refreshes the compare model with the saved values and re-enables
		/// Save above Guest. It also clears modified flags, recomputes the state, empties both
		/// write lists and releases SAVE.
		/// </summary>
		private void SaveCompleted(IAsyncResult result)
		{
			try
			{
				DtmUiMessaging.EndSendMessages(result);
			}
			catch (Exception exc)
			{
				log.Error("An error occurred while saving the data model!", exc);
				DispatchCall(() =>
				{
					dtmControl1.ShowProcessingContent(false);
					dtmControl1.IsToolbarEnabled = true;
					CloseAllowed("SAVE", true);
					DoCloseIfNecessary();
				}, DispatcherPriority.Normal, false);
				return;
			}

			DtmOperation saveComplete = new DtmOperation("SaveComplete", delegate(DtmOperationContext context)
			{
				log.Info("Data model successfully saved.");

				if (_compareDataModel != null)
				{
					_compareDataModel.SetModuleData(_kinds, _dataContainer.ModelData, false);
					_compareDataModel.CheckConsistency();
					_compareDataModel.UpdateDependencies();

					dtmControl1.CompareToModule(
						_compareDataModel,
						_resourceServer.GetText("IDS_COLUMN_PROJECT_VALUES"),
						dtmControl1.ToolbarItems.ToList().Find(x => x.CommandAction == ECommandAction.Compare).IsChecked);
                    log.Info("Updated saved data model to compare.");
				}

				dtmControl1.ToolbarItems
					.ToList()
					.FindAll(x => x.CommandAction == ECommandAction.Save)
					.ForEach(x => { x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest; });

				dtmControl1.ShowProcessingContent(false);
				dtmControl1.IsToolbarEnabled = true;
				_dataModel.Gui.ClearModified(_kinds);
				SetDtmStateButtons();

				_writeParameterList.Clear();
				_writeParameterListHistory.Clear();

				CloseAllowed("SAVE", true);
                DoCloseIfNecessary();
            });
			GuiComponent.DtmOperation.Start(saveComplete, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.BackgroundThread);
		}

		/// <summary>
		/// Requests the dataset again; CallbackReLoadDataModel handles the reply.
		/// </summary>
		private void DoReLoadDataModel()
		{
			FdtList<DtmRequestMessage> requests = new FdtList<DtmRequestMessage>
			{
				new DatasetLoadRequestMessage()
			};
			DtmUiMessaging.BeginSendMessages(requests, null, CallbackReLoadDataModel, null);
		}

		/// <summary>
		/// Works like CallbackLoadDataModel, but reapplies the dataset through InitReLoadDataModel
		/// and reinitializes buttons without a read. It also re-enables the toolbar and refreshes
		/// the write lists against the reloaded values.
		/// </summary>
		public void CallbackReLoadDataModel(IAsyncResult handle)
		{
			FdtList<DtmResponseMessage> responses;
			DtmOperationCancellationToken cancellationToken;
			try
			{
				cancellationToken = (DtmOperationCancellationToken) handle.AsyncState;
				responses = DtmUiMessaging.EndSendMessages(handle);
			}
			catch (Exception exc)
			{
				GuiComponent.Logger.LogError(this, exc.Message);
				return;
			}

			DtmOperation cbInitTask = new DtmOperation("CallbackReLoadDataModel", delegate(DtmOperationContext context, DtmOperationCancellationToken cancellationtoken)
			{
				if (responses.First() is DatasetLoadResponseMessage)
				{
					// Get data container with all data model relevant data and paths
					DatasetLoadResponseMessage loadResponse = (DatasetLoadResponseMessage) responses.First();
					_pathToDtm = loadResponse.PathDtm;
					_dataContainer = loadResponse.VarialbleContainer;

					if (cancellationtoken.IsCancellationRequested)
					{
						return;
					}

					InitReLoadDataModel();
				}
				else
				{
					GuiComponent.Logger.LogError(this, "InvalidMessageTypeMessage in CallbackLoadDataModel");
				}
			});

			DtmOperation initControlTask = new DtmOperation("InitDtmControl", delegate(DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
			{
				if (cancellationToken.IsCancellationRequested)
				{
					return;
				}
                log.Debug("Begin to initialize DtmControl...");

                InitControlButtonState(false);
				if (!dtmControl1.IsToolbarEnabled)
				{
					dtmControl1.ShowProcessingContent(false);
				}
				dtmControl1.IsToolbarEnabled = true;
				CheckAndAddDifferentSettingsForChannelOrModule();
			});

			bool doStart = true;
			if (cancellationToken != null)
			{
				doStart = !cancellationToken.IsCancellationRequested;
			}
			if (doStart)
			{
				GuiComponent.DtmOperation.Start(cbInitTask, DtmOperationExecutionType.Asynchronous,
					DtmOperationThreadType.BackgroundThread);
				GuiComponent.DtmOperation.Start(initControlTask, DtmOperationExecutionType.Asynchronous,
					DtmOperationThreadType.BackgroundThread);
			}
		}

		/// <summary>
		/// Picks the model language from the UI culture: German for "de", English for every other
		/// language.
		/// </summary>
		private void SetupLanguage()
		{
			if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "de")
			{
				_dataModel.SetLanguage(7); // German
			}
			else
			{
				_dataModel.SetLanguage(9); // English
			}
		}

		/// <summary>
		/// Builds everything once the dataset is known, in four timed phases: control and
		/// resources, then the data model from the database file, then the polling interval, then
		/// grid, events and initial values. Returns early when closing, or when _block or the DTM
		/// path is still empty. A grid build error is logged and stops the rest, leaving the
		/// processing overlay visible.
		/// </summary>
		private void InitLoadDataModel()
		{
			if (_closeRequest)
			{
				return;
			}

			if (string.IsNullOrEmpty(_block) || string.IsNullOrEmpty(_pathToDtm))
			{
				return;
			}

			// ************************************************
			// 1. Initialization of the DtmControl control
			// ************************************************
			_stopWatch.Reset();
			_resourceServer = new ResourceServer(Path.Combine(_pathToDtm, "CommonResource", "TE_ControlsRes.db"), Thread.CurrentThread.CurrentUICulture);
			dtmControl1.Initialize(_pathToDtm, Path.Combine(_pathToDtm, "CommonResource"));
			dtmControl1.SetContext(EDtmControlContext.Block);
			dtmControl1.Focus();
			dtmControl1.ShowProcessingContent(true);
			_stopWatch.Stop();
			log.Info("DtmControl initialized.");
			log.Debug($"Elapsed time to initialize DtmControl:{_stopWatch.ElapsedMilliseconds}ms");

			// ************************************************
			// 2. Loading of the data model
			// ************************************************
			_stopWatch.Restart();
			// The database file lives under DTMresource\database below the DTM path.
			_dataModel.SetSourcePath(_pathToDtm + "\\DTMresource\\database\\" + _dataContainer.DatabaseFile);
			_dataModel.Load(_dataContainer.ModuleType, "", "", true);
			_dataModel.Spec.Environment["FDT20"] = 1;
			SetupLanguage();
			_stopWatch.Stop();
			log.Info("Data model loaded.");
			log.Debug($"Elapsed time to load data model:{_stopWatch.ElapsedMilliseconds}ms");

			// ************************************************
			// 3. Read polling intervall and assign module to plugin
			// ************************************************
			_stopWatch.Restart();
			Recordset newRec = _dataModel.mDB.Execute("select value from databaseProperties where id='PollingIntervall'");
			if (newRec.EOF)
			{
				_currentPollingIntervall = MAX_TIME_OUT;
			}
			else
			{
				// Text that does not parse leaves the interval at 0.
				int.TryParse(newRec["Value"].ToString(), out _currentPollingIntervall);
			}

			dtmControl1.Module = _dataModel;
			_stopWatch.Stop();
			log.Info($"Elapsed time to attach data model to UI and update the dependencies:{_stopWatch.ElapsedMilliseconds}ms");

			// ************************************************
			// 4. Initialize DtmControl samples
			// ************************************************
			_stopWatch.Restart();

			// Subscribed only after the model is attached to the control; CleanResources
			// unsubscribes.
			dtmControl1.OnRequestDtmControlContextChange += DtmControl_OnRequestDtmControlContextChange;
			dtmControl1.OnParameterChangedByUser += DtmControl_OnParameterChangedByUser;
			dtmControl1.OnUserLevelChanged += DtmControl1_OnUserLevelChanged;

			try
			{
				dtmControl1.BuildGrid(EGridMode.ChannelGrid, _block, HandleButtonCommands, false, _currentUserLevel, _kinds);
				log.Info($"Build generic data grid with context '{_block}'.");
			}
			catch (Exception exc)
			{
				log.Error("An error occurred when building the grid with data points!", exc);
				return;
			}

			SetDtmControlContextDisplay();
			_stopWatch.Restart();
			// Loads the dataset values, then clears the flags so the freshly loaded state counts
			// as unmodified.
			_dataModel.Spec.SetModuleData(_kinds, _dataContainer.ModelData, false);
			_dataModel.Spec.CheckConsistency();
			_dataModel.Spec.UpdateDependencies();
			_dataModel.Gui.ClearModified(eParameterKind.all);
			_dataModel.Gui.ClearUnknown(eParameterKind.all);
			SetDtmStateButtons();
			_stopWatch.Stop();
			log.Debug(
				$"Total elapsed time to assign and build the grid(s) or the trend control from datamodel:{_stopWatch.ElapsedMilliseconds}ms");

			dtmControl1.Focus();
			dtmControl1.ShowProcessingContent(false);
		}

		/// <summary>
		/// Reapplies the dataset values for Ident, ParaOffline or after a manual reload; other
		/// functions ignore it. Without a manual reload the summary is forced to Unmodified and
		/// modified flags are cleared, while after one the recomputed flags stay.
		/// _manualLoadOffPara is reset either way.
		/// </summary>
		private void InitReLoadDataModel()
		{
			if (_closeRequest)
			{
				return;
			}

			if (string.IsNullOrEmpty(_block) || string.IsNullOrEmpty(_pathToDtm))
			{
				return;
			}
			log.Debug("Reloading data model...");

			if (Function.FunctionId == (int) EUiFunction.Ident ||
			    Function.FunctionId == (int) EUiFunction.ParaOffline ||
			    _manualLoadOffPara)
			{
				_dataModel.Spec.SetModuleData(_kinds, _dataContainer.ModelData, false);
				_dataModel.Spec.CheckConsistency();
				_dataModel.Spec.UpdateDependencies();
				SetDtmStateButtons();
				if (!_manualLoadOffPara)
				{
					_statusParameter = ParametersSummaryState.Unmodified;
					SetParametersSummaryState(_statusParameter);
					_dataModel.Gui.ClearModified(_kinds);
				}
				_manualLoadOffPara = false;

				log.Debug("Datamodel reloaded.");
			}
		}

		private bool _isDisposed;

		/// <summary>
		/// Releases event handlers, the read queue, the control and both models, and runs only
		/// once. It returns when already disposed or while any request or save is pending.
		/// _isDisposed is set even if disposing the data model throws.
		/// </summary>
		public void CleanResources()
		{
			if (_isDisposed)
			{
				return;
			}

			if (_dictionaryForClosing.Count != 0)
			{
				return;
			}

			// ************************************************
			// Dispose BrarivikConfigContainerUi resources
			// ************************************************
			log.Debug("Cleaning up UI resources and unloading data model...");
			_readQueue.Dispose();
			_dataModel.OnEnvironmentChanged -= OnEnviromentChanged;
			dtmControl1.OnRequestDtmControlContextChange -= DtmControl_OnRequestDtmControlContextChange;
			dtmControl1.OnParameterChangedByUser -= DtmControl_OnParameterChangedByUser;
			dtmControl1.OnUserLevelChanged -= DtmControl1_OnUserLevelChanged;

			// ************************************************
			// Dispose ConfigContainerPlugin UI resources
			// ************************************************
			dtmControl1.Dispose();
			(_compareDataModel as IDisposable)?.Dispose();
			try
			{
				_dataModel.Dispose();
			}
			catch (Exception exc)
			{
				log.Error("Data model already null!", exc);
			}
			finally
			{
				_isDisposed = true;
				log.Info("Cleaned up UI resources.");
			}
		}

		// The Replace() function replaces all the illegal file name characters with an underscore or any replacement character
		private string RemoveIllegalFileNameChars(string input, string replacement = "")
		{
			string regexSearch = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
			Regex r = new Regex(string.Format("[{0}]", Regex.Escape(regexSearch)));
			return r.Replace(input, replacement);
		}

		/// <summary>
		/// Dispatches toolbar commands from the grid; an argument that is not a UiToolbarCommand is
		/// logged and ignored.
		/// </summary>
		private async void HandleButtonCommands(object obj)
		{
			UiToolbarCommand uiCmd = obj as UiToolbarCommand;
			if (uiCmd == null)
			{
				GuiComponent.Logger.LogError(this, "Invalid button command!");
				log.Error("Invalid button command!");
				return;
			}

			switch (uiCmd.CommandAction)
			{
				case ECommandAction.DeviceHelp:
					try
					{
						// Online device help uses the order number; without one, a local help file
						// named in the database is opened, and otherwise only an error is logged.
						string deviceOrderNr = _dataModel.Spec.desc["DeviceOrderNumber"].ToString();
						if (!string.IsNullOrEmpty(deviceOrderNr))
						{
							Process.Start("http://devicehelp.example/p=" + deviceOrderNr);
						}
						else
						{
							if (!string.IsNullOrEmpty(_dataModel.Gui.deviceHelpFile))
							{
								Process proc = new Process
								{
									StartInfo =
									{
										FileName = Path.Combine(_pathToDtm, "DTMresource\\database",
											_dataModel.Gui.deviceHelpFile),
										UseShellExecute = true
									}
								};
								proc.Start();
							}
							else
							{
								log.Error("No Device Order No. nor link to local help file found in database to start device help!");
							}
						}
					}
					catch (Exception exc)
					{
						MessageBox.Show(exc.Message);
					}
					break;

				case ECommandAction.Help:
					try
					{
						Process proc = new Process();
						string dtmResourcesDirectory = Path.Combine(new string[] {_pathToDtm});
						// The help file name includes the model's language value.
						proc.StartInfo.FileName = Path.Combine(dtmResourcesDirectory, "DTMresource\\help",
							"dtm_help_" + _dataModel.GetLanguage() + ".chm");
						proc.StartInfo.UseShellExecute = true;
						proc.Start();
					}
					catch (Exception exc)
					{
						MessageBox.Show(exc.Message);
					}
					break;

				case ECommandAction.Export:
					SaveFileDialog dialog = new SaveFileDialog
					{
						Filter = "Comma-separated values|*.csv"
					};
					// The file name combines module and, when selected, channel names with the
					// current date, and illegal characters become underscores.
					string fileName = _currentChannel == null
						? $@"Export_{_dataModel.Gui.name}_{DateTime.Now:yyyy-MM-dd}.csv"
						: $@"Export_{_currentChannel?.Gui.name}_{_dataModel.Gui.name}_{DateTime.Now:yyyy-MM-dd}.csv";
					dialog.FileName = RemoveIllegalFileNameChars(fileName, "_");
					// A new dialog has no initial directory, so this falls back to the desktop.
					if (!Directory.Exists(dialog.InitialDirectory))
					{
						dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
					}
					if (dialog.ShowDialog() == true)
					{
						try
						{
							dtmControl1.ExportDataToCsv(dialog.FileName);
							if (File.Exists(dialog.FileName))
							{
								Process.Start(dialog.FileName);
							}
						    log.Info($"Data exported to CSV file {dialog.FileName}.");
                        }
						catch (Exception exc)
						{
							GuiComponent.Logger.LogError(this, exc.Message);
						    await ShowFrameUiError(exc.Message);
                        }
					}
					break;
				case ECommandAction.CbcLock:
					// The toolbar stays disabled until the following context change re-enables it.
					_switchedFromOrToChannelwiseView = true;
					dtmControl1.IsToolbarEnabled = false;
					dtmControl1.ShowProcessingContent(_switchedFromOrToChannelwiseView);
                    break;
				case ECommandAction.Filter:
					dtmControl1.IsToolbarEnabled = false;
					dtmControl1.GridIsInDirectMode = !dtmControl1.GridIsInDirectMode;
					dtmControl1.IsToolbarEnabled = true;
					break;
				case ECommandAction.ReLoad:
					dtmControl1.IsToolbarEnabled = false;
					dtmControl1.ShowProcessingContent(true);
					// This is a manual reload, so modified flags survive InitReLoadDataModel.
					_manualLoadOffPara = true;
					DoReLoadDataModel();
					break;
				case ECommandAction.Save:
					dtmControl1.IsToolbarEnabled = false;
					dtmControl1.ShowProcessingContent(true);
					if (CheckConsistency())
					{
						DoSaveDataModel();
					}
					else
					{
						dtmControl1.IsToolbarEnabled = true;
						dtmControl1.ShowProcessingContent(false);
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Save)
							.ForEach(x =>
							{
								x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest;
							});
					}
					break;
				case ECommandAction.Read:
					dtmControl1.IsToolbarEnabled = false;
					// Discards pending writes so the read replaces all values.
					_writeParameterList.Clear();
					_writeParameterListHistory.Clear();
					DoCommRead(GridImages.Nothing);
					break;
				case ECommandAction.Write:
					if (CheckConsistency())
					{
						DoCommWrite(false);
					}
					break;
				case ECommandAction.Polling:
					// Checked starts a read, which then keeps polling through the queue; unchecked
					// forgets already-read dependent variables.
					bool isChecked =
						dtmControl1.ToolbarItems.Single(x => x.CommandAction == ECommandAction.Polling).IsChecked;
					if (isChecked)
					{
						DoCommRead(GridImages.Nothing);
					}
					else
					{
						_doNotReadThisDependVariables.Clear();
					}
					break;
				case ECommandAction.Compare:
					// On first check the compare model is created from the same database file, and
					// each check refreshes it from the stored dataset; unchecking only passes the
					// unchecked state to the control.
					if (uiCmd.IsChecked)
					{
						dtmControl1.IsToolbarEnabled = false;
						dtmControl1.ShowProcessingContent(true);
						if (_compareDataModel == null)
						{
							string projectDevicePath = _pathToDtm + "\\DTMresource\\database\\" + _dataContainer.DatabaseFile;
							log.Debug($"Creating and initializing data model to compare to ({projectDevicePath})...");
							_compareDataModel = new CBase_Module();
							_compareDataModel.Base.SetSourcePath(projectDevicePath);
							_compareDataModel.Base.Load(_dataContainer.ModuleType, "", "", true);
						}
						log.Debug("Updating module data for compare data model...");
						_compareDataModel.SetModuleData(_kinds, _dataContainer.ModelData, false);
						_compareDataModel.CheckConsistency();
						_compareDataModel.UpdateDependencies();
						dtmControl1.IsToolbarEnabled = true;
						dtmControl1.ShowProcessingContent(false);
						log.Debug("Enabling compare display...");
					}
					dtmControl1.CompareToModule(_compareDataModel, _resourceServer.GetText("IDS_COLUMN_PROJECT_VALUES"),
						uiCmd.IsChecked);
					break;
			}
		}

		/// <summary>
		/// Sets toolbar states per function, then pushes data source, summary and action area. With
		/// withAction true, Monitor, Diag and Force mark values unknown and start a read,
		/// ParaOnline reads, and Ident reads only when communication is allowed. Queued polling
		/// reads are cancelled for the polling functions. An unknown function id throws into the
		/// local catch and is only logged.
		/// </summary>
		private void InitControlButtonState(bool withAction)
		{
			try
			{
				switch (Function.FunctionId)
				{
					case (int) EUiFunction.Monitor:
					case (int) EUiFunction.Diag:
						// Polling starts checked when online.
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Polling)
							.ForEach(x => { x.IsChecked = _onlineAllowed; });
						if (withAction)
						{
							_dataModel.Gui.SetUnknown(_kinds);
						}
						_readQueue.CancelEnqueuedActions();
						if (withAction)
						{
							DoCommRead(GridImages.Nothing);
						}
						break;
					case (int) EUiFunction.Force:
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Polling)
							.ForEach(x => { x.IsChecked = _onlineAllowed; });
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Write)
							.ForEach(x =>
							{
								x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest;
							});
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Save)
							.ForEach(x =>
							{
								x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest;
							});
						if (withAction)
						{
							_dataModel.Gui.SetUnknown(_kinds);
						}
						_readQueue.CancelEnqueuedActions();
						if (withAction)
						{
							DoCommRead(GridImages.Nothing);
						}
						break;
					case (int) EUiFunction.ParaOnline:
						if (withAction)
						{
							DoCommRead(GridImages.Nothing);
						}
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Write)
							.ForEach(x =>
							{
								x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest;
							});
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Save)
							.ForEach(x =>
							{
								x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest;
							});
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.ReLoad)
							.ForEach(x => { x.IsEnabled = true; });
						break;
					case (int) EUiFunction.ParaOffline:
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.ReLoad)
							.ForEach(x => { x.IsEnabled = true; });
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Read)
							.ForEach(x => { x.IsVisible = false; });
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Write)
							.ForEach(x => { x.IsVisible = false; });
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Save)
							.ForEach(x =>
							{
								x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest;
							});
						break;
					case (int) EUiFunction.Ident:
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Read)
							.ForEach(x => { x.IsEnabled = _communicationAllowed; });
						dtmControl1.ToolbarItems
							.ToList()
							.FindAll(x => x.CommandAction == ECommandAction.Save)
							.ForEach(x =>
							{
								x.IsEnabled = GuiComponent.GetUserInfo().Level > UserLevel.Guest;
							});
						if (withAction && _communicationAllowed)
						{
							DoCommRead(GridImages.Nothing);
						}
						break;
					default:
						throw new ArgumentOutOfRangeException("Invalid function id!");
				}

				Function.SetDataSource(_statusDatasource);
				SetParametersSummaryState(_statusParameter);
				SetActionarea(_buttonOk, _statusParameter == ParametersSummaryState.Modified, true);
			}
			catch (Exception exc)
			{
				log.Error("An error occurred while initializing button states of UI!", exc);
			}
		}

		/// <summary>
		/// Handles hidden shortcuts using the left Ctrl and Alt keys. B toggles developer tooltips,
		/// and C shows an info box. M, only while tooltips are on, resets modified and unknown
		/// flags and rechecks consistency and dependencies on channel, module and compare model.
		/// </summary>
		private void DtmControl1_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.B && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) && e.KeyboardDevice.IsKeyDown(Key.LeftAlt))
			{
				dtmControl1.SetDeveloperHelpMode(!_helpTagsForDeveloperVisible);
				_helpTagsForDeveloperVisible = !_helpTagsForDeveloperVisible;
				if (_helpTagsForDeveloperVisible)
				{
					log.Warn("DEVELOPER MODE: Tooltips for data points enabled!");
				}
				else
				{
					log.Warn("DEVELOPER MODE: Tooltips for data points disabled!");
				}
			}

			if (e.Key == Key.M &&
			    e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) &&
			    e.KeyboardDevice.IsKeyDown(Key.LeftAlt) &&
			    _helpTagsForDeveloperVisible)
			{
				log.Warn("DEVELOPER MODE: Clearing modified+unknown states of affected datapoints, checking all consistencies and updating dependencies for data model and compare data model...");
				_currentChannel?.ClearModified(eParameterKind.all);
				_currentChannel?.ClearUnknown(eParameterKind.all);
				_currentChannel?.Spec.CheckConsistency();
				_currentChannel?.Spec.UpdateDependencies();
				_dataModel?.Gui.ClearModified(eParameterKind.all);
				_dataModel?.Gui.ClearUnknown(eParameterKind.all);
				_dataModel?.Spec.CheckConsistency();
				_dataModel?.Spec.UpdateDependencies();
				_compareDataModel?.Gui.ClearModified(eParameterKind.all);
				_compareDataModel?.Gui.ClearUnknown(eParameterKind.all);
				_compareDataModel?.CheckConsistency();
				_compareDataModel?.UpdateDependencies();
			}

			if (e.Key == Key.C && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) &&
			    e.KeyboardDevice.IsKeyDown(Key.LeftAlt))
			{
				MessageBox.Show("Brarivik FDT 2.0 based DeviceTypeManager - Copyright (c) 2013-2019 by Brarivik Electronics GmbH\nWritten by A. Developer, B. Developer, C. Developer", string.Empty, MessageBoxButton.OK,
					MessageBoxImage.Asterisk);
			}
		}

	    #endregion

        #region Nested Types

        /// <summary>
        /// Values matched against Function.FunctionId to select the behavior of this control.
        /// </summary>
        private enum EUiFunction
        {
            Monitor = 11,
            Force = 12,
            Diag = 13,
            ParaOnline = 14,
            ParaOffline = 15,
            Ident = 16
        }

		#endregion
	}
}
