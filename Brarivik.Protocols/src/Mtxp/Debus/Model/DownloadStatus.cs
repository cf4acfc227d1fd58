/*
 * Outcomes a firmware download to the device can end with.
 */
namespace Brarivik.Protocols.Mtxp.Debus.Model {
	public enum DownloadStatus {
		Success,
		IllegalFileContent,
		UnableToSwitchToBootloader,
		IllegalFileHeader,
		ErrorDuringDownload,
		PowerResetFailed
	}
}
