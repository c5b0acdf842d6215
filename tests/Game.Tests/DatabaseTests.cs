using System.IO;
using Ixvovik;
using LitJson;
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
        Assert.Equal(100, session.Step(stmt));
        Assert.Equal(1001, session.ColumnInt(stmt, 0));
        session.Finalize(stmt);
        session.Close();
    }

    [Fact]
    public void WrongKeyFailsAtTheFirstStatementAndMissingFolderFailsToOpen()
    {
        var session = new DBSession();
        Assert.True(session.Open(DataDb, "not the key"));
        Assert.Equal(System.IntPtr.Zero, session.Prepare("SELECT id FROM Props"));
        Assert.Contains("not a database", session.Errmsg());
        session.Close();
        Assert.False(new DBSession().Open(Path.Combine(Path.GetTempPath(), "no-such-folder", "x.db"), CommonConstants.PASSWORD));
    }

    // A service's reply goes through DataManager.handleData: its sync is written to the player table (DBManager) and
    // the table's event reaches the managers; a DAO read of a static table comes from the shipped data.
    [Fact]
    public void DaoReadsShippedRowsAndHandleDataWritesTheSyncToThePlayerTable()
    {
        TestGame.Boot();
        Props weapon = DAO<Props>.GetById(101002);
        Assert.Equal("weapon2", weapon.name);
        Assert.Equal(2000, weapon.price);
        var reply = JsonMapper.ToObject("{\"ec\":0,\"sync\":{\"update\":[{\"tbl\":\"player_money\",\"data\":\"39|4321|77|0|0\"}]},\"data\":7}");
        int got = 0;
        DataManager.Instance.handleData(reply, true, false, d => got = (int)d);
        Assert.Equal(7, got);
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39);
        Assert.Equal(4321, money.Gold);
        Assert.Equal(77, money.Diamond);
        Assert.Equal(4321, UserRoleManager.Instance.userRoleInfo.srvData.gold);
    }
}
