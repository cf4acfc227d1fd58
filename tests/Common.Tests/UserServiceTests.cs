using System.Net.NetworkInformation;
using System.Threading;
using RestService.User;
using Xunit;

namespace Common.Tests
{
    public class UserServiceTests
    {
        private static readonly PhysicalAddress Mac = PhysicalAddress.Parse("00-07-46-01-02-03");

        [Fact]
        public void LoginRenewAndExpiry()
        {
            var service = new UserService { Timeout = 2000 };
            var id = service.Login("browser");
            Assert.Equal(id, service.Login("browser"));

            Thread.Sleep(1200);
            Assert.True(service.RenewLogin(id));
            Thread.Sleep(1200);
            Assert.NotNull(service.CheckAccess(id));

            Thread.Sleep(2500);
            Assert.Null(service.CheckAccess(id));
            Assert.False(service.RenewLogin(id));
            Assert.NotEqual(id, service.Login("browser"));
        }

        [Fact]
        public void WriteLockIsHeldPerMacByOneSession()
        {
            var service = new UserService { Timeout = 300 };
            var first = service.Login("a");
            var second = service.Login("b");

            Assert.True(service.SetWriteLock(first, Mac));
            Assert.False(service.SetWriteLock(second, Mac));
            Assert.False(service.ReleaseWriteLock(second, Mac));
            Assert.True(service.CheckWriteLock(second, Mac));
            Assert.True(service.SetWriteLock(second, PhysicalAddress.Parse("00-07-46-01-02-04")));

            // A session holding a lock does not time out.
            Thread.Sleep(400);
            Assert.True(service.ReleaseWriteLock(first, Mac));
            Assert.False(service.CheckWriteLock(second, Mac));
            Assert.True(service.SetWriteLock(second, Mac));
        }
    }
}
