/*
 * Holds parameters keyed by full path and ignores any addition whose path is already present. It
 * is tagged with the Guid of the request it belongs to. Lookups go through the string indexer,
 * which logs rather than throws when a path is missing or duplicated, so GetGuiValue, GetValue and
 * Remove all see null in those cases. Enumeration and ToParameterList hand out the backing list
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Extensions;
using log4net;

namespace Brarivik.Fdt2.Ui.PluginContainer
{
    public class ParameterList : IEnumerable<IBase_SpecParameter>
    {
        public Guid RequestId { get; private set; }

        private readonly List<IBase_SpecParameter> _parameters = new List<IBase_SpecParameter>();
        private static readonly ILog log = LogManager.GetLogger(typeof(ParameterList));

        public ParameterList(IEnumerable<IBase_SpecParameter> collection, Guid responseInvokeId)
        {
            // Items pass through Add, so duplicate paths within the collection are dropped at
            // construction. A null collection throws in the foreach loop.
            AddRange(collection);
            RequestId = responseInvokeId;
        }

        public ParameterList(IEnumerable<IBase_SpecParameter> collection) : this(collection, Guid.Empty)
        {
            
        }

        /// <summary>
        /// Guid.Parse throws on a string that is not a GUID, so a malformed invoke id makes
        /// construction fail.
        /// </summary>
        public ParameterList(IEnumerable<IBase_SpecParameter> collection, string responseInvokeId) : this(collection, Guid.Parse(responseInvokeId))
        {

        }

        public IBase_SpecParameter this[string index]
        {
            get
            {
                if (index == null)
                    return null;

                IBase_SpecParameter result = null;

                try
                {
                    // SingleOrDefault throws InvalidOperationException when two or more entries
                    // match. That exception is caught below, so the indexer also returns null in
                    // that case.
                    result = _parameters.SingleOrDefault(x => x.PathEquals(index));

                    if (result == null)
                        log.Error("The collection does not contain this parameter: " + index + "!");
                }
                catch (InvalidOperationException e)
                {
                    log.Error("Parameter " + index + " occurs more than one time in the collection!", e);
                }

                return result;
            }
        }

        public string GetGuiValue(string index)
        {
            var parameter = this[index];
            return parameter?.Gui.value;
        }


        private T GetValue<T>(string index) where T : struct
        {
            // A missing parameter yields default(T), for example 0 for int, which looks the same
            // as a stored zero.
            return this[index]?.GetValue<T>() ?? default(T);
        }

        public void Add(IBase_SpecParameter parameter)
        {
            // The first parameter for a path wins, and later ones with the same full path are
            // silently ignored.
            if (_parameters.Any(x => x.PathEquals(parameter.GetFullPath())) == false)
                _parameters.Add(parameter);
        }

        public void AddRange(IEnumerable<IBase_SpecParameter> parameterCollection)
        {
            foreach (var item in parameterCollection)
                Add(item);
        }

        public void Remove(string index)
        {
            // When the path is missing or duplicated, the indexer returns null, and that null is
            // what gets passed to List.Remove.
            _parameters.Remove(this[index]);
        }

        public override string ToString()
        {

            // Each line is the anonymous object's default text, shaped like "{ Path = …, Value =
            // …, GuiValue = … }".
            return string.Join(Environment.NewLine, _parameters.Select(x => new { Path = x.GetFullPath(), Value = x.value, GuiValue = x.Gui.value }));
        }

        public List<IBase_SpecParameter> ToParameterList()
        {
            // Returns the live backing list, so items added through it skip the duplicate check in
            // Add.
            return _parameters;
        }

        #region IEnumerable<Base_SpecParameter> Members

        public IEnumerator<IBase_SpecParameter> GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
