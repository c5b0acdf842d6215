/*
 * Wraps one native SQLite connection through SqliteDLL calls. Open and Close own the connection
 * handle. Prepare compiles SQL into a statement handle and records each result column's name and
 * index in _resultCache; PrepareWithParam also binds arguments. Step advances rows, and the Column
 * methods read the current row by index or, through ColumnObjectWithName, by name. The name cache
 * is shared by the whole session, so only one statement should be active at a time: the expected
 * order is Open, Prepare, Step with column reads, then Finalize before the next Prepare.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using SqliteStmt = System.IntPtr;
using SqliteConn = System.IntPtr;
using SqliteDLL = SqliteWrapper.SqliteDLL;

namespace Ixvovik
{
    public class DBSession
    {
        /// <summary>
        /// Native connection handle. Zero means no connection, and it is the only thing IsOpen
        /// tests.
        /// </summary>
        private SqliteConn _connection = SqliteConn.Zero;
        /// <summary>
        /// Maps column names to result indices for the statement most recently prepared. Prepare
        /// fills it and Finalize empties it, so it describes one statement at a time.
        /// </summary>
        private Dictionary<string, int> _resultCache = new Dictionary<string,int>();

        public DBSession()
        {}

        /// <summary>
        /// Compiles sql and binds each argument in order. Returns the statement handle, or Zero
        /// when a binding fails.
        /// </summary>
        public SqliteStmt PrepareWithParam(string sql, params object[] param)
        {
            SqliteStmt hStmt = Prepare(sql);

            // A null array, as when the caller passes a bare null, leaves the statement without
            // bindings.
            if (param == null)
            {
                return hStmt;
            }

            for (int i = 0; i < param.Length; i++)
            {
                // SQLite parameter indices start at 1, so param[0] goes to index 1. With { 5, "a"
                // }, 5 binds to the first placeholder and "a" to the second.
                if (!BindParamObject(hStmt, i + 1, param[i]))
                {
                    Log.E(string.Format("PrepareWithParam bindParam error {0}", sql));
                    // Finalize also clears _resultCache, so after a failed bind the session is
                    // ready for another Prepare.
                    this.Finalize(hStmt);
                    return SqliteStmt.Zero;
                }
            }
            return hStmt;
        }

        /// <summary>
        /// Chooses the bind call by exact runtime type: int binds as an integer, float or double as
        /// a double, and string as UTF-8 text. Any other type, or null, reaches Assert.Be(false,
        /// ...) and the method returns false. Because the match is exact, a long or a bool is not
        /// accepted.
        /// </summary>
        public bool BindParamObject(SqliteStmt stmHandle, int idx, object obj)
        {
            if (obj != null)
            {
                if (obj.GetType() == typeof(int))
                {
                    return this.BindParamInt(stmHandle, idx, (int)obj);
                }
                else if (obj.GetType() == typeof(float) 
                        || obj.GetType() == typeof(double))
                {
                    return this.BindParamDouble(stmHandle, idx, Convert.ToDouble(obj));
                }
                else if (obj.GetType() == typeof(string))
                {
                    return this.BindParamString(stmHandle, idx, (string)obj);
                }
                else
                {
                    Assert.Be(false, "BindParamObject does not supper");
                }
            }
            else
            {
                Assert.Be(false, "BindParamObject obj is null");
            }
            return false;
        }

        /// <summary>
        /// Reads a column of the current row by name, looking up its index in _resultCache, so it
        /// only works between Prepare and Finalize of the statement. An unknown name reaches
        /// Assert.Be and yields null, which is the same value an SQL NULL gives.
        /// </summary>
        public object ColumnObjectWithName(SqliteStmt stmHandle, string colName)
        {
            int col;
            if (_resultCache.TryGetValue(colName, out col))
            {
                return ColumnObject(stmHandle, col);
            }
            else
            {
                Assert.Be(false, string.Format("colName={0} error", colName));
                return null;
            }
        }

        /// <summary>
        /// Boxes the current row's value according to its SQLite storage type: INTEGER becomes int,
        /// FLOAT becomes double, TEXT becomes string and NULL becomes null. Any other type, such as
        /// BLOB, reaches Assert.Be and yields null.
        /// </summary>
        public object ColumnObject(SqliteStmt stmHandle, int col)
        {
            int col_type = ColumnType(stmHandle, col);
            if (col_type == SqliteDLL.SQLITE_INTEGER)
            {
                return this.ColumnInt(stmHandle, col);
            }
            else if (col_type == SqliteDLL.SQLITE_FLOAT)
            {
                return this.ColumnDouble(stmHandle, col);
            }
            else if (col_type == SqliteDLL.SQLITE_TEXT)
            {
                return this.ColumnString(stmHandle, col);
            }
            else if (col_type == SqliteDLL.SQLITE_NULL)
            {
                return null;
            }
            else
            {
                Assert.Be(false, string.Format("does not supper {0}", col_type));
                return null;
            }
        }

        #region connect
        /// <summary>
        /// Opens dbPath and, when pwd is not empty, applies it as the key. If a connection is
        /// already open, it returns false and leaves that connection untouched.
        /// </summary>
        public bool Open(string dbPath, string pwd = "")
        {
            if (IsOpen())
            {
                Log.E("There is already an open connection {0}", dbPath);
                return false;
            }

            int rc = SqliteDLL.sqlite3_open(dbPath, out _connection);
            if (rc != SqliteDLL.SQLITE_OK)
            {
                // SQLite hands back a handle even when the open fails; it is closed and cleared, so
                // IsOpen reports false and Open can be called again.
                Log.E("Could not open database file: {0}", dbPath);
                Close();
                return false;
            }

            if (pwd != string.Empty)
            {
                // The key's length is its UTF-8 byte count, the bytes SQLite reads.
                int rc2 = SqliteDLL.sqlite3_key(_connection, pwd, Encoding.UTF8.GetByteCount(pwd));
                // After a key failure the connection stays open. IsOpen is still true, so a later
                // Open returns false until Close is called.
                if (rc2 != SqliteDLL.SQLITE_OK)
                {
                    Log.E("Bad password for database file");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Closes only when a handle is held, then resets it to Zero, so repeated calls do nothing.
        /// It does not finalize statements or clear _resultCache.
        /// </summary>
        public void Close()
        {
            if (this.IsOpen())
            {
                SqliteDLL.sqlite3_close(_connection);
                _connection = SqliteConn.Zero;
            }
        }

        public bool IsOpen()
        {
            return _connection == SqliteConn.Zero ? false : true;
        }
        #endregion

        #region SQLite API
        /// <summary>
        /// Logs and returns Zero when no connection is open or the SQL fails to compile. On success
        /// it maps the statement's column names to their indices; for "SELECT id, name FROM t" the
        /// cache becomes id → 0 and name → 1.
        /// </summary>
        public SqliteStmt Prepare(string sql)
        {
            if (this.IsOpen() == false)
            {
                Log.E("DB not open");
                return SqliteStmt.Zero;
            }

            SqliteStmt hStmt;
            // The SQL's length is its UTF-8 byte count, the bytes SQLite reads.
            if (SqliteDLL.sqlite3_prepare_v2(_connection, sql, Encoding.UTF8.GetByteCount(sql), out hStmt, SqliteConn.Zero) != SqliteDLL.SQLITE_OK)
            {
                Log.E(this.Errmsg());
                return SqliteStmt.Zero;
            }

            // A non-empty cache means the previous statement was not finalized, and its names
            // would mix with this statement's.
            Assert.Be(_resultCache.Count == 0, "resultCache no empty, do call Finalize?");

            int nCount = SqliteDLL.sqlite3_column_count(hStmt);
            for (int i = 0; i < nCount; i++)
            {
                // Column names are decoded with PtrToStringAnsi, while ColumnString decodes row
                // text as UTF-8.
                string strName = Marshal.PtrToStringAnsi(SqliteDLL.sqlite3_column_name(hStmt, i));
                // The indexer overwrites instead of throwing, so when two columns share a name,
                // the later index wins.
                _resultCache[strName] = i;
            }
                
            return hStmt;
        }

        /// <summary>
        /// Returns the raw SQLite result code unchanged. The caller compares it with the codes
        /// SQLite defines for a new row and for completion.
        /// </summary>
        public int Step(SqliteStmt stmHandle)
        {
            return SqliteDLL.sqlite3_step(stmHandle);
        }

        /// <summary>
        /// Releases the statement. The cache is cleared even when SQLite reports an error, so the
        /// next Prepare can proceed.
        /// </summary>
        public void Finalize(SqliteStmt stmHandle)
        {
            if (SqliteDLL.sqlite3_finalize(stmHandle) != SqliteDLL.SQLITE_OK)
            {
                Log.E("Could not finalize SQL statement");
            }

            _resultCache.Clear();
        }

        /// <summary>
        /// Returns the message SQLite holds for the most recent call on this connection, decoded
        /// with PtrToStringAnsi.
        /// </summary>
        public string Errmsg()
        {
            return Marshal.PtrToStringAnsi(SqliteDLL.sqlite3_errmsg(_connection));
        }
        #endregion

        #region Result methods
        /// <summary>
        /// Asks SQLite directly and does not use _resultCache.
        /// </summary>
        public int ColumnCount(SqliteStmt stmHandle)
        {
            return SqliteDLL.sqlite3_column_count(stmHandle);
        }

        public string ColumnName(SqliteStmt stmHandle, int col)
        {
            return Marshal.PtrToStringAnsi(SqliteDLL.sqlite3_column_name(stmHandle, col));
        }

        public int ColumnType(SqliteStmt stmHandle, int col)
        {
            return SqliteDLL.sqlite3_column_type(stmHandle, col);
        }

        public int ColumnInt(SqliteStmt stmHandle, int col)
        {
            return SqliteDLL.sqlite3_column_int(stmHandle, col);
        }

        public double ColumnDouble(SqliteStmt stmHandle, int col)
        {
            return SqliteDLL.sqlite3_column_double(stmHandle, col);
        }

        public IntPtr ColumnText(SqliteStmt stmHandle, int col)
        {
            return SqliteDLL.sqlite3_column_text(stmHandle, col);
        }

        /// <summary>
        /// SQLite returns text as UTF-8, and it is decoded as such.
        /// </summary>
        public string ColumnString(SqliteStmt stmHandle, int col)
        {
            IntPtr txtHandle = ColumnText(stmHandle, col);

            return Marshal.PtrToStringUTF8(txtHandle);
        }

        /// <summary>
        /// Copies sqlite3_column_bytes bytes from the blob pointer into a new managed array, so the
        /// result does not depend on the native buffer after the call.
        /// </summary>
        public byte[] ColumnBytes(SqliteStmt stmHandle, int col)
        {
            IntPtr bytesHandle = SqliteDLL.sqlite3_column_blob(stmHandle, col);
            int bytesLen = SqliteDLL.sqlite3_column_bytes(stmHandle, col);

            byte[] arrBytes = new byte[bytesLen];
            Marshal.Copy(bytesHandle, arrBytes, 0, bytesLen);

            return arrBytes;
        }
        #endregion

        #region Bind methods
        public bool BindParamInt(SqliteStmt stmHandle, int idx, int value)
        {
            int result = SqliteDLL.sqlite3_bind_int(stmHandle, idx, value);
            return result == SqliteDLL.SQLITE_OK ? true : false;
        }

        public bool BindParamDouble(SqliteStmt stmHandle, int idx, double value)
        {
            int result = SqliteDLL.sqlite3_bind_double(stmHandle, idx, value);
            return result == SqliteDLL.SQLITE_OK ? true : false;
        }

        /// <summary>
        /// Binds value as UTF-8 text. For "é", ToUtf8 gives 3 bytes (2 for the letter and 1
        /// trailing zero), and length 2 is passed.
        /// </summary>
        public bool BindParamString(SqliteStmt stmHandle, int idx, string value)
        {
            byte[] arrBytes = ToUtf8(value);
            // The text's bytes without the trailing zero. SQLite copies them (SQLITE_TRANSIENT): the array may move or
            // be collected before the statement runs.
            int result = SqliteDLL.sqlite3_bind_text(stmHandle, idx, arrBytes, arrBytes.Length - 1, SqliteDLL.SQLITE_TRANSIENT);
            return result == SqliteDLL.SQLITE_OK ? true : false;
        }

        /// <summary>
        /// SQLite reads valueLen bytes from value, so valueLen must not exceed value.Length.
        /// </summary>
        public bool BindParamBytes(SqliteStmt stmHandle, int idx, byte[] value, int valueLen)
        {
            // SQLite copies the bytes, as for text.
            int result = SqliteDLL.sqlite3_bind_blob(stmHandle, idx, value, valueLen, SqliteDLL.SQLITE_TRANSIENT);
            return result == SqliteDLL.SQLITE_OK ? true : false;
        }
        #endregion

        /// <summary>
        /// Returns sText as UTF-8 with one extra zero byte at the end; "abc" becomes 4 bytes: a, b,
        /// c and 0. A null sText makes GetByteCount throw ArgumentNullException.
        /// </summary>
        private static byte[] ToUtf8(string sText)
        {
            byte[] arrBytes;
            int byteLen = Encoding.UTF8.GetByteCount(sText) + 1;
            arrBytes = new byte[byteLen];
            // GetBytes returns the count of bytes written, which is also the index of the extra
            // byte.
            byteLen = Encoding.UTF8.GetBytes(sText, 0, sText.Length, arrBytes, 0);
            arrBytes[byteLen] = 0;

            return arrBytes;
        }
    }
}
