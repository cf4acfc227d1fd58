using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using RestService.Main;
using Brarivik.DeviceService.Base.Model;

namespace RestService.Controller
{
	public abstract class BaseIbtpController : BaseController
	{
		protected static List<ScannedDevice> _lastScan;

		protected static DirectoryInfo LocalDirectoryFirmware
		{
			get
			{
				var dirInfo = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), typeof(FirmwareController).FullName));

				if (!dirInfo.Exists)
				{
					dirInfo.Create();
				}

				return dirInfo;
			}
		}

		protected static DirectoryInfo LocalDirectoryCodesys
		{
			get
			{
				var dirInfo = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), typeof(CodesysController).FullName));

				if (!dirInfo.Exists)
				{
					dirInfo.Create();
				}

				return dirInfo;
			}
		}

		/// <summary>
		/// The scan progress handler of the controllers, run at once and in order. System.Progress
		/// posts each report to the thread pool, where a late report could overwrite the completed
		/// state of the scan.
		/// </summary>
		protected class Progress<T> : IProgress<T>
		{
			private readonly Action<T> _handler;

			public Progress(Action<T> handler)
			{
				_handler = handler;
			}

			public void Report(T value) => _handler(value);
		}

		/// <summary>
		/// Progress of the last scan, one per controller (IBTP, ARGEE, BEEP, Diagnose), so that
		/// one kind of scan does not report another's.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, ScanProgress> LastScanProgress = new ConcurrentDictionary<Type, ScanProgress>();

		protected ScanProgress _lastScanProgress
		{
			get => LastScanProgress.GetOrAdd(GetType(), t => new ScanProgress
			{
				Completed = false,
				Progress = 0,
				Info = ""
			});
			set => LastScanProgress[GetType()] = value;
		}
	}
}
