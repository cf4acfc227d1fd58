using System;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// byte order among multiple byte and double word variable
    /// </summary>
    public enum eByteOrder
    {
        /// <summary>
        /// Default values here start at 0, so eLittleEndian is the default of an uninitialized
        /// field, while the parameter methods default explicitly to eBigEndian.
        /// </summary>
        eLittleEndian,
        eBigEndian,
        eMiddleEndian
    }
    /// <summary>
    /// Unterstützte Editiertypen in der GUI
    /// </summary>
    public enum eEditType
    {
        ///<summary> Standardmäßiges Eingabefeld, alles wird übernommen </summary>
        standard = 1,
        ///<summary> Combobox, keine freie Texteingabe, nur gelistete Werte möglich </summary> 
        enumeration = 2,
        ///<summary> Multi-Zeilen Eingabefeld, alle Eingaben, Tabs und Zeilenumbrüche werden übernommen </summary>
        MultiLine = 3,
        /// <summary> Bild oder Icon </summary>
        Icon = 4
    }
    /// <summary>
    /// fdt_classificationId CMSensorClassificationIdsEnum_Type hier ab 26.08.2019
    /// </summary>
    public enum eFdtClassificationId
    {
        /// <summary>
        /// 0 means not defined and is also the default of an uninitialized tBaseFdtDeviceTypeInfo.
        /// </summary>
        fdt_classificationId_Ndef = 0,
        /// <summary> Fdt_Flow </summary>
        fdt_flow = 1,
        /// <summary> Fdt_Level </summary>
        fdt_level = 2,
        /// <summary> Fdt_Pressure </summary>
        fdt_pressure = 3,
        /// <summary> Fdt_Temperature </summary> 
        fdt_temperature = 4,

        /// <summary> Fdt_Valve </summary>
        fdt_valve = 5,
        /// <summary> Fdt_Positioner </summary> 
        fdt_positioner = 6,
        /// <summary> Fdt_Actuator </summary> 
        fdt_actuator = 7,
        /// <summary> Fdt_NC_RC </summary> 
        fdt_nc_rc = 8,
        /// <summary> Fdt_Encoder </summary>
        fdt_encoder = 9,
        /// <summary> Fdt_SpeedDrive </summary>
        fdt_speedDrive = 10,
        /// <summary> Fdt_HMI </summary>
        fdt_hmi = 11,
        /// <summary> Fdt_AnalogInput </summary> 
        fdt_analogInput = 12,
        /// <summary> Fdt_AnalogOutput </summary> 
        fdt_analogOutput = 13,
        /// <summary> Fdt_DigitalInput </summary> 
        fdt_digitalInput = 14,
        /// <summary> Fdt_DigitalOutput </summary>
        fdt_digitalOutput = 15,
        /// <summary> Fdt_ElectrochemicalAnalyser </summary> 
        fdt_electrochemicalAnalyser = 16,
        /// <summary> Fdt_DtmSpecific </summary> 
        fdt_dtmSpecific = 17
    }

    /// <summary>
    /// Autorisierung der Parameter
    /// </summary>

    public enum eParameterAuthentification
    {
        /// <summary> keine Authentifizierung erforderlich </summary> 
        eParameterAuthNone = 0,
        /// <summary> Authentifizierung zum Setzen im Gerät erforderlich </summary>
        eParameterAuthWriteOnly = 1,
        /// <summary> Authentifizierung zum Einlesen und Schreiben im Gerät erforderlich</summary>
        eParameterAuthReadWrite = 2
    }
    /// <summary> Konfigurationsstatus des Parameters </summary>
    public enum eParameterConfigState
    {
        /// <summary> Der Parameter ist gültig und freigegeben, die Strukturdaten sind konsistent</summary>
        eParameterValid = 0,
        /// <summary> Der Parameter ist nicht verfügbar – entweder deaktiviert oder nicht konsistent (durch Constraints) </summary>
        eParameterDisabled = 1,
        /// <summary> Der Parameter ist nicht gültig, die Konfigurationsdaten sind nicht konsistent</summary>
        eParameterInvalid = 2,

        // Names the DTM and UI parts use for these states.
        SET = eParameterValid,
        readOnly = eParameterDisabled,
        READ_ONLY = eParameterDisabled,
        parameterRemove = eParameterInvalid,
        Unknown = 3,
        ConfigFromDevice = 4
    }
    /// <summary>
    /// Übertragungsart des Paramters ins Gerät.
    /// </summary>
    public enum eParameterDirection
    {
        /// <summary> Nur Lesebereich </summary>
        eParameterDirectionNone = 1,
        /// <summary> Daten vom Gerät lesen </summary>
        eParameterDirectionRead = 2,
        /// <summary> Daten vom Gerät lesen und im Gerät schreiben </summary>
        eParameterDirectionReadWrite = 3,
        /// <summary> Daten im Gerät schreiben </summary>
        eParameterDirectionWrite = 4
    }
    /// <summary>
    /// Each kind is one bit, so kinds combine with bitwise OR; for example DeviceParam plus
    /// Calibration is 2 | 4 = 6.
    /// </summary>
    [Flags]
    public enum eParameterKind
    {
        /// <summary> DTM Daten, z.B. Simulationsparameter </summary>
        eParamKindDtmParam = 1 /* p1_03 appl_app_paraKind. */,
        /// <summary> Geräteparameter (PD petetd Memory) </summary>
        eParamKindDeviceParam = 2 /* p1_03 appl_app_paraKind. */,
        /// <summary> Kalibrierparameter </summary>
        eParamKindCalibration = 4 /* p1_03 appl_app_paraKind. */,
        /// <summary> Prozessdaten </summary>
        eParamKindProcessData = 8 /* p1_03 appl_app_paraKind. */,
        /// <summary> Diagnosedaten </summary>
        eParamKindDiagnosis = 16 /* p1_03 appl_app_paraKind. */,
        /// <summary> Parameter für spezifische Zwecke 1 </summary>
        eParamKindSpecific1 = 32 /* p1_03 appl_app_paraKind. */,
        /// <summary> Parameter für spezifische Zwecke 2</summary>
        eParamKindSpecific2 = 64 /* p1_03 appl_app_paraKind. */,
        /// <summary> Parameter für spezifische Zwecke 3 </summary>
        eParamKindSpecific3 = 128 /* p1_03 appl_app_paraKind. */,
        /// <summary> Parameter für spezifische Zwecke 4 </summary>
        eParamKindSpecific4 = 256 /* p1_03 appl_app_paraKind. */,
        /// <summary>
        /// Bit 9 holds internal parameters.
        /// </summary>
        eParamKindInternal = 512 /* p1_03 appl_app_paraKind. */,
        /// <summary> Parameter aus Device IdentData </summary>
        eParamKindDeviceIdent = 1024,
        /// <summary>± alle Parameter </summary>
        eParamKindAllKinds = 0xffff,  /* bit 0-15 */

        // Names the DTM and UI parts use for the same kinds (their own numbering is not known;
        // they map onto the bits above).
        pmkNone = 0,
        All = eParamKindAllKinds,
        all = eParamKindAllKinds,
        eParmAll = eParamKindAllKinds,
        Default = eParamKindAllKinds,
        Tool_Paras = eParamKindDtmParam,
        Tool_Paras_x_Const_Konf = eParamKindDeviceParam,
        DeviceParam = eParamKindDeviceParam,
        operative = eParamKindDeviceParam,
        tuning = eParamKindCalibration,
        dynamic = eParamKindProcessData,
        input = eParamKindDiagnosis,
        Ident_Experts = eParamKindDeviceIdent,
        deviceinfo = eParamKindDeviceIdent
    };
    /// <summary>
    /// Muss der Wert des Parameters als extra Wert behandelt werden?
    /// </summary>
    public enum eParameterValueExt
    {
        /// <summary>
        /// 0 is the normal value; the other values flag a special value in place of the number.
        /// </summary>
        eParamValueExtNormalValue = 0,
        /// <summary> Fehlerwert NaN </summary>
        eParamValueExtNaN = 1,
        /// <summary> Wert außerhalb der Spezifikation </summary>
        eParamValueExtOutOfRange = 2,
        /// <summary> Wert außerhalb der Enum-Liste </summary>
        eParamValueExtNoEnum = 3,
        /// <summary> Wert konnte nicht gesetzt werden </summary>
        eParamValueExtErrorSettingValue = 4
    }

    /// <summary> Struktur zur Verwaltung von Techbus und Datatyp </summary>
    public struct tBaseBusCategory
    {
        /// <summary> Büssystemkategorie </summary>
        public string busCategory;

        /// <summary> Name des Bussystems (zur Anzeige in der Benutzeroberfläche) </summary>
        public string busCategoryName;

        /// <summary> Verbindungseintrag in Access/UTN für die Kommunikation </summary>
        public string CommunicationTypeEntry;
    }

    /// <summary> Geräteinformation </summary>
    public struct tBaseFdtDeviceTypeInfo
    {
        /// <summary> Hersteller IDC</summary>
        public int manufacturerId;

        /// <summary> Gerätetyp IDC </summary>
        public int deviceTypeId;

        /// <summary> Subtyp des Geräts </summary>
        public string subDeviceType;

        /// <summary> Präzise Beschreibung des Geräts </summary>
        public string deviceTypeInformation;

        /// <summary> Geräteklasse </summary>
        public eFdtClassificationId classificationId;

        /// <summary> Versionsbeschreibung </summary>
        public tBaseVersionInformation version;

        /// <summary> Unterstüzte Sprachen </summary>
        public string[] supportedLanguages;

        /// <summary> Bussystemspezifisch Eintragung </summary>
        public tBaseBusCategory[] busCategories;

        /// <summary> Icon des Geräts (Base64-kodiert/Netbrush-kompatibel) </summary>
        public string deviceIcon;
    }
    /// <summary> Weitere Informationen zum DTM </summary>
    public struct tBaseVersionInformation
    {
        /// <summary> Name des DTMs </summary>
        public string name;

        /// <summary> Hersteller </summary>
        public string vendor;

        /// <summary> Programversion </summary>
        public string version;

        /// <summary> Datum des DTMs </summary>
        public string sDate;

        /// <summary> Descriptor </summary>
        public string descriptor;
    }


}
