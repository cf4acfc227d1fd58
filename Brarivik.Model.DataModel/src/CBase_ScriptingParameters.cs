/*
 * Exposes a collection of spec parameters to scripts by id, through a COM-visible indexer and
 * helper methods, and keeps no state beyond that collection. Reads go through the indexer, which
 * `val` calls. A successful read returns the parameter's value and marks the parameter as
 * script-accessed. `SetValue` writes a value and then asks the parameter's group to update its
 * dependencies. `IsIn` tests the value against a list, and `script` evaluates a group script once
 * and stores its result in the group for later calls. The collection is supplied through `SetData`
 * and dropped on `Dispose`. The lookup members catch every exception, log it and return null,
 * false or an empty string instead of throwing.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CBase_ScriptingParameters: IDisposable
    {
        /// <summary>
        /// Null until SetData runs and again after Dispose; in that state each lookup throws
        /// internally and returns its failure value.
        /// </summary>
        private IndexedDictionary<IBase_SpecParameter> mData;
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ScriptingParameters));
        
        /// <summary>
        /// Named "item" so late-bound and COM callers see the indexer under that name. A DBNull id,
        /// an id whose string form is not a key, and a null entry all log and return null. The log
        /// text reads the VB Err state, which shows "Err=0" unless VB-style error handling set it.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("item")]
        public object this[object id]
        {
            get
            {
                try
                {
                    if (Information.IsDBNull(id))
                    {
                        log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + (Information.Err().Number > 0 ? Information.Err().Description : "Err=0"));
                        return null;
                    }
                    else if (!(mData.Contains(Conversions.ToString(id))))
                    {
                        log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + (Information.Err().Number > 0 ? Information.Err().Description : "Err=0"));
                        return null;
                    }
                    IBase_SpecParameter param = mData[id];
                    if (param == null)
                    {
                        log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + (Information.Err().Number > 0 ? Information.Err().Description : "Err=0"));
                        return null;
                    }
                    // The value is read before the flag is set, so only a read that succeeds marks
                    // the parameter as used by a script.
                    object result = param.value;
                    ((IBase_Internal)param).scriptAccess = true;
                    return result;
                }
                catch (Exception ex)
                {
                    log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + (Information.Err().Number > 0 ? Information.Err().Description : "Err=0"));
                    return null;
				}
            }
        }

        /// <summary>
        /// Method form of the indexer for callers that cannot use an indexer; it returns the same
        /// results, including null on failure.
        /// </summary>
        public object val(object id)
        {
            return this[id];
        }

        /// <summary>
        /// Returns false when the id gives no parameter or the lookup throws. Once the value is
        /// assigned, the group's dependencies are updated. If the group cast or that update throws,
        /// the method returns false, but the new value stays assigned.
        /// </summary>
        public bool SetValue(object id, object value)
		{
			try
			{
				IBase_SpecParameter param = mData[id];
				if (Information.IsNothing(param))
				{
					log.Error(string.Format("Parameter '{0}', Value: {1}", id, value));
					return false;
				}
				else
				{
					param.value = value;
					((CBase_Group)param.group).UpdateDependencies();
					return true;
				}
			}
			catch (Exception ex)
			{
				log.Error(string.Format("Parameter '{0}', Value: {1}", id, value));
				return false;
			}
		}

        /// <summary>
        /// Compares the string forms binarily and case-sensitively, returning on the first match.
        /// For example, a value of 3 matches the argument "3". An empty argument list returns
        /// false, yet the parameter is still marked as script-accessed.
        /// </summary>
        public bool IsIn(object id, params object[] arg)
        {
            try
            {
                IBase_SpecParameter param = mData[id];
                ((IBase_Internal)param).scriptAccess = true;
                foreach (object obj in arg)
                {
                    object value = obj;
                    if (Operators.CompareString(Conversions.ToString(param.value), Conversions.ToString(value), false) == 0)
                        return true;                        
                }
            }
            catch (Exception ex) 
            {                
                log.Error(string.Format("isIn({0}): ERROR when calling 'mData({1}).value': {2}", id, id, ex.Message));                
            }            
            return false;
        }

        /// <summary>
        /// The group comes from the first parameter in the collection; an empty or missing
        /// collection fails there and returns an empty string. When the group reports that it
        /// contains id, the stored result is returned without evaluation. Otherwise the script text
        /// is evaluated and its result is stored under id, so later calls reuse it.
        /// </summary>
        public object script(object id)
		{
			CBase_Group grp;
			try
			{
				grp = (CBase_Group)mData.First().group;
				if (grp.Contains(id))
				{
					return grp.ScriptResults()[id];
				}
			}
			catch (Exception ex)
			{
				log.Error("Group couldn't be fetched!");
				return string.Empty;
			}
			try
			{
				string scriptText = Conversions.ToString(grp.Scripts()[id]);
				IBase_SpecParameter param = null;
				object result = grp.Evaluate(ref scriptText, ref param, false, false);
				grp.ScriptResults().Add(result, Conversions.ToString(id));
				return result;
			}
			catch (Exception ex)
			{
				log.Error(string.Format("{0}: Could not find script with Id '{1}' for group with Id '{2}'!", id, id, grp.get_id()));
				return string.Empty;
			}
		}

		/// <summary>
		/// Keeps the given collection reference itself; later changes to that collection are seen
		/// here.
		/// </summary>
		internal void SetData(IndexedDictionary<IBase_SpecParameter> col)
		{
			mData = col;
		}

		#region IDisposable Support
		private bool disposedValue = false;
		public bool IsDisposed
		{
			get { return disposedValue; }
		}

		/// <summary>
		/// Only the reference is dropped; the collection is not disposed here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
            {
                if (disposing)
                {
                    mData = null;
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
