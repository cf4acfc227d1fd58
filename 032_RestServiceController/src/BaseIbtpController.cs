using System;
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

		protected static ScanProgress _lastScanProgress = new ScanProgress
		{
			Completed = false,
			Progress = 0,
			Info = ""
		};
	}
}
