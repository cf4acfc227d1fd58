using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MessagePack;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.LogConverter.Converting;
using TorvoTo.JallaFen.LogConverter.Models.DataSource;
using TorvoTo.JallaFen.LogConverter.Models.FileWrappers;
using Xunit;

namespace JallaFen.Tests
{
    public class LogConverterTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "jflog-" + Guid.NewGuid().ToString("N"));
        private const uint Rtc = 1700000000;

        public LogConverterTests()
        {
            Directory.CreateDirectory(dir);
            using (var log = File.Create(Path.Combine(dir, "in.log")))
            {
                var records = new[]
                {
                    new Dictionary<int, object> { [0] = (byte)0, [1] = (byte)0, [2] = (byte)5, [3] = true, [4] = (byte)3, [5] = (byte)3, [6] = 1500000u, [7] = Rtc, [8] = new object[] { (byte)1, (byte)2, (byte)3 } },
                    new Dictionary<int, object> { [0] = (byte)1, [1] = (byte)1, [2] = (byte)2, [3] = (byte)1, [4] = 1600000u, [5] = Rtc },
                    new Dictionary<int, object> { [0] = (byte)2, [1] = (byte)0, [2] = false, [3] = (ushort)0x123, [4] = (byte)7, [5] = 1700000u, [6] = Rtc },
                    new Dictionary<int, object> { [0] = (byte)3, [1] = (byte)0, [2] = (byte)0, [3] = 1800000u, [4] = Rtc },
                    new Dictionary<int, object> { [0] = (byte)4, [1] = (byte)0, [2] = true, [3] = (byte)0x0D, [4] = 0x18DA00F1u, [5] = (byte)3, [6] = 1900000u, [7] = Rtc, [8] = new byte[] { 0xAA, 0xBB, 0xCC } },
                    new Dictionary<int, object> { [0] = (byte)5, [1] = (byte)0, [2] = (byte)1, [3] = 2000000u, [4] = Rtc },
                    new Dictionary<int, object> { [0] = (byte)2, [1] = (byte)0 },                                              // keys missing
                    new Dictionary<int, object> { [0] = (byte)3, [1] = (byte)9, [2] = (byte)0, [3] = 1u, [4] = Rtc },           // no such channel
                };
                foreach (var record in records) MessagePackSerializer.Serialize(log, record);
            }
        }

        public void Dispose() => Directory.Delete(dir, true);

        private (LogFileInfo info, ConvertingResult result, string[][] rows) Convert(Action<ExportSettings> filter = null)
        {
            var info = new LogFileInfo();
            using (var log = new LogFileWrapper(Path.Combine(dir, "in.log")))
                info.LoadAsync(log).Wait();

            var settings = new ExportSettings();
            settings.SENTExportSettings.ExportedChannels = new HashSet<ChannelId>(info.SENTChannelInfos.Keys);
            settings.SENTExportSettings.ExportedFrameTypes = new HashSet<SENTFrameType>((SENTFrameType[])Enum.GetValues(typeof(SENTFrameType)));
            settings.CANExportSettings.ExportedChannels = new HashSet<CANChannelId>(info.CANChannelInfos.Keys);
            settings.CANExportSettings.ExportedFrameTypes = new HashSet<CANFrameType>((CANFrameType[])Enum.GetValues(typeof(CANFrameType)));
            filter?.Invoke(settings);

            ConvertingResult result;
            using (var log = new LogFileWrapper(info.FilePath))
            using (var csv = new ExportedFileWrapper(Path.Combine(dir, "out.csv")))
                result = new LogFileConverter().ConvertAsync(info, log, settings, csv, new Progress<int>()).Result;
            var rows = File.ReadAllLines(Path.Combine(dir, "out.csv")).Select(line => line.Split(';')).ToArray();
            return (info, result, rows);
        }

        [Fact]
        public void LogFileIsConvertedToCsvWhoseCellsStandUnderTheirHeaders()
        {
            var (info, result, rows) = Convert();

            Assert.Equal(6, info.TotalValidMessagesCount);
            Assert.Equal((1L, 1L), (info.MessagesWithReadingErrorsCounter.Count, info.UnsupportedMessagesCounter.Count));
            Assert.True(result.Success);
            Assert.Equal(6, result.NumMessagesExported);
            Assert.Equal(7, rows.Length);
            Assert.All(rows, row => Assert.Equal(22, row.Length));

            var header = rows[0].ToList();
            string Cell(int row, string column) => rows[row][header.IndexOf(column)];

            Assert.Equal(("Fast", "RX", "5", "3", "3", "0x01 0x02 0x03"),
                (Cell(1, "Type"), Cell(1, "Direction"), Cell(1, "CRC"), Cell(1, "Status"), Cell(1, "Nibble Count"), Cell(1, "Serial Data")));
            Assert.Equal(("Framing", "DataNibble0"), (Cell(2, "Error Type"), Cell(2, "CRC")));
            Assert.Equal(("TX", "7", "291", ""), (Cell(3, "Direction"), Cell(3, "Slow CH ID"), Cell(3, "Slow Data"), Cell(3, "Fast CH-Message Code")));
            Assert.Equal("CRC", Cell(4, "Error Type"));
            Assert.Equal(("0", "1", "1", "0", "1", "0x18DA00F1", "3", "0xAA 0xBB 0xCC"),
                (Cell(5, "Flag: RTR"), Cell(5, "Flag: FDF"), Cell(5, "Flag: BRS"), Cell(5, "Flag: ESI"), Cell(5, "Flag: EXT"), Cell(5, "CAN-ID"), Cell(5, "DLC"), Cell(5, "Data")));
            Assert.Equal(("CANFDError", "", ""), (Cell(6, "Type"), Cell(6, "Direction"), Cell(6, "Fixed 0xF1")));
            Assert.NotEqual("", Cell(6, "Error Type"));
            Assert.Equal("0:00:01.500000", Cell(1, "C-Time 1h"));
        }

        [Fact]
        public void ChannelAndFrameTypeFiltersLeaveTheOtherMessagesOut()
        {
            var (_, result, rows) = Convert(settings =>
            {
                settings.SENTExportSettings.ExportedChannels = new HashSet<ChannelId> { ChannelId.Channel1 };
                settings.SENTExportSettings.ExportedFrameTypes = new HashSet<SENTFrameType> { SENTFrameType.Fast, SENTFrameType.Slow, SENTFrameType.FastError };
                settings.CANExportSettings.ExportedFrameTypes = new HashSet<CANFrameType> { CANFrameType.CANFDError };
            });

            Assert.Equal((3L, 3L), (result.NumMessagesExported, result.TotalNumMessagesToExport));
            Assert.Equal(new[] { "Fast", "Slow", "CANFDError" }, rows.Skip(1).Select(row => row[3]));
        }
    }
}
