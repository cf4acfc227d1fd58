/*
 * Serves HTTP endpoints that check a remote update source, install the latest package over the
 * running program and restart it. A check reads a JSON descriptor, picks an info file by language,
 * downloads that changelog and returns it as Base64 along with the versions, the download URL and
 * whether installing is allowed. Install repeats the same lookup, renames the current executable
 * to a .bak file, then streams the zip and extracts every entry into the executable's folder. The
 * host assigns the static CurrentExe, ProgramVersion and RestartAction; install returns false
 * while CurrentExe is empty.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web.Http;
using Multilanguage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestService.Main;
using Brarivik.DeviceService.Base.Model;

namespace RestService.Controller
{
    public class UpdateController : BaseController
    {
        /// <summary>
        /// Invoked directly by RestartServer, which gives the host its way to restart after an
        /// install.
        /// </summary>
        public static Action RestartAction { get; set; }

        public static string ProgramVersion = "";
        public static string CurrentExe = "";

        /// <summary>
        /// Where the update files are; the setting UpdateUrl (appSettings of the program's .config) points elsewhere.
        /// </summary>
        private static string UpdateUrl = ConfigurationManager.AppSettings["UpdateUrl"] ?? "http://updates.example/media/sw_updt/web20/taste";


        [HttpPost]
        [Route("api/update/check")]
        public async Task<CheckUpdateResult> CheckForUpdate([FromBody] CheckForUpdateJson json)
        {
            return await DoInActionAsync(async () =>
            {
                return await GetUpdateInfo(json, CurrentLanguage);
            });
        }

        private async Task<CheckUpdateResult> GetUpdateInfo(CheckForUpdateJson json, LanguageType currentLanguage)
        {
            using (var hc = new HttpClient())
            {
                // With CheckBetaVersion set, the descriptor URL becomes UpdateUrl +
                // "/trayserver-beta.json"; otherwise it is UpdateUrl + "/trayserver.json".
                var beta = json.CheckBetaVersion ? "-beta" : "";

                var updateJson = await hc.GetStringAsync(UpdateUrl + "/trayserver" + beta + ".json");
                var updateStrings = JsonConvert.DeserializeObject(updateJson) as JObject;

                string info = null;
                try
                {
                    // German reads info_De and every other language reads info_En; an empty
                    // result, or a logged failure while reading, falls through to the generic
                    // "info" key below.
                    switch (currentLanguage)
                    {
                        case LanguageType.German:
                            info = updateStrings.Value<string>("info_De");
                            break;

                            case LanguageType.English:
                            default:
                            info = updateStrings.Value<string>("info_En");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    info = null;
                }

                if (string.IsNullOrEmpty(info))
                {
                    info = updateStrings.Value<string>("info");
                }

                string filename = updateStrings.Value<string>("file");

                string version = updateStrings.Value<string>("version");

                // The info value names a file relative to UpdateUrl, and its raw bytes are
                // returned as Base64.
                var changelog = await hc.GetByteArrayAsync(UpdateUrl + "/" + info);
                // Installing is offered only when the running executable's name ends in tas.exe,
                // compared case-insensitively, and a probe file can be written into its folder.
                var installAllowed = CurrentExe.ToLower().EndsWith("tas.exe");
                if (!hasWriteAccessToFolder(Path.GetDirectoryName(CurrentExe)))
                {
                    installAllowed = false;
                }
                
                return new CheckUpdateResult
                {
                    ChangeLog = Convert.ToBase64String(changelog),
                    ActualVersion = ProgramVersion,
                    AvailableVersion = version,
                    DownloadUrl = UpdateUrl + "/" + filename,
                    Filename = filename,
                    CanInstallExe = installAllowed
                };
            }
        }

        [HttpPost]
        [Route("api/update/install")]
        public async Task<bool> InstallLatestUpdate([FromBody] CheckForUpdateJson json)
        {
            return await DoInActionAsync(async () =>
            {
                if (String.IsNullOrEmpty(CurrentExe))
                {
                    return false;
                }
                var updateInfo = await GetUpdateInfo(json, CurrentLanguage);

                var folder = Path.GetDirectoryName(CurrentExe);
                var filename = Path.GetFileNameWithoutExtension(CurrentExe);
                var backupExe = Path.Combine(folder, (filename + ".bak"));
                // Clears any older backup first, because File.Move throws when its destination
                // already exists.
                File.Delete(backupExe);

                try
                {
                    if (File.Exists(CurrentExe))
                    {
                        File.Move(CurrentExe, backupExe);
                    }
                }
                catch (Exception ex)
                {
                    // A failed rename is only logged, and extraction still runs; it then depends
                    // on deleting the old file inside DownloadAndUnzip.
                    LogString("Ignore - Error while moving executable " + CurrentExe + " to " + backupExe, LogLevel.Debug);
                    LogException(ex);
                }

                await DownloadAndUnzip(updateInfo.DownloadUrl, folder);

                return true;
            });
        }

        /// <summary>
        /// Writes and removes a probe file: reading the folder's access rules tells nothing of the
        /// right to write (and is not supported on Mono).
        /// </summary>
        private bool hasWriteAccessToFolder(string folderPath)
        {
            try
            {
                var probe = Path.Combine(folderPath, Path.GetRandomFileName());
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // Only these two exception types mean no write access; any other exception
                // propagates to GetUpdateInfo.
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        private async Task DownloadAndUnzip(string downloadUrl, string folder)
        {
            using (var hc = new HttpClient())
            {
                // download zip file.
                Stream remoteUpdateZip = await hc.GetStreamAsync(downloadUrl);
                var archive = new ZipArchive(remoteUpdateZip);

                foreach(var entry in archive.Entries)
                {
                    // Entry paths keep their folder part, so for example an entry named lib/a.dll
                    // lands in folder\lib\a.dll.
                    var newFile = Path.Combine(folder, entry.FullName);
                    if (File.Exists(newFile))
                    {
                        // Existing files are deleted first because ExtractToFile without the
                        // overwrite flag throws when the target exists.
                        File.Delete(newFile);
                    }
                    entry.ExtractToFile(newFile);
                }
            }
        }

        [HttpPost]
        [Route("api/update/restart")]
        public async Task<bool> RestartServer([FromBody] CheckForUpdateJson json)
        {
            // Runs synchronously, so true is returned only after RestartAction itself returns.
            RestartAction();
            return true;
        }

        [HttpPost]
        [Route("api/update/implemented")]
        public bool UpdateImplemented([FromBody] SessionIdJson json)
        {
            // Always answers true, whatever session id is sent.
            return true;
        }

    }
}
