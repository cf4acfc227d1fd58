/*
 * A public-field holder for cached enumeration data tied to a language id: string and index
 * collections, numbers, an enum list, and a reserved-value text and index.
 */
using System.Runtime.InteropServices;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CEnumCacheItem
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CEnumCacheItem));

        public int mLanguageId;
        public IndexedDictionary<string> mCollStrings;        
        public IndexedDictionary<string> mCollStringIndizes;        
        public IndexedDictionary<int> mCollNumbers;        
        public string mReservedValueText;        
        public IndexedDictionary<object> mEnumList;        
        public int mReservedValueTextIndex;

        /// <summary>
        /// Only the reserved-value text is initialized; the collections stay null and the integers
        /// stay 0 until a caller fills them.
        /// </summary>
        public CEnumCacheItem()
        {
            mReservedValueText = "";
        }
    }
}
