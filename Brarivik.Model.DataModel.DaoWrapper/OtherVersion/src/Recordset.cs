/*
 * Wraps an SQLite data reader and its command as a forward-moving recordset whose current row is
 * copied into a dictionary keyed by column name. Init or Open runs the query and reads the first
 * row, then InitFields rebuilds the field dictionary from whatever row the reader is on. MoveNext
 * and MoveLast advance the same reader, while MoveFirst and RecordCount rerun the command to start
 * again. The reader, command, EOF flag and fields are shared state that every move updates
 * together.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using log4net;


namespace Brarivik.Model.DataModel.DaoWrapper
{
    /// <summary>
    /// Recordset for data access.
    /// </summary>
    public class Recordset : IDisposable
    {
        private readonly ILog _log;

        #region Private Fields

        private SQLiteDataReader _reader;

        private SQLiteCommand _command;

        /// <summary>
        /// True once the reader's last Read found no further row.
        /// </summary>
        private bool _eof;
        private string _table;
        /// <summary>
        /// Values of the current row keyed by column name, replaced on each move.
        /// </summary>
        private IndexedDictionary<object> _fields;
        private Connection _connection;
        /// <summary>
        /// Message of the last failed Open, reset to null when Open starts.
        /// </summary>
        private string _errorText;

        #endregion

        #region Public Methods


        public Connection Db => _connection;
        public Dictionary<string,object> Kvp => _fields;
        public bool EOF => _eof;

        public int Count => _fields.Count;

        /// <summary>
        /// Counts rows by rerunning the query through MoveFirst and reading to the end, then reruns
        /// it again. Any earlier position is lost, so the recordset is always back on the first row
        /// afterwards. Any exception gives -1.
        /// </summary>
        public int RecordCount
        {
            get
            {
                int count;

                try
                {
                    count = 0;
                    if (MoveFirst() && !_eof)
                        ++count;

                    while (_reader.Read())
                    {
                        ++count;
                    }

                    MoveFirst();
                }
                catch (Exception)
                {
                    count = -1;
                }

                return count;
            }
        }

        public object this[string key]
        {
            get => _fields[key];
        }

        public IndexedDictionary<object> Fields => this._fields;
        
        internal Connection Connection {get=>_connection; set => _connection = value;}
        public object this[string key, string fieldName]
        {
            get
            {
                var propertyName = key;

                var sql = _command.CommandText;
                // InStr is 1-based and finds the space before "from". For "select * from users
                // where x" it returns 9, and 9 + 5 skips " from " to leave "users where x".
                sql = sql.Substring((Strings.InStr(sql.ToLower(), " from ", CompareMethod.Text) + 5));
                // Keeps the text up to the first space, giving "users". With nothing after the
                // table name, the whole remaining text is kept.
                sql = sql.Substring(0, Strings.InStr(sql + " ", " ",CompareMethod.Text) - 1);
                // The connection is looked up with a key of table name, a slash and the given key,
                // such as "users/Name".
                return _connection[sql + "/" + propertyName];

            }
        }
        public string ErrorText => _errorText;

        /// <summary>
        /// Out-of-range column numbers give null rather than an error. Otherwise the value is taken
        /// by position from the dictionary's Values.
        /// </summary>
        public object GetValue(int columnNo)
        {
            var retVal = default(object);

            if (columnNo < 0)
                retVal = null;

            else if (columnNo >= _fields.Count)
                retVal = null;

            else
                retVal = _fields.Values.ToList()[columnNo];

            return retVal;
        }


        public Recordset()
        {
            _log = LogManager.GetLogger(typeof(Recordset));
        }

        /// <summary>
        /// All three arguments must be non-null. The first Read happens here, so fields hold the
        /// first row and EOF is true for an empty result.
        /// </summary>
        internal void Init(Connection connect, SQLiteDataReader reader, SQLiteCommand cmd)
        {
            
            if (Information.IsNothing(connect))
                throw new ArgumentNullException("connect");
            if (Information.IsNothing(reader))
                throw new ArgumentNullException("reader");
            if (Information.IsNothing(cmd))
                throw new ArgumentNullException("cmd");

            _connection = connect;
            _reader = reader;
            _command = cmd;
            _eof = !_reader.Read();

            InitFields();
        }



        private void InitFields()
        {
            // Fields are rebuilt on every call; a result without rows leaves them empty.
            _fields = new IndexedDictionary<object>(false);
            if (_reader.HasRows)
            {
                for (var i = 0; i <= (_reader.FieldCount - 1); i++)
                {
                    object fieldvalue = _reader.GetValue(i);

                    // Strings "#TRUE#" and "#FALSE#" are turned into booleans, and long values
                    // into int.
                    if (fieldvalue is string)
                    {
                        var asString = Conversions.ToString(fieldvalue);

                        if (string.Compare(asString, "#TRUE#", StringComparison.Ordinal) == 0)
                            fieldvalue = true;

                        else if (string.Compare(asString, "#FALSE#", StringComparison.Ordinal) == 0)
                            fieldvalue = false;
                    }
                    else if (fieldvalue is long)
                    {
                        fieldvalue = Conversions.ToInteger(fieldvalue);
                    }

                    // The value comes first and the column name second in this Add call.
                    _fields.Add(fieldvalue, _reader.GetName(i));
                }
            }
        }

        public void Open(string sqlString)
        {
            try
            {


                // Text with no inner space is taken as a table name, so "users" becomes "Select *
                // from users".
                if (Strings.InStr(Strings.Trim(sqlString), " ", CompareMethod.Binary) == 0)
                {
                    sqlString = "Select * from " + sqlString;
                }

                _errorText = null;
                // The old reader is closed first; the command takes no new text while it is active.
                _reader.Close();
                _command.CommandText = sqlString;
                _reader = _command.ExecuteReader();
                _eof = !_reader.Read();
                InitFields();
            }
            catch (Exception ex)
            {
                // Failures are not thrown; the caller must check ErrorText.
                _errorText = ex.Message;
            }
        }

        public void Close()
        {
            _reader.Close();
        }

        /// <summary>
        /// Gives the dictionary's answer as a string, such as "True" or "False".
        /// </summary>
        public string Contains(string key)
        {
            return Conversions.ToString(_fields.Contains(key));
        }

        /// <summary>
        /// Rewinds by running the command again, since the reader cannot go back. False is returned
        /// on any exception.
        /// </summary>
        public bool MoveFirst()
        {
            var retVal = default(bool);
            try
            {
                _reader.Close();
                _reader = _command.ExecuteReader();
                _eof = !_reader.Read();
                InitFields();
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }


        public bool MoveNext()
        {
            var retVal = default(bool);

            try
            {
                // Fields are rebuilt for the new row even when Read has just reached the end.
                _eof = !_reader.Read();
                InitFields();
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;

        }

        /// <summary>
        /// Reads every remaining row, rebuilding fields each time, so fields end on the last row
        /// while EOF is set true. If no row is left, fields are unchanged.
        /// </summary>
        public bool MoveLast()
        {
            var retVal = default(bool);

            try
            {
                while (_reader.Read())
                {
                    InitFields();
                }

                _eof = true;
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        #endregion

        #region IDisposable Support

        private bool _disposedValue; // To detect redundant calls

        /// <summary>
        /// Only references are released here; closing the reader is left to Close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    this._fields = null;
                    this._errorText = string.Empty;

                    this._connection = null;

                    this._reader = null;
                    this._command = null;
                }
            }

            this._disposedValue = true;
        }

        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
