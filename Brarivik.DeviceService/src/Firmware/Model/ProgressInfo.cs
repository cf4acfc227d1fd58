/*
 * Holds the polled state of one firmware download session: one DeviceProgressInfo per device IP,
 * created up front and later changed in place by the download code.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarivik.DeviceService.Firmware.Model;

public class ProgressInfo
{
  public Guid Id { get; set; }

  public ProgressInfo(Guid id, List<string> deviceIps)
  {
    this.Id = id;
    // Duplicate IPs make ToDictionary throw, so the list must be distinct.
    this.ProgressDict = deviceIps.ToDictionary<string, string, DeviceProgressInfo>((Func<string, string>) (k => k), (Func<string, DeviceProgressInfo>) (x => new DeviceProgressInfo()
    {
      Ip = x
    }));
  }

  public DeviceProgressInfo this[string ip]
  {
    // An IP not in the session gets a new detached entry, so values written to it are not stored
    // anywhere.
    get => this.ProgressDict.ContainsKey(ip) ? this.ProgressDict[ip] : new DeviceProgressInfo();
  }

  private Dictionary<string, DeviceProgressInfo> ProgressDict { get; }

  public List<DeviceProgressInfo> Progress => this.ProgressDict.Values.ToList<DeviceProgressInfo>();
}

public class DeviceProgressInfo
{
  public int Progress { get; set; }

  public string Ip { get; set; } = string.Empty;

  public string CurrentAction { get; set; } = string.Empty;

  public bool IsSuccess { get; set; } = true;

  public string Message { get; set; } = string.Empty;

  public bool IsActive { get; set; }

  public bool IsDone { get; set; }

  public bool IsError { get; set; }
}
