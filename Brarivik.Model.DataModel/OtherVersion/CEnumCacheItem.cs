using log4net;
using System;
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CEnumCacheItem
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CEnumCacheItem));

        /// <summary>
        /// Id of language
        /// </summary>
        public int mLanguageId;

        /// <summary>
        /// A collection of texts. This table
        /// does not contain any text doubles.
        /// </summary>
        public IndexedDictionary<string> mCollStrings;

        /// <summary>
        /// A collection of indices for text
        /// collection (mCollStrings).
        /// The key is an enum value
        /// The data is the access number about the text
        /// in mCollStrings.
        /// </summary>
        public IndexedDictionary<string> mCollStringIndizes;

        /// <summary>
        /// Table of enums and numbers.
        /// The key is string with expression and text number
        /// The data is the enum value.
        /// Important! If the same string occures more than one
        /// time, then the last one will be used for the enum number.
        /// </summary>
        public IndexedDictionary<int> mCollNumbers;

        /// <summary>
        /// Text which has to be displayed if enum
        /// value is not specified
        /// </summary>
        public string mReservedValueText;

        /// <summary>
        /// Table of enums (average intermediate result)
        /// The key is the enum value
        /// Data is object (the entries are by
        /// intention without any configured type
        /// for language localization purposes)
        /// </summary>
        public IndexedDictionary<object> mEnumList;

        /// <summary>
        /// Index of mReservedValueText in
        /// string collection mCollStrings
        /// </summary>
        public int mReservedValueTextIndex;

        /// <summary>
        /// Only mReservedValueText is initialized here; the collections stay null until they are
        /// assigned.
        /// </summary>
        public CEnumCacheItem()
        {
            mReservedValueText = "";
        }
    }
}
