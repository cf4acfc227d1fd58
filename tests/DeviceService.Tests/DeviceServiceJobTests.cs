using System.Linq;
using Xunit;

namespace DeviceService.Tests
{
    /// <summary>
    /// Each job runs the web host with the device controllers in the caller's namespace and calls
    /// the routes over HTTP against the device stand-ins (IbtpDevice, MtxpDevice with its web
    /// services) in the device namespace.
    /// </summary>
    public class DeviceServiceJobTests : IClassFixture<NetnsFixture>
    {
        private readonly NetnsFixture _net;

        public DeviceServiceJobTests(NetnsFixture net)
        {
            _net = net;
        }

        private string[] Run(string job)
        {
            var lines = _net.RunJob(job);
            Assert.DoesNotContain(lines, l => l.StartsWith("exception") || l.StartsWith("http 500"));
            return lines;
        }

        [Fact]
        public void IbtpRoutes_ScanConfigureAndReadTheDevices()
        {
            var lines = Run("ibtp");
            // The adapter lost its address during the quick scan: both scans end and say why.
            Assert.Contains("failed AsyncScanStart True No IBTP socket on adapter 198.18.7.1", lines);
            Assert.Contains("failed DynamicScan True No IBTP socket on adapter 198.18.7.1", lines);
            Assert.Contains("progress True 100", lines);
            // Device 1 read over MTXP (order number, type from the gateway list, ARGEE) and its web server.
            Assert.Contains("device 021B00000001 198.18.7.11 198.18.7.1 order=6814100 type=BL20-E-GW-EN argee=1.9.1.0 ping=True web20=True", lines);
            // Device 2 over IBTP only; device 3 (other subnet) answers IBTP alone.
            Assert.Contains("device 021B00000002 198.18.7.12 198.18.7.1 order=6814101 type= argee=2.3.0.0 ping=True web20=False", lines);
            Assert.Contains("device 021B00000003 198.18.9.13 198.18.7.1 order= type= argee= ping=False web20=False", lines);
            var all = "021B00000001/198.18.7.11 021B00000002/198.18.7.12 021B00000003/198.18.9.13";
            Assert.Contains("refresh " + all, lines);
            Assert.Contains("scan " + all, lines);
            Assert.Contains("dynamic " + all, lines);
            Assert.Contains("dynamicprogress True " + all, lines);
            Assert.Contains("getdevice 021B00000001 6814100 BL20-E-GW-EN", lines);
            Assert.Contains("readdeviceinfo 198.18.7.11 6814100 1.9.1.0", lines);
            Assert.Contains("checkdevice True False", lines);
            // The time over MTXP (device 1) and over IBTP (device 3), both read back.
            Assert.Contains("getobj1 [4,3,2,1]", lines);
            Assert.StartsWith("getobj3 [4,3,2,1,", lines.Single(l => l.StartsWith("getobj3 ")));
            Assert.Contains("name1 plc-neu", lines);
            Assert.Contains("password True False", lines);
            Assert.Contains("changepassword True True False", lines);
            Assert.Contains("protocols [\"EthernetIp\",\"Profinet\",\"Webserver\"]", lines);
            Assert.Contains("setaddress True", lines);
            Assert.StartsWith("open 200 4000 DeviceUrl=http%3a%2f%2f198.18.7.11;", lines.Single(l => l.StartsWith("open ")));
            Assert.Contains("opened 200 \"[\\\"021B00000001\\\"]\"", lines);
            Assert.Contains("close True False", lines);
            // Opening, listing and closing at the same time from many requests answers no 500 (Run).
            Assert.Contains(lines, l => l.StartsWith("http 401 api/ibtp/Scan"));
            foreach (var request in new[] { "wink", "reset", "networkreset", "legacyfactoryreset", "factoryreset" })
                Assert.Contains(request + " 02-1B-00-00-00-02", _net.DeviceLog);
            Assert.Contains("gomwrite 02-1B-00-00-00-03 00620001 0 04-03-02-01", _net.DeviceLog);
            Assert.Contains(_net.DeviceLog, l => l.StartsWith("gomwrite 02-1B-00-00-00-03 002D0001 0 70-6C-63-2D-64-72-65-69-00"));
            Assert.Contains("setip 02-1B-00-00-00-02 198.18.7.22 255.255.255.0 198.18.7.254", _net.DeviceLog);
        }

        [Fact]
        public void ArgeeRoutes_ReadLockDownloadAndDelete()
        {
            var lines = Run("argee");
            Assert.Contains("argee 021B00000001 runtime=1.9.1.0 title=blinker running=True locked=False", lines);
            Assert.Contains("argee 021B00000002 runtime=2.3.0.0 title= running=False locked=True", lines);
            Assert.Contains("runtime 1.9.1.0 2.3.0.0", lines);
            Assert.Contains("supported True False", lines);
            Assert.Contains("lock True", lines);
            Assert.Contains(_net.DeviceLog, l => l.StartsWith("gomwrite 02-1B-00-00-00-01 001C0010 0 00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-01"));
            Assert.Contains("deviceinfo 1.9.1.0 blinker True 3", lines);
            Assert.Contains("title blinker", lines);
            Assert.Contains("running True False", lines);
            // The download rules: V3 and V2 files that fit, another order number, a newer kernel
            // minor than the device's, no ARGEE file.
            Assert.Contains("download 198.18.7.11=0", lines);
            Assert.Contains("downloadv2 198.18.7.11=0", lines);
            Assert.Contains("downloadother 198.18.7.11=3", lines);
            Assert.Contains("downloadnewer 198.18.7.11=5", lines);
            Assert.Contains("downloadbad 198.18.7.11=7", lines);
            // A refused session is answered as such, and its upload is not left on disk.
            Assert.Contains("downloadnosession 401 0", lines);
            // Deleting downloads an empty program and power-resets the device over IBTP.
            Assert.Contains("delete 198.18.7.11=0", lines);
            Assert.Contains("reset 02-1B-00-00-00-01", _net.DeviceLog);
        }

        [Fact]
        public void BeepRoutes_FindTheMasterWithItsSlaveAndWinkIt()
        {
            var lines = Run("beep");
            Assert.Contains("progress True 100", lines);
            Assert.Contains("beep 021B00000001 mode=1 active=True status=True slaves=021B00000002", lines);
            Assert.Contains("refresh 1", lines);
            Assert.Contains("scan 1", lines);
            Assert.Contains("wink True", lines);
            Assert.Contains(_net.DeviceLog, l => l.StartsWith("gomwrite 02-1B-00-00-00-01 005A0016 0"));
        }

        [Fact]
        public void DiagnoseRoutes_ReadTheDiagnosticsAndRefresh()
        {
            var lines = Run("diagnose");
            Assert.Contains("lasttime null", lines.Select(l => l == "lasttime " ? "lasttime null" : l));
            Assert.Contains("diagnose 021B00000001 read=True has=True errors=XASYS_DEVSTAT_RESET", lines);
            Assert.Contains("diagnose 021B00000002 read=False has=False errors=", lines);
            Assert.Contains("refreshed True", lines);
            Assert.Contains("scan 3", lines);
            Assert.Contains("scanrefresh 1", lines);
        }

        [Fact]
        public void ScanTexts_EndReadableInEnglishAndGerman()
        {
            var lines = Run("texts");
            Assert.Equal(new[] { "text en argee ARGEE scan finished.", "text en beep BEEP scan finished.", "text en diagnose Diagnosis scan finished.",
                "text de argee ARGEE-Scan beendet.", "text de beep BEEP-Scan beendet.", "text de diagnose Diagnose-Scan beendet." },
                lines.Where(l => l.StartsWith("text ")));
        }

        [Fact]
        public void UpdateRoutes_CheckInstallAndRestart()
        {
            var lines = Run("update");
            Assert.Contains("check 1.0.0 2.0.0 tas-2.0.0.zip True fixed all", lines);
            Assert.Contains("install True", lines);
            Assert.Contains("file tas.bak old program", lines);
            Assert.Contains("file tas.exe new program", lines);
            Assert.Contains("file readme.txt version 2", lines);
            Assert.Contains("restart called", lines);
            Assert.Contains("implemented True", lines);
        }

        [Fact]
        public void ServicesWithoutRoute_CodesysFirmwareAndBeepBackup()
        {
            var lines = Run("services");
            // PlcServiceCli is not to be had: its stand-in refuses, and the service hands that on.
            Assert.Contains("codesys appinfos 1 PlcServiceCli: the CODESYS PLC service tool is not available on this system.", lines);
            Assert.Contains("codesys stop 1", lines);
            Assert.Contains("codesys dashuser 1", lines);
            Assert.Contains("codesys dashpassword 1", lines);
            Assert.DoesNotContain(lines, l => l.Contains("secret9"));
            Assert.Contains("codesys scan 0", lines);
            // An answer of many lines, written right before the tool exits, is read whole (20 calls
            // at once on stdout, 20 on stderr).
            Assert.Contains("codesys whole 20 20", lines);
            Assert.Contains("firmware checkname True False", lines);
            Assert.Contains("firmware True True False  False", lines);
            Assert.Contains("firmware failed session ended True", lines);
            Assert.Contains("beepbackup 8 135 BgU=", lines);
            Assert.Contains("beeprestore BgU=", lines);
        }
    }
}
