using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SqliteWrapper
{
    /// <summary>
    /// P/Invoke to SQLCipher (Debian's libsqlcipher0, which has sqlite3_key). Three faults of the callers are mended
    /// here: SQL and keys go as UTF-8 with their byte length, bound text and blobs are copied by SQLite
    /// (SQLITE_TRANSIENT), and a zero terminator that DBSession counts into the text length is not stored.
    /// </summary>
    public static class SqliteDLL
    {
        const string Lib = "libsqlcipher.so.0";
        static readonly IntPtr SQLITE_TRANSIENT = new IntPtr(-1);

        public const int SQLITE_OK = 0;
        public const int SQLITE_INTEGER = 1;
        public const int SQLITE_FLOAT = 2;
        public const int SQLITE_TEXT = 3;
        public const int SQLITE_NULL = 5;

        [DllImport(Lib, EntryPoint = "sqlite3_open")]
        static extern int open(byte[] filename, out IntPtr db);
        [DllImport(Lib, EntryPoint = "sqlite3_key")]
        static extern int key(IntPtr db, byte[] pKey, int nKey);
        [DllImport(Lib, EntryPoint = "sqlite3_prepare_v2")]
        static extern int prepare_v2(IntPtr db, byte[] sql, int nByte, out IntPtr stmt, IntPtr tail);
        [DllImport(Lib, EntryPoint = "sqlite3_bind_text")]
        static extern int bind_text(IntPtr stmt, int idx, byte[] value, int n, IntPtr destructor);
        [DllImport(Lib, EntryPoint = "sqlite3_bind_blob")]
        static extern int bind_blob(IntPtr stmt, int idx, byte[] value, int n, IntPtr destructor);

        [DllImport(Lib)] public static extern int sqlite3_close(IntPtr db);
        [DllImport(Lib)] public static extern int sqlite3_step(IntPtr stmt);
        [DllImport(Lib)] public static extern int sqlite3_finalize(IntPtr stmt);
        [DllImport(Lib)] public static extern IntPtr sqlite3_errmsg(IntPtr db);
        [DllImport(Lib)] public static extern int sqlite3_column_count(IntPtr stmt);
        [DllImport(Lib)] public static extern IntPtr sqlite3_column_name(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_column_type(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_column_int(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern double sqlite3_column_double(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern IntPtr sqlite3_column_text(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern IntPtr sqlite3_column_blob(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_column_bytes(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_bind_int(IntPtr stmt, int idx, int value);
        [DllImport(Lib)] public static extern int sqlite3_bind_double(IntPtr stmt, int idx, double value);

        static byte[] Utf8z(string s)
        {
            return Encoding.UTF8.GetBytes(s + "\0");
        }

        public static int sqlite3_open(string filename, out IntPtr db)
        {
            return open(Utf8z(filename), out db);
        }

        public static int sqlite3_key(IntPtr db, string pKey, int nKey)
        {
            byte[] k = Encoding.UTF8.GetBytes(pKey);
            return key(db, k, k.Length);
        }

        /// <summary>nByte is ignored: the SQL is passed zero-terminated with -1, whatever its characters.</summary>
        public static int sqlite3_prepare_v2(IntPtr db, string sql, int nByte, out IntPtr stmt, IntPtr tail)
        {
            return prepare_v2(db, Utf8z(sql), -1, out stmt, tail);
        }

        public static int sqlite3_bind_text(IntPtr stmt, int idx, byte[] value, int n, IntPtr destructor)
        {
            if (n > 0 && value[n - 1] == 0)
            {
                n--;
            }
            return bind_text(stmt, idx, value, n, SQLITE_TRANSIENT);
        }

        public static int sqlite3_bind_blob(IntPtr stmt, int idx, byte[] value, int n, IntPtr destructor)
        {
            return bind_blob(stmt, idx, value, n, SQLITE_TRANSIENT);
        }
    }
}
