using System;
using System.IO;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
    public partial class CBase_Module
    {
        /// <summary>
        /// A help file (table Files, column File_&lt;language&gt;) as a path beside the database; index
        /// 0 gives an empty string. The cache is rebuilt when the language changes.
        /// </summary>
        internal string GetTranslatedFile(int idx)
        {
            if (idx == 0) return "";
            try
            {
                if (mFileCache == null || mFileCacheLanguage != mLanguageId)
                {
                    mFileCache = new IndexedDictionary<string>();
                    Recordset rs = mDB.Execute("Files");
                    while (!rs.EOF)
                    {
                        object value = rs.Fields.Contains("File_" + mLanguageId) ? rs["File_" + mLanguageId] : DBNull.Value;
                        if (value is DBNull) value = rs["File_" + DEFAULT_LANGUAGE];
                        mFileCache.Add(Conversions.ToString(ModelHelper.TolerateNull(value, "")), Conversions.ToString(rs["FILE_IDX"]));
                        rs.MoveNext();
                    }
                    rs.Close();
                    mFileCacheLanguage = mLanguageId;
                }
                string key = idx.ToString();
                return mFileCache.Contains(key) && mFileCache[key] != "" ? Path.Combine(GetDBPath(), mFileCache[key]) : "";
            }
            catch (Exception ex)
            {
                log.Warn("File " + idx + " not found: " + ex.Message);
                return "";
            }
        }
    }
}
