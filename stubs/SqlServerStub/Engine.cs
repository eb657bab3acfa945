// Stand-in for SQL Server: the T-SQL side of the stub. It runs batches statement by statement
// (statements end with ';'), keeps variables, procedures and scalar functions itself, and hands
// every other statement to SQLite (Microsoft.Data.Sqlite) after translating the T-SQL that this
// project uses: INSERT without INTO, DELETE without FROM, TOP, @@IDENTITY and SCOPE_IDENTITY(),
// dbo. names, the table named Limit, IDENTITY columns, CONVERT with a date style, and
// nvarchar(max). Values always reach SQLite as parameters.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStub;

enum T { Word, Var, Str, Num, Sym }

readonly record struct Tok(T Type, string Text, bool Quoted = false)
{
    public bool Is(string word) => Type == T.Word && !Quoted && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
}

public sealed class Engine
{
    static readonly StringComparer NoCase = StringComparer.OrdinalIgnoreCase;
    /// <summary>
    /// The database lives in memory for this Engine only: it starts empty and is lost with the
    /// object, unlike a SQL Server database.
    /// </summary>
    readonly SqliteConnection db = new("Data Source=:memory:");
    readonly Dictionary<string, Procedure> procedures = new(NoCase);
    readonly Dictionary<string, Function> functions = new(NoCase);

    sealed record Param(string Name, List<Tok> Default);
    sealed record Procedure(string Name, List<Param> Params, List<Tok> Body);
    sealed record Function(List<string> Params, List<Tok> Body);

    /// <summary>What one batch or procedure call runs with: its session, variables and reply.</summary>
    sealed class Scope(Session session, Reply reply)
    {
        public readonly Session Session = session;
        public readonly Reply Reply = reply;
        public readonly Dictionary<string, object> Vars = new(NoCase);
    }

    public Engine()
    {
        db.Open();
        // datetime columns keep one text form; the triggers of CREATE TABLE convert through this.
        db.CreateFunction("tds_datetime", (object v) => v == null ? null : FormatDateTime(ParseDateTime(v)));
    }

    /// <summary>Runs a script of batches split by GO lines, as a client's batches are run.</summary>
    public void RunScript(string script)
    {
        var session = new Session();
        foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            RunBatch(batch, session, new Reply());
    }

    public void RunBatch(string sql, Session session, Reply reply) => Run(Tokenize(sql), new Scope(session, reply), true);

    public void Transaction(string verb)
    {
        // Nested BEGINs fail in SQLite, though SQL Server counts them; a ROLLBACK with none open
        // is ignored here, where SQL Server raises error 3903.
        try { Scalar(verb, []); }
        catch (SqlError) when (verb == "ROLLBACK") { } // nothing left to roll back
    }

    /// <summary>sp_executesql: the statement runs with the declared parameters, each of which needs a value.</summary>
    public void ExecuteSql(string statement, string declarations, IEnumerable<RpcArg> args, Session session, Reply reply)
    {
        var scope = new Scope(session, reply);
        foreach (var declaration in Split(Tokenize(declarations), ","))
        {
            if (declaration.Count == 0) continue;
            string name = declaration[0].Text;
            var arg = args.FirstOrDefault(a => NoCase.Equals(a.Name, name));
            if (arg == null || arg.IsDefault)
                throw new SqlError(8178, $"The parameterized query '({declarations})' expects the parameter '{name}', which was not supplied.");
            scope.Vars[name] = arg.Value;
        }
        Run(Tokenize(statement), scope, true);
    }

    /// <summary>Runs a stored procedure; gives back the final value of the parameter each argument is bound to.</summary>
    public object[] CallProcedure(string name, IReadOnlyList<RpcArg> args, Session session, Reply reply)
    {
        if (!procedures.TryGetValue(name.Split('.')[^1].Trim('[', ']'), out var proc))
            throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
        var scope = new Scope(session, reply);
        var bound = new string[args.Count];
        for (int i = 0; i < args.Count; i++)
        {
            var param = args[i].Name == "" ? proc.Params.ElementAtOrDefault(i) : proc.Params.Find(p => NoCase.Equals(p.Name, args[i].Name));
            if (param == null) throw new SqlError(8145, $"{args[i].Name} is not a parameter for procedure {proc.Name}.");
            bound[i] = param.Name;
            if (!args[i].IsDefault) scope.Vars[param.Name] = args[i].Value;
        }
        foreach (var param in proc.Params.Where(p => !scope.Vars.ContainsKey(p.Name)))
            scope.Vars[param.Name] = param.Default != null ? Eval(param.Default, scope)
                : throw new SqlError(201, $"Procedure or function '{proc.Name}' expects parameter '{param.Name}', which was not supplied.");
        Run(proc.Body, scope, false);
        return bound.Select(n => scope.Vars[n]).ToArray();
    }

    void Run(List<Tok> tokens, Scope scope, bool batch)
    {
        if (batch && tokens.Count > 1 && tokens[0].Is("CREATE") && (tokens[1].Is("PROCEDURE") || tokens[1].Is("PROC") || tokens[1].Is("FUNCTION")))
        {
            Define(tokens);
            return;
        }
        // Statements are split only at ';', so two statements with no ';' between them reach
        // SQLite as one, while SQL Server needs no separator.
        foreach (var statement in Split(tokens, ";"))
            if (statement.Count > 0) Execute(statement, scope);
    }

    void Execute(List<Tok> st, Scope scope)
    {
        string verb = st[0].Type == T.Word && !st[0].Quoted ? st[0].Text.ToUpperInvariant() : "";
        switch (verb)
        {
            case "DECLARE":
                foreach (var declaration in Split(st[1..], ","))
                {
                    int eq = declaration.FindIndex(t => t.Text == "=");
                    // The declared type is dropped: a variable keeps whatever its expression
                    // yields, so DECLARE @n int = '5' holds text, where SQL Server converts it to
                    // 5.
                    scope.Vars[declaration[0].Text] = eq < 0 ? null : Eval(declaration[(eq + 1)..], scope);
                }
                return;
            // SET NOCOUNT is kept on the session, so one set inside a procedure stays after the
            // call; SQL Server restores it when the procedure ends.
            case "SET":
                if (st.Count > 3 && st[1].Type == T.Var && st[2].Text == "=")
                {
                    if (!scope.Vars.ContainsKey(st[1].Text)) throw Undeclared(st[1].Text);
                    scope.Vars[st[1].Text] = Eval(st[3..], scope);
                }
                else if (st.Count > 2 && st[1].Is("NOCOUNT")) scope.Session.NoCount = st[2].Is("ON");
                return; // other SET options change nothing here
            case "EXEC":
            case "EXECUTE":
                if (st.Count > 2 && st[1].Text == "(")
                {
                    Run(Tokenize(Convert.ToString(Eval(st[2..Close(st, 1)], scope))), new Scope(scope.Session, scope.Reply), true);
                    return;
                }
                if (st.Count > 2 && st[1].Is("sp_executesql"))
                {
                    var args = Split(st[2..], ",");
                    // Arguments after the second are read only as @name = value, and none is
                    // copied back; SQL Server also takes them by position and returns OUTPUT
                    // values.
                    var named = args.Skip(2).Select(a => new RpcArg(a[0].Text, Eval(a[2..], scope), false, false, Kind.Text));
                    ExecuteSql(Convert.ToString(Eval(args[0], scope)), args.Count > 1 ? Convert.ToString(Eval(args[1], scope)) : "", named.ToList(), scope.Session, scope.Reply);
                    return;
                }
                throw new SqlError(2812, "The stand-in runs EXEC(@sql) and EXEC sp_executesql only.");
            case "CREATE":
                if (st[1].Is("PROCEDURE") || st[1].Is("PROC") || st[1].Is("FUNCTION"))
                    throw new SqlError(111, $"'CREATE {st[1].Text.ToUpperInvariant()}' must be the first statement in a query batch.");
                if (st[1].Is("TABLE"))
                {
                    CreateTable(st, scope);
                    return;
                }
                break;
        }
        // Everything else goes to SQLite, IF, WHILE and RETURN included; SELECT @v = x reaches it
        // with @v bound, so it compares and returns a row instead of assigning as SQL Server does.
        RunSql(st, scope, verb);
    }

    void Define(List<Tok> tokens)
    {
        bool function = tokens[1].Is("FUNCTION");
        int i = 2;
        if (IsDbo(tokens, i)) i += 2;
        string name = tokens[i++].Text;
        if (procedures.ContainsKey(name) || functions.ContainsKey(name))
            throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
        var parameters = new List<Param>();
        while (i < tokens.Count && !tokens[i].Is("AS") && !tokens[i].Is("RETURNS"))
        {
            if (tokens[i].Type != T.Var) { i++; continue; }
            int end = Find(tokens, i + 1, ",", ")", "AS");
            var spec = tokens[(i + 1)..end];
            int eq = spec.FindIndex(t => t.Text == "=");
            parameters.Add(new Param(tokens[i].Text, eq < 0 ? null : spec[(eq + 1)..].TakeWhile(t => !t.Is("OUTPUT") && !t.Is("OUT")).ToList()));
            i = end;
        }
        if (function)
        {
            // Only the expression after the first RETURN is kept; any statements before it are
            // dropped, while SQL Server runs a multi-statement function body.
            int ret = tokens.FindIndex(i, t => t.Is("RETURN"));
            var body = Trim(tokens[(ret + 1)..]);
            if (tokens[ret - 1].Is("BEGIN") && body.Count > 0 && body[^1].Is("END")) body = Trim(body[..^1]);
            functions[name] = new Function(parameters.Select(p => p.Name).ToList(), body);
        }
        else
        {
            var body = Trim(tokens[(i + 1)..]);
            if (body.Count > 1 && body[0].Is("BEGIN") && body[^1].Is("END")) body = body[1..^1];
            procedures[name] = new Procedure(name, parameters, body);
        }
    }

    static bool IsDbo(List<Tok> tokens, int i) =>
        i + 2 < tokens.Count && tokens[i].Type == T.Word && NoCase.Equals(tokens[i].Text, "dbo") && tokens[i + 1].Text == ".";

    static List<Tok> Trim(List<Tok> tokens)
    {
        int n = tokens.Count;
        while (n > 0 && tokens[n - 1].Text == ";") n--;
        return tokens[..n];
    }

    // IDENTITY becomes SQLite's rowid key, text compares without case as in SQL Server's default
    // collation, and datetime columns get triggers that store every value in one text form.
    void CreateTable(List<Tok> st, Scope scope)
    {
        int open = st.FindIndex(t => t.Text == "(");
        string table = st[open - 1].Text;
        var output = st[..(open + 1)];
        var dateColumns = new List<string>();
        foreach (var column in Split(st[(open + 1)..Close(st, open)], ","))
        {
            if (output.Count > open + 1) output.Add(new Tok(T.Sym, ","));
            string type = column.Count > 1 ? column[1].Text.ToLowerInvariant() : "";
            if (column.Any(t => t.Is("IDENTITY")))
            {
                // The seed and step of IDENTITY(seed, step) are dropped, so numbering starts at 1
                // and rises by 1 whatever SQL Server would start from.
                output.AddRange([column[0], .. "INTEGER PRIMARY KEY AUTOINCREMENT".Split(' ').Select(w => new Tok(T.Word, w))]);
                continue;
            }
            output.AddRange(column);
            // SQLite's NOCASE folds only ASCII letters, while SQL Server's case-insensitive
            // collations ignore case in other letters too.
            if (type.Contains("char") || type.Contains("text")) output.AddRange([new Tok(T.Word, "COLLATE"), new Tok(T.Word, "NOCASE")]);
            if (type.Contains("date")) dateColumns.Add(column[0].Text);
        }
        output.Add(new Tok(T.Sym, ")"));
        RunSql(output, scope, "CREATE");
        foreach (string column in dateColumns)
            foreach (var (when, suffix) in new[] { ("INSERT", "i"), ($"UPDATE OF \"{column}\"", "u") })
                Scalar($"CREATE TRIGGER \"tds_{table}_{column}_{suffix}\" AFTER {when} ON \"{table}\" " +
                    $"WHEN NEW.\"{column}\" IS NOT NULL BEGIN UPDATE \"{table}\" SET \"{column}\" = tds_datetime(NEW.\"{column}\") WHERE rowid = NEW.rowid; END", []);
    }

    void RunSql(List<Tok> st, Scope scope, string verb)
    {
        var binds = new Dictionary<string, object>();
        string sql = Translate(st, scope, binds);
        var reply = scope.Reply;
        Sqlite(() =>
        {
            int changes;
            using (var cmd = Command(sql, binds))
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.FieldCount > 0)
                {
                    SendResult(reader, reply);
                    // A result set ends with no row count, while SQL Server reports the rows
                    // selected unless NOCOUNT is on.
                    reply.StatementDone(false, 0);
                    return 0;
                }
                changes = reader.RecordsAffected;
            }
            // last_insert_rowid() gives a rowid for any table, so @@IDENTITY is set after an
            // insert into a table with no IDENTITY column, where SQL Server gives NULL.
            if (verb == "INSERT" && changes > 0) scope.Session.Identity = (long)Scalar("SELECT last_insert_rowid()", []);
            reply.StatementDone(verb is "INSERT" or "UPDATE" or "DELETE" && !scope.Session.NoCount, Math.Max(changes, 0));
            return 0;
        });
    }

    object Eval(List<Tok> expression, Scope scope)
    {
        var binds = new Dictionary<string, object>();
        return Scalar("SELECT " + Translate(expression, scope, binds), binds);
    }

    // Runs SQLite's own SQL and gives back the first value, null for none or NULL.
    object Scalar(string sql, Dictionary<string, object> binds) => Sqlite(() =>
    {
        using var cmd = Command(sql, binds);
        object value = cmd.ExecuteScalar();
        return value is DBNull ? null : value;
    });

    SqliteCommand Command(string sql, Dictionary<string, object> binds)
    {
        var cmd = new SqliteCommand(sql, db);
        foreach (var (name, value) in binds) cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
        return cmd;
    }

    static void SendResult(SqliteDataReader reader, Reply reply)
    {
        int n = reader.FieldCount;
        var names = new string[n];
        var declared = new string[n];
        for (int i = 0; i < n; i++)
        {
            names[i] = reader.GetName(i);
            declared[i] = reader.GetDataTypeName(i);
        }
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            rows.Add(row);
        }
        // @@IDENTITY and SCOPE_IDENTITY() are numeric(38,0) on SQL Server, so a column that is one of them alone is too.
        var kinds = Enumerable.Range(0, n).Select(i => names[i] == IdentityKey ? Kind.Decimal : KindOf(declared[i], rows.Select(r => r[i]))).ToArray();
        try
        {
            reply.Columns(names, kinds);
            foreach (var row in rows) reply.Row(row, kinds);
        }
        catch (FormatException e)
        {
            throw new SqlError(245, "Conversion failed: " + e.Message);
        }
    }

    // A column has the type it was declared with; one that SQLite computed (it names the type of
    // its first value in capitals) is typed by its values, whole numbers that fit being int.
    static Kind KindOf(string declared, IEnumerable<object> values)
    {
        if (declared is "INTEGER" or "REAL" or "TEXT" or "BLOB")
        {
            var present = values.Where(v => v != null).ToList();
            if (present.Count == 0) return declared == "INTEGER" ? Kind.Int : declared == "REAL" ? Kind.Float : Kind.Text;
            if (present.All(v => v is long)) return present.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? Kind.Int : Kind.BigInt;
            return present.All(v => v is long or double) ? Kind.Float : Kind.Text;
        }
        string d = declared.ToLowerInvariant();
        return d.Contains("bigint") ? Kind.BigInt
            : d.Contains("int") ? Kind.Int
            : d.Contains("date") ? Kind.DateTime
            : d.Contains("float") || d.Contains("real") || d.Contains("decimal") || d.Contains("numeric") ? Kind.Float
            : Kind.Text;
    }

    string Translate(List<Tok> st, Scope scope, Dictionary<string, object> binds)
    {
        var sql = new List<string>();
        var limits = new Dictionary<int, string>(); // TOP n of the SELECT at each paren depth
        int depth = 0;
        for (int i = 0; i < st.Count; i++)
        {
            var t = st[i];
            bool call = i + 1 < st.Count && st[i + 1].Text == "(";
            switch (t.Type)
            {
                case T.Sym:
                    if (t.Text == "(") depth++;
                    if (t.Text == ")" && limits.Remove(depth--, out string inner)) sql.Add("LIMIT " + inner);
                    sql.Add(t.Text);
                    continue;
                case T.Var:
                    sql.Add(Bind(t.Text, scope, binds));
                    continue;
                case T.Str:
                case T.Num:
                    sql.Add(t.Text);
                    continue;
            }
            if (IsDbo(st, i)) // dbo.name is name, and dbo.function(...) its inlined body
            {
                i++;
                if (i + 2 < st.Count && st[i + 2].Text == "(" && functions.TryGetValue(st[i + 1].Text, out var f))
                {
                    int close = Close(st, i + 2);
                    sql.Add(Translate(Inline(f, Split(st[(i + 3)..close], ","), st[i + 1].Text), scope, binds));
                    i = close;
                }
                continue;
            }
            if (t.Quoted)
            {
                sql.Add('"' + t.Text.Replace("\"", "\"\"") + '"');
                continue;
            }
            switch (t.Text.ToUpperInvariant())
            {
                // TOP ... PERCENT and WITH TIES are not read, and TOP after UPDATE or DELETE is
                // not translated.
                case "TOP" when i > 0 && (st[i - 1].Is("SELECT") || st[i - 1].Is("DISTINCT")):
                    if (st[i + 1].Text == "(")
                    {
                        int close = Close(st, i + 1);
                        limits[depth] = Translate(st[(i + 1)..(close + 1)], scope, binds);
                        i = close;
                    }
                    else limits[depth] = Translate([st[++i]], scope, binds);
                    continue;
                // Both read the session's last insert id; SQL Server limits SCOPE_IDENTITY() to
                // the current batch or procedure.
                case "SCOPE_IDENTITY" when call:
                    sql.Add(Bind("@@IDENTITY", scope, binds));
                    i = Close(st, i + 1);
                    continue;
                case "CONVERT" when call:
                {
                    int close = Close(st, i + 1);
                    var args = Split(st[(i + 2)..close], ",");
                    string value = Translate(args[1], scope, binds);
                    int style = args.Count > 2 ? int.Parse(args[2][0].Text) : 0;
                    int length = args[0].Count > 2 && args[0][2].Type == T.Num ? int.Parse(args[0][2].Text) : 30;
                    // Only styles 23, 120 and 121 are formatted; any other style is ignored and
                    // the value is cast, while SQL Server formats by it (112 gives yyyymmdd).
                    int styleLength = style switch { 23 => 10, 120 => 19, 121 => 23, _ => 0 };
                    sql.Add(styleLength > 0
                        ? $"substr(strftime('%Y-%m-%d %H:%M:%f', {value}), 1, {Math.Min(length, styleLength)})"
                        : $"CAST({value} AS {Translate(args[0], scope, binds)})");
                    i = close;
                    continue;
                }
                case "INSERT" when i + 1 < st.Count && !st[i + 1].Is("INTO"):
                    sql.Add("INSERT INTO");
                    continue;
                case "DELETE" when i + 1 < st.Count && !st[i + 1].Is("FROM"):
                    sql.Add("DELETE FROM");
                    continue;
                case "LIMIT": // a keyword in SQLite, a plain name in T-SQL
                    sql.Add('"' + t.Text + '"');
                    continue;
                case "NVARCHAR" or "VARCHAR" or "VARBINARY" when i + 3 < st.Count && st[i + 1].Text == "(" && st[i + 2].Is("MAX"):
                    sql.Add(t.Text);
                    i += 3;
                    continue;
            }
            sql.Add(t.Text);
        }
        if (limits.Remove(0, out string top)) sql.Add("LIMIT " + top);
        return string.Join(" ", sql);
    }

    // A scalar function is inlined: its RETURN expression with each parameter replaced by its argument.
    static List<Tok> Inline(Function f, List<List<Tok>> args, string name)
    {
        if (args.Count != f.Params.Count)
            throw new SqlError(313, $"An insufficient number of arguments were supplied for the procedure or function dbo.{name}.");
        var body = new List<Tok> { new(T.Sym, "(") };
        foreach (var t in f.Body)
        {
            int k = t.Type == T.Var ? f.Params.FindIndex(p => NoCase.Equals(p, t.Text)) : -1;
            if (k < 0) body.Add(t);
            else body.AddRange([new(T.Sym, "("), .. args[k], new(T.Sym, ")")]);
        }
        body.Add(new Tok(T.Sym, ")"));
        return body;
    }

    static string Bind(string name, Scope scope, Dictionary<string, object> binds)
    {
        object value;
        string key = "@_" + name.TrimStart('@').ToLowerInvariant();
        if (NoCase.Equals(name, "@@IDENTITY")) (value, key) = (scope.Session.Identity, IdentityKey);
        else if (!scope.Vars.TryGetValue(name, out value)) throw Undeclared(name);
        binds[key] = value;
        return key;
    }

    const string IdentityKey = "@__identity";

    static SqlError Undeclared(string name) => new(137, $"Must declare the scalar variable \"{name}\".");

    static readonly (Regex Pattern, int Number, string Message)[] SqliteErrors =
    [
        (new(@"^no such table: (?:\w+\.)?(.*)$"), 208, "Invalid object name '$1'."),
        (new(@"^no such column: (.*)$"), 207, "Invalid column name '$1'."),
        (new(@"^no such function: (.*)$"), 195, "'$1' is not a recognized built-in function name."),
        (new(@"^(Conversion failed.*)$"), 241, "$1"),
    ];

    // Runs SQLite work; its failures come back as the errors SQL Server would give, where known.
    static TResult Sqlite<TResult>(Func<TResult> work)
    {
        try { return work(); }
        catch (SqliteException e)
        {
            string message = Regex.Match(e.Message, @"^SQLite Error \d+: '(.*)'\.$", RegexOptions.Singleline) is { Success: true } m ? m.Groups[1].Value : e.Message;
            foreach (var (pattern, number, text) in SqliteErrors)
                if (pattern.IsMatch(message)) throw new SqlError(number, pattern.Replace(message, text));
            // Any other SQLite failure becomes number 50000 with SQLite's text, not the number SQL
            // Server would give.
            throw new SqlError(50000, message);
        }
    }

    public static string FormatDateTime(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    public static DateTime ParseDateTime(object value) => value switch
    {
        DateTime d => d,
        string s when string.IsNullOrWhiteSpace(s) => new DateTime(1900, 1, 1), // SQL Server reads '' as 1900-01-01
        string s when DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) => d,
        string s when DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d) => d,
        _ => throw new SqlError(241, "Conversion failed when converting date and/or time from character string."),
    };

    static List<Tok> Tokenize(string sql)
    {
        var tokens = new List<Tok>();
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            char next = i + 1 < sql.Length ? sql[i + 1] : '\0';
            int j = i + 1;
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && next == '-') { i = sql.IndexOf('\n', i) is var e && e < 0 ? sql.Length : e; continue; }
            if (c == '/' && next == '*') { i = sql.IndexOf("*/", i + 2) is var e && e < 0 ? sql.Length : e + 2; continue; }
            if ((c is 'N' or 'n') && next == '\'') { i++; continue; } // N'...' is '...' in SQLite
            if (c is '\'' or '[' or '"')
            {
                char end = c == '[' ? ']' : c;
                while (true)
                {
                    j = sql.IndexOf(end, j);
                    if (j < 0) throw new SqlError(105, $"Unclosed quotation mark after the character string '{sql[(i + 1)..]}'.");
                    if (j + 1 < sql.Length && sql[j + 1] == end) j += 2;
                    else break;
                }
                string body = sql[(i + 1)..j];
                tokens.Add(c == '\'' ? new Tok(T.Str, sql[i..(j + 1)]) : new Tok(T.Word, body.Replace($"{end}{end}", $"{end}"), true));
                i = j + 1;
                continue;
            }
            if (char.IsLetterOrDigit(c) || c is '_' or '@' or '#')
            {
                while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] is '_' or '@' or '#' or '$' || (char.IsDigit(c) && sql[j] == '.'))) j++;
                tokens.Add(new Tok(c == '@' ? T.Var : char.IsDigit(c) ? T.Num : T.Word, sql[i..j]));
                i = j;
                continue;
            }
            if (next != '\0' && new[] { "<=", ">=", "<>", "!=", "!<", "!>", "||" }.Contains($"{c}{next}")) j++;
            tokens.Add(new Tok(T.Sym, sql[i..j]));
            i = j;
        }
        return tokens;
    }

    // Index of the first of the given tokens at the top nesting level from start on, else the end.
    static int Find(List<Tok> tokens, int start, params string[] stops)
    {
        int depth = 0;
        for (int i = start; i < tokens.Count; i++)
        {
            if (depth == 0 && stops.Any(s => tokens[i].Type != T.Str && NoCase.Equals(tokens[i].Text, s))) return i;
            if (tokens[i].Text == "(") depth++;
            if (tokens[i].Text == ")") depth--;
        }
        return tokens.Count;
    }

    static int Close(List<Tok> tokens, int open) => Find(tokens, open + 1, ")");

    static List<List<Tok>> Split(List<Tok> tokens, string separator)
    {
        var parts = new List<List<Tok>>();
        for (int start = 0; ; )
        {
            int end = Find(tokens, start, separator);
            parts.Add(tokens[start..end]);
            if (end >= tokens.Count) return parts;
            start = end + 1;
        }
    }
}
