using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Hardware.ComPort;
using Xunit;

namespace Common.Tests
{
    public class ComPortTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pty-" + Guid.NewGuid().ToString("N"));
        private readonly Process _socat;

        public ComPortTests()
        {
            Directory.CreateDirectory(_dir);
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={_dir}/ttyA pty,raw,echo=0,link={_dir}/ttyB") { UseShellExecute = false });
            for (var i = 0; i < 50 && !(File.Exists(_dir + "/ttyA") && File.Exists(_dir + "/ttyB")); i++)
            {
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void OpensWritesAndReceivesOnAPtyPair()
        {
            using (var comPort = new ComPort())
            using (var peerIn = new FileStream(_dir + "/ttyB", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (var peerOut = new FileStream(_dir + "/ttyB", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                var received = new MemoryStream();
                var gotAll = new ManualResetEventSlim();
                comPort.OnDataReceived += (s, e) => { lock (received) { received.Write(e.ReceiveData, 0, e.ReceiveData.Length); if (received.Length >= 3) gotAll.Set(); } };

                Assert.True(comPort.SetComPortName(_dir + "/ttyA"));
                Assert.True(comPort.SetBaudRate(115200));
                Assert.True(comPort.Open());

                Assert.True(comPort.Write(new byte[] { 0x10, 0x20, 0x30 }));
                var buffer = new byte[3];
                var read = Task.Run(() =>
                {
                    for (var count = 0; count < 3;)
                    {
                        count += peerIn.Read(buffer, count, 3 - count);
                    }
                });
                Assert.True(read.Wait(3000));
                Assert.Equal(new byte[] { 0x10, 0x20, 0x30 }, buffer);

                peerOut.Write(new byte[] { 0xA5, 0x5A, 0x01 }, 0, 3);
                peerOut.Flush();
                Assert.True(gotAll.Wait(3000));
                Assert.Equal(new byte[] { 0xA5, 0x5A, 0x01 }, received.ToArray());

                Assert.True(comPort.Close());
            }
        }

        [Fact]
        public void OpenOfAMissingPortReportsTheError()
        {
            using (var comPort = new ComPort())
            {
                string error = null;
                comPort.OnErrorMessageReceived += (s, e) => error = e.ErrorMessagesList[0];
                comPort.SetComPortName(_dir + "/none");

                Assert.False(comPort.Open());
                Assert.NotNull(error);
            }
        }
    }
}
