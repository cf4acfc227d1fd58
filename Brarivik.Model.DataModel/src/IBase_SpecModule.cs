/*
 * Acts as the data-side hub of a device module, linking its channels, station, GUI view,
 * environment and device type information. Import and Export take the same data and source id that
 * ISpec_ImExport's DoImport and DoExport receive next to the module, and RegisterImExport accepts
 * such an object. Model data is exchanged as string dictionaries filtered by eParameterKind.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;

using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_SpecModule
    {
        string id { get; }
        string ParameterKindToString(eParameterKind e);
        IndexedDictionary<IBase_SpecChannel> channels { get; }
        Dictionary<string, object> desc { get; }
        IBase_GuiModule Gui { get; }
        IBase_SpecStation station { get; }

        CBase_Module Base { get; }
        void Unload();
        IBase_SpecModule Clone();
        bool IsCloned { get; }
        IBase_SpecModule CloneType();
        
        bool Compare(IBase_SpecModule @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void CheckConsistency();
        void UpdateDependencies();
        IndexedDictionary<string> GetModelData(eParameterKind kind);
        void RegisterImExport(ISpec_ImExport cb);
        bool Import(object importdata, object sourceId);
        bool Export(object exportdata, object sourceId);
        IEnumerable<AccessLevel> GetUserAccessLevels();
        bool scriptAccess { get; }
        /// <summary>
        /// The value is returned as a struct, so changing fields on the result doesn't change the
        /// module, but its array fields still refer to the same arrays.
        /// </summary>
        tBaseFdtDeviceTypeInfo fdtDeviceTypeInformation { get; }
        void SetModuleData(eParameterKind kind, IndexedDictionary<string> dict, bool bNotModified = false);
        
        /// <summary>
        /// MULTI-1135   MODDATA - Bereitstellung einer Methode zum Setzen eines Infotags im Modell
        /// 
        /// Zugrffsmethode and den Infotag des Modells
        /// </summary>
        string TagInfo
        { get; set; }
        CBase_Environment Environment { get; }
    }

}
