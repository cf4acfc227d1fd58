/*
 * Keeps up to twenty parameter dependency records, each an index, a dependency string, a remove
 * flag and a description dictionary, and exposes them to COM through a cursor. Callers fill the
 * list with Add, position the cursor with MoveFirst and MoveNext, and read the record under the
 * cursor through idx, dep, removeOnDep and desc. MoveNext wraps from the last record back to the
 * first. Dispose disposes every record, which clears and disposes its description dictionary, then
 * empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Common.Logging;
using System.Runtime.InteropServices;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class CBase_ParamDependency : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ParamDependency));
        private List<ParameterDependencyItem> _items;
        /// <summary>
        /// Cursor into _items shared by all the current-record properties; it starts at 0.
        /// </summary>
        private int _currentIndex;


        /// <summary>
        /// Like the other current-record properties, this reads _items at the cursor, so the list
        /// indexer throws if no record has been added.
        /// </summary>
        public int idx
        {
            get
            {
                return _items[_currentIndex].idx;
            }
        }

        internal int Count
        {
            get { return _items.Count; }
        }

        public string dep
        {
            get
            {
                return _items[_currentIndex].dep;
            }
        }


        /// <summary>
        /// Converts the bool flag with Convert.ToString, so the value is "True" or "False".
        /// </summary>
        public string removeOnDep
        {
            get
            {
                bool rmvOnDep = _items[_currentIndex].Remove;
                return Convert.ToString(rmvOnDep);
            }
        }

        public IndexedDictionary<object> desc
        {
            get
            {
                return _items[_currentIndex].desc;
            }
        }



        #region "Iterators"
            public void MoveFirst()
            {
                if (_items.Count > 0)
                    _currentIndex = 0;
            }

            /// <summary>
            /// With three records, a cursor at 2 goes back to 0 through MoveFirst, and otherwise it
            /// advances by one.
            /// </summary>
            public void MoveNext()
            {
                if (_currentIndex == (_items.Count-1))
                {
                    MoveFirst();
                    return;
                }

                _currentIndex += 1;
            }
        #endregion 

        #region Methods


        /// <summary>
        /// Once twenty records are held, further calls are ignored without error; otherwise the new
        /// record is the last element, so Count - 1 addresses it.
        /// </summary>
        public void Add(int idxx, string depp, bool removeOnDepp, IndexedDictionary<object> descc)
        {
            if (_items.Count < 20)
            {
                _items.Add(new ParameterDependencyItem());
                _items[_items.Count - 1].idx = idxx;
                _items[_items.Count - 1].dep = depp;
                _items[_items.Count - 1].Remove = removeOnDepp;
                _items[_items.Count - 1].desc = descc;
            }
        }



        #endregion Methods

        public CBase_ParamDependency()
        {
            _items = new List<ParameterDependencyItem>();
        }

        #region "IDisposable Support"
        private bool disposedValue;

        private class ParameterDependencyItem: IDisposable
        {
            public int idx;
            public string dep;
            public bool Remove;
            public IndexedDictionary<object> desc;

            /// <summary>
            /// A null desc is skipped; otherwise the dictionary is cleared before being disposed.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (!Microsoft.VisualBasic.Information.IsNothing(this.desc))
                    {
                        this.desc.Clear();
                        this.desc.Dispose();
                    }
                    GC.SuppressFinalize(this);
                }
            }
            #region " IDisposable Support "
            public void Dispose()
            {
                Dispose(true);
            }
            #endregion " IDisposable Support "


        }
        
        public bool IsDisposed
        {
            get
            {
                return this.disposedValue;
            }
        }

        /// <summary>
        /// The disposedValue check means that on a second call the records are left alone; the flag
        /// is set either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {

                    foreach (ParameterDependencyItem item in this._items)
                    {
                        item.Dispose();
                    }

                    this._items.Clear();

                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
