/*
 * Imports or exports a module's data through a ref object, and re-imports a single modified
 * parameter.
 */
using System.Windows;
using System.Runtime.InteropServices;
namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface ISpec_ImExport
    {
        bool DoImport(IBase_SpecModule modul, ref object importdata, object sourceId);

        bool DoExport(IBase_SpecModule modul, ref object exportdata, object sourceId);

        bool DoReImportParameter(IBase_SpecParameter pModified);
    }

}
