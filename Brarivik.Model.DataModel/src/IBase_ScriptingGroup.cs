/*
 * Exposes to COM only a group's scripting parameters collection.
 */
using System.Runtime.InteropServices;
using System.Windows;
namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_ScriptingGroup
    {
        CBase_ScriptingParameters parameters { get; }


    }
}
