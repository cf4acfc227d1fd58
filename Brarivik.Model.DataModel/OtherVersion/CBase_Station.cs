/*
 * Represents a station that holds a dictionary of modules and serves both a specification view and
 * a GUI view over the same data. Most operations fan out to each module: dependency updates,
 * changes to unknown and modified flags, and a module-by-module comparison with another station.
 * The modules property of both interfaces returns the same live dictionary, so callers that change
 * it change this station. Dispose disposes that dictionary.
 */
using Brarivik.Model.DataModel.DaoWrapper;
using log4net;

namespace Brarivik.Model.DataModel
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class CBase_Station : IBase_SpecStation, IBase_GuiStation, System.IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_Station));
        /// <summary>
        /// Kept as object; the interfaces expose it as a string through VB conversion.
        /// </summary>
        public object id;
        public string name;
        /// <summary>
        /// Created empty by the constructor and set to null only by Dispose.
        /// </summary>
        private IndexedDictionary<IBase_SpecModule> mSpecModules;


        /// <summary>
        /// Repeats single passes until a pass reports no change, so values that depend on other
        /// dependent values settle; it ends only when the modules stop reporting changes.
        /// </summary>
        internal bool UpdateDependencies()
        {
            bool functionReturnValue = false;
            while (true == UpdateDependenciesOneTime())
            {
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Runs one dependency pass over every module, each cast to CBase_Module, and returns true
        /// if any module changed. All modules are visited even after a change is found, and without
        /// a module dictionary the result is false.
        /// </summary>
        internal bool UpdateDependenciesOneTime()
        {
            bool functionReturnValue = false;
            if (mSpecModules == null)
                return false;

            functionReturnValue = false;
            try
            {
                using (var enumerator = mSpecModules.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        if (((CBase_Module)enumerator.Current).UpdateDependenciesOneTime())
                        {
                            functionReturnValue = true;
                        }
                    }
            }
            finally
            {
            }
            return functionReturnValue;
        }

        string IBase_GuiStation.id
        {
            get
            {
                string getRefCode = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(id);
                return getRefCode;
            }
        }

        string IBase_GuiStation.name
        {
            get
            {
                string getRefCode = name;
                return getRefCode;
            }
        }

        /// <summary>
        /// Forwards the flag change with the same kind to each module; the two Clear methods below
        /// follow the same pattern.
        /// </summary>
        void IBase_GuiStation.SetUnknown(eParameterKind kind)
        {
            if (mSpecModules != null)
            {
                using (var enumerator = this.mSpecModules.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        var modul = (IBase_GuiModule)enumerator.Current;
                        modul.SetUnknown(kind);
                    }
            }
        }

        void IBase_GuiStation.ClearUnknown(eParameterKind kind)
        {
            if (mSpecModules != null)
            {
                using (var enumerator = this.mSpecModules.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        var modul = (IBase_GuiModule)enumerator.Current;
                        modul.ClearUnknown(kind);
                    }
            }
        }

        void IBase_GuiStation.ClearModified(eParameterKind kind)
        {
            if (mSpecModules != null)
            {
                using (var enumerator = this.mSpecModules.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        var modul = (IBase_GuiModule)enumerator.Current;
                        modul.ClearModified(kind);
                    }
            }
        }

        IndexedDictionary<IBase_SpecModule> IBase_GuiStation.modules
        {
            get
            {
                IndexedDictionary<IBase_SpecModule> getRefCode = mSpecModules;
                return getRefCode;
            }
        }

        IBase_SpecStation IBase_SpecStation.Clone()
        {
            IBase_SpecStation functionReturnValue = default(IBase_SpecStation);
            return functionReturnValue;
        }

        /// <summary>
        /// True only if every module of this station has a counterpart with the same id in ref that
        /// compares equal for the given kind, and a null ref gives false. The loop goes on after a
        /// mismatch, modules found only in ref are not examined, and an empty station compares
        /// equal to any non-null station.
        /// </summary>
        bool IBase_SpecStation.Compare(IBase_SpecStation @ref, eParameterKind kind)
        {
            bool functionReturnValue = false;
            if (@ref == null)
                return functionReturnValue;

            functionReturnValue = true;
            try
            {
                using (var enumerator = this.mSpecModules.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        var m = (CBase_Module)enumerator.Current;
                        var item = @ref.modules[m.id];
                        if (item == null)
                        {
                            functionReturnValue = false;
                        }
                        else if (!m.Compare(item, kind))
                        {
                            functionReturnValue = false;
                        }
                    }
            }
            finally
            {
            }
            return functionReturnValue;
        }

        string IBase_SpecStation.id
        {
            get
            {
                string getRefCode = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(id);
                return getRefCode;
            }
        }

        IndexedDictionary<IBase_SpecModule> IBase_SpecStation.modules
        {
            get
            {
                IndexedDictionary<IBase_SpecModule> getRefCode = mSpecModules;
                return getRefCode;
            }
        }

        /// <summary>
        /// Starts with an empty name and an empty module dictionary, so the fan-out methods work
        /// before any module is added.
        /// </summary>
        public CBase_Station()
        {
            name = "";
            mSpecModules = new IndexedDictionary<IBase_SpecModule>();
        }

        #region "IDisposable Support"
        private bool disposedValue;

        public bool IsDisposed
        {
            get
            {
                return disposedValue;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// Disposes the module dictionary only on the first call; later calls just set the flag
        /// again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    mSpecModules.Dispose();
                    mSpecModules = null;
                }
            }
            disposedValue = true;
        }
    }
}
