/*
 * Carries out per-device actions for devices found by an earlier scan, looking each one up by MAC
 * in the inherited ScannedDevices list. Several actions choose a transport from the cached entry:
 * an MTXP connector on port 58554 when the device is TCP reachable, otherwise an IbtpConnection
 * opened on the adapter IP it was found through. Passwords are checked and changed either through
 * GOM objects on the device webserver via MakeAjaxCall or, for old webservers, through form posts
 * on an HttpClient. Address changes and rescans write their results back into the cached entries.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Multilanguage;
using Newtonsoft.Json;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Ibtp.Scan;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.DeviceService.Ibtp;

public class IbtpService : BaseIbtpService
{
  /// <summary>
  /// Callers get an empty list rather than null before any scan has run.
  /// </summary>
  public List<ScannedDevice> GetLastScan() => this.ScannedDevices ?? new List<ScannedDevice>();

  public async Task<ScannedDevice> GetDevice(PhysicalAddress mac)
  {
    IbtpDevice scannedIbtpDevice = await this.ScanSingleDevice(mac);
    if (scannedIbtpDevice == null)
      throw new MultilanguageException(this.CurrentLanguage, "msgNetworkScanErrorWhileRetrievingMac", (object) mac.ToString());
    ScannedDevice device = await this.RetrieveInfo(scannedIbtpDevice);
    this.CheckDeviceFeatures(device);
    List<ScannedDevice> scannedDevices = this.ScannedDevices;
    // The fresh scan result updates the matching cached entry field by field, but the new object
    // is what gets returned, and a device not yet cached is not added.
    ScannedDevice oldDevice = scannedDevices != null ? scannedDevices.FirstOrDefault<ScannedDevice>((Func<ScannedDevice, bool>) (ld => ld.Mac == device.Mac)) : (ScannedDevice) null;
    if (oldDevice == null)
      return device;
    oldDevice.Ip = device.Ip;
    oldDevice.AdapterIp = device.AdapterIp;
    oldDevice.AllAdapterIps = device.AllAdapterIps;
    oldDevice.GatewayIp = device.GatewayIp;
    oldDevice.Name = device.Name;
    oldDevice.TasteRespondsToPing = device.TasteRespondsToPing;
    oldDevice.TasteRespondsToPingTime = device.TasteRespondsToPingTime;
    oldDevice.TasteLoginSupported = device.TasteLoginSupported;
    oldDevice.TasteLoginWithOldWebserver = device.TasteLoginWithOldWebserver;
    oldDevice.TasteWeb20ServicesSupported = device.TasteWeb20ServicesSupported;
    oldDevice.TasteFWUpdateServiceSupported = device.TasteFWUpdateServiceSupported;
    return device;
  }

  public async Task<ScannedDevice> ReadDeviceInfo(IPAddress ip)
  {
    return await this.ReadScannedDeviceInfo(ip);
  }

  public async Task<bool> CheckPassword(
    PhysicalAddress mac,
    string password,
    IPAddress ip = null)
  {
    ScannedDevice device = this.GetScannedDeviceNoException(mac);
    bool passwordValid;
    // Without a cached device or its IP, the check needs the explicit ip and goes to the string
    // overload, which skips the TasteHttpSupported test.
    if (device == null || device.IbtpDevice.IpAddress == null)
    {
      if (ip == null)
        return false;
      passwordValid = await this.CheckPasswordWithAjaxRequest(password, ip.ToString());
    }
    else if (device.TasteNoPasswordProtection || device.IsDefaultIp)
    {
      // Devices without password protection or still on their default IP are accepted without
      // contacting them.
      passwordValid = true;
    }
    else
    {
      if (device.TasteLoginWithOldWebserver)
        return await this.CheckPasswordOldWebServer(password, device);
      // AJAX is tried only when the device is TCP reachable or answered ping; otherwise the
      // password counts as invalid.
      passwordValid = device.IbtpDevice.GetIsTcpReachable() || device.TasteRespondsToPing ? await this.CheckPasswordWithAjaxRequest(password, device) : false;
    }
    return passwordValid;
  }

  private async Task<bool> CheckPasswordWithAjaxRequest(string password, ScannedDevice device)
  {
    // Throws instead of returning false, so CheckPassword can end in an exception for cached
    // devices without HTTP support.
    if (!device.TasteHttpSupported)
      throw new MultilanguageException(this.CurrentLanguage, "msgAjaxLoginNotSupported");
    return await this.CheckPasswordWithAjaxRequest(password, device.Ip);
  }

  private async Task<bool> CheckPasswordWithAjaxRequest(string password, string ip)
  {
    // Logoff is sent even after a failed login, though not when the login call throws.
    bool loginStatus = await this.LoginWithAjaxRequest(password, ip);
    await this.LogoffWithAjaxRequest(ip);
    return loginStatus;
  }

  private async Task<bool> LoginWithAjaxRequest(string password, string ip)
  {
    byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
    // Two-step login on the same object: a null payload must return a reply whose first byte is 0,
    // then the UTF-8 password must return an empty reply and the user-type query must report 1.
    byte[] data = await this.MakeAjaxCall(ip, GomConstants.WEBSERVER_CHECK_PASSWORD, 0U, (byte[]) null);
    if (data.Length == 0 || data[0] != (byte) 0)
      return false;
    return (await this.MakeAjaxCall(ip, GomConstants.WEBSERVER_CHECK_PASSWORD, 0U, passwordBytes)).Length == 0 && await this.CurrentUserInServer(ip);
  }

  private async Task<bool> LogoffWithAjaxRequest(string ip)
  {
    // An empty payload to the password object ends the session; the reply is ignored and true
    // comes back whenever the call completes.
    await this.MakeAjaxCall(ip, GomConstants.WEBSERVER_CHECK_PASSWORD, 0U, new byte[0]);
    return true;
  }

  private async Task<bool> ChangePasswordWithAjaxRequest(
    string oldPassword,
    string newPassword,
    ScannedDevice device)
  {
    bool changed;
    // The change is attempted only after a successful login with the old password, counts only
    // when the device returns an empty reply, and the finally block logs off even if the change
    // call throws.
    if (await this.LoginWithAjaxRequest(oldPassword, device.Ip))
    {
      try
      {
        byte[] bytes = Encoding.UTF8.GetBytes(newPassword);
        changed = (await this.MakeAjaxCall(device.Ip, GomConstants.WEBSERVER_CHANGE_PASSWORD, 0U, bytes)).Length == 0;
      }
      finally
      {
        await this.LogoffWithAjaxRequest(device.Ip);
      }
    }
    else
      changed = false;
    return changed;
  }

  private async Task<bool> CurrentUserInServer(string ip)
  {
    byte[] userTypeReply = await this.MakeAjaxCall(ip, GomConstants.WEBSERVER_USER_TYPE, 0U, (byte[]) null);
    return userTypeReply.Any<byte>() && userTypeReply[0] == (byte) 1;
  }

  public async Task<List<string>> CheckActiveProtocols(PhysicalAddress mac)
  {
    List<string> emptyList = new List<string>();
    ScannedDevice device = this.GetScannedDeviceNoException(mac);
    List<string> result;
    if (device == null)
    {
      result = emptyList;
    }
    else
    {
      using (IMtxpConnector connection = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.Ip + ";port:58554"))
      {
        try
        {
          MtxpResponse<List<FieldBusProtocol>> response = await connection.GetActiveProtocols(PhysicalAddress.Parse(device.Mac));
          // Unknown devices and replies with Error status both give an empty list; the protocol
          // names come from FieldBusProtocol.ToString.
          result = response.Status != MtxpResponseStatus.Error ? response.Data.Select<FieldBusProtocol, string>((Func<FieldBusProtocol, string>)(x => x.ToString())).ToList<string>() : new List<string>();
        }
        finally
        {
          connection.Disconnect();
        }
      }
    }
    return result;
  }

  public async Task<bool> CheckPasswordOldWebServer(
    string password,
    ScannedDevice device,
    Func<HttpClient, Task<bool>> runFunction = null)
  {
    bool loggedIn = false;
    bool funcresult = false;
    HttpClient wc = new HttpClient();
    wc.BaseAddress = new Uri("http://" + device.Ip + "/");
    try
    {
      FormUrlEncodedContent loginData = new FormUrlEncodedContent((IEnumerable<KeyValuePair<string, string>>) new KeyValuePair<string, string>[1]
      {
        new KeyValuePair<string, string>("access_password", password)
      });
      HttpResponseMessage response = await wc.PostAsync("info.html", (HttpContent) loginData);
      string responseString = await response.Content.ReadAsStringAsync();
      // Login counts only with a success status and neither failure marker in the returned page;
      // the markers are matched as exact text.
      loggedIn = response.IsSuccessStatusCode && !responseString.Contains("var Website_OnLoggedInSuccess = false;") && !responseString.Contains("alert('Invalid password.');");
      if (loggedIn && runFunction != null)
        funcresult = await runFunction(wc);
    }
    catch (Exception ex)
    {
      this.LogException(ex);
      // An exception anywhere in the try, including inside runFunction, leaves loggedIn false, so
      // the logout post below is skipped.
      loggedIn = false;
    }
    finally
    {
      if (loggedIn)
      {
        FormUrlEncodedContent logoutData = new FormUrlEncodedContent((IEnumerable<KeyValuePair<string, string>>) new KeyValuePair<string, string>[1]
        {
          new KeyValuePair<string, string>("logout", "logout")
        });
        if (!(await wc.PostAsync("info.html", (HttpContent) logoutData)).IsSuccessStatusCode)
          this.LogString("Failed logout from device " + device.Ip, LogLevel.Error);
      }
    }
    // With a runFunction the result is its own result, which stays false when login failed;
    // without one it is the login outcome.
    return runFunction != null ? funcresult : loggedIn;
  }

  public async Task<bool> ChangePassword(PhysicalAddress mac, string oldPassword, string newPassword)
  {
    ScannedDevice device = this.GetScannedDevice(mac);
    if (device == null)
      return false;
    // Old webservers use the form-based change; the other path needs Web20 services, TCP
    // reachability and a ping response, checked in that order and short-circuited before any
    // network call.
    if (device.TasteLoginWithOldWebserver)
      return await this.ChangePasswordOldWebServer(device, oldPassword, newPassword);
    Encoding.ASCII.GetBytes(newPassword);
    return device.TasteWeb20ServicesSupported && device.IbtpDevice.GetIsTcpReachable() && device.TasteRespondsToPing && await this.ChangePasswordWithAjaxRequest(oldPassword, newPassword, device);
  }

  private async Task<bool> ChangePasswordOldWebServer(
    ScannedDevice device,
    string oldPassword,
    string newPassword)
  {
    // Runs the form post inside CheckPasswordOldWebServer's login and logout, so the old password
    // is sent twice: once to log in and once in the change form.
    return await this.CheckPasswordOldWebServer(oldPassword, device, (Func<HttpClient, Task<bool>>) (async wc =>
    {
      FormUrlEncodedContent data = new FormUrlEncodedContent((IEnumerable<KeyValuePair<string, string>>) new KeyValuePair<string, string>[3]
      {
        new KeyValuePair<string, string>("old_password", oldPassword),
        new KeyValuePair<string, string>("new_password1", newPassword),
        new KeyValuePair<string, string>("new_password2", newPassword)
      });
      HttpResponseMessage response = await wc.PostAsync("change_admin_password.html", (HttpContent) data);
      string responseString = await response.Content.ReadAsStringAsync();
      return response.IsSuccessStatusCode && responseString.Contains("Password changed successfully");
    }));
  }

  public bool SetAddress(PhysicalAddress mac, IPAddress ip, IPAddress snMask, IPAddress gwAddress)
  {
    ScannedDevice device = this.GetScannedDevice(mac);
    if (device == null)
      return false;
    // The address is set over IBTP through the adapter the device was found on, with the second
    // address argument passed as null.
    using (IbtpConnection ibtp = new IbtpConnection(IPAddress.Parse(device.AdapterIp)))
    {
      bool addressSet = ibtp.SetAddress(ip, (IPAddress) null, snMask, gwAddress, mac);
      if (addressSet)
      {
        // Cached strings and the IbtpDevice are updated only when the device accepted the change,
        // so later calls reach it at the new IP.
        this.UpdateIbtpDevice(mac, ip, snMask, gwAddress);
      }
      return addressSet;
    }
  }

  public async Task Wink(PhysicalAddress mac, IPAddress ip = null)
  {
    ScannedDevice device = this.ScannedDevices != null ? this.GetScannedDevice(mac) : (ScannedDevice) null;
    // Throws when there is no scan list, the MAC is not cached, or no adapter IP is known.
    if (device == null || string.IsNullOrEmpty(device.AdapterIp))
      throw new Exception("Wink not supported");
    using (IbtpConnection ibtp = new IbtpConnection(IPAddress.Parse(device.AdapterIp)))
      ibtp.Wink(PhysicalAddress.Parse(device.Mac));
  }

  public void Reset(PhysicalAddress mac, int mode)
  {
    if (this.ScannedDevices == null)
      throw new Exception("Internal - Empty Scan list. Scan before get device");
    ScannedDevice device = this.GetScannedDevice(mac);
    if (device == null)
      return;
    using (IbtpConnection ibtp = new IbtpConnection(IPAddress.Parse(device.AdapterIp)))
    {
      // Modes 0 to 3 select power, network, legacy factory and factory reset; any other value
      // opens the connection and does nothing.
      if (mode == 0)
        ibtp.PowerReset(PhysicalAddress.Parse(device.Mac), IPAddress.Parse(device.Ip));
      else if (mode == 1)
        ibtp.NetworkReset(PhysicalAddress.Parse(device.Mac), IPAddress.Parse(device.Ip));
      else if (mode == 2)
        ibtp.LegacyFactoryReset(PhysicalAddress.Parse(device.Mac), IPAddress.Parse(device.Ip));
      else if (mode == 3)
        ibtp.FactoryReset(PhysicalAddress.Parse(device.Mac), IPAddress.Parse(device.Ip));
    }
  }

  public async Task<bool> CheckDevice(PhysicalAddress mac)
  {
    if (this.ScannedDevices == null)
      throw new Exception("Internal - Empty Scan list. Scan before get device");
    // False means either the MAC is not in the cached list or the fresh single scan found nothing;
    // the cache is only updated on success.
    if (this.GetScannedDevice(mac) == null)
      return false;
    IbtpDevice scannedDevice = await this.ScanSingleDevice(mac);
    if (scannedDevice == null)
      return false;
    ScannedDevice device = await this.RetrieveInfo(scannedDevice);
    this.UpdateScannedDevice(mac, device);
    return true;
  }

  public async Task SetTime(PhysicalAddress mac, uint time)
  {
    if (this.ScannedDevices == null)
      throw new Exception("Internal - Empty Scan list. Scan before get device");
    ScannedDevice device = this.GetScannedDevice(mac);
    if (device == null)
      return;
    // BitConverter uses the machine's byte order, so on a little-endian host a time of 1 is sent
    // as 01 00 00 00.
    byte[] bytes = BitConverter.GetBytes(time);
    // The same object id and bytes go over MTXP when the device is TCP reachable and over IBTP
    // through the adapter otherwise.
    if (device.IbtpDevice.GetIsTcpReachable())
    {
      using (IMtxpConnector mtxp = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.Ip + ";port:58554"))
      {
        try
        {
          await mtxp.SetObjAsync(6422529U, (ushort) 0, bytes);
          return;
        }
        finally
        {
          mtxp.Disconnect();
        }
      }
    }
    else
    {
      using (IbtpConnection ibtp = new IbtpConnection(IPAddress.Parse(device.AdapterIp)))
        await ibtp.WriteGom(device.IbtpDevice, 6422529U, 0, bytes);
    }
  }

  public async Task SetProfinetName(PhysicalAddress mac, string name)
  {
    if (this.ScannedDevices == null)
      throw new Exception("Internal - Empty Scan list. Scan before get device");
    ScannedDevice device = this.GetScannedDevice(mac);
    if (device == null)
      return;
    // TCP is skipped for devices on their default IP; when the TCP attempt throws, the error is
    // logged and the name is written over IBTP instead, and an exception from that fallback is not
    // caught here.
    if (device.IbtpDevice.GetIsTcpReachable() && !device.IsDefaultIp)
    {
      try
      {
        await this.SetProfinetNameViaMtxp(device, name);
      }
      catch (Exception ex)
      {
        this.LogString("Error while setting Profinet name via TCP - using alternative method", LogLevel.Info);
        this.LogException(ex);
        await this.SetProfinetNameViaIbtp(device, name);
      }
    }
    else
      await this.SetProfinetNameViaIbtp(device, name);
  }

  private async Task SetProfinetNameViaMtxp(ScannedDevice device, string name)
  {
    using (IMtxpConnector mtxp = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.Ip + ";port:58554"))
      await mtxp.SetProfinetNameAsync(name);
  }

  private async Task SetProfinetNameViaIbtp(ScannedDevice device, string name)
  {
    IbtpConnection ibtp = new IbtpConnection(IPAddress.Parse(device.AdapterIp));
    try
    {
      await ibtp.SetProfinetName(device.IbtpDevice, name);
    }
    finally
    {
      ((IDisposable) ibtp)?.Dispose();
    }
  }

  public async Task<byte[]> GetObj(PhysicalAddress mac, uint gomId, int gomInst)
  {
    if (this.ScannedDevices == null)
      throw new Exception("Internal - Empty Scan list. Scan before get device");
    ScannedDevice device = this.GetScannedDevice(mac);
    if (device == null)
      return Array.Empty<byte>();
    // Unknown devices and null replies both yield an empty array; the TCP path reads one element
    // with gomInst cast to ushort.
    if (device.IbtpDevice.GetIsTcpReachable())
    {
      using (IMtxpConnector mtxp = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.Ip + ";port:58554"))
        return await mtxp.GetObjAsync(gomId, (ushort) gomInst, (ushort) 1) ?? Array.Empty<byte>();
    }
    else
    {
      using (IbtpConnection ibtp = new IbtpConnection(IPAddress.Parse(device.AdapterIp)))
      {
        return (await ibtp.ReadGom(device.IbtpDevice, gomId, gomInst, (byte[]) null))?.GomData ?? Array.Empty<byte>();
      }
    }
  }

  private void UpdateIbtpDevice(
    PhysicalAddress mac,
    IPAddress newIp,
    IPAddress newSubnetMask,
    IPAddress newGatewayIp)
  {
    ScannedDevice scannedDevice = this.GetScannedDevice(mac);
    // Throws when the MAC is not cached; the string fields and the IbtpDevice fields are kept in
    // step so both transports see the new address.
    if (scannedDevice == null)
      throw new Exception(string.Format("ScannedDevice {0} is not initialized!", (object) mac));
    scannedDevice.Ip = newIp.ToString();
    scannedDevice.SubnetIp = newSubnetMask.ToString();
    scannedDevice.GatewayIp = newGatewayIp.ToString();
    scannedDevice.IbtpDevice.IpAddress = newIp;
    scannedDevice.IbtpDevice.SubNetMask = newSubnetMask;
    scannedDevice.IbtpDevice.Gateway = newGatewayIp;
  }

  protected void Dispose(bool disposing)
  {
    if (!disposing)
      return;
    this.DeviceManager?.Dispose();
  }
}
