using System;
using System.IO;
using Brarivik.Common.Logging;
using Brarivik.Common.Logging.SimpleLogger;
using Xunit;

namespace Common.Tests
{
    public class SimpleFileLoggerTests : IDisposable
    {
        private class Job { }

        private readonly Func<Type, ILog> _instantiate = LogManager.InstantiateLoggerFunc;
        private readonly string _file = Path.Combine(Path.GetTempPath(), "simplelog-" + Guid.NewGuid().ToString("N") + ".txt");

        public void Dispose()
        {
            SimpleFileLogger.LogFilename = "";
            LogManager.InstantiateLoggerFunc = _instantiate;
            File.Delete(_file);
        }

        [Fact]
        public void WritesTheLogAndHalvesItPastItsSizeLimit()
        {
            // Set up as TrayServer's StartLogger does.
            SimpleFileLogger.MaxLength = 2000;
            SimpleFileLogger.LogFilename = _file;
            SimpleFileLogger.UptoLevel = LogLevel.Info;
            SimpleFileLogger.LogInit("header");
            LogManager.InstantiateLoggerFunc = t => new SimpleFileLogger(t);
            var log = LogManager.GetLogger(typeof(Job));

            log.Info("first message");
            log.Debug("below the level");
            var text = File.ReadAllText(_file);
            Assert.StartsWith("header", text);
            Assert.Contains("[Info-Job]: first message", text);
            Assert.DoesNotContain("below the level", text);

            for (var i = 0; i < 60; i++)
            {
                log.Warn("message number " + i);
            }
            text = File.ReadAllText(_file);
            Assert.Contains("<log reduced at", text);
            Assert.DoesNotContain("first message", text);
            Assert.Contains("message number 59", text);
            Assert.True(new FileInfo(_file).Length < 2000 + 100);
        }
    }
}
