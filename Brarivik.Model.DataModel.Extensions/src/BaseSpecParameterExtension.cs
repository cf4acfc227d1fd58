/*
 * Reads spec parameter values as a requested type and compares their full paths with a given
 * string; the GUI-parameter overloads forward to their Spec and return false when it is null.
 */
using System;

namespace Brarivik.Model.DataModel.Extensions
{
    public static class BaseSpecParameterExtension
    {
        public static T GetValue<T>(this IBase_SpecParameter p)
        {
            // A null parameter gives default(T), such as 0 for int.
            return p != null ? (T)Convert.ChangeType(p.value, typeof(T)) : default(T);
        }

        public static bool PathStartsWith(this IBase_SpecParameter p, string path)
        {
            return p.GetFullPath().StartsWith(path);
        }

        public static bool PathEquals(this IBase_SpecParameter p, string path)
        {
            return p.GetFullPath().Equals(path);
        }

        public static bool PathStartsWith(this IBase_GuiParameter p, string path)
        {
            return p.Spec != null && p.Spec.PathStartsWith(path);
        }

        public static bool PathEquals(this IBase_GuiParameter p, string path)
        {
            return p.Spec != null && p.Spec.PathEquals(path);
        }
    }
}
