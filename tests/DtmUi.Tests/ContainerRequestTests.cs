using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Fdt2.Ui.PluginContainer.Communication;
using Xunit;

namespace DtmUi.Tests
{
    [Collection("Module")]
    public class ContainerRequestTests
    {
        private readonly ModuleFixture _db;

        public ContainerRequestTests(ModuleFixture db) { _db = db; }

        [Theory]
        [InlineData("Ch1;Settings;Length", "Ch1", "Settings", "Length")]
        [InlineData("Ch1;Settings", "Ch1", "Settings", null)]
        [InlineData("Ch1", "Ch1", null, null)]
        public void ParameterRequest_SplitsChannelGroupAndParameterOfThePath(string path, string channel, string group, string parameter)
        {
            var request = new ParameterRequest(path);
            Assert.Equal(new[] { channel, group, parameter }, new[] { request.ChannelId, request.GroupId, request.ParameterId });
        }

        [Theory]
        [InlineData("Ch1;Settings;Length;x")]
        [InlineData("Ch1;Settings")]
        public void WriteParameterRequest_NeedsExactlyAParameterPath(string path)
        {
            Assert.Throws<ParameterRequestArgumentException>(() => new WriteParameterRequest(path, "1"));
        }

        [Fact]
        public void ReadRequest_CollectsTheParametersOfItsPathsInOrder()
        {
            var request = new ReadRequest
            {
                Paths = new List<ParameterRequest> { new ParameterRequest("Ch1;Settings;Price"), new ParameterRequest("Ch1;Info") }
            };
            var parameters = request.GetRequestedParameterAsDictionary(_db.LoadModule());
            Assert.Equal(new[] { "Price", "Name", "Temperature" }, parameters.Keys);
        }
    }
}
