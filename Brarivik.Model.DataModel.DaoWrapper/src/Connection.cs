using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel.DaoWrapper
{
    /// <summary>
    /// Represents an open connection to a (SQLite) database, in the way DAO's Database object was used.
    /// </summary>
    public class Connection : IDisposable
    {
        private readonly ILog _log;
        private SQLiteConnection _connection;

        public Connection() {
            _log = LogManager.GetLogger(typeof(Connection));
        }

        public SQLiteConnection SqLiteConnection { get { return _connection; } }

        public ConnectionState State {
            get { return _connection == null ? ConnectionState.Closed : _connection.State; }
        }

        /// <summary>
        /// Opens the database file. With failIfMissing a path that does not exist is not created.
        /// The password is handed to the provider when one is given; the placeholder the shipped
        /// code carries instead of the real password ("&lt;...&gt;") counts as none, and the files
        /// shipped with the project are unencrypted.
        /// </summary>
        public bool Open(string path, bool failIfMissing, string password) {
            try {
                if (failIfMissing && !File.Exists(path)) {
                    _log.Error($"Database '{path}' not found!");
                    return false;
                }
                var builder = new SQLiteConnectionStringBuilder { DataSource = path, FailIfMissing = failIfMissing };
                _connection = new SQLiteConnection(builder.ConnectionString);
                if (!string.IsNullOrEmpty(password) && !(password.StartsWith("<") && password.EndsWith(">"))) _connection.SetPassword(password);
                _connection.Open();
                return true;
            } catch (Exception ex) {
                _log.Error($"Database '{path}' could not be opened!", ex);
                _connection?.Dispose();
                _connection = null;
                return false;
            }
        }

        /// <summary>
        /// Runs a table name or SQL statement and returns its cursor; values are bound to @p0, @p1, …
        /// </summary>
        public Recordset Execute(string sql, object[] args = null) {
            if (sql.Trim().IndexOf(' ') < 0) sql = "Select * from " + sql;
            SQLiteCommand cmd = _connection.CreateCommand();
            cmd.CommandText = sql;
            if (args != null) {
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue($"@p{i}", args[i]);
            }
            var rs = new Recordset();
            rs.Init(this, cmd.ExecuteReader(), cmd);
            return rs;
        }

        /// <summary>
        /// Field properties by "Table/Field": the column's entry of PRAGMA table_info
        /// (cid, name, type, notnull, dflt_value, pk), or null for an unknown field.
        /// </summary>
        public object this[string tableField] {
            get {
                string[] parts = tableField.Split('/');
                using (SQLiteCommand cmd = _connection.CreateCommand()) {
                    cmd.CommandText = $"PRAGMA table_info(\"{parts[0].Trim('[', ']', '"')}\");";
                    using (SQLiteDataReader reader = cmd.ExecuteReader()) {
                        while (reader.Read()) {
                            if (string.Compare(reader.GetString(reader.GetOrdinal("name")), parts[1], StringComparison.OrdinalIgnoreCase) != 0) continue;
                            var props = new IndexedDictionary<object>(true);
                            for (int i = 0; i < reader.FieldCount; i++) props.Add(reader.GetValue(i), reader.GetName(i));
                            return props;
                        }
                    }
                }
                return null;
            }
        }

        public void Close() {
            _connection?.Close();
        }

        public void Dispose() {
            _connection?.Dispose();
            _connection = null;
        }
    }
}
