/*
 * Models a station as a named collection of modules, seen through separate GUI and spec interfaces
 * that share the same collection. Dependency updates repeat passes over all modules until no
 * module reports a change. The GUI flag operations forward the kind to every module. Comparison
 * matches each of this station's modules against the module with the same id in a reference
 * station. `Dispose` disposes the module collection and clears it, and the other members check for
 * null to cope with that.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class CBase_Station: IBase_GuiStation, IBase_SpecStation, IDisposable
    {
        /// <summary>
        /// Created empty by the constructor and set to null by Dispose.
        /// </summary>
        private IndexedDictionary<IBase_SpecModule> mSpecModules;

        /// <summary>
        /// Stored as object; both interface id properties return its string form.
        /// </summary>
        public object id;
        public string name;

        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_Station));

        /// <summary>
        /// Repeats single passes until one reports no change, so it ends only once the modules
        /// settle. The returned value is always false, however many passes ran.
        /// </summary>
        internal bool UpdateDependencies()
        {
            bool retVal = false;
            do { } while (UpdateDependenciesOneTime());
            return retVal;
        }

        /// <summary>
        /// Every module is visited in each pass, even after one has reported a change. The pass
        /// returns true if any module changed, and false for a disposed station.
        /// </summary>
        internal bool UpdateDependenciesOneTime()
        {
            if (mSpecModules == null)
            {
                return false;
            }
            bool retVal = false;
            foreach (CBase_Module mod in mSpecModules)
                if (mod.UpdateDependenciesOneTime()) retVal = true;
            return retVal;
        }

        string IBase_GuiStation.id
        {
            get { return Conversions.ToString(id); }
        }

        string IBase_GuiStation.name
        {
            get { return name; }
        }

        /// <summary>
        /// Forwards the kind to each module through its GUI interface; does nothing once the
        /// collection is null.
        /// </summary>
        void IBase_GuiStation.SetUnknown(eParameterKind kind)
        {
            if (mSpecModules != null)
            {                
                foreach (IBase_SpecModule mod in mSpecModules)
                {
                    ((IBase_GuiModule)mod).SetUnknown(kind);
                }
            }
        }

        void IBase_GuiStation.ClearUnknown(eParameterKind kind)
        {
            if (mSpecModules != null)
            {                
                foreach (IBase_SpecModule mod in mSpecModules)
                {
                    ((IBase_GuiModule)mod).ClearUnknown(kind);
                }
            }
        }

        void IBase_GuiStation.ClearModified(eParameterKind kind)
        {
            if (mSpecModules != null)
            {                
                foreach (IBase_SpecModule mod in mSpecModules)
                {
                    ((IBase_GuiModule)mod).ClearModified(kind);
                }
            }
        }

        IndexedDictionary<IBase_SpecModule> IBase_GuiStation.modules
        {
            get { return mSpecModules; }
        }

        IBase_SpecStation IBase_SpecStation.Clone()
        {
            return null;
        }

        /// <summary>
        /// A null reference gives false. Otherwise the result is true only when each own module has
        /// a same-id module in the reference that compares equal for the kind. Modules found only
        /// in the reference are not checked, and an empty station compares true. The loop does not
        /// stop early, so every module's Compare runs.
        /// </summary>
        bool IBase_SpecStation.Compare(IBase_SpecStation @ref, eParameterKind kind)
        {
            bool compareResult = false;
            if (@ref != null)
            {
                compareResult = true;                
                foreach (CBase_Module baseMod in mSpecModules)
                {
                    IBase_SpecModule refMod = @ref.modules[baseMod.id];
                    if (refMod == null)
                        compareResult = false;
                    else if (!baseMod.Compare(refMod, kind))
                        compareResult = false;
                }
            }
            return compareResult;
        }

        string IBase_SpecStation.id
        {
            get { return Conversions.ToString(id); }
        }

        IndexedDictionary<IBase_SpecModule> IBase_SpecStation.modules
        {
            get { return mSpecModules; }
        }

        public CBase_Station()
        {
            name = "";
            mSpecModules = new IndexedDictionary<IBase_SpecModule>();
        }

        #region IDisposable Support
        private bool disposedValue = false;
        public bool IsDisposed
        {
            get { return disposedValue; }
        }

        /// <summary>
        /// Disposes the module collection, then clears it; later calls find disposedValue set and
        /// skip this work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!(disposedValue))
            {
                if (disposing)
                {
                    (mSpecModules).Dispose();
                    mSpecModules = null;
                }
            }
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);            
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
