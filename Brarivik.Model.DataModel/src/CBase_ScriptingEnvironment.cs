/*
 * Wraps an environment object for COM scripts, offering typed reads of its entries as text,
 * boolean, integer or string, writes through SetVariable, a membership test, a logging
 * pass-through and an IPv4 text check. The environment is set by SetEnvironment. When it is
 * absent, reads return empty, false or 0 rather than throwing, except IsIn, which logs and returns
 * false. Unlike the other scripting wrappers here, Dispose also disposes the wrapped environment,
 * so this object owns it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Log = Brarivik.Common.Logging;


namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CBase_ScriptingEnvironment : IDisposable
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(CBase_ScriptingEnvironment));
        private CBase_Environment mEnvironment;

        internal void SetEnvironment(CBase_Environment objEnvironment)
        {
            this.mEnvironment = objEnvironment;
        }

        /// <summary>
        /// Maps the text "Empty", the string form of VariantType.Empty for an unknown key, to an
        /// empty string. The match is case-sensitive. There is no catch here, so an entry that is
        /// null throws to the caller.
        /// </summary>
        public dynamic this[string key]
        {
            get
            {
                if (this.mEnvironment != null)
                {
                    string entryText = this.mEnvironment[key].ToString();
                    if (entryText == "Empty")
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return entryText;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Reads the entry twice. Null, empty text or "empty" in any case give false. Integer text
        /// converts by non-zero, so "2" is true and "0" false. Other text goes to
        /// Convert.ToBoolean, which accepts "True" or "False"; anything else, such as "yes",
        /// throws, is caught and gives false.
        /// </summary>
        public bool get_B(string key)
        {
            if (this.mEnvironment != null)
            {
                try
                {
                    if (Information.IsNothing(this.mEnvironment[key]))
                    {
                        return false;
                    }
                    string entryText = this.mEnvironment[key].ToString();
                    if (entryText == string.Empty | entryText.ToLower() == "empty")
                    {
                        return false;
                    }
                    if (!int.TryParse(entryText, out int iOut))
                    {
                        return Convert.ToBoolean(entryText);
                    }
                    else
                    {
                        return Convert.ToBoolean(iOut);
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// A failed parse leaves i at 0, so "12" gives 12 while "abc" or "1.5" give 0.
        /// </summary>
        public int get_N(string key)
        {
            if (this.mEnvironment != null)
            {
                var entryText = Conversions.ToString(this.mEnvironment[key]);
                int.TryParse(entryText, out int i);
                return i;
            }
            else
            {
                return 0;
            }
        }
        public string get_S(string key)
        {
            if (this.mEnvironment != null)
            {
                // An unknown key comes back as VariantType.Empty, which would read as "0".
                object entry = this.mEnvironment[key];
                return entry is VariantType variant && variant == VariantType.Empty ? "" : Conversions.ToString(entry);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns true when no environment is set, even though nothing is stored. Only an
        /// exception from the write gives false.
        /// </summary>
        public bool SetVariable(string key, dynamic value)
        {
            try
            {
                if (this.mEnvironment != null)
                {
                    this.mEnvironment[key] = value;
                }

                return true;
            }
            catch (Exception ex)
            {
                log.Error("SetVariable(" + key + ", " + value + "): An error occured!", ex);
                return false;
            }
        }

        public bool IsIn(string key, params dynamic[] arg)
        {
            try
            {
                dynamic entryValue = this.mEnvironment[key];
                foreach (var item in arg)
                {
                    if (entryValue.ToString() == item.ToString())
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(String.Format("Key ('{0}'): Error occured when calling 'mEnvironment.Variable ({1}).value': {2}", key, key, ex.Message));
            }
            return false;
        }

        /// <summary>
        /// Logs textOut and the value at warning level and hands the value back unchanged, so the
        /// call can wrap an expression inside a script.
        /// </summary>
        public dynamic Out(dynamic var, dynamic textOut)
        {
            log.Warn(textOut + ", " + Conversions.ToString((object)var));
            return var;
        }
        public bool IsValidIP(string sIP)
        {
            bool v1Out = default;
            if (Strings.Len(sIP) >= 7)
            {
                int i;
                string[] octets = Strings.Split(sIP, ".");
                if (Information.UBound(octets, 1) == 3)
                {
                    v1Out = true;
                    for (i = 0; i <= 3; i++)
                    {
                        if (!Versioned.IsNumeric(octets[i]))
                        {
                            v1Out = false;
                            break;
                        }
                        int j = Conversions.ToInteger(octets[i]);
                        if (j < 0 | j > 255)
                        {
                            v1Out = false;
                            break;
                        }
                    }
                }
            }
            return v1Out;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        public bool IsDisposed
        {
            get
            {
                return this.disposedValue;
            }
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.mEnvironment?.Dispose();
                    this.mEnvironment = null;
                }
            }
            this.disposedValue = true;
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
