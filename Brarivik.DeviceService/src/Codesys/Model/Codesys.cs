/*
 * Request and response shapes for Codesys actions: request bodies carrying credentials,
 * application name, MAC or filename on top of SessionIdJson or IpJson, and result wrappers holding
 * success, value, error and data arrays for application info and scan output. PlcServiceResponse
 * pairs a CLI exit status with the raw text the CLI printed.
 */
using System;
using System.Collections.Generic;
using Brarivik.DeviceService.Base.Model;

namespace Brarivik.DeviceService.Codesys.Model
{
    public class CodesysScanJson : SessionIdJson
    {
        /// <summary>
        /// Starts as an empty list, so a request that omits the property still gives a usable list.
        /// </summary>
        public List<String> AdditionalIps { get; set; } = new List<String>();
    }

    public class PlcActionJson: IpJson
    {
        public String User { get; set; }

        public String Password { get; set; }
    }

    public class PlcApplicationActionJson: PlcActionJson
    {
        public String ApplicationName { get; set; }
    }

    public class PlcBackupJson : PlcActionJson
    {
        public String Mac { get; set; }
        public String Filename { get; set; }
    }

    public class PlcRestoreJson : PlcActionJson
    {
        public String Mac { get; set; }
    }

    public class CodesysResult
    {
        public int? Value { get; set; }

        public bool Success { get; set; }

        public CodesysError Error { get; set; }
        public string Message { get; set; }
    }

    public class CodesysAppInfoResult : CodesysResult
    {
        public CodesysInfo[] Data { get; set; }
    }

    public class CodesysScanResult : CodesysResult
    {
        public CodesysScanInfo[] Data { get; set; }
    }

    public class CodesysError
    {
        public int ErrorCode { get; set; }
        /// <summary>
        /// Casts the code to ErrorCodes and returns the member name; a code with no matching member
        /// comes back as its number in decimal text.
        /// </summary>
        public String ErrorMessage => ((ErrorCodes)ErrorCode).ToString();
    }

    public class PlcServiceResponse
    {
        /// <summary>
        /// A null json becomes "{}", so Json is never null right after construction; in
        /// CallPclHandler status is the process exit code.
        /// </summary>
        public PlcServiceResponse(int status, String json = null)
        {
            this.Status = status;
            this.Json = json ?? "{}";
        }
        public int Status { get; set; }

        public String Json { get; set; }
    }

    public class CodesysScanInfo
    {
        public String NodeName { get; set; }
        public String Address { get; set; }
        public String ParentAddress { get; set; }
        public String DeviceName { get; set; }
        public String VendorName { get; set; }
        public String Details { get; set; }
    }

    public class CodesysInfo
    {
        public CodesysProjectInfo Project { get; set; }
        public CodesysAppInfo Application { get; set; }
    }

    public class CodesysAppInfo
    {
        public int LastChanges { get; set; }
        public string Project { get; set; }
        public string Author { get; set; }
        public string Profile { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }

    }

    public class CodesysProjectInfo
    {
        public int Id { get; set; }
        public int TimestampUtc { get; set; }
        public string Project { get; set; }
        public string Title { get; set; }
        public string Version { get; set; }
        public string Author { get; set; }
        public string Description { get; set; }
    }


}
