/*
 * Checks that DBSession opens the keyed static-data database with its password, binds a parameter
 * and reads columns back. It also checks that a wrong key still opens and only fails when the
 * first statement is prepared, and that a path inside a missing folder fails to open.
 */
using System.IO;
using Ixvovik;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class DatabaseTests
{
    static string DataDb => TestGame.StreamingAssets + CommonConstants.SINGLE_DATA_DB_LOCK;

    [Fact]
    public void KeyedDataBaseReadsWithThePasswordAndBoundText()
    {
        var session = new DBSession();
        Assert.True(session.Open(DataDb, CommonConstants.PASSWORD));
        var stmt = session.PrepareWithParam("SELECT id, 'é' FROM Props WHERE name = ?", "diamond");   // SQL longer in bytes than in characters
        // 100 is SQLite's row-ready code, so the bound name matched a row.
        Assert.Equal(100, session.Step(stmt));
        Assert.Equal(1001, session.ColumnInt(stmt, 0));
        session.Finalize(stmt);
        session.Close();
    }

    [Fact]
    public void WrongKeyFailsAtTheFirstStatementAndMissingFolderFailsToOpen()
    {
        var session = new DBSession();
        // Open accepts any key; the mismatch only shows up at the first Prepare below.
        Assert.True(session.Open(DataDb, "not the key"));
        // A failed prepare gives a zero handle, and Errmsg carries the reason.
        Assert.Equal(System.IntPtr.Zero, session.Prepare("SELECT id FROM Props"));
        Assert.Contains("not a database", session.Errmsg());
        session.Close();
        Assert.False(session.Open(Path.Combine(Path.GetTempPath(), "no-such-folder", "x.db"), CommonConstants.PASSWORD));
        Assert.False(session.IsOpen());   // the failed handle is let go, so the session opens again
        Assert.True(session.Open(DataDb, CommonConstants.PASSWORD));
        session.Close();
    }
}
