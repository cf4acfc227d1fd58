/*
 * Exposes session-checked HTTP POST endpoints that start, refresh and read diagnostic device scans
 * through the DiagnoseService. The controller keeps no scan list of its own: results are fetched
 * from the service through GetScannedDeviceList. Progress reports of every scan go to
 * _lastScanProgress. AsyncScanStart and AsyncRefreshDiagnoseStart each reset that progress, start
 * a background job and return "running". AsyncScanProgress and AsyncScanResult then serve
 * whichever job wrote last.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Multilanguage;
using Brarivik.DeviceService.Base.Model;
using Brarivik.DeviceService.Diagnose;
using Brarivik.DeviceService.Diagnose.Model;

namespace RestService.Controller
{
	public class DiagnoseController : BaseIbtpController
	{
		[HttpPost]
		[Route("api/diagnose/ScanRefresh")]
		public async Task<List<ScannedDiagnosticDevice>> ScanRefresh([FromBody] SessionIdAdditionalIpsJson json)
		{
			CheckAccess(json);
			return await DoInActionAsync(async () =>
			{
				var progressIndicator = new Progress<ScanProgress>(
					prg =>
					{
						_lastScanProgress = prg;
					});

				// The list is returned to this caller only. Later reads through Scan or
				// AsyncScanResult come from the service.
				var returnValue = await GetService<DiagnoseService>(CurrentLanguage).DoDiagnoseScan(progressIndicator, null, true, json.AdditionalIps);

				return returnValue;
			});
		}

		[HttpPost]
		[Route("api/diagnose/Scan")]
		public async Task<List<ScannedDiagnosticDevice>> DiagnoseScan([FromBody] SessionIdAdditionalIpsJson json)
		{
			// Runs no scan and ignores AdditionalIps; it only returns the list the service holds
			// from its last scan.
			return await Task.Factory.StartNew(() =>
			{
				CheckAccess(json);
				
				return GetService<DiagnoseService>(CurrentLanguage).GetScannedDeviceList();
			});
		}

		[HttpPost]
		[Route("api/diagnose/AsyncScanStart")]
		public string AsyncScanStart([FromBody] SessionIdAdditionalIpsJson json)
		{
			CheckAccess(json);
			// The new scan's progress starts unfinished, so the last scan's end does not read as its own.
			_lastScanProgress = new ScanProgress { Completed = false, Progress = 0, Info = "" };
			// Not awaited, and the scan's return value is dropped. The client fetches the list
			// later through AsyncScanResult once progress reports completion.
			Task.Factory.StartNew(async () =>
			{

				var progressIndicator = new Progress<ScanProgress>(
					prg =>
					{
						_lastScanProgress = prg;
					});

				await GetService<DiagnoseService>(CurrentLanguage).ScanDiagnose(progressIndicator, null, json.AdditionalIps);
			});

			return "running";
		}

		[HttpPost]
		[Route("api/diagnose/AsyncScanProgress")]
		public ScanProgress AsyncScanProgress([FromBody] SessionIdJson json)
		{
			CheckAccess(json);

			return _lastScanProgress;
		}

		[HttpPost]
		[Route("api/diagnose/AsyncScanResult")]
		public List<ScannedDiagnosticDevice> AsyncScanResult([FromBody] SessionIdJson json)
		{
			CheckAccess(json);

			return DoInAction(() =>
			{
				// Completed stays false from the reset in a start endpoint until the service
				// reports completion, so a result read during a running scan or refresh throws a
				// localized message.
				if (!_lastScanProgress.Completed)
				{
					throw new MultilanguageException(CurrentLanguage, "msgDiagnoseScanNotCompleted");
				}

				return GetService<DiagnoseService>(CurrentLanguage).GetScannedDeviceList();
			});
		}

		[HttpPost]
		[Route("api/diagnose/LastScanTime")]
		public DateTime? LastScanTime([FromBody] SessionIdJson json)
		{
			CheckAccess(json);

			return DoInAction(() => GetService<DiagnoseService>(CurrentLanguage).GetLastScanTime());
		}

	
		[HttpPost]
		[Route("api/diagnose/AsyncRefreshStart")]
		public string AsyncRefreshDiagnoseStart([FromBody] SessionIdAdditionalIpsJson json)
		{
			CheckAccess(json);
			// The new scan's progress starts unfinished, so the last scan's end does not read as its own.
			_lastScanProgress = new ScanProgress { Completed = false, Progress = 0, Info = "" };
			// Writes the same progress slot as AsyncScanStart. If both jobs run at once, each
			// report overwrites the other's, and AsyncScanResult may see Completed from either
			// job.
			Task.Factory.StartNew(async () =>
			{

				var progressIndicator = new Progress<ScanProgress>(
					prg =>
					{
						_lastScanProgress = prg;
					});

				await GetService<DiagnoseService>(CurrentLanguage).RefreshDiagnoseScan(progressIndicator, null, json.AdditionalIps);
			});

			return "running";
		}
	}
}
