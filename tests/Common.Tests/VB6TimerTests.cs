using System.Threading;
using Brarivik.VB6.Timer;
using Xunit;

namespace Common.Tests
{
    public class VB6TimerTests
    {
        [Fact]
        public void RaisesItsEventAfterTheTime()
        {
            var timer = new VB6Timer();
            var fired = new ManualResetEventSlim();
            int firedId = 0;
            string firedInfo = null;
            timer.NotifyEvent += (id, info) => { firedId = id; firedInfo = info; fired.Set(); };

            var timerId = timer.SetTimer(50, "poll");

            Assert.True(fired.Wait(5000));
            Assert.Equal(timerId, firedId);
            Assert.Equal("poll", firedInfo);
        }

        [Fact]
        public void KilledTimerDoesNotFire()
        {
            var timer = new VB6Timer();
            var fired = 0;
            timer.NotifyEvent += (id, info) => Interlocked.Increment(ref fired);

            timer.KillTimer(timer.SetTimer(200, "poll"));

            Thread.Sleep(500);
            Assert.Equal(0, fired);
        }
    }
}
