using System.Data;
using System.Data.SqlClient;
using Models;
using Xunit;

namespace DAL.Tests;

/// <summary>DBHelper's own calls, as a caller of its SQL and procedure helpers makes them.</summary>
public class DBHelperTests : DatabaseTest
{
    [Fact]
    public void StoredProcedures()
    {
        DBHelper.Exec(@"CREATE PROCEDURE test_ChildLimits @ParentId int, @Total int = 0 OUTPUT AS
BEGIN
    SET @Total = (SELECT COUNT(*) FROM Limit WHERE ParentId = @ParentId);
    SELECT LimitId, LimitName FROM Limit WHERE ParentId = @ParentId ORDER BY LimitId;
END");
        DBHelper.Exec("CREATE PROCEDURE test_RenameChildLimits @ParentId int, @LimitName nvarchar(50) AS UPDATE Limit SET LimitName = @LimitName WHERE ParentId = @ParentId;");
        var parent = LimitService.InsertLimit(new Limit { LimitName = "root", ParentId = 0, ToPage = "" });
        // ExecSql returns the value the batch selects, so first is child a's id, and child a comes
        // first in test_ChildLimits because that procedure orders by LimitId.
        int first = DBHelper.ExecSql($"INSERT Limit (LimitName, ParentId, ToPage) VALUES ('a', {parent.LimitId}, ''); SELECT CAST(@@IDENTITY AS int)");
        LimitService.AddLimit(new Limit { LimitName = "b", ParentId = parent.LimitId, ToPage = "" });
        // A fresh array for every call, because SqlClient rejects a SqlParameter that another
        // command's collection still holds.
        SqlParameter[] Parent() => [new SqlParameter("@ParentId", parent.LimitId)];

        // Both children get the new name, so 2 rows are affected.
        Assert.Equal(2, DBHelper.ExecProce("test_RenameChildLimits", [.. Parent(), new SqlParameter("@LimitName", "child")]));
        var total = new SqlParameter("@Total", SqlDbType.Int);
        // @Total is given only its type; the call itself is expected to return -1, while the child
        // count 2 arrives through this output parameter.
        Assert.Equal(-1, DBHelper.ExecProceByReturn("test_ChildLimits", total, Parent()));
        Assert.Equal(2, total.Value);
        Assert.Equal(["child", "child"], DBHelper.ProcQueryGetDataTable("test_ChildLimits", Parent()).Rows.Cast<DataRow>().Select(r => r["LimitName"]));
        // The first column of the first row is child a's LimitId.
        Assert.Equal(first, DBHelper.ProcQueryGetFirstLine("test_ChildLimits", Parent()));
        Assert.Equal(2, DBHelper.RunProcedure("test_ChildLimits", Parent(), "Children").Tables["Children"].Rows.Count);
        using (var con = DBHelper.GetConn())
        using (var reader = DBHelper.ProcQueryGetDataReader("test_ChildLimits", Parent(), con))
        {
            Assert.True(reader.Read());
            Assert.Equal(first, reader.GetInt32(0));
        }
        Assert.Contains("UserName", LimitService.ProcSelLimits("proc_StatisticsByUser").Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName));

        // 3 rows: the parent and both children.
        Assert.Equal(3, DBHelper.Exec("DELETE Limit WHERE LimitId = @Id OR ParentId = @Id", new SqlParameter("@Id", parent.LimitId)));
    }

    [Fact]
    public void DirectSql()
    {
        int id = DBHelper.ExecSql("INSERT Limit (LimitName, ParentId, ToPage) VALUES ('sql', 0, 'a.aspx'); SELECT SCOPE_IDENTITY()");
        string byId = "FROM Limit WHERE LimitId = " + id;

        // The UPDATE matches a row, yet ExecSql gives 0 because the batch selects nothing; Exec
        // below returns the affected count, 1.
        Assert.Equal(0, DBHelper.ExecSql("UPDATE Limit SET ToPage = 'a.aspx' WHERE LimitId = " + id));

        Assert.Equal(1, DBHelper.Exec("UPDATE Limit SET ToPage = 'b.aspx' WHERE LimitId = " + id));
        Assert.Equal("b.aspx", DBHelper.QueryGetFirstLine("SELECT ToPage " + byId));
        Assert.Equal(1, DBHelper.QueryGetFirstLine("SELECT COUNT(*) FROM Limit WHERE LimitName = @Name", new SqlParameter("@Name", "sql")));
        // Two SELECTs in one batch come back as two tables of the DataSet.
        var both = DBHelper.QueryGetDataSet($"SELECT LimitName {byId}; SELECT ToPage {byId}");
        Assert.Equal(("sql", "b.aspx"), (both.Tables[0].Rows[0][0], both.Tables[1].Rows[0][0]));
        Assert.Equal("sql", DBHelper.QueryGetDataSet("SELECT LimitName FROM Limit WHERE LimitId = @Id", new SqlParameter("@Id", id)).Tables[0].Rows[0][0]);
        Assert.Equal(id, DBHelper.QueryGetDataTable("SELECT * " + byId).Rows[0]["LimitId"]);
        Assert.Equal("b.aspx", DBHelper.QueryGetDataTable("SELECT ToPage FROM Limit WHERE LimitId = @Id", new SqlParameter("@Id", id)).Rows[0][0]);
        using (var con = DBHelper.GetConn())
        {
            using (var reader = DBHelper.QueryGetDataReader("SELECT LimitName " + byId, con))
                Assert.Equal("sql", reader.Read() ? reader.GetString(0) : null);
            using (var reader = DBHelper.QueryGetDataReader("SELECT ToPage FROM Limit WHERE LimitId = @Id", [new SqlParameter("@Id", id)], con))
                Assert.Equal("b.aspx", reader.Read() ? reader.GetString(0) : null);
        }

        Assert.Equal(1, DBHelper.Exec("DELETE Limit WHERE LimitId = @Id", new SqlParameter("@Id", id)));
    }
}
