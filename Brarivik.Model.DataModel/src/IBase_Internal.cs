/*
 * Covers configuring a model node from a parent and an untyped description, reading and setting
 * its config state, checking consistency, and unloading it.
 */
using System.Runtime.InteropServices;
using System.Windows;
namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_Internal
    {
        bool scriptAccess { get; set; }
        bool CheckConsistency();
        bool Config(object parent, object desc);

        string id { get; }

        eParameterConfigState configState { get; set; }

        CBase_ParamDependency dependencies { get; }

        int DBindex { get; }

        void Unload();
        object CheckNeedForReConfig();
    }

}
