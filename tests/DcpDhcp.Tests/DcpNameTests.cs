using Brarivik.Protocols.Dcp;
using Brarivik.Protocols.Dcp.Enums;
using Xunit;

namespace DcpDhcp.Tests
{
    public class DcpNameTests
    {
        [Theory]
        [InlineData("device-1.line", DcpStatusId.IdNotSet)]
        [InlineData("", DcpStatusId.IdNameTooLong)]
        [InlineData("Device", DcpStatusId.IdNameWithInvalidCharacters)]
        [InlineData("a..b", DcpStatusId.IdNameWithTooLongLabel)]
        [InlineData("-a", DcpStatusId.IdNameWrongFirstCharacter)]
        [InlineData("a.b-", DcpStatusId.IdNameWrongLastCharacter)]
        [InlineData("port-001.x", DcpStatusId.IdNameWithWrongBeginning)]
        [InlineData("192.168.1.1", DcpStatusId.IdNameWithIpFormat)]
        [InlineData("1abc", DcpStatusId.IdNameWithNumericStartingLabel)]
        public void NameRules(string name, DcpStatusId expected)
        {
            Assert.Equal(expected, DcpCommunication.CheckName(name).DcpStatusId);
        }
    }
}
