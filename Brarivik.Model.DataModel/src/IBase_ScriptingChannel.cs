/*
 * Exposes to COM only a channel's scripting groups collection.
 */
using System.Runtime.InteropServices;
using System.Windows;
namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_ScriptingChannel
    {
        CBase_ScriptingGroups groups { get; }


    }

}
