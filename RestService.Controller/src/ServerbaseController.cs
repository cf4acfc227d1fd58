/*
 * Serves Web API actions that report the user's domain and keep a string key-value store,
 * persisted as JSON under the roaming application data folder. The static constructor loads the
 * saved map once. "storeset" writes one key and rewrites the whole file, and "storeget" reads one
 * key, both under a shared lock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using System.IO;

namespace RestService.Controller
{
    public class ServerbaseController : BaseController
    {
       
        public static event Action<string> Notification;

        /// <summary>
        /// One map shared by every request and instance; it is replaced at startup and on each
        /// store set.
        /// </summary>
        static Dictionary<string, string> tempval = new Dictionary<string, string>();

        /// <summary>
        /// Guards the map and the file write together, so readers never see a half-updated map.
        /// </summary>
        static readonly object tempvalLock = new object();

        /// <summary>
        /// Runs once before first use; a missing or unreadable file leaves the store empty, because
        /// the catch discards the error.
        /// </summary>
        static ServerbaseController()
        {
            try
            {
                
                string jsonpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "TrayServer", "TrayServer.json");
                if (File.Exists(jsonpath))
                {
                    tempval = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(jsonpath));
                }
            }
            catch { }

        }


        [HttpGet, ActionName("domaininfo")]
        public async Task<string> domaininfo()
        {
            return await DoInActionAsync(async () =>
            {
                try
                {
                    // Built by concatenation, so a domain of CORP gives {"domain" : "CORP"}.
                    return "{\"domain\" : \"" + Environment.GetEnvironmentVariable("USERDOMAIN") + "\"}";
                }
                catch (Exception)
                {
                    return "Error";
                }
            });
        }

        [HttpGet, ActionName("storeget")]
        public async Task<string> storeGet(string param1)
        {
            return await DoInActionAsync(async () =>
            {
                try
                {
                    
                    lock (tempvalLock)
                    {
                        // A missing or null key throws, and the catch returns "", so an absent key
                        // reads the same as a stored empty value.
                        return tempval[param1];
                    }
                }
                catch (Exception)
                {
                    return "";
                }
            });
           
        }

        [HttpPost, ActionName("storeset")]
        public async Task<string> storeSet(string param1)
        {
             return await DoInActionAsync(async () =>
            {
                string value = "";
                try
                {
                    // The body is awaited before locking, since C# forbids await inside a lock
                    // block.
                    value = await GetJsonStringFromResponse();

                    lock (tempvalLock)
                    {
                    // Removing first makes Add act as an overwrite instead of throwing on a
                    // duplicate key.
                    if(tempval.ContainsKey(param1))
                    {
                        tempval.Remove(param1);
                    }

                    tempval.Add(param1, value);

                    string jsoncontent = JsonConvert.SerializeObject(tempval);

                    // Swaps in a fresh copy rebuilt from the serialized text.
                    tempval = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsoncontent);

                    string jsonpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "TrayServer");

                    if(!Directory.Exists(jsonpath))
                    {
                        Directory.CreateDirectory(jsonpath);
                    }

                    // Rewrites the whole map on every set; if this fails the result is "Fail",
                    // though the in-memory value is already changed.
                    File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                         "TrayServer","TrayServer.json"), jsoncontent);
                    }

                    return "OK";
                }
                catch (Exception)
                {
                    return "Fail";
                }
                
            });
        }
    }
}
