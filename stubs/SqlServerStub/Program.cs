// Stand-in for SQL Server, not SQL Server itself: a small TDS server on 127.0.0.1 that the real
// System.Data.SqlClient connects to, handing the T-SQL it receives on to an in-memory SQLite
// database. Usage: SqlServerStub [schema.sql] [port]  (defaults: src/Hospital.sql, 14330).
using SqlServerStub;

string schema = args.Length > 0 ? args[0] : "src/Hospital.sql";
int port = args.Length > 1 ? int.Parse(args[1]) : 14330;
using var server = new TdsServer(File.ReadAllText(schema), port);
server.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{server.Port}; Ctrl+C stops it.");
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
stop.Wait();
