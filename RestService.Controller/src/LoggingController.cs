using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using RestService.User;

namespace RestService.Controller
{
    /// <summary>
    /// The browser's first call: it logs the client in and reports the connected browser.
    /// </summary>
    public class LoggingController : BaseController
    {
        /// <summary>
        /// Raised with the client's address and user agent when a browser connects.
        /// </summary>
        public static event Action<string> OnBrowserConnected;

        /// <summary>
        /// POST api/logging/connect with the login name as body; answers the session id that the
        /// other calls carry as SessionId.
        /// </summary>
        [HttpPost, ActionName("connect")]
        public async Task<string> Connect()
        {
            var login = await GetJsonStringFromResponse();
            if (string.IsNullOrWhiteSpace(login))
                login = ClientAddress;

            var sessionId = UserService.Instance.Login(login);

            var agent = Request.Headers.UserAgent.Any() ? Request.Headers.UserAgent.ToString() : "unknown browser";
            OnBrowserConnected?.Invoke(string.Format("{0} ({1}), login {2}", ClientAddress, agent, login));

            return sessionId.ToString();
        }

        private string ClientAddress
        {
            get
            {
                object env;
                if (Request.Properties.TryGetValue("MS_OwinEnvironment", out env) &&
                    env is System.Collections.Generic.IDictionary<string, object> owin &&
                    owin.TryGetValue("server.RemoteIpAddress", out var address))
                {
                    return address as string;
                }
                return Request.RequestUri.Host;
            }
        }
    }
}
