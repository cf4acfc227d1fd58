/*
 * Orders groups ascending by the order value of CBase_Group and places null groups after all
 * others; a non-null group of another implementation makes the cast throw InvalidCastException.
 */
using System.Collections.Generic;
using Brarivik.Model.DataModel;

namespace Brarivik.Model.DataModel
{
    class GroupComparer : IComparer<IBase_SpecGroup>
    {
        public GroupComparer()
        {
        }
        public int Compare(IBase_SpecGroup x, IBase_SpecGroup y)
        {
            if (x == null && y == null)
                return 0;
            else if (x == null)
                return 1;
            else if (y == null)
                return -1;
            else
            {
                return ((CBase_Group)x).order.CompareTo(((CBase_Group)y).order);
            }
        }
    }
}
