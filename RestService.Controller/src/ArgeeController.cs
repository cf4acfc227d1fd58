/*
 * Exposes session-checked HTTP POST endpoints that pass device requests to the ArgeeService:
 * network scans, runtime version, support and project queries, lock state, program upload and
 * program deletion. Scan results live in the static _lastArgeeScan. ScanRefresh and the background
 * task of AsyncScanStart fill it, and Scan and AsyncScanResult read it. Progress reports go to
 * _lastScanProgress. For the asynchronous flow a client calls AsyncScanStart, which returns at
 * once, then polls AsyncScanProgress until Completed is true, then calls AsyncScanResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Web.Http;
using Brarivik.DeviceService.Argee;
using Brarivik.DeviceService.Argee.Model;
using Brarivik.DeviceService.Base.Model;

namespace RestService.Controller
{
	public class ArgeeController : BaseIbtpController
	{
		/// <summary>
		/// Static, so the last scan result outlives the controller instance that produced it and
		/// can be read by later requests.
		/// </summary>
		private static List<ScannedArgeeDevice> _lastArgeeScan;

		private static ArgeeService _argeeService;

		[HttpPost]
		[Route("api/argee/ScanRefresh")]
		public async Task<List<ScannedArgeeDevice>> ScanRefresh([FromBody] SessionIdAdditionalIpsJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () => 
			{
				// Each report replaces _lastScanProgress, so only the newest report is kept for
				// AsyncScanProgress.
				var progressIndicator = new Progress<ScanProgress>(
					prg =>
					{
						_lastScanProgress = prg;
					});

				_lastArgeeScan = await GetService<ArgeeService>(CurrentLanguage).DoArgeeScan(progressIndicator, null, true, json.AdditionalIps);
				
				return _lastArgeeScan;
			});
		}

		[HttpPost]
		[Route("api/argee/Scan")]
		public async Task<List<ScannedArgeeDevice>> ArgeeScan([FromBody] SessionIdAdditionalIpsJson json)
		{
			return await Task.Factory.StartNew(
				() =>
				{
					CheckAccess(json);

					// Before any scan has filled _lastArgeeScan, callers get an empty list instead
					// of null.
					if (_lastArgeeScan == null)
					{
						return new List<ScannedArgeeDevice>();
					}
					else
					{
						return _lastArgeeScan;
					}
				});
		}

		[HttpPost]
		[Route("api/argee/AsyncScanStart")]
		public string AsyncScanStart([FromBody] SessionIdAdditionalIpsJson json)
		{
			CheckAccess(json);
			// The new scan's progress starts unfinished, so the last scan's end does not read as its own.
			_lastScanProgress = new ScanProgress { Completed = false, Progress = 0, Info = "" };
			// The task is not awaited, so the request answers "running" at once and an exception
			// inside the scan is not returned to this caller.
			Task.Factory.StartNew(async () =>
			{

				var progressIndicator = new Progress<ScanProgress>(
					prg =>
					{
						_lastScanProgress = prg;
					});

				// _lastArgeeScan is replaced only when the scan finishes, so Scan and
				// AsyncScanResult keep serving the previous result until then.
				_lastArgeeScan = await GetService<ArgeeService>(CurrentLanguage).ScanArgee(progressIndicator, null, json.AdditionalIps);
			});

			return "running";
		}

		[HttpPost]
		[Route("api/argee/AsyncScanProgress")]
		public ScanProgress AsyncScanProgress([FromBody] SessionIdJson json)
		{
			CheckAccess(json);

			return _lastScanProgress;
		}

		[HttpPost]
		[Route("api/argee/AsyncScanResult")]
		public List<ScannedArgeeDevice> AsyncScanResult([FromBody] SessionIdJson json)
		{
			CheckAccess(json);

			// AsyncScanStart sets Completed to false, and only a progress report from the service
			// can set it again, so results are refused while that scan runs.
			if (!_lastScanProgress.Completed)
			{
				throw new Exception(LocalizeMessage("msgArgeeScanNotCompleted"));
			}

			return _lastArgeeScan;
		}

		[HttpPost]
		[Route("api/argee/RuntimeVersion")]
		public async Task<String> RuntimeVersion([FromBody] ExtendedIpJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
				// Parse throws on a malformed MAC or IP string, so a bad body ends in an exception
				// rather than a service call.
				return await GetService<ArgeeService>(CurrentLanguage).RuntimeVersion(PhysicalAddress.Parse(json.Mac), IPAddress.Parse(json.Ip), IPAddress.Parse(json.AdapterIp));
			});
		}

		[HttpPost]
		[Route("api/argee/IsArgeeSupported")]
		public async Task<Boolean> IsArgeeSupported([FromBody] ExtendedIpJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
				return await GetService<ArgeeService>(CurrentLanguage).IsArgeeSupported(PhysicalAddress.Parse(json.Mac), IPAddress.Parse(json.Ip), IPAddress.Parse(json.AdapterIp));
			});
		}

		[HttpPost]
		[Route("api/argee/SetLockState")]
		public async Task<Boolean> SetLockState([FromBody] ArgeeLockStateJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
				IPAddress targetIp;
				// Unlike Parse in the other endpoints, TryParse leaves targetIp null for an
				// invalid string and that null is passed to the service; the MAC must still parse.
				IPAddress.TryParse(json.Ip, out targetIp);

				IPAddress adapterIp;
				IPAddress.TryParse(json.AdapterIp, out adapterIp);

				var mac = PhysicalAddress.Parse(json.Mac);

				return await GetService<ArgeeService>(CurrentLanguage).SetLockState(mac, targetIp, adapterIp, json.IsLocked);

			});
		}

		[HttpPost]
		[Route("api/argee/DeviceInfo")]
		public async Task<ArgeeDeviceInfo> GetDeviceInfo([FromBody] ExtendedIpJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
				IPAddress targetIp;
				IPAddress.TryParse(json.Ip, out targetIp);

				IPAddress adapterIp;
				IPAddress.TryParse(json.AdapterIp, out adapterIp);

				var mac = PhysicalAddress.Parse(json.Mac);

				return await GetService<ArgeeService>(CurrentLanguage).GetDeviceInfo(mac, targetIp, adapterIp);

			});
		}

		[HttpPost]
		[Route("api/argee/ProjectTitle")]
		public async Task<String> GetProjectTitle([FromBody] ExtendedIpJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
				return await GetService<ArgeeService>(CurrentLanguage).GetProjectTitle(PhysicalAddress.Parse(json.Mac), IPAddress.Parse(json.Ip), IPAddress.Parse(json.AdapterIp));
			});
		}

		[HttpPost]
		[Route("api/argee/IsProjectRunning")]
		public async Task<Boolean> IsProjectRunning([FromBody] ExtendedIpJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
				return await GetService<ArgeeService>(CurrentLanguage).IsProjectRunning(PhysicalAddress.Parse(json.Mac), IPAddress.Parse(json.Ip), IPAddress.Parse(json.AdapterIp));
			});
		}

		[HttpPost]
		[Route("api/argee/Download")]
		public async Task<List<ArgeeDownloadResult>> Download()
		{
			// No CheckAccess before the body is read, because the session id arrives as a
			// multipart form field.
			return await DoInActionAsync(
				async () =>
				{
					var result = new List<ArgeeDownloadResult>();

					if (!Request.Content.IsMimeMultipartContent())
					{
						return result;
					}

					// The provider writes each uploaded file part to a temporary file in the
					// firmware directory.
					var multipartFormDataStreamProvider = new MultipartFormDataStreamProvider(LocalDirectoryFirmware.FullName);

					try
					{
						await Request.Content.ReadAsMultipartAsync(multipartFormDataStreamProvider);

						string sessionId = multipartFormDataStreamProvider.FormData["sessionId"];
						CheckAccess(sessionId);

						string fwName = multipartFormDataStreamProvider.FormData["ip"];

						// Content-Disposition values arrive quoted, so the quotes are trimmed
						// before matching the part named "file".
						var fileData = multipartFormDataStreamProvider.FileData.FirstOrDefault(x => x.Headers.ContentDisposition.Name.Trim('\"') == "file");

						if (fileData == null || fwName == null) {
							return result;
						}

						// Path.GetFileName keeps only the last path segment of the client's name,
						// so "dir/prog.bin" is stored as "prog.bin".
						string uploadFileName = Path.GetFileName(fileData.Headers.ContentDisposition.FileName.Trim('\"'));

						FileInfo source = new FileInfo(Path.Combine(LocalDirectoryFirmware.FullName, fileData.LocalFileName));

						string newName = Path.Combine(LocalDirectoryFirmware.FullName, uploadFileName);

                        // FileInfo.MoveTo throws when the target exists, so an earlier upload with
                        // the same name is deleted first.
                        if (File.Exists(newName))
                        {
                            File.Delete(newName);
                        }

                        // After MoveTo, source.FullName refers to the new path, which is the file
                        // read further down.
                        source.MoveTo(newName);

                        var ips = fwName.Split(',').Select(x => x.Trim()).ToList();

                        // If any entry is not a valid IP address, the empty result is returned and
                        // the service is not called.
                        if (ips.Select(x =>
                        {
                            IPAddress ip;
                            return IPAddress.TryParse(x, out ip);
                        }).Any(x => !x)) {
                            return result;
						    }

						var fileContent = File.ReadAllBytes(source.FullName);

						return await GetService<ArgeeService>(CurrentLanguage).Download(ips, fileContent);

					}
					catch (Exception)
					{
						throw;
					}
					finally
					{
						// Deletes the provider's temporary files. After a successful move the
						// temporary path no longer exists, so the renamed upload stays in the
						// directory.
						foreach (var uploaded in multipartFormDataStreamProvider.FileData)
						{
							if (File.Exists(uploaded.LocalFileName))
							{
								File.Delete(uploaded.LocalFileName);
							}
						}
					}
				});
		}

		[HttpPost]
		[Route("api/argee/DeleteProgram")]
		public async Task<List<ArgeeDownloadResult>> DeleteProgram([FromBody] IpListJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
					return await GetService<ArgeeService>(CurrentLanguage).DeleteProgram(json.Ips);
			});
		}
	}
}
