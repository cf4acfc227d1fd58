namespace RestService.Main
{
    // The firmware and CODESYS controllers are not in the sources; the IBTP controllers use their
    // full names as the names of the upload folders (BaseIbtpController.LocalDirectoryFirmware and
    // LocalDirectoryCodesys). They offer no routes.

    public class FirmwareController : RestService.Controller.BaseController
    {
    }

    public class CodesysController : RestService.Controller.BaseController
    {
    }
}
