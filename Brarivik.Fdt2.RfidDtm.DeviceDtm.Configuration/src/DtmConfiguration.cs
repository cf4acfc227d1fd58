/*
 * Serves a device DTM's configuration and resources: it lists the device types it covers and
 * supplies their icons and bitmaps. Initialize stores the root path and logger and sets up
 * log4net, so it must run first, because every database and image path is built from that root.
 * Device types are built once, on first request, from registry values and per-device databases.
 * The result is cached in _typeConfigurations and shared by GetDeviceTypes and GetDeviceType.
 * Bitmap lookup reverses the identity layout used at build time to find the database and row
 * again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using log4net;
using Microsoft.Win32;

using Fdt;
using Fdt.Datatypes;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Brarivik.Model.DataModel;

using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Brarivik.Model.Common.ExtensionLib;
using System.Collections;
using System.IO.Pipes;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Fdt2.RfidDtm.DeviceDtm.Configuration
{
    [DtmConfiguration(@"Brarivik\TRFIDDevice\")]
    public class DtmConfiguration : IDtmConfiguration, IDtmResources
    {
        /// <summary>
        /// Static log4net logger shared by every instance; it carries almost all messages, while
        /// _logger only gets the initialization notice.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DtmConfiguration));

        /// <summary>
        /// Set in Initialize; all database and image paths are built from it, so calls made before
        /// Initialize have no usable root.
        /// </summary>
        private string _dtmRootPath;
        private IDtmLogger _logger;

        private const string DtmId = "{61D0290D-52DE-46F2-BDFC-8C510D11526D}";
        private const string DtmName = "Brarivik TRFID Device";
        private const string DtmVendor = "Brarivik";

        #region Initialize

        /// <summary>
        /// Initializes the configuration DTM
        /// </summary>
        /// <param name="dtmRootPath">Path to the root of the instantiated DTM</param>
        /// <param name="customSettings">Custom DTM settings (not used in this version)</param>
        /// <param name="dtmLogger">DTM logger interface</param>
        public void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger)
        {
            _dtmRootPath = dtmRootPath;
            _logger = dtmLogger;

            // Null-conditional, so Initialize still works when the host passes no logger.
            _logger?.LogInfo(this, "Initializing RFID communication DTM...");
            // Registers a handler on each call that only logs the exception object's text at fatal
            // level.
            AppDomain.CurrentDomain.UnhandledException += (sender, ue) => {
                log.Fatal("Unhandled exception occured!");
                if (ue.ExceptionObject != null) log.Fatal("Exception raised by: " + ue.ExceptionObject.ToString());
            };
            // A failed log4net setup is written to the console and swallowed, so Initialize still
            // completes.
            try {
                Log4NetSetup log4Net = new Log4NetSetup("log4netConfig.xml", true);
                log4Net.DoSetup(true);
            }
            catch(Exception ex) {
                Console.WriteLine(ex);
            }
            log.Debug("Initializing RFID device DTM on root path " + _dtmRootPath + " ...");
        }

        #endregion
        #region GetDevTypes

        /// <summary>
        /// Null until the first request. CreateDeviceTypeList returns an empty list on failure, and
        /// that list is cached too, so a failed build is not retried.
        /// </summary>
        private List<TypeConfiguration> _typeConfigurations;

        /// <summary>
        /// Returns all device types covered by the DTM as an enumerable collection of type configurations
        /// </summary>
        /// <param name="progressCallback">Callback optionally used to create a progress bar</param>
        /// <returns>Device types as type configuration list</returns>
        public IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback)
        {
            log.Debug("Creating / get device types from RFID device DTM...");
            // The assignment inside ?? means the registry and databases are read only on the first
            // call.
            return _typeConfigurations ?? (_typeConfigurations = CreateDeviceTypeList());
        }

        /// <summary>
        /// Interface function as required by the configuration interface.
        /// Returns a type configuration for the identifier (type ID) given. Throws an exception
        /// if the given identifier could not be resolved.
        /// </summary>
        /// <param name="identifier">Type ID of the requested device</param>
        /// <returns>Type configuration</returns>
        public TypeConfiguration GetDeviceType(Guid identifier)
        {
            // Shares the same cache. First throws InvalidOperationException when no identity
            // matches, which includes the case where the list is empty.
            if (_typeConfigurations == null) _typeConfigurations = CreateDeviceTypeList();
            return _typeConfigurations.First(tc => tc.Identity.Id == identifier);
        }

        #endregion
        #region DtmContainmentInfo

        /// <summary>
        /// Returns the DTM type / vendor / id as a FDT identity info
        /// </summary>
        public IdentityInfo DtmIdentity
            => new IdentityInfo(DtmId, DtmName, DtmVendor);

        /// <summary>
        /// A single dataset format with the literal text "progId".
        /// </summary>
        public IEnumerable<CompatibleDatasetFormat> CompatibleDatasetFormats
            => new List<CompatibleDatasetFormat> { new CompatibleDatasetFormat("progId") };

        #endregion
        #region CreateDeviceList

        /// <summary>
        /// Walks the registry values NameId0, NameId1, and so on, stopping at the first missing or
        /// empty one. Each name maps to a database file, and each module type in that database
        /// becomes a DeviceTypeConfiguration, provided its FDT version row exists.
        /// </summary>
        private List<TypeConfiguration> CreateDeviceTypeList()
        {
            try
            {
                log.Debug("Creating device type list of RFID device DTM...");

                string basePath = _dtmRootPath + "\\";
                List<DevTypeListElem> devTypes = new List<DevTypeListElem>();
                List<TypeConfiguration> ReturnList = new List<TypeConfiguration>();

                // write supported device types to device type collection
                int devCount = 0;

                // Registry.GetValue gives the default "" for a missing value and null for a
                // missing key; IsNullOrEmpty ends the loop in either case.
                string nameId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\TRFIDDevice", "NameId" + devCount.ToString(), "");
                // The Type value is read once and is used for every device database.
                string typeId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\TRFIDDevice", "Type", "");

                while (!string.IsNullOrEmpty(nameId))
                {
                    string dbName = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\Database", nameId, "");
                    string tempDM = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\DtmType", typeId, "");

                    CBase_Module dbObject = new CBase_Module();
                    dbObject.SetSourcePath(basePath + @"\DTMresource\database\" + dbName);
                    // dbObject only enumerates the table types; each type is loaded into its own
                    // module.
                    foreach (String TableName in dbObject.Types)
                    {
                        CBase_Module dbModule = new CBase_Module();
                        dbModule.SetSourcePath(basePath + @"\DTMresource\database\" + dbName);
                        dbModule.Load(TableName, "", "", false);
                        // Doubling single quotes keeps a type name such as O'Brien inside the SQL
                        // string literal. The query picks the vendor and version row whose index
                        // equals that type's FDTVersion.
                        Recordset dbRecordSet = dbModule.mDB.Execute("Select vendor, version from Versions where VERSION_IDX = (Select FDTVersion from ModuleTypes where ModuleType='" + TableName.Replace("'", "''") + "')");
                        int FDT2ID = (int)dbModule.Spec.desc["FDT2ID"];
                        // Zero-padded to eight digits, for example 42 becomes "00000042". This
                        // forms the first group of the identity text.
                        string stringFDT2ID = FDT2ID.ToString("00000000");

                        // Types with no matching Versions row are skipped and produce no
                        // configuration.
                        if (!dbRecordSet.EOF)
                        {
                            // Only the first comma-separated entry is used.
                            var devClassification = dbModule.Spec.desc["FDTclassificationId"].ToString().Split(',');

                            // With FDT2ID 42, nameId "0003" and typeId "0001", this gives
                            // "00000042-0003-0001-0000-000000000000". GetBitmapFromDb reads the
                            // groups back by position, so nameId must be four characters. guid2
                            // differs only in its last digit and names the dataset format.
                            string guid1 = stringFDT2ID + @"-" + nameId + @"-" + typeId + @"-0000-000000000000";
                            string guid2 = stringFDT2ID + @"-" + nameId + @"-" + typeId + @"-0000-000000000001";
                            IdentityInfo deviceIdentity = new IdentityInfo(guid1, dbModule.Spec.desc["ModuleType"].ToString(), (string)dbRecordSet.get_Fields("vendor"), (string)dbRecordSet.get_Fields("version"));

                            BusCategory busCategory = TRFIDBasicInfo.CreateBusCategory(BusCategory.CategoryType.BusCategory);
                            // The stored classification is one-based, while the enum value is one
                            // less: "3" gives enum value 2.
                            DeviceClassification deviceClassification = new DeviceClassification((DeviceClassification.ClassificationId)(Convert.ToInt32(devClassification[0]) - 1));
                            DeviceTypeConfiguration deviceRegistration = new DeviceTypeConfiguration(default(DeviceTypeCategory), deviceIdentity, new DatasetFormatId(guid2), busCategory, default(CommunicationCapability), deviceClassification);
                            // By default the identity matches the exact device type id.
                            DeviceIdentValue<int?> finalDTypeId = new DeviceIdentValue<int?>((int)dbModule.Spec.desc["FDTdeviceTypeId"]);
                            // An id of "0" matches any device type through the pattern ".*".
                            if (dbModule.Spec.desc["FDTdeviceTypeId"].ToString() == "0")
                            {
                                finalDTypeId = new DeviceIdentValue<int?>
                                {
                                    RegularExpressions = new FdtList<RegularExpression>(new RegularExpression(".*"))
                                };
                            }
                            else if (dbModule.Spec.desc["FDTsubDeviceType"].ToString() != "0")
                            {
                                finalDTypeId = new DeviceIdentValue<int?>
                                {
                                    RegularExpressions = new FdtList<RegularExpression>(
                                        new RegularExpression(dbModule.Spec.desc["FDTdeviceTypeId"] + "|" +
                                                              dbModule.Spec.desc["FDTsubDeviceType"]))
                                };
                            }

                            int cmdRev;
                            int.TryParse(dbModule.Spec.desc["supportedCommandRev"].ToString(), out cmdRev);
                            // Revision, hardware revision and the other identity fields are all
                            // fixed at 0.
                            DeviceIdentValue<int?> rev = new DeviceIdentValue<int?>(0);
                            DeviceIdentValue<int?> HWrev = new DeviceIdentValue<int?>(0);
                            DeviceIdentValue<int?> nulValue = new DeviceIdentValue<int?>(0);
                            TRFIDDeviceIdentInfo deviceIdent = new TRFIDDeviceIdentInfo(TRFIDBasicInfo.ProtocolId, nulValue, finalDTypeId, rev, HWrev, nulValue, nulValue, nulValue, nulValue, nulValue);
                            // Support is specific for a nonzero device type id and generic when
                            // the id is "0".
                            DeviceIdentInfo<TRFIDDeviceIdentInfo> dTypeIdent = new DeviceIdentInfo<TRFIDDeviceIdentInfo>((dbModule.Spec.desc["FDTdeviceTypeId"].ToString() != "0") ? DeviceSupportLevel.SpecificSupport : DeviceSupportLevel.GenericSupport, deviceIdent);
                            deviceRegistration.AddDeviceIdentInfo(TRFIDBasicInfo.CreateBusCategory(BusCategory.CategoryType.BusCategory), dTypeIdent);

                            DevTypeListElem Elem = new DevTypeListElem();
                            Elem.id = guid1;
                            Elem.modelType = TableName;
                            Elem.dbName = dbName;
                            devTypes.Add(Elem);
                            // The configuration is added only after its identity info is attached.
                            ReturnList.Add(deviceRegistration);
                        }
                        dbModule.Dispose();
                    }

                    devCount++;
                    nameId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\TRFIDDevice", "NameId" + devCount.ToString(), "");
                    // The database object is disposed only after the next registry name has been
                    // read.
                    dbObject.Dispose();
                }
                return ReturnList;
            }
            catch (Exception ex)
            {
                // Any exception discards the partly built list and returns an empty one.
                log.Error("An error occured when trying to return a valid device type list!", ex);
                log.Error("Returning an empty list...");
                return new List<TypeConfiguration>();
            }
        }
        #endregion
        #region GetBitmapInfo

        public IEnumerable<FdtBitmapInfo> GetFdtBitmaps(Guid deviceTypeId)
        {
            // The bitmap id is a file name taken from the device's database, or an empty string if
            // the lookup fails.
            var bitmapId = GetBitmapFromDb(deviceTypeId);
            var bitmapInfo = new FdtBitmapInfo(bitmapId, PredefinedSemanticInfo.PhotoRealisticImage);
            return new List<FdtBitmapInfo> { bitmapInfo };
        }

        public IEnumerable<FdtIconInfo> GetFdtIcons(Guid deviceTypeId)
        {
            // The same icon file is returned for every device type; deviceTypeId is not consulted.
            var iconInfo = new FdtIconInfo("Brarivik.ico");
            iconInfo.SemanticInfo = PredefinedSemanticInfo.ConceptualImage;
            return new List<FdtIconInfo> { iconInfo };
        }

        /// <summary>
        /// Icons and bitmaps both resolve to the DTMresource\images folder under the root path.
        /// </summary>
        public Icon GetIcon(string iconId)
            => new Icon(Path.Combine(_dtmRootPath, @"DTMresource\images\" + iconId));

        public Bitmap GetBitmap(string bitmapId)
            => new Bitmap(Path.Combine(_dtmRootPath, "DTMresource", "images", bitmapId));

        private string GetBitmapFromDb(Guid deviceTypeId)
        {
            try
            {
                // Characters 9 to 12 of the guid text are the second group, which holds the nameId
                // written in CreateDeviceTypeList, the registry value name under Database, e.g. "0003".
                string dbName = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\Database", deviceTypeId.ToString().Substring(9, 4), "");

                using (CBase_Module dbObject = new CBase_Module())
                {
                    dbObject.SetSourcePath(_dtmRootPath + @"\DTMresource\database\" + dbName);
                    // Loads the database without naming a type, so that mDB can run the query
                    // below.
                    dbObject.Load(string.Empty, "", "", true);
                    // The first eight characters of the default Guid text are the zero-padded
                    // FDT2ID, and int.Parse drops the padding: "00000042" becomes 42. GetValue(0)
                    // takes the first field, ModuleImage.
                    return (string)dbObject.mDB.Execute("Select ModuleImage from ModuleTypes where FDT2ID = " +
                                                        int.Parse(deviceTypeId.ToString().Substring(0, 8))).GetValue(0);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing database or no matching row, is logged, and an
                // empty bitmap id is returned to GetFdtBitmaps.
                log.Error(string.Format("Error occured when trying to resolve bitmap for FDT device id {0}!", deviceTypeId), ex);
                return string.Empty;
            }
        }

        #endregion
    }
}
