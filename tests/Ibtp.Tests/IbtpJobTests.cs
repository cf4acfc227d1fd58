using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Brarivik.Argee.Parser;
using Xunit;

namespace Ibtp.Tests
{
    public class IbtpJobTests : IClassFixture<NetnsFixture>
    {
        private readonly NetnsFixture _net;

        public IbtpJobTests(NetnsFixture net)
        {
            _net = net;
        }

        [Fact]
        public void Scan_finds_both_devices_with_name_mac_and_ip_twice()
        {
            var lines = _net.RunJob("scan");

            foreach (var prefix in new[] { "scan1", "scan2", "event" })
                Assert.Equal(new[]
                {
                    $"{prefix} 021B00000001 198.18.5.11 TBEN-S2-4IOL",
                    $"{prefix} 021B00000002 198.18.5.12 FEN20-4DIP"
                }, lines.Where(l => l.StartsWith(prefix + " ")).Distinct().OrderBy(l => l));
            // A second scan replaces the sockets of the first one instead of adding to them.
            Assert.Equal(lines.Single(l => l.StartsWith("udp1 ")).Substring(5), lines.Single(l => l.StartsWith("udp2 ")).Substring(5));
        }

        [Fact]
        public void Set_address_wink_and_resets_reach_the_device()
        {
            var lines = _net.RunJob("config");
            Thread.Sleep(200);

            Assert.Contains("setaddress True", lines);
            Assert.Contains("after 198.18.6.20 255.255.255.0 198.18.5.254", lines);
            var log = _net.DeviceLog.ToArray();
            foreach (var command in new[] { "wink", "reset", "networkreset", "factoryreset", "legacyfactoryreset" })
                Assert.Contains($"{command} 02-1B-00-00-00-02", log);
            Assert.Contains("setip 02-1B-00-00-00-02 198.18.6.20 255.255.255.0 198.18.5.254", log);
            // The way back goes out as broadcast, since the device then lies outside the subnet.
            Assert.Contains("setip 02-1B-00-00-00-02 198.18.5.12 255.255.255.0 198.18.5.254", log);
        }

        [Fact]
        public void Gom_read_and_write_profinet_name_protocols_and_dhcp()
        {
            var lines = _net.RunJob("gom");

            Assert.Equal(new[] { "pnname plc-one", "pnset True", "pnname plc-renamed" }, lines.Take(3));
            Assert.Contains("protocols Success StandardEthernet, EthernetIp, ProfinetRt", lines);
            Assert.Contains("dhcp True", lines);
            // The second device has no DHCP object and answers with an error reply.
            Assert.Contains("dhcp2 error Error while getting the dhcp-mode", lines);
            Assert.Contains("gomaccess 03-80", lines);
        }

        [Fact]
        public void Argee_program_file_parses_and_state_and_lock_are_read()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, ArgeeFile(
                    (0x00490076, new byte[] { 7, 0, 2, 1 }),            // kernel version 1.2.0.7
                    (0x00490098, new byte[] { 0x5A, 0xF9, 0x67, 0x00 }),  // order number 6814042
                    (0x00490011, new byte[] { 0x41, 0x42 })));
                Assert.True(ArgeeV3Parser.TryParse(File.ReadAllBytes(file).ToList(), out var program));
                Assert.Equal("1.2.0.7", program.KernelVersion.ToString());
                Assert.Equal(6814042, program.OrderNumber);
                Assert.Equal("6814042", program.OrderNumberString);
                Assert.Equal(3, program.GomObjects.Count);
            }
            finally
            {
                File.Delete(file);
            }

            var lines = _net.RunJob("argee");
            Assert.Contains("argee-event 021B00000001 running=True locked=", lines);
            Assert.Contains("argee-event 021B00000001 running= locked=False", lines);
            Assert.Contains("argee-state False True", lines);
            Assert.Contains("argee-title blinker", lines);
        }

        [Fact]
        public void Argee_order_number_text_keeps_its_order()
        {
            Assert.True(ArgeeV3Parser.TryParse(ArgeeFile((0x00420018, new byte[] { 0x36, 0x38, 0x31, 0x34, 0, 0 })).ToList(), out var program));
            Assert.Equal("6814", program.OrderNumberString);
        }

        [Fact]
        public void Process_ends_while_scan_schedulers_run()
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            Assert.Equal(new[] { "exit" }, _net.RunJob("exit"));
            Assert.True(watch.Elapsed.TotalSeconds < 30);
        }

        [Theory]
        [InlineData(new byte[] { 0xFF, 0xFF, 0xFF })]
        [InlineData(new byte[] { 0xFF, 0xFF, 0xFF, 0x2F, 0, 0, 0, 0, 0, 0, 0, 0 })]
        public void Argee_parser_refuses_short_or_foreign_files(byte[] bytes)
        {
            Assert.False(ArgeeV3Parser.TryParse(bytes.ToList(), out _));
        }

        [Fact]
        public void Beep_master_and_slave_information()
        {
            var lines = _net.RunJob("beep");

            Assert.Contains("beep-event 021B00000002 master=021B00000001", lines);
            Assert.Contains("beep-mode Master Salve", lines);
            Assert.Equal(new[] { "beep-slave 021B00000002 2 6814042 3 3.1.0.5" }, lines.Where(l => l.StartsWith("beep-slave ")));
            Assert.Contains("beep-master True 021B00000001", lines);
            Assert.Contains("beep-slaveid True 2", lines);
        }

        [Fact]
        public void Vb6_raw_request_raises_answer_events()
        {
            var lines = _net.RunJob("vb6");

            // An answer event may come before the send call returns.
            Assert.Equal("open True", lines.First());
            Assert.Contains("send True", lines);
            Assert.Equal(new[] { "raw 255 1 02-1B-00-00-00-01", "raw 255 1 02-1B-00-00-00-02" },
                lines.Where(l => l.StartsWith("raw ")).Distinct().OrderBy(l => l));
        }

        /// <summary>
        /// ARGEE V3 image: version 48.255.255.255 and object count, then per object uid, instance,
        /// 3-byte length and flags, all little-endian, followed by the data.
        /// </summary>
        private static byte[] ArgeeFile(params (uint Uid, byte[] Data)[] objects)
        {
            var bytes = new List<byte> { 0xFF, 0xFF, 0xFF, 0x30, 0, 0, 0, 0, (byte)objects.Length, 0, 0, 0 };
            foreach (var (uid, data) in objects)
            {
                bytes.AddRange(System.BitConverter.GetBytes(uid));
                bytes.AddRange(new byte[4]);
                bytes.AddRange(new[] { (byte)data.Length, (byte)0, (byte)0, (byte)0 });
                bytes.AddRange(data);
            }
            return bytes.ToArray();
        }
    }
}
