using System.Collections.Generic;
using System.Threading;
using Brarivik.Common.ActionQueue;
using Xunit;

namespace Common.Tests
{
    public class ActionQueueTests
    {
        [Fact]
        public void RunsEnqueuedJobsInOrder()
        {
            var done = new List<int>();
            var allDone = new ManualResetEventSlim();
            using (var queue = new ActionQueue<int>(10))
            {
                for (var i = 1; i <= 3; i++)
                {
                    queue.Enqueue(n => { lock (done) done.Add(n); if (n == 3) allDone.Set(); }, i);
                }
                Assert.True(allDone.Wait(5000));
            }
            Assert.Equal(new[] { 1, 2, 3 }, done);
        }

        [Fact]
        public void RunsOneJobAtATime_WhenAJobOutlastsTheInterval()
        {
            int running = 0, overlaps = 0;
            var allDone = new CountdownEvent(3);
            using (var queue = new ActionQueue<int>(10))
            {
                for (var i = 0; i < 3; i++)
                    queue.Enqueue(_ => { if (Interlocked.Increment(ref running) > 1) Interlocked.Increment(ref overlaps); Thread.Sleep(100); Interlocked.Decrement(ref running); allDone.Signal(); }, i);
                Assert.True(allDone.Wait(5000));
            }
            Assert.Equal(0, overlaps);
        }

        [Fact]
        public void CancelDropsJobsStillQueued()
        {
            var ran = 0;
            using (var queue = new ActionQueue<int>(200))
            {
                queue.Enqueue(_ => Interlocked.Increment(ref ran), 0);
                queue.Enqueue(_ => Interlocked.Increment(ref ran), 0);
                queue.CancelEnqueuedActions();
                Thread.Sleep(500);
            }
            Assert.Equal(0, ran);
        }
    }
}
