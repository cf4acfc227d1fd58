using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel.DaoWrapper
{
    /// <summary>
    /// Represents a set of records.
    /// </summary>
    public class Recordset : IDisposable 
    {
        #region Private stateful

        private readonly ILog _log;
        private SQLiteDataReader _reader;
        private SQLiteCommand    _command;
        private bool             _eof;

        private IndexedDictionary<object> _fields;        // Contains all fld names and values ...
        private readonly List<string>     _affectedTables; // Contains all tables involved in the current cursor ...

        #endregion
        #region Public members

        private Connection _connection;
        public  Connection Db { get { return _connection; } }
        
        // Legacy member used for backwards compatibility ...
        public Dictionary <string, object> Kvp { get { return _fields; } }

        public bool EOF { 
            get { 
                return _eof;
            }
        }

        public int Count { 
            get {
                return _fields.Count;
            }
        }

        public int RecordCount {
            get {
                int result = 0;

                try
                {
                    // MoveFirst re-runs the command and has already read the first row, so the
                    // loop counts from the second row on; an empty result counts 0.
                    if (MoveFirst() && !_eof) result++; // If the cursor is not empty fetch 1st rec ...
                    while (_reader.Read()) result++; // Scan thru the rest ...

                    // The query is re-run so the cursor ends back on the first record. Any earlier
                    // position is lost after reading this count.
                    MoveFirst(); // Return cursor to fake initial state ...
                }
                catch (Exception ex)
                {

                    // -1 signals that counting failed, as distinct from a count.
                    result = -1;
                }
                return result;
            }
        }

        /// <summary>
        /// Provides access to a Field object by name.
        /// You can also use the form rs![field_name].
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object this[string key] { get { return _fields[key]; } }

        public bool HasRows {
            get {
                return _reader.HasRows;
            }
        }

        /// <summary>
        /// Provides access to a Field object by position (which is zero-based).
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public object this[int idx] { get { return _fields[idx]; } }

        public IndexedDictionary<object> Fields { get { return _fields; } }

        /// <summary>
        /// Field value of the current record by name (DAO's rs.Fields("name")).
        /// </summary>
        public object get_Fields(string key) { return _fields[key]; }

        /// <summary>
        /// Returns an existing Connection object that represents the source 
        /// of the data for the specified Recordset object.
        /// </summary>
        internal Connection Connection {
            get {
                return _connection;
            }
            set {
                _connection = value;
            }
        }

        /// <summary>
        /// Legacy wrapper for fetching field properties via the recordset by field position!
        /// Resulting lookup key is string template: "TableName/FieldName" ...
        /// NOTE: Understandably CPU intensive FOR BACKWARD COMPATIBILITY! Please refrain from using in new code!
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public object get_Properties(int idx, string fieldName) {

            // Fetch field name from current query via index ...
            string fldName = this._fields.GetKeyByIndex(idx);

            // Fetch table name from the SQL .CommandText property ...
            string cmdText = _command.CommandText;
            // InStr gives the 1-based start of " from ", so adding 5 skips all six characters of
            // it. For "select * from Items where x", InStr returns 9 and Substring(14) leaves
            // "Items where x".
            cmdText = cmdText.Substring(Strings.InStr(cmdText.ToLower(), " from ", CompareMethod.Text) + 5);
            // Everything up to the first space is taken as the table name. For "Items where x",
            // spacePos is 6 and Left(…, 5) gives "Items".
            int spacePos = Strings.InStr(cmdText, " ", CompareMethod.Text);
            if (spacePos > 0) cmdText = Strings.Left(cmdText, spacePos - 1);

            // The lookup key has the form "Table/Field", for example "Items/Name".
            return _connection[$"{cmdText}/{fldName}"]; // Use  for recordset fld read-only (only valid while recordset active) 
        }

        /// <summary>
        /// Legacy wrapper for fetching field properties via the recordset by field name!
        ///  Resulting lookup key is string template: "TableName/FieldName" ...
        /// NOTE: Understandably CPU intensive FOR BACKWARD COMPATIBILITY! Please refrain from using in new code!
        /// </summary>
        /// <param name="key"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public object get_Properties(string key, string fieldName) {
            string fldName = key;

            // Fetch table name from the SQL .CommandText property ...
            string cmdText = _command.CommandText;
            // This is the same table-name parsing as the positional overload, so both overloads
            // build the same "Table/Field" key.
            cmdText = cmdText.Substring(Strings.InStr(cmdText.ToLower(), " from ", CompareMethod.Text) + 5);
            int spacePos = Strings.InStr(cmdText, " ", CompareMethod.Text);
            if (spacePos > 0) cmdText = Strings.Left(cmdText, spacePos - 1);

            return _connection[$"{cmdText}/{fldName}"];
        }

        #endregion
        #region Public methods

        public string ErrorText { 
            get {
                return _errorText;
            }
        }

        private string _errorText;

        /// <summary>
        /// Casts sqlite field value to object enabling QVP to read ...
        /// Used in all cases where Access (stores references to field data), but .net Framework (which doesn't have references)
        /// will lose the value of old, since stack moves on }:o) | 07.12.2012
        /// </summary>
        /// <param name="columnNo"></param>
        /// <returns></returns>
        public object GetValue(int columnNo) {
            // An out-of-range position returns null instead of throwing. With three fields,
            // GetValue(3) and GetValue(-1) both return null.
            if (columnNo < 0) return default(object);
            if (columnNo >= _fields.Count) return default(object);
            var temp = _fields.Values.ToList();
            return temp[columnNo];
        }

        #endregion
        #region .Ctor's and .Dtor

        public Recordset() {
            _log = LogManager.GetLogger(typeof(Recordset));
            _affectedTables = new List<string>();
        }

        /// <summary>
        /// Used exclusively by QVPs internal add - must be set before use! 
        /// </summary>
        /// <param name="connect"></param>
        /// <param name="reader"></param>
        /// <param name="cmd"></param>
        internal void Init(Connection connect, SQLiteDataReader reader, SQLiteCommand cmd) {
            // All three arguments are required, because every later member uses the connection,
            // reader and command.
            if (Information.IsNothing(connect)) throw new ArgumentNullException("connect");
            if (Information.IsNothing(reader)) throw new ArgumentNullException("reader");
            if (Information.IsNothing(cmd)) throw new ArgumentNullException("cmd");

            this._connection = connect;
            this._reader     = reader;
            this._command    = cmd;
            // The first row must be read before InitFields, which copies values from the current
            // row. EOF is true when there is no first row.
            this._eof       = !this._reader.Read();
            this.InitFields();
        }

        /// <summary>
        /// Unifies field loading between queries and table opens ...
        /// Note that due to a shortfall in the way Access model treats a 
        /// fields scope, the latter solution resulted in a significant design change.
        /// Consider that a reference to a field result, while as a NUMBER  is imutable, 
        /// but as an OBJECT is mutable, and while this makes sense in a VM scope, such isn't 
        /// the case in .net where things are references local to stack pushed by loader
        /// and execution.  }:o| 07.12.2012
        /// </summary>
        private void InitFields() {
            // Every move builds a new field collection rather than overwriting the old one.
            // Callers still holding the previous Fields or Kvp keep the earlier row's values.
            this._fields = new IndexedDictionary<object>(true);

            if(this._reader.HasRows) {
                this._affectedTables.Clear();

                for(int fieldCount = this._reader.FieldCount - 1, fieldIdx = 0; fieldIdx <= fieldCount; fieldIdx++) {
                    object val = this._reader.GetValue(fieldIdx); /** Keep object reference alive before it disappears out of scope in .net!!! }:o/  **/
                    string tableName;

                    if(Information.IsDBNull(val)) {
                        // Null database value, fall thru ...
                    } else if(val is string) {
                        string asString = Conversions.ToString(val);
                        // Stored "#TRUE#" and "#FALSE#" markers become booleans. Update writes
                        // booleans back in the same marker form.
                        if(string.Compare(asString, "#TRUE#", StringComparison.Ordinal) == 0) val = true;
                        else if(string.Compare(asString, "#FALSE#", StringComparison.Ordinal) == 0) val = false;
                    } else if(val is long) {
                        // SQLite integers come back as Int64 and are narrowed to Int32 here.
                        // Values outside the Int32 range throw.
                        val = Conversions.ToInteger(val);
                    }

                    // The value comes first and the column name is the key.
                    this._fields.Add(val, this._reader.GetName(fieldIdx));

                    /** Access/VBScript carried a list of tables participating in a query/cursor,
                        so must we. Unless someone can fathom a better way of fetching this info }:o) | 08.01.2013 **/

                    tableName = this._reader.GetTableName(fieldIdx);

                    // Each table is listed once, so a single-table query leaves exactly one entry,
                    // which Update relies on.
                    if(!this._affectedTables.Contains(tableName)) {
                        this._affectedTables.Add(tableName);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a  Recordset, by table name or complete SQL statement
        /// e.g. Open("Tablename")
        /// </summary>
        /// <param name="tableName"></param>
        public void Open(string tableName) {
            try {

                // Make sure we have a complete SQL statement ...
                if(Strings.InStr(Strings.Trim(tableName), " ", CompareMethod.Binary) == 0) {
                    tableName = "Select * from " + tableName;
                }

                // Update existing command logic with new tsql - DO NOT RECREATE OR CLOSE COMMAND!!! ...
                // The old reader is closed first, as MoveFirst does; the command takes no new text while it is active.
                this._errorText = null;
                this._reader.Close();
                this._command.CommandText = tableName;
                this._reader = this._command.ExecuteReader();

                this._eof = !this._reader.Read();
                this.InitFields();

            } catch(Exception ex) {
                // Failures are not thrown. Callers must check ErrorText.
                this._errorText = ex.Message;
            }
        }

        /// <summary>
        ///  Need to close SQLiteReader (Which can't be done in .net Recordset.Close())
        /// </summary>
        public void Close() {
            this._reader.Close();
        }

        /// <summary>
        /// Checks result KVP to determine whether a particular index key is present ...
        /// Does not check field collection entries! Edit as required ... 28.12.2012
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string Contains(string key) {
            // The result is a string, "True" or "False", not a bool.
            return Conversions.ToString(this._fields.Contains(key));
        }

        /// <summary>
        /// Access 2000 did not have this (legacy) method ...
        /// Moves to the first record (row) in the Recordset object and makes it the current row.
        /// </summary>
        /// <returns></returns>
        public bool MoveFirst() {
            bool result = true;

            try {

                // The old reader is closed before the command runs again. Rows changed since the
                // last run are seen on re-execution.
                this._reader.Close();

                this._reader = this._command.ExecuteReader();

                this._eof = !this._reader.Read();
                this.InitFields();
            } catch(Exception ex) {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Ms Access 2000, VBScripts legacy implementation ...
        /// Moves the current record position to the next record in a Recordset object.
        /// </summary>
        /// <returns></returns>
        public bool MoveNext() {
            bool result = true;
            try {
                this._eof = !this._reader.Read();
                this.InitFields();
            } catch(Exception ex) {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Ms Access 2000, scripts legacy implementation ...
        /// Moves to the last record in a Recordset object and makes it the current record.
        /// </summary>
        /// <returns></returns>
        public bool MoveLast() {
            bool result = true;

            try {
                // Loads reader to end ...
                while(this._reader.Read()) this.InitFields();

                // After MoveLast, EOF is always true.
                this._eof = true;
            } catch(Exception ex) {
                result = false;
            }

            return result;
        }

        /// <summary>
        ///     Writes the field values of the current record back to its table.
        /// </summary>
        /// <returns></returns>
        public bool Update() {
            bool result = true;

            // Only single-table recordsets can be written back. With no tables recorded, the index
            // below throws and the catch returns false.
            if(this._affectedTables.Count > 1) {
                this._log.Error("Update() doesn't support updates on RecordSets whether more than 1 table is involved!");
                result = false;
            } else {
                try {
                    SQLiteDataReader reader;

                    // Fetch name of primary key field for the target table (validation incomplete) ...
                    SQLiteCommand newCmd = this._connection.SqLiteConnection.CreateCommand();
                    newCmd.CommandText = $"PRAGMA table_info(\"{this._affectedTables[0]}\");";
                    reader = newCmd.ExecuteReader();

                    string primaryKey = string.Empty;
                    // With a composite key, the last key column listed is the one used.
                    while(reader.Read()) {
                        if(reader.GetBoolean(reader.GetOrdinal("pk"))) {
                            primaryKey = reader.GetString(reader.GetOrdinal("name"));
                        }
                    }
                    reader.Close();

                    if(string.IsNullOrEmpty(primaryKey)) {
                        this._log.Error($"Primary Key for RecordSet '{this._command.CommandText}' not found!");
                        return false;
                    }

                    // Build SQL update clause for row to be modified (and explicit update statement) ...
                    string updateStmt = $"UPDATE {this._affectedTables[0]} SET ";
                    newCmd = this._connection.SqLiteConnection.CreateCommand();

                    // Every selected field except the primary key is written, each under a
                    // parameter named by its position (@p0, @p1, …).
                    for(int fieldCount = this._fields.Count - 1, fieldIdx = 0; fieldIdx <= fieldCount; fieldIdx++) { // Modify all but the primary key ...
                        object val = this._fields[fieldIdx];

                        if(val is bool) {
                            // True becomes "#TRUE#" and false becomes "#FALSE#", matching what
                            // InitFields maps back.
                            val = $"#{val.ToString().ToUpper()}#";
                        }

                        if(string.Compare(primaryKey, this._fields.GetKeyByIndex(fieldIdx)) != 0) {
                            updateStmt += $"{this._fields.GetKeyByIndex(fieldIdx)} = @p{fieldIdx}, ";
                            newCmd.Parameters.AddWithValue($"@p{fieldIdx}", val);
                        }
                    }
                    // This removes the trailing ", " left by the last assignment.
                    updateStmt = updateStmt.Substring(0, updateStmt.Length - 2); // Pop last two chars from above loop ...

                    updateStmt += $" WHERE {primaryKey} = @pk";
                    // The key value comes from the current row, so the primary key must be among
                    // the selected columns.
                    newCmd.Parameters.AddWithValue("@pk", this._fields[primaryKey]);

                    /** We would like to think that we're just done here, but we're not! ...
                        Using a DaoWrapper architecture, data is not complete - and there's no way to instruct Access to pull 
                        the remainder! This obviously raises connectivity issues given that .Update() and .SaveRecord() are all that's available, 
                        and the latter requires the entire product object as a parameter ...
                        Until such time as a better solution is found, we'll have to update heuristically and then force a reload to ensure cohesiveness ...

                        Hence this change! | 09.01.2013
                    **/

                    newCmd.CommandText = updateStmt;

                    // A statement that matches no row is logged and reported as false rather than
                    // thrown.
                    if(newCmd.ExecuteNonQuery() == 0) {
                        this._log.Warn($"Now rows updated for RecordSet '{this._command.CommandText}'!");
                        result = false;
                    }
                } catch(Exception ex) {
                    this._log.Error(ex.Message);
                    result = false;
                }
            }

            return result;
        }

        #endregion
        #region IDisposable Support

        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing) {
            if(!this._disposedValue) {
                if(disposing) {
                    this._errorText = string.Empty;
                    this._fields = null;
                    this._reader.Dispose();
                    this._command.Dispose();
                }
            }
            // The flag is set even when called with disposing false, so a later Dispose(true)
            // releases nothing.
            this._disposedValue = true;
        }

        public void Dispose() {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            this.Dispose(true);
        }

        #endregion
    }
}
