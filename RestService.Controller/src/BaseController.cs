using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Multilanguage;
using RestService.User;

namespace RestService.Controller
{
    /// <summary>
    /// Base of the REST controllers: login check, the services per session, language, errors and log.
    /// </summary>
    public abstract class BaseController : ApiController, Extensions.IBrarivikCommonLogging
    {
        /// <summary>
        /// Services by type and session; a service keeps its state (scan results) across requests.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, BaseService> Services =
            new ConcurrentDictionary<Tuple<Type, string>, BaseService>();

        /// <summary>
        /// The first language of the request's Accept-Language header, else the UI culture.
        /// </summary>
        protected LanguageType CurrentLanguage
        {
            get
            {
                var language = Request?.Headers.AcceptLanguage.OrderByDescending(l => l.Quality ?? 1).FirstOrDefault();
                if (language != null)
                {
                    try
                    {
                        return Localized.GetLanguageFromCulture(new CultureInfo(language.Value));
                    }
                    catch (CultureNotFoundException)
                    {
                    }
                }
                return Localized.GetLanguageFromCulture(CultureInfo.CurrentUICulture);
            }
        }

        protected void CheckAccess(SessionIdJson json)
        {
            CheckAccess(json?.SessionId);
        }

        /// <summary>
        /// Refuses the request (401) unless sessionId is a session of the login that has not timed out.
        /// </summary>
        protected void CheckAccess(string sessionId)
        {
            if (!Guid.TryParse(sessionId, out var id) || UserService.Instance.CheckAccess(id) == null)
            {
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.Unauthorized,
                    LocalizeMessage("msgSessionInvalid")));
            }
        }

        protected T GetService<T>(LanguageType language, string sessionId = "") where T : BaseService, new()
        {
            var service = Services.GetOrAdd(Tuple.Create(typeof(T), sessionId ?? ""), key => new T());
            service.CurrentLanguage = language;
            return (T)service;
        }

        protected T DoInAction<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception ex) when (!(ex is HttpResponseException))
            {
                throw Failure(ex);
            }
        }

        protected async Task<T> DoInActionAsync<T>(Func<Task<T>> action)
        {
            try
            {
                return await action();
            }
            catch (Exception ex) when (!(ex is HttpResponseException))
            {
                throw Failure(ex);
            }
        }

        private HttpResponseException Failure(Exception ex)
        {
            LogException(ex);
            return new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.InternalServerError, ex.Message));
        }

        /// <summary>
        /// The request body as text.
        /// </summary>
        protected Task<string> GetJsonStringFromResponse()
        {
            return Request.Content.ReadAsStringAsync();
        }

        protected string LocalizeMessage(string key, params object[] args)
        {
            return Localized.Message(CurrentLanguage, key, args);
        }

        protected void LogString(string message, LogLevel level = LogLevel.Info)
        {
            Extensions.LogExtensions.LogString(this, message, (Extensions.LogLevel)level);
        }

        protected void LogException(Exception ex)
        {
            Extensions.LogExtensions.LogException(this, ex);
        }
    }
}
