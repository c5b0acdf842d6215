/*
 * Declares the SQLite C calls of an SQLCipher build and the result and column-type codes, so
 * managed code can open and key a database, prepare, bind, step and read statements, then finalize
 * and close them. Handles are plain IntPtrs owned by the caller: a statement from
 * sqlite3_prepare_v2 is released with sqlite3_finalize, a database from sqlite3_open with
 * sqlite3_close.
 */
using System;
using System.Runtime.InteropServices;

namespace SqliteWrapper
{
    /// <summary>
    /// P/Invoke to SQLCipher (Debian's libsqlcipher0, which has sqlite3_key). Strings go as zero-terminated UTF-8;
    /// every other argument is passed on as it is.
    /// </summary>
    public static class SqliteDLL
    {
        /// <summary>
        /// The loader resolves this name on the first call; if the library can't be found, that
        /// call throws DllNotFoundException.
        /// </summary>
        const string Lib = "libsqlcipher.so.0";
        /// <summary>The destructor argument that makes SQLite copy bound text or blobs at once.</summary>
        public static readonly IntPtr SQLITE_TRANSIENT = new IntPtr(-1);

        public const int SQLITE_OK = 0;
        /// <summary>
        /// The fundamental datatype codes that sqlite3_column_type returns.
        /// </summary>
        public const int SQLITE_INTEGER = 1;
        public const int SQLITE_FLOAT = 2;
        public const int SQLITE_TEXT = 3;
        public const int SQLITE_NULL = 5;

        [DllImport(Lib)] public static extern int sqlite3_open([MarshalAs(UnmanagedType.LPUTF8Str)] string filename, out IntPtr db);
        /// <summary>
        /// nKey is a byte count, so for a non-ASCII key it must be the UTF-8 length, not the
        /// string's Length.
        /// </summary>
        [DllImport(Lib)] public static extern int sqlite3_key(IntPtr db, [MarshalAs(UnmanagedType.LPUTF8Str)] string pKey, int nKey);
        /// <summary>
        /// An nByte of -1 reads the SQL up to its terminator; a zero tail discards the unparsed
        /// rest.
        /// </summary>
        [DllImport(Lib)] public static extern int sqlite3_prepare_v2(IntPtr db, [MarshalAs(UnmanagedType.LPUTF8Str)] string sql, int nByte, out IntPtr stmt, IntPtr tail);
        /// <summary>
        /// Parameter indexes start at 1; with SQLITE_TRANSIENT the bytes are copied, so the array
        /// need not outlive the call.
        /// </summary>
        [DllImport(Lib)] public static extern int sqlite3_bind_text(IntPtr stmt, int idx, byte[] value, int n, IntPtr destructor);
        [DllImport(Lib)] public static extern int sqlite3_bind_blob(IntPtr stmt, int idx, byte[] value, int n, IntPtr destructor);
        [DllImport(Lib)] public static extern int sqlite3_close(IntPtr db);
        [DllImport(Lib)] public static extern int sqlite3_step(IntPtr stmt);
        [DllImport(Lib)] public static extern int sqlite3_finalize(IntPtr stmt);
        [DllImport(Lib)] public static extern IntPtr sqlite3_errmsg(IntPtr db);
        [DllImport(Lib)] public static extern int sqlite3_column_count(IntPtr stmt);
        [DllImport(Lib)] public static extern IntPtr sqlite3_column_name(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_column_type(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_column_int(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern double sqlite3_column_double(IntPtr stmt, int col);
        /// <summary>
        /// SQLite owns the returned buffer; copy it before the next step or finalize, taking its
        /// length from sqlite3_column_bytes.
        /// </summary>
        [DllImport(Lib)] public static extern IntPtr sqlite3_column_text(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern IntPtr sqlite3_column_blob(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_column_bytes(IntPtr stmt, int col);
        [DllImport(Lib)] public static extern int sqlite3_bind_int(IntPtr stmt, int idx, int value);
        [DllImport(Lib)] public static extern int sqlite3_bind_double(IntPtr stmt, int idx, double value);
    }
}
