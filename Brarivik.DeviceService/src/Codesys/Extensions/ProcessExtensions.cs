/*
 * Waits asynchronously for a process to exit and returns its exit code, with optional
 * cancellation. The Exited handler is subscribed before HasExited is checked, so an exit that
 * happens in between still completes the wait, and the handler is removed on every path.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Brarivik.DeviceService.Codesys.Extensions
{
    public static class ProcessExtensions
    {
        public static async Task<int> MyWaitForExitAsync(this Process process, CancellationToken cancellationToken = default)
        {
            // RunContinuationsAsynchronously keeps the awaiting code from running inline on the
            // thread that raises Exited.
            var tcs = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);

            try
            {
                // Setting this throws InvalidOperationException for a process that has already
                // exited; that case is ignored because the HasExited check below completes the
                // task.
                process.EnableRaisingEvents = true;
            }
            catch (InvalidOperationException) when (process.HasExited)
            {

            }

            // Cancelling faults the await with a cancellation exception but leaves the process
            // running; the registration is disposed when the method returns.
            using (var registration = cancellationToken.Register(() => tcs.TrySetCanceled()))
            {
                void ProcessExitedEventHandler(object sender, EventArgs e) => tcs.TrySetResult(process.ExitCode);

                process.Exited += ProcessExitedEventHandler;

                try
                {
                    // TrySetResult tolerates the event handler having completed the task first.
                    if (process.HasExited)
                    {
                        tcs.TrySetResult(process.ExitCode);
                    }

                    return await tcs.Task.ConfigureAwait(false);
                }
                finally
                {
                    process.Exited -= ProcessExitedEventHandler;
                }
            }
        }
    }
}
