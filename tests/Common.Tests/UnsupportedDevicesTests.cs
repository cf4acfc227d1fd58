using System.Linq;
using Brarivik.Protocols.Mtxp.UnsupportedDevices;
using Xunit;

namespace Common.Tests
{
    public class UnsupportedDevicesTests
    {
        [Theory]
        [InlineData(17891610u, 0u, "FXEN-IP-DN-CS30007")]
        [InlineData(17891609u, 8414981u, "FXEN-OM16-0001-IP-CS30007")]
        [InlineData(22085666u, 8415573u, "FGEN-XSG16-5001")]
        public void DeviceIsFoundByBothIdentifiers(uint deviceId, uint moduleId, string model)
        {
            var found = UnsupportedDevices.DeviceListForMtxpSearch.Where(d => d.Item2 == deviceId && d.Item3 == moduleId).ToList();

            Assert.Equal(model, Assert.Single(found).Item1);
        }
    }
}
