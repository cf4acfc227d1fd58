/*
 * Loads a line-based hex firmware file into reader command requests and then sends them to the
 * reader in a fixed order. The first two characters of each line give the command byte and the
 * rest gives the data. The order is: switch the reader to bootloader mode, send request 0 to
 * initialise the bootloader, send request 1 twice as the header, then stream the rest with retries
 * and a progress display. LoadFileAsync fills _requestsToSend and UpdateFirmwareAsync reads it, so
 * a successful load must come first. UI log and progress updates are queued as asynchronous
 * foreground operations and are skipped when the matching view is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

using log4net;

using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Common.ExtensionLib;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
  class FirmwareUpdateManager
  {
    #region Constants
    /// <summary>
    /// Shared by three do/while or countdown loops; with pre-decrement checks this gives three
    /// attempts per step.
    /// </summary>
    private const Int32 MAX_FIRMWARE_UPDATE_RETRIES = 3;
    #endregion

    #region Members
    private static readonly ILog log = LogManager.GetLogger(typeof(FirmwareUpdateManager));

    private readonly IDtmOperationController _operationController;
    private readonly IDtmUiMessaging _messageCommunicator;
    private readonly IResourceServer _rfidResources;
    private readonly IFeatureLogView _logger;
    /// <summary>
    /// Filled in file order by parsing. Index 0 initialises the bootloader, index 1 is the header,
    /// and all later entries are streamed by DownloadFirmwareLinesAsync.
    /// </summary>
    private readonly List<CommandRequestMessage> _requestsToSend;
    private readonly List<String> _fileContent;
    private readonly IFeatureFirmwareUpdate _firmwareView;
    /// <summary>
    /// Measures the time between two increases of the displayed percent; the time is added up in
    /// _totalDuration.
    /// </summary>
    private readonly Stopwatch _stopWatch;
    private TimeSpan _remainingTime;
    private TimeSpan _totalDuration;
    /// <summary>
    /// Last integer percent used for the remaining-time estimate, so the estimate only runs when
    /// the percent grows.
    /// </summary>
    private Int32 _lastPercent;
    #endregion

    #region Construction
    /// <summary>
    /// Creates the collections and timing state; the public constructor chains here so these exist
    /// before its argument checks.
    /// </summary>
    private FirmwareUpdateManager()
    {
      log.Debug("Initialization of firmware update manager...");

      _fileContent = new List<String>();
      _stopWatch = new Stopwatch();
      _requestsToSend = new List<CommandRequestMessage>();
      _remainingTime = new TimeSpan(0, 3, 0);
      _totalDuration = default;
    }

    /// <summary>
    /// Controller, messaging and resources are required and throw on null. The log view and
    /// firmware view may be null, which silently disables UI logging or progress output.
    /// </summary>
    public FirmwareUpdateManager(IDtmUiMessaging messageCommunicator, IDtmOperationController dtmOperationController, IResourceServer resources, IFeatureLogView logView, IFeatureFirmwareUpdate firmwareView)
      : this()
    {
      _operationController = dtmOperationController ?? throw new ArgumentNullException(nameof(dtmOperationController), "Firmwareupdate manager needs a Dtm operation controller!");
      _messageCommunicator = messageCommunicator ?? throw new ArgumentNullException(nameof(messageCommunicator), "Firmwareupdate manager needs a message communicator!");
      _rfidResources = resources ?? throw new ArgumentNullException(nameof(resources), "Firmwareupdate manager needs a valid resource server for log outputs!");
      _logger = logView;
      _firmwareView = firmwareView;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Queues the log entry and returns without waiting, so entries appear later on the foreground
    /// thread.
    /// </summary>
    private void AddUiLog(ELogType logType, String message)
    {
      if (_logger == null)
        return;

      DtmOperation operation = new DtmOperation("AddLog", (DtmOperationContext context) =>
      {
        _logger.AddLog(logType, message);
      });

      _operationController.Start(operation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.ForegroundThread);
    }

    /// <summary>
    /// Queued like AddUiLog; active false ends the progress display while still showing percent and
    /// message.
    /// </summary>
    private void SetFirmwareUploadInfo(bool active, Int32 percent, String message)
    {
      if (_firmwareView == null)
        return;
      
      DtmOperation operation = new DtmOperation("SetFirmwareUploadInfo", (DtmOperationContext context) =>
      {
        _firmwareView.SetFirmwareUpload(active, percent, message);
      });

      _operationController.Start(operation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.ForegroundThread);
    }

    /// <summary>
    /// Example: "0A-01-02" becomes "0A0102", which gives command 0x0A and data parsed from "0102".
    /// A line without any dash throws, and so does a non-hex first byte; both are caught by
    /// TryVerifyAndParseFirmware.
    /// </summary>
    private void AnalyseLineAndAddRequest(String line)
    {
      if (!line.Contains("-"))
        throw new InvalidDataException("Firmware data to transmit invalid because of invalid count of '-' characters!");

      string modifiedString = line.Replace("-", string.Empty);

      // A string shorter than two characters makes Substring throw, which the caller's catch also
      // handles.
      if (Byte.TryParse(modifiedString.Substring(0, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out Byte cmd))
      {
        Byte[] data = Marshalling.HexStringToByteArray(modifiedString.Substring(2, modifiedString.Length - 2), String.Empty);
        _requestsToSend.Add(new CommandRequestMessage(cmd, data));
      }
      else
      {
        throw new InvalidDataException("Invalid data in line!");
      }
    }

    /// <summary>
    /// The index counts only non-empty lines, so the number reported is the failing line's position
    /// among non-empty lines. A blank line before it does not shift it. Any failure clears the
    /// requests, so UpdateFirmwareAsync then refuses to start.
    /// </summary>
    private Boolean TryVerifyAndParseFirmware()
    {
      int index = 1;
      foreach (String line in _fileContent)
      {
        if (!String.IsNullOrEmpty(line.Trim())) // skip empty lines
        {
          try
          {
            AnalyseLineAndAddRequest(line);
            ++index;
          }
          catch (Exception ex)
          {
            log.Error("Could not analyze / parse the firmware file!", ex);
            AddUiLog(ELogType.Error, $"{_rfidResources.GetText("IDS_ERROR_FIRMWARE_LINE_ERROR")} {index}!");
            AddUiLog(ELogType.Warning, _rfidResources.GetText("IDS_WARN_FIRMWARE_DOWNLOAD_ABORTED"));
            _requestsToSend.Clear();
            return false;
          }
        }
      }
      return true;
    }

    private async Task<CommandResponseMessage> SendRequestToReaderAsync(int command, Byte[] optionalData = default)
    {
      // A missing data array is sent as an empty array.
      CommandRequestMessage cmdMsg = optionalData != default ? new CommandRequestMessage(command, optionalData) : new CommandRequestMessage(command, new Byte[0]);
      return await SendRequestToReaderAsync(cmdMsg);
    }

    /// <summary>
    /// Returns null unless the reply list holds exactly one CommandResponseMessage. Every caller
    /// treats null as no response.
    /// </summary>
    private async Task<CommandResponseMessage> SendRequestToReaderAsync(CommandRequestMessage request)
    {
      // create data message instance for the command request
      DtmDataMessage message = new DtmDataMessage(request);

      // send this message and wait for the response
      Fdt.FdtList<DtmResponseMessage> result = await _messageCommunicator.SendDataMessageSync(message, Constants.SEND_DATA_TIMEOUT);

      // in case of success FdtList<DtmResponseMessage> contains exactly one CommandResponseMessage
      if (result.NumItems == 1 && result[0] is CommandResponseMessage)
      {
        // cast the response message and get information as required
        return result[0] as CommandResponseMessage;
      }
      return default;
    }

    private async Task<Boolean> SwitchToBootloaderModeAsync()
    {
      int retries = MAX_FIRMWARE_UPDATE_RETRIES;
      Boolean result = false;
      // The same request object is resent on each attempt.
      CommandRequestMessage request = new CommandRequestMessage((int)Command.SwitchToBootloader, new Byte[] { 0xBB, 0xBB });
      
      do
      {
        CommandResponseMessage response = await SendRequestToReaderAsync(request);

        if (response != default)
        {
          // Device error numbers 0x00, 0x2F and 0x34 all count as a successful switch. Any other
          // response is retried.
          if (response.ErrorNumber == 0x00 || response.ErrorNumber == 0x2F || response.ErrorNumber == 0x34)
          {
            result = true;
            AddUiLog(ELogType.Success, _rfidResources.GetText("IDS_INFO_SWITCHED_TO_BOOTLOADER_MODE"));
          }
        }
        else
        {
          // No response is read as the reader still switching, so the loop tries again. A response
          // with any other error number is retried without a log entry.
          AddUiLog(ELogType.Success, _rfidResources.GetText("IDS_INFO_WAIT_FOR_SWITCH_TO_BOOTLOADER"));
        }

      } while (--retries > 0 && !result);
      return result;
    }

    /// <summary>
    /// Called at the start of each download so the timing state left by an earlier run does not
    /// feed into the new estimate.
    /// </summary>
    private void ResetAndStartRemainingDownloadTime()
    {
      _lastPercent = 0;
      _remainingTime = new TimeSpan(0, 3, 0);
      _totalDuration = new TimeSpan();
      _stopWatch.Restart();
    }

    /// <summary>
    /// Example: reaching 10% after a total of 20 s gives 2 s per percent, so the remaining time is
    /// 2 s × 90 = 180 s, shown as 00:03:00. Division by zero cannot happen here, because
    /// currentPercent must exceed _lastPercent, which is never below zero.
    /// </summary>
    private void CalcAndDisplayRemaningDownloadTime(Int32 currentPercent)
    {
      if (currentPercent > _lastPercent)
      {
        _stopWatch.Stop();

        _lastPercent = currentPercent;
        _totalDuration = _totalDuration.Add(_stopWatch.Elapsed);

        Int64 diffTime = _totalDuration.Ticks / currentPercent;
        _remainingTime = new TimeSpan(diffTime * (100 - _lastPercent));

        _stopWatch.Restart();
        SetFirmwareUploadInfo(true, currentPercent, _rfidResources.GetText("IDS_INFO_LABEL_UPDATING_FIRMWARE") + " " + _rfidResources.GetText("IDS_RFID_BASIC_FIRMWAREUPDATE_REMAINING_TIME") + " " + $"{_remainingTime.Hours:d2}:{_remainingTime.Minutes:d2}:{_remainingTime.Seconds:d2}...");
      }
    }

    /// <summary>
    /// Starts at index 2 because UpdateFirmwareAsync has already sent requests 0 and 1. Percent
    /// still steps by 100/Count per line, so inside the loop it stays below 100, and only the
    /// success branch shows 100.
    /// </summary>
    private async Task<Boolean> DownloadFirmwareLinesAsync()
    {
      Boolean tempError = false;
      Boolean totalResult = true;

      Double percent = 0;
      Double pInc = 100 / (Double)_requestsToSend.Count;
      int retries = MAX_FIRMWARE_UPDATE_RETRIES;

      int i = 2;
      ResetAndStartRemainingDownloadTime();

      AddUiLog(ELogType.Success, _rfidResources.GetText("IDS_INFO_UPDATING_FIRMWARE"));

      SetFirmwareUploadInfo(true, 0, _rfidResources.GetText("IDS_INFO_LABEL_UPDATING_FIRMWARE") ?? "");

      log.Debug("Downloading firmware...");

      while (i < _requestsToSend.Count)
      {
        log.Debug($"Sending line no. {i:d4} '{_requestsToSend[i].Buffer.ToHexHumanString()}'");
        CalcAndDisplayRemaningDownloadTime((int)percent); 

        CommandResponseMessage cmdResponse = await SendRequestToReaderAsync(_requestsToSend[i]);

        // No response, or an OutOfRange error, marks this line as failed. The third failure in a
        // row without an accepted reply in between ends the whole download.
        if (cmdResponse == default || cmdResponse.ErrorNumber == (int)ERecoveryException.OutOfRange)
        {
          tempError = true;
          if (--retries == 0)
          {
            totalResult = false;
            AddUiLog(ELogType.Error, cmdResponse == default ? _rfidResources.GetText("IDS_ERROR_COMMUNICATION_ERROR_FIRMWARE_UPDATE") : _rfidResources.GetText("IDS_ERROR_COMMUNICATION_INVALID_ADDRESS_FIRMWARE"));
            log.Error(cmdResponse == default ? "No response from UHF Reader received!" : "Invalid memory address error received from UHF Reader!");
          }
        }

        // Every line except the last must return a non-empty buffer. An empty buffer counts as a
        // failure; command number 0xff only changes which message is logged.
        if (cmdResponse != default && cmdResponse.ErrorNumber != (int)ERecoveryException.OutOfRange && i < (_requestsToSend.Count - 1))
        {
          if (cmdResponse.Buffer == null || cmdResponse.Buffer.Length == 0)
          {
            if (cmdResponse.CommandNumber == 0xff)
            {
              tempError = true;
              if (--retries == 0)
              {
                totalResult = false;
                AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_COMMUNICATION_ERROR_FIRMWARE_UPDATE"));
                log.Error($"Communication error received (Replaced error no. {cmdResponse.CommErrorNumber} / {cmdResponse.CommErrorDesc})!");
              }
            }
            else
            {
              tempError = true;
              if (--retries == 0)
              {
                totalResult = false;
                AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_COMMUNICATION_ERROR_FIRMWARE_UPDATE"));
                log.Error("Invalid memory address error received from UHF Reader (buffer null or empty)!");
              }
            }
          }
          else
          {
            // An accepted reply restores the full retry budget for the next line.
            tempError = false;
            retries = MAX_FIRMWARE_UPDATE_RETRIES;
          }
        }
        else if (cmdResponse != default && cmdResponse.ErrorNumber != (int)ERecoveryException.OutOfRange)
        {
          tempError = false;
          retries = MAX_FIRMWARE_UPDATE_RETRIES;
        }

        // The line is resent while it is failing and retries remain. The index moves on only after
        // success, and the loop stops once totalResult is false.
        if (!(tempError & totalResult))
        {
          if (!totalResult)
            break;

          ++i;
          percent += pInc;
        }
      }
      _stopWatch.Stop();

      if (totalResult)
      {
        SetFirmwareUploadInfo(false, 100, _rfidResources.GetText("IDS_INFO_FIRMWAREUPDATE_SUCCESSFULL"));
        AddUiLog(ELogType.Success, _rfidResources.GetText("IDS_INFO_FIRMWAREUPDATE_SUCCESSFULL"));
        log.Debug("Firmware download successfull!");
      }
      else
      {
        // On failure the progress shows the percent reached rather than zero.
        SetFirmwareUploadInfo(false, (int)percent, _rfidResources.GetText("IDS_ERROR_FIRMWAREUPDATE"));
        AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_FIRMWAREUPDATE"));

        log.Error("Firmware download failed!");
      }
      return totalResult;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Throws FileNotFoundException before any work starts. Reading and parsing run on the thread
    /// pool, and files larger than 10 MiB (10 × 1024 × 1024 bytes) are rejected. Returns false on a
    /// read or parse failure, and each failure path writes its own UI log entry.
    /// </summary>
    public async Task<Boolean> LoadFileAsync(String filePath)
    {
      if (!File.Exists(filePath))
        throw new FileNotFoundException(filePath);

      return await Task.Run(() =>
      {
        FileInfo fileInfo = new FileInfo(filePath);
        if (fileInfo.Length > 10485760L)
        {
          // exceeded
          AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_FIRMWARE_FILE_EXCEEDED"));
          return false;
        }
        else
        {
          try
          {
            _fileContent.Clear();
            _fileContent.AddRange(File.ReadAllLines(filePath));
          }
          catch (Exception)
          {
            AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_FIRMWARE_LOADING"));
            return false;
          }

          // Cleared before parsing so entries from an earlier load are not mixed with the new
          // file.
          _requestsToSend.Clear();
          if (TryVerifyAndParseFirmware())
          {
            AddUiLog(ELogType.Success, _rfidResources.GetText("IDS_INFO_FIRMWARE_LOADED_SUCCESSFULLY"));
            return true;
          }
          else
          {
            return false;
          }
        }
      });
    }

    /// <summary>
    /// Clears earlier entries, then shows hardware and firmware versions from the
    /// device-information reply. Both versions show "-" when there is no reply or when the buffer
    /// is shorter than the 10 bytes needed.
    /// </summary>
    public async Task GetDeviceInformationsAsync()
    {
      // Like the other UI helpers, nothing is done without a firmware view.
      if (_firmwareView == null)
        return;

      _firmwareView.CleanUpFirmwareDeviceInformations();

      CommandResponseMessage readDevInfoCmd = await SendRequestToReaderAsync((int)Command.ReadDeviceInformation);

      if (readDevInfoCmd != default)
      {
        if (readDevInfoCmd.Buffer != null && readDevInfoCmd.Buffer.Length >= 10)
        {
          // Example: byte 9 = 0x02 and byte 8 = 0x10 give "V2.10". The first part uses at least
          // one hex digit and the second always uses two.
          String hwVersion = $"V{readDevInfoCmd.Buffer[9]:X1}.{readDevInfoCmd.Buffer[8]:X2}";
          // Firmware version from bytes 7 and 6 with extra dots inserted. Example: 0x12 and 0x34
          // give "V12.34" after formatting, which becomes "V1.2.3.4" once both dots are in.
          String swVersion = $"V{readDevInfoCmd.Buffer[7]:X2}.{readDevInfoCmd.Buffer[6]:X2}".Insert(2, ".").Insert(6, ".");

          _firmwareView.AddFirmwareDeviceInformation(_rfidResources.GetText("IDS_RFID_BASIC_FIRMWARE_HARDWARE_VERSION"), hwVersion);
          _firmwareView.AddFirmwareDeviceInformation(_rfidResources.GetText("IDS_RFID_BASIC_FIRMWARE_FIRMWARE_VERSION"), swVersion);
        }
        else
        {
          _firmwareView.AddFirmwareDeviceInformation(_rfidResources.GetText("IDS_RFID_BASIC_FIRMWARE_HARDWARE_VERSION"), "-");
          _firmwareView.AddFirmwareDeviceInformation(_rfidResources.GetText("IDS_RFID_BASIC_FIRMWARE_FIRMWARE_VERSION"), "-");
        }
      }
      else
      {
        _firmwareView.AddFirmwareDeviceInformation(_rfidResources.GetText("IDS_RFID_BASIC_FIRMWARE_HARDWARE_VERSION"), "-");
        _firmwareView.AddFirmwareDeviceInformation(_rfidResources.GetText("IDS_RFID_BASIC_FIRMWARE_FIRMWARE_VERSION"), "-");
      }
    }

    /// <summary>
    /// Runs the update steps in order: parsed requests must exist, then bootloader switch, then
    /// bootloader init with request 0, then the header with request 1, then the streamed data. Any
    /// failing step returns false with its own log and progress message.
    /// </summary>
    public async Task<Boolean> UpdateFirmwareAsync()
    {
      int retries = MAX_FIRMWARE_UPDATE_RETRIES;
      Boolean tempResult = false;

      log.Debug("Starting firmware update...");

      // Empty when no file was loaded or when parsing failed and cleared the list.
      if (_requestsToSend.Count == 0)
      {
        log.Warn("Firmware download aborted because of invalid firmware file!");
        AddUiLog(ELogType.Warning, _rfidResources.GetText("IDS_ERROR_FIRMWARE_UPDATE_ABORTED_INVALID_FW"));
        return false;
      }

      if (!await SwitchToBootloaderModeAsync())
      {
        log.Error("Failed to switch UHF reader into bootloader mode...");
        AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_SWITCH_INTO_BOOTLOADER_MODE"));
        return false;
      }
      else
      {
        log.Debug("Switched UHF reader successfully into bootloader mode.");
      }

      do
      {
        log.Debug("Sending first line of firmare for right initialization of bootloader...");

        CommandResponseMessage cmdResponseMsg = await SendRequestToReaderAsync(_requestsToSend[0]);

        // Unlike the bootloader switch, error number 0x00 is not accepted at this step; only 0x34
        // or 0x2F counts as initialised.
        if (cmdResponseMsg != default && (cmdResponseMsg.ErrorNumber == 0x34 || cmdResponseMsg.ErrorNumber == 0x2F))
          tempResult = true;

      } while (--retries > 0 && !tempResult);

      if (!tempResult)
      {
        log.Error("Could not initialize the bootloader correctly!");
        AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_OCCURED_DURING_FIRMWARE_UPDATE"));
        SetFirmwareUploadInfo(false, 0, _rfidResources.GetText("IDS_ERROR_FIRMWAREUPDATE"));
        return false;
      }

      AddUiLog(ELogType.Success, _rfidResources.GetText("IDS_RFID_BASIC_FIRMWAREUPDATE_ERASING_MEM"));

      // Regarding to technical application note this must be twice!
      for (int i = 0; i < 2; ++i)
      {
        log.Debug($"Sending first long line {_requestsToSend[1].Buffer.ToHexHumanString()}");
        CommandResponseMessage cmdRespMsg = await SendRequestToReaderAsync(_requestsToSend[1]);

        // Both header sends must answer with InvaldAddr; any other error number, or no response,
        // aborts before the data is streamed.
        if (cmdRespMsg == default || cmdRespMsg.ErrorNumber != (int)ERecoveryException.InvaldAddr)
        {
          log.Error("UHF Reader could not verify the firmware header informations!");
          AddUiLog(ELogType.Error, _rfidResources.GetText("IDS_ERROR_OCCURED_FIRMWARE_UPDATE_HEADER"));
          SetFirmwareUploadInfo(false, 0, _rfidResources.GetText("IDS_ERROR_FIRMWAREUPDATE"));
          return false;
        }
      }

      log.Debug("Verified firmware header informations correctly.");

      // Download all data of firmware file to UHF reader
      return await DownloadFirmwareLinesAsync();
    }
    #endregion
  }
}
