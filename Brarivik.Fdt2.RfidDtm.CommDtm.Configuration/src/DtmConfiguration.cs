/*
 * Publishes this RFID communication DTM's identity and device types to an FDT host, and serves
 * icons and bitmaps for those types. Initialize stores the DTM root path and sets up logging, and
 * it has to run first because the device type list, database paths and image paths are all built
 * from that root. The device type list is built lazily from registry values and from the module
 * databases under DTMresource\database, then cached in _TypeConfigurations for both lookup
 * methods. The bitmap lookup reverses the identity format that the list gives each type, reading
 * the name id and FDT2ID back out of the device type GUID.
 */
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using log4net;
using Microsoft.Win32;

namespace Brarivik.Fdt2.RfidDtm.CommDtm.Configuration
{
    /// <summary>
    /// Records one device type's identity string, its module type key and the database folder it
    /// came from; CreateDeviceTypeList fills one for each listed type.
    /// </summary>
    [Serializable]
    public class DevTypeListElem
    {
        public string id { get; set; }
        public string dbName { get; set; }
        public string modelType { get; set; }
    }

    [DtmConfiguration(@"Brarivik\TRFIDComm\", new string[] { })]
    public class DtmConfiguration : IDtmConfiguration, IDtmResources
    {

        #region class/structs/enums
        // this DTM must have its own assigned identity ID
        const string DtmId = "{55A1B076-D103-4DB2-A77E-DB2129386196}";
        const string DtmName = "FDT2 TRFIDComm";
        const string DtmVendor = "Brarivik";

        #endregion

        #region private variables

        private string _dtmRootPath;
        private IDtmLogger _logger;
        // Built on first use by GetDeviceTypes or GetDeviceType and kept for the object's life; a
        // failed build caches an empty list, so later calls don't retry.
        private List<TypeConfiguration> _TypeConfigurations;

        #endregion

        #region logger

        private static readonly ILog log =
        LogManager.GetLogger(typeof(DtmConfiguration));

        #endregion

        #region public methods

        // Only stores the root path and logger and sets up logging; no device types are built
        // here. Each call adds another handler to the current AppDomain, and that handler logs
        // unhandled exceptions as fatal.
        public void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger)
        {
            // Initialize our logger from configuration file:
            _dtmRootPath = dtmRootPath;
            _logger = dtmLogger;
            _logger?.LogInfo(this, "Initializing RFID communication DTM...");

            AppDomain.CurrentDomain.UnhandledException += (sender, ue) =>
            {
                log.Fatal("Unhandled exception occured!");
                if (ue.ExceptionObject != null)
                {
                    log.Fatal("Exception raised by: " + ue.ExceptionObject.ToString());
                }
            };

            // A failure to load log4netConfig.xml is written to the console and swallowed, so
            // initialization still completes.
            try
            {
                //Config log4net settings
                Log4NetSetup log4NetSetup = new Log4NetSetup("log4netConfig.xml", true);
                log4NetSetup.DoSetup(true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            log.Debug($"Initializing RFID communication DTM on root path {_dtmRootPath}...");
        }

        public IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback)
        {
            log.Debug("Creating / get device types from RFID communication DTM...");
            // The null-coalescing assignment builds the list only once; progressCallback is not
            // used.
            return _TypeConfigurations ?? (_TypeConfigurations = CreateDeviceTypeList());
            
        }

        public TypeConfiguration GetDeviceType(Guid identifier)
        {
            if (_TypeConfigurations == null)
            {
                _TypeConfigurations = CreateDeviceTypeList();
            }

            // First throws InvalidOperationException when no configured type has this GUID, which
            // includes the case where the list came back empty.
            return _TypeConfigurations.First(tc => tc.Identity.Id == identifier);
        }

        public IdentityInfo DtmIdentity => new IdentityInfo(DtmId, DtmName, DtmVendor);

        // Builds a new one-entry list on each read.
        public IEnumerable<CompatibleDatasetFormat> CompatibleDatasetFormats
            =>
                new List<CompatibleDatasetFormat>()
                {new CompatibleDatasetFormat("progId"),};
                


        // Walks registry values NameId0, NameId1 and onward under the TRFIDComm key until one
        // reads empty. Each name id picks a database folder through the Database key. Every module
        // type in that folder whose FDTVersion row is found in Versions yields one communication
        // device type. Any exception discards the partial list and returns an empty one.
        private List<TypeConfiguration> CreateDeviceTypeList()
        {
           
            try
            {
                string ConfigPath = _dtmRootPath + @"\";
                List <DevTypeListElem> _devTypLst = new List <DevTypeListElem>();
                List<TypeConfiguration> _TypConList = new List<TypeConfiguration>();
                int elemNb = 0;

                string nameId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\TRFIDComm", "NameId" + elemNb.ToString(), "");
                // The connection type is read once and shared by every name id; it becomes the
                // third group of each identity string.
                string Connecttype = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\TRFIDComm", "Type", "");
                while (nameId != "")
                {
                    string DBasedTypeId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\Database", nameId, "");
                    string Category = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\DtmType", Connecttype, "");
                
                    CBase_Module moduleModel = new CBase_Module();
                    moduleModel.SetSourcePath((ConfigPath + "\\DTMresource\\database\\" + DBasedTypeId));
                    //Table in case of several element in a base.
                    foreach (string key in moduleModel.Types)
                    {
                        CBase_Module myModuleModel = new CBase_Module();
                        myModuleModel.SetSourcePath(ConfigPath + "\\DTMresource\\database\\" + DBasedTypeId);
                        myModuleModel.Load(key, "", "", true);
                        // Single quotes in the key are doubled so the type name stays a SQL string
                        // literal; an empty result skips the type.
                        Recordset rs = myModuleModel.mDB.Execute("Select vendor, version from Versions where VERSION_IDX = (Select FDTVersion from ModuleTypes where ModuleType='"+key.Replace("'", "''")+"')");
                        int FDT2Id = (int)myModuleModel.Spec.desc["FDT2ID"];
                        // Zero-padded to eight digits to fill the first group, e.g. FDT2ID 123
                        // gives "00000123".
                        string IdentityStr = FDT2Id.ToString("00000000");
                        if (!rs.EOF)
                        {
                            string[] categories = myModuleModel.Spec.desc["FDTclassificationId"].ToString().Split(new char[] { ',' });
                            // The identity and dataset format ids share their first four groups
                            // and differ only in the last digit, e.g. FDT2ID 123, name id 0001 and
                            // type 0002 give 00000123-0001-0002-0000-000000000000 and
                            // ...000000000001. GetBitmapFromDb reads the second group back as four
                            // characters, so name ids must be four characters long to be found
                            // again.
                            string IdentStr = IdentityStr + "-" + nameId + "-" + Connecttype + "-0000-000000000000";
                            string DataStr = IdentityStr + "-" + nameId + "-" + Connecttype + "-0000-000000000001";

                            // ".0" is appended to the version, so a Versions row of "2.1" reports
                            // "2.1.0".
                            IdentityInfo myIdentity = new IdentityInfo(IdentStr, myModuleModel.Spec.desc["ModuleType"].ToString(), (string)rs.get_Fields("vendor"), (string)rs.get_Fields("version") + ".0");
                            BusCategory myBus = TRFIDBasicInfo.CreateBusCategory(BusCategory.CategoryType.RFID);
                            DeviceClassification myClassific = new DeviceClassification(DeviceClassification.ClassificationId.RFID);
                            Fdt.Dtm.CommonComponent.Contract.Configuration.DeviceTypeConfiguration myDeviceTypeConfiguration = new Fdt.Dtm.CommonComponent.Contract.Configuration.DeviceTypeConfiguration(DeviceTypeCategory.Communication, myIdentity, new DatasetFormatId(DataStr), myBus, default(CommunicationCapability), myClassific);
                            DevTypeListElem devTypeListElem = new DevTypeListElem();
                            devTypeListElem.id = IdentStr;
                            devTypeListElem.modelType = key;
                            devTypeListElem.dbName = DBasedTypeId;
                            _devTypLst.Add(devTypeListElem);
                            _TypConList.Add(myDeviceTypeConfiguration);
                            myModuleModel.Dispose();
                        }
                    }

                    // Advancing the index and rereading here ends the loop at the first missing
                    // NameId value, so the numbering must have no gaps.
                    elemNb++;
                    nameId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\TRFIDComm", "NameId" + elemNb.ToString(), "");
                    moduleModel.Dispose();
                }
                
                return _TypConList;
           }
            catch (Exception e)
            {
                log.Error("An error occured when trying generate and return the list of available device types!", e);
                log.Warn("Now returning an empty list to invoker...");
                return new List<TypeConfiguration>();
            }
        }

        // Returns one photo-realistic bitmap entry whose id is the image name stored for the type,
        // or an empty id when that lookup fails.
        public IEnumerable<FdtBitmapInfo> GetFdtBitmaps(Guid deviceTypeId)
        {
            FdtBitmapInfo item = new FdtBitmapInfo(GetBitmapFromDb(deviceTypeId), PredefinedSemanticInfo.PhotoRealisticImage);
            return new List<FdtBitmapInfo> {item};
        }

        public IEnumerable<FdtIconInfo> GetFdtIcons(Guid deviceTypeId)
        {
           // GetIcon takes icon ids as file names under DTMresource\images in the root path.
           FdtIconInfo item = new FdtIconInfo("Brarivik.ico");
           item.SemanticInfo = PredefinedSemanticInfo.ConceptualImage;
           return new List<FdtIconInfo> {item};
        }

        public Icon GetIcon(string iconId)
        {
            // The path is relative to the root path stored by Initialize.
            return new Icon(Path.Combine(_dtmRootPath, @"DTMresource\images\" + iconId));
        }

        public Bitmap GetBitmap(string bitmapId)
        {
            return new Bitmap(Path.Combine(_dtmRootPath, "DTMresource", "images", bitmapId));
        }

        // Maps a device type GUID back to its module image name. The second group selects the
        // database folder through the Database registry key. The first group, read as a decimal
        // integer, is matched against FDT2ID in ModuleTypes. Any failure, such as a missing
        // database or an unparsable group, is logged and gives an empty string.
        string GetBitmapFromDb(Guid deviceTypeId)
        {
            try
            {
                string modeltypeId = deviceTypeId.ToString();
                // Characters 9 to 12 of the GUID string are its second group, the name id written
                // by CreateDeviceTypeList, the registry value name under Database.
                string sIndex = modeltypeId.Substring(9, 4);

                string NameId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\Database", sIndex, "");

                using (CBase_Module myModule = new CBase_Module())
                {
                    myModule.SetSourcePath(_dtmRootPath + "\\DTMresource\\database\\" + NameId);

                    IEnumerable<string> typeNames = ((Dictionary<string, string>)myModule.Types).Values;
                    // The first listed type is loaded before mDB is queried, in the same order
                    // CreateDeviceTypeList uses.
                    myModule.Load(typeNames.First(), "", "", true);

                    string pk = modeltypeId.Substring(0, 8);
                    // int.Parse reads the eight characters as a decimal number, undoing the zero
                    // padding, so "00000123" gives 123.
                    int PK = int.Parse(pk);

                    return (string)myModule.mDB.Execute("Select ModuleImage from ModuleTypes where FDT2ID = "+ PK.ToString()).get_Fields("ModuleImage");
                }
            }
            catch (Exception e)
            {
                log.Error("Error resolve Bitmap", e);
                return "";
            }
        }

        #endregion
    }
}
