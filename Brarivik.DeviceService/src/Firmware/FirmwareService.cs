/*
 * Runs firmware downloads to a list of devices as one background session that callers poll or stop
 * by id. Download starts StartDownload without awaiting it; StartDownload registers a ProgressInfo
 * in the static Progress map and hands devices one at a time to the private Download, which drives
 * a DownloadService and writes into that device's entry. The read methods and Stop use the same
 * map, and Stop queues ids in StopRequested. Both statics are shared by all instances and guarded
 * by locking Progress.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.FirmwareDownload.Services;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.DeviceService.Firmware.Model;
using FirmwareModel = Brarivik.Common.FirmwareDownload.Model;

namespace Brarivik.DeviceService.Firmware;

public class FirmwareService : BaseService
{
  private static readonly List<Guid> StopRequested = new List<Guid>();
  private static readonly Dictionary<Guid, ProgressInfo> Progress = new Dictionary<Guid, ProgressInfo>();

  public Guid Download(
    List<string> ipStrings,
    FileInfo file,
    DownloadMode mode)
  {
    lock (FirmwareService.Progress)
    {
      // Only one session may run at a time across all instances; while any entry exists the caller
      // gets Guid.Empty.
      if (FirmwareService.Progress.Any<KeyValuePair<Guid, ProgressInfo>>())
        return Guid.Empty;
      Guid downloadId = Guid.NewGuid();
      try
      {
        // StartDownload is not awaited and runs synchronously up to its first pending await, so
        // its Progress.Add, made under the reentrant lock, is done before the id is returned.
        this.StartDownload(ipStrings, downloadId, file, mode).ConfigureAwait(false);
        return downloadId;
      }
      catch (Exception ex)
      {
        FirmwareService.Progress.Remove(downloadId);
        return Guid.Empty;
      }
    }
  }

  private async Task StartDownload(
    List<string> ipStrings,
    Guid downloadId,
    FileInfo fwFile,
    DownloadMode mode)
  {
    bool allSuccess = true;
    lock (FirmwareService.Progress)
      FirmwareService.Progress.Add(downloadId, new ProgressInfo(downloadId, ipStrings));
    foreach (string ip in ipStrings)
    {
      lock (FirmwareService.Progress)
      {
        // A stop acts only between devices: the current device finishes, the rest are skipped and
        // the session is removed at once.
        if (FirmwareService.StopRequested.Any<Guid>((Func<Guid, bool>) (x => x == downloadId)))
        {
          FirmwareService.StopRequested.Remove(downloadId);
          FirmwareService.Progress.Remove(downloadId);
          return;
        }
      }
      bool success = false;
      try
      {
        success = await this.Download(downloadId, fwFile, ip, mode);
      }
      catch (Exception)
      {
        FirmwareService.Progress[downloadId][ip].IsError = true;
        FirmwareService.Progress[downloadId][ip].Message = this.LocalizeMessage("msgFirmwareErrorDuringDownload");
      }
      if (success)
      {
        FirmwareService.Progress[downloadId][ip].IsActive = false;
        FirmwareService.Progress[downloadId][ip].IsDone = true;
      }
      allSuccess &= success;
    }
    fwFile.Delete();
    // After any failure the session stays visible for one more second before removal, so pollers
    // can read the error state.
    if (!allSuccess)
      await Task.Delay(1000);
    lock (FirmwareService.Progress)
      FirmwareService.Progress.Remove(downloadId);
  }

  private async Task<bool> Download(
    Guid downloadId,
    FileInfo fwFile,
    string ip,
    DownloadMode mode)
  {
    string extension = fwFile.Extension.TrimStart('.');
    // Mode is honoured only for dat3 and bin files; other extensions fall back to AUTO, so
    // FORCE_UPDATE has no effect there.
    if (extension != "dat3" && extension != "bin")
      mode = DownloadMode.AUTO;
    using (DownloadService ds = DownloadService.GetService(extension, IPAddress.Parse(ip), string.Empty))
    {
      if (extension == "dat2")
        ds.RebootWaitingTime = 10000;
      ds.BootloaderWaitingTime = 10000;
      FirmwareService.Progress[downloadId][ip].IsActive = true;
      try
      {
        FirmwareModel.ExecutionResponse downloadResponse = await ds.DownloadAsync(fwFile.FullName, (Action<string>) (x => FirmwareService.Progress[downloadId][ip].CurrentAction = x), (Action<int>) (x => FirmwareService.Progress[downloadId][ip].Progress = x), false, mode == DownloadMode.FORCE_UPDATE);
        if (downloadResponse.Status != FirmwareModel.Status.OK)
        {
          this.LogString(string.Format("{0} Firmware Download failed. ${1}", (object) ip, (object) downloadResponse.Exception), LogLevel.Error);
          FirmwareService.Progress[downloadId][ip].IsSuccess = false;
          FirmwareService.Progress[downloadId][ip].IsError = true;
          FirmwareService.Progress[downloadId][ip].Message = downloadResponse.Exception.Message;
          FirmwareService.Progress[downloadId][ip].IsActive = false;
          return false;
        }
        FirmwareModel.ExecutionResponse response = new FirmwareModel.ExecutionResponse(FirmwareModel.Status.ERROR);
        // Checks up to three times that the device answers again, waiting 10000 ms after each
        // failed check, so an unreachable device costs three calls and 30 s of delay before
        // IsSuccess ends false.
        for (int i = 0; i < 3; ++i)
        {
          response = await ds.GetOnlineGatewayInfoAsync();
          FirmwareService.Progress[downloadId][ip].IsSuccess = response.Status == FirmwareModel.Status.OK;
          if (response.Status == FirmwareModel.Status.OK)
            break;
          await Task.Delay(10000);
        }
        FirmwareService.Progress[downloadId][ip].IsSuccess = response.Status == FirmwareModel.Status.OK;
      }
      catch (Exception ex)
      {
        FirmwareService.Progress[downloadId][ip].IsSuccess = false;
        FirmwareService.Progress[downloadId][ip].IsError = true;
        FirmwareService.Progress[downloadId][ip].Message = this.LocalizeMessage("msgFirmwareErrorDuringDownload");
        FirmwareService.Progress[downloadId][ip].IsActive = false;
        return false;
      }
    }
    // Returning true makes StartDownload mark the device done even when the online check failed;
    // that outcome is only visible through IsSuccess.
    return true;
  }

  public DeviceProgressInfo DeviceProgress(string ip, string downloadId)
  {
    Guid result;
    ProgressInfo info;
    // An unparsable id leaves Guid.Empty, which no session uses, so null comes back; a known
    // session with an unknown ip yields a fresh default entry from the indexer.
    Guid.TryParse(downloadId, out result);
    lock (FirmwareService.Progress)
      FirmwareService.Progress.TryGetValue(result, out info);
    return info?[ip];
  }

  public ProgressInfo SessionProgress(string downloadId)
  {
    Guid result;
    ProgressInfo info;
    Guid.TryParse(downloadId, out result);
    lock (FirmwareService.Progress)
      FirmwareService.Progress.TryGetValue(result, out info);
    return info;
  }

  public List<ProgressInfo> OverallProgress()
  {
    lock (FirmwareService.Progress)
      return FirmwareService.Progress.Values.ToList<ProgressInfo>();
  }

  public void Stop(string downloadId)
  {
    Guid result;
    lock (FirmwareService.Progress)
    {
      // Unparsable or unknown ids are ignored; a known id is only queued, taking effect before
      // StartDownload's next device.
      if (!Guid.TryParse(downloadId, out result) || !FirmwareService.Progress.ContainsKey(result))
        return;
      FirmwareService.StopRequested.Add(result);
    }
  }

  public bool CheckFileName(IPAddress ip, string moduleType, uint gatewayId, string fileName)
  {
    // Null or empty names, and any exception from choosing the service by extension or from its
    // check, all yield false.
    if (string.IsNullOrEmpty(fileName))
      return false;
    FileInfo fileInfo = new FileInfo(fileName);
    try
    {
      using (DownloadService service = DownloadService.GetService(fileInfo.Extension.TrimStart('.'), ip, string.Empty))
        return service.CheckFilename(fileInfo.Name, moduleType, gatewayId).Status == ValidationStatus.OK;
    }
    catch (Exception ex)
    {
      return false;
    }
  }
}
