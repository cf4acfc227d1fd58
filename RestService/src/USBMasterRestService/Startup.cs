/*
 * Builds the OWIN pipeline for the self-hosted web server. It adds CORS, Web API with attribute
 * and convention routes, a root redirect to index.html, and Swagger in debug builds. Static files
 * come from the WebRoot folder if it exists, otherwise from the flash image. The host must set the
 * static fields before Configuration runs. Startup errors are logged and their message is stored
 * in ErrorWhileStarting instead of being thrown.
 */
using Microsoft.Owin.FileSystems;

namespace USBMasterRestService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http;

    using Microsoft.Owin;
    using Microsoft.Owin.Cors;
    using Microsoft.Owin.StaticFiles;

    using Owin;

    using RestService;
    using RestService.Extensions;

    using Swashbuckle.Application;

    using Brarivik.DeviceService.Base;


    public class Startup : IBrarivikCommonLogging
    {
        public static string AppName = "";
        public static string AppNameShort = "";
        public static string WebRoot = ".";
        
        /// <summary>
        /// Read only when the WebRoot folder is missing.
        /// </summary>
        public static byte[] FlashBytes;
        public static string[] Adapters;
        /// <summary>
        /// Stays empty when startup succeeds; otherwise holds the message of the exception that
        /// stopped configuration.
        /// </summary>
        public static string ErrorWhileStarting = "";

        public void Configuration(IAppBuilder appBuilder)
        {
            try
            {
                this.LogString("Startup-Configuration starts ...");
                // Hands the adapter list to the base service before any controller can run.
                BaseIbtpService.Adapters = Adapters;

                // Configure Web API for self-host. 
                appBuilder.UseCors(CorsOptions.AllowAll);

                var config = new HttpConfiguration();

                // The replacement resolver drops the DHCP plugin assemblies while DHCP is
                // disabled, so their controllers are not registered.
                config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new CustomAssemblyResolver());
                    //this is necessary to find all controllers including ours

                config.MapHttpAttributeRoutes();
                // Routes are matched in order, so the specific serialport and serverbase templates
                // must come before the generic DefaultApi template, which would otherwise treat
                // their segments as controller and parameters.
                config.Routes.MapHttpRoute(
                    "SerialApi",
                    "api/serialport/{action}/{sessionId}/{port}/{channel}/{cmd}/{data}",
                    new { sessionId = RouteParameter.Optional, port = RouteParameter.Optional, action = RouteParameter.Optional, channel = RouteParameter.Optional, cmd = RouteParameter.Optional, data = RouteParameter.Optional, controller = "serialport" });

                config.Routes.MapHttpRoute(
                    "ServerApi",
                    "api/serverbase/{action}/{param1}/{param2}",
                    new { controller = "serverbase", param1 = RouteParameter.Optional, param2 = RouteParameter.Optional });

                config.Routes.MapHttpRoute(
                    "DefaultApi",
                    "api/{controller}/{action}/{sessionId}/{channel}/{idx}/{subindex}/{data}",
                    new { sessionId = RouteParameter.Optional, channel = RouteParameter.Optional, idx = RouteParameter.Optional, subindex = RouteParameter.Optional, data = RouteParameter.Optional }
                    );
                // The empty template matches only the site root, and its handler redirects that
                // request to index.html.
                config.Routes.MapHttpRoute(
                    name: "Start",
                    routeTemplate: "",
                    defaults: null,
                    constraints: null,
                    handler: new RedirectHandler("index.html"));

                //NOTE: SWAGGER is intended for DEBUG only
                try
                {
                    // EnableSwagger carries Conditional("DEBUG"), so this call is removed from
                    // non-debug builds and the guard only matters in debug.
                    EnableSwagger(config);
                }
                catch (Exception ex)
                {
                    // InnerException may be null, in which case nothing follows the text.
                    this.LogString(String.Format("Unable to start Swagger Application. Due to locked resources! {0}", ex.InnerException), LogLevel.Error);
                    this.LogException(ex);
                }

                // Web API is registered before the static files, so API routes are tried first.
                appBuilder.UseWebApi(config);


                if (Directory.Exists(WebRoot))
                {
                    // Path.Combine with one argument returns it unchanged.
                    var fileSystem = new PhysicalFileSystem(Path.Combine(WebRoot));

                    var options = new StaticFileOptions
                    {
                        RequestPath = PathString.Empty,
                        FileSystem = fileSystem,
                        ServeUnknownFileTypes = true,
                        OnPrepareResponse = context =>Console.WriteLine("Access to "+context.File.PhysicalPath),
                    };
                    appBuilder.UseStaticFiles(options);
                }
                else
                {
                    // Without a WebRoot folder, content comes from the flash image, and types come
                    // from the SPI classification.
                    var options = new StaticFileOptions
                    {
                        RequestPath = PathString.Empty,
                        FileSystem = new FlashFileSystem(FlashBytes),
                        ContentTypeProvider = new FlashContentTypeProvider(),
                        OnPrepareResponse = (context) =>
                        {
                        }
                    };
                    appBuilder.UseStaticFiles(options);
                }

                InitialIbtpScan();
                this.LogString("Startup-Configuration finished");
            }
            catch (Exception ex)
            {
                // Any failure during configuration ends up here, leaving the pipeline partly
                // built.
                this.LogString("Error in TAS webserver startup", LogLevel.Error);
                this.LogException(ex);
                ErrorWhileStarting = ex.Message;
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private static void EnableSwagger(HttpConfiguration config)
        {
            config.EnableSwagger(c =>
            {
                // Every XML file in the base directory is fed to Swagger as documentation.
                var xmls = GetAllXmls();
                c.SingleApiVersion("v1", AppName + " API");

                foreach (var xml in xmls)
                {
                    c.IncludeXmlComments(xml);
                }
            }).EnableSwaggerUi();
        }

        static List<string> GetAllXmls()
        {
            var baseDirectory = AppContext.BaseDirectory;
            var allXmls = new List<string>();

            var directory = new DirectoryInfo(baseDirectory);

            allXmls.AddRange(directory.GetFiles("*.xml").Select(fi => fi.FullName));

            // Duplicates are removed, and the list is sorted in descending order, which fixes the
            // order the comment files are included.
            return allXmls.Distinct().OrderByDescending(s => s).ToList();
        }

        private void InitialIbtpScan()
        {
        }
    }
}
