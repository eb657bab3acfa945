using System.Data.SqlClient;
using SqlServerStub;
using Xunit;

// The tests share one database and clean up after themselves, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DAL.Tests;

/// <summary>Base of the tests: starts the SQL Server stand-in once, where App.config's SqlConStr points.</summary>
public abstract class DatabaseTest
{
    static readonly TdsServer Server = Start();

    static TdsServer Start()
    {
        string port = new SqlConnectionStringBuilder(DBHelper.GetSqlConString).DataSource.Split(',')[1];
        var server = new TdsServer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Hospital.sql")), int.Parse(port));
        server.Start();
        return server;
    }

    protected DatabaseTest() => _ = Server;
}
