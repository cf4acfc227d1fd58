extern alias serialdebus;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using serialdebus::Brarivik.Protocols.DeBus;
using Xunit;

namespace MtxpServices.Tests
{
    public class DeBusSerialTests
    {
        [Fact]
        public void Handling_OverPtyPair_WritesACommandAndFindsTheReadersAnswer()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "debus-" + Guid.NewGuid().ToString("N"))).FullName;
            var socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={dir}/client pty,raw,echo=0,link={dir}/reader") { UseShellExecute = false });
            var reader = new DeBusReader.Reader { Address = 0x21 };
            try
            {
                var end = DateTime.Now.AddSeconds(5);
                while (!(File.Exists($"{dir}/client") && File.Exists($"{dir}/reader")) && DateTime.Now < end)
                    Thread.Sleep(20);
                reader.ServeSerial($"{dir}/reader");
                using (var handling = new DeBusMessageHandling())
                {
                    Assert.True(handling.SetComPortName($"{dir}/client"));
                    Assert.True(handling.SetBaudRate(115200));
                    Assert.True(handling.Open());
                    Assert.True(handling.Write(new DeBusMessage { Destination = 0x21, Source = 7, Command = 2 }));

                    var answer = handling.Find(7, 3000);
                    Assert.NotNull(answer);
                    Assert.Equal(DeBusMessage.DeBusMsgType.DeBusResponse, answer.MsgType);
                    Assert.Equal(0x21, answer.Source);
                    Assert.Equal(2, answer.Command);
                    Assert.Equal(0, answer.Error);
                    Assert.Equal(BitConverter.GetBytes(12345678), new ArraySegment<byte>(answer.Data, 0, 4));
                    handling.Close();
                }
            }
            finally
            {
                socat.Kill();
                socat.WaitForExit(5000);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Handling_KeepsDeliveringAfterAHandlerThrows()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "debus-" + Guid.NewGuid().ToString("N"))).FullName;
            var socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={dir}/client pty,raw,echo=0,link={dir}/reader") { UseShellExecute = false });
            var reader = new DeBusReader.Reader { Address = 0x21 };
            try
            {
                var end = DateTime.Now.AddSeconds(5);
                while (!(File.Exists($"{dir}/client") && File.Exists($"{dir}/reader")) && DateTime.Now < end)
                    Thread.Sleep(20);
                reader.ServeSerial($"{dir}/reader");
                using (var handling = new DeBusMessageHandling())
                {
                    var delivered = 0;
                    handling.OnDeBusMessageReceived += (s, e) => { Interlocked.Increment(ref delivered); throw new InvalidOperationException("handler fault"); };
                    Assert.True(handling.SetComPortName($"{dir}/client"));
                    Assert.True(handling.SetBaudRate(115200));
                    Assert.True(handling.Open());
                    for (var i = 0; i < 2; i++)
                    {
                        Assert.True(handling.Write(new DeBusMessage { Destination = 0x21, Source = 7, Command = 2 }));
                        Assert.NotNull(handling.Find(7, 3000));
                    }
                    end = DateTime.Now.AddSeconds(3);
                    while (Volatile.Read(ref delivered) < 2 && DateTime.Now < end)
                        Thread.Sleep(20);
                    Assert.Equal(2, delivered);
                    handling.Close();
                }
            }
            finally
            {
                socat.Kill();
                socat.WaitForExit(5000);
                Directory.Delete(dir, true);
            }
        }

        [Theory]
        [InlineData(new byte[0])]
        [InlineData(new byte[] { 0xF8, 0xFB, 0xFD, 0xFE, 0x00, 0x41 })]
        public void Converter_DecodesTheFrameItEncodes(byte[] data)
        {
            var queue = new ConcurrentQueue<DeBusMessage>();
            var responses = new List<DeBusMessage>();
            var converter = new DeBusMessageConverter(queue, responses);
            var frame = converter.EncodeCommandFrame(new DeBusMessage { Destination = 0x3F, Source = 9, Command = 0x27, Data = data });

            // Delivered in two reads, as a serial line may split it.
            converter.ReceiveRawData(frame.Take(5).ToArray());
            converter.ReceiveRawData(frame.Skip(5).ToArray());

            Assert.True(queue.TryDequeue(out var decoded));
            Assert.Equal(DeBusMessage.DeBusMsgType.DeBusRequest, decoded.MsgType);
            Assert.Equal(0x3F, decoded.Destination);
            Assert.Equal(9, decoded.Source);
            Assert.Equal(0x27, decoded.Command);
            Assert.Equal(data, decoded.Data);
            Assert.Empty(responses);
        }
    }
}
