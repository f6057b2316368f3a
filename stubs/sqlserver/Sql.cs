// Stand-in for Microsoft SQL Server written for this project (a TDS server over SQLite):
// the T-SQL side. Lexes T-SQL, splits it into statements, translates the few T-SQL forms the
// site and db/schema.sql use into SQLite SQL, runs the stored procedures of db/schema.sql, and
// materializes every result set before it is sent.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

enum T { Int, BigInt, Bit, Float, DateTime, NVarChar, NText }

class SqlError : Exception { public SqlError(string m) : base(m) { } }

class Tok
{
    public char K; public string S; // K: w word, s 'string', n number, v @variable, q [quoted], p punctuation
    public Tok(char k, string s) { K = k; S = s; }
    public string L => S.ToLowerInvariant();
    public string Sql => K == 'q' ? "\"" + S.Replace("\"", "\"\"") + "\"" : S;
}

class Stmt
{
    public string Kind;                  // sql, declare, set, selassign, if, block, exec, execproc, createproc, return, ignore
    public List<Tok> A = new(), B = new();
    public string Var, Head;
    public Stmt Then, Else;
    public List<Stmt> Body;
    public Proc Proc;
}

class Proc
{
    public string Name;
    public List<(string Name, string Type, List<Tok> Def, bool Out)> Params = new();
    public List<Stmt> Body;
}

class Result
{
    public List<(string Name, T Type)> Cols;    // null: no result set, just a DONE
    public List<object[]> Rows;
    public long Count = -1;                    // rows affected (DONE_COUNT) or -1
    public bool IsSelect => Cols != null;
}

class Ctx
{
    public Dictionary<string, object> Vars = new();
    public Dictionary<string, string> Types = new();
    public int Ret; public bool Returned;
}

static class Lexer
{
    public static List<Tok> Lex(string s)
    {
        var l = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i], nx = i + 1 < n ? s[i + 1] : '\0';
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && nx == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && nx == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
            if ((c == 'N' || c == 'n') && nx == '\'') { i++; c = '\''; }
            if (c == '\'')
            {
                int j = i + 1;
                while (true)
                {
                    if (j >= n) throw new SqlError("Unclosed quotation mark after the character string '" + s.Substring(i + 1) + "'.");
                    if (s[j] == '\'') { if (j + 1 < n && s[j + 1] == '\'') { j += 2; continue; } break; }
                    j++;
                }
                l.Add(new Tok('s', s.Substring(i, j + 1 - i))); i = j + 1; continue;
            }
            if (c == '[' || c == '"')
            {
                int j = s.IndexOf(c == '[' ? ']' : '"', i + 1); if (j < 0) throw new SqlError("Unclosed quoted identifier.");
                l.Add(new Tok('q', s.Substring(i + 1, j - i - 1))); i = j + 1; continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                int j = i + 1;
                while (j < n && (char.IsLetterOrDigit(s[j]) || "_@#$".IndexOf(s[j]) >= 0)) j++;
                var w = s.Substring(i, j - i);
                l.Add(c == '@' ? new Tok('v', w.ToLowerInvariant()) : new Tok('w', w)); i = j; continue;
            }
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(nx)))
            {
                int j = i;
                while (j < n && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                if (j < n && (s[j] == 'e' || s[j] == 'E')) { j++; if (j < n && (s[j] == '+' || s[j] == '-')) j++; while (j < n && char.IsDigit(s[j])) j++; }
                l.Add(new Tok('n', s.Substring(i, j - i))); i = j; continue;
            }
            var two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<>" or "<=" or ">=" or "!=" or "||" or "==" or "!<" or "!>") { l.Add(new Tok('p', two)); i += 2; continue; }
            l.Add(new Tok('p', c.ToString())); i++;
        }
        return l;
    }

    // T-SQL -> SQLite for one statement's tokens.
    public static string Tr(List<Tok> t)
    {
        var o = new List<string>(); var pend = new List<(int D, string Lim)>(); int d = 0; bool idPk = false;
        string Nx(int i) => i < t.Count ? t[i].L : "";
        void Flush(int depth) { int k = pend.FindLastIndex(p => p.D == depth); if (k >= 0) { o.Add("LIMIT " + pend[k].Lim); pend.RemoveAt(k); } }
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i]; string w = k.K == 'w' ? k.L : null;
            if (k.S == "(" && k.K == 'p') { d++; o.Add("("); continue; }
            if (k.S == ")" && k.K == 'p') { Flush(d); d--; o.Add(")"); continue; }
            if (k.S == "," && d == 1) idPk = false;
            string prev = o.Count > 0 ? o[^1].ToLowerInvariant() : "";
            if (w == "top" && (prev == "select" || prev == "distinct") && i + 1 < t.Count)
            {
                string lim;
                if (t[i + 1].S == "(") { int e = Close(t, i + 1); lim = "(" + Tr(t.GetRange(i + 2, e - i - 2)) + ")"; i = e; }
                else { lim = t[i + 1].Sql; i++; }
                pend.Add((d, lim)); continue;
            }
            // SQLite's length counts trailing spaces and SQL Server's LEN does not, so LEN('ab ')
            // gives 3 here and 2 in SQL Server.
            if ((w == "len" || w == "isnull") && Nx(i + 1) == "(") { o.Add(w == "len" ? "length" : "ifnull"); continue; }
            if (w == "getdate" && Nx(i + 1) == "(" && Nx(i + 2) == ")") { o.Add("(datetime('now','localtime'))"); i += 2; continue; }
            if ((k.K == 'w' || k.K == 'q') && k.L == "dbo" && Nx(i + 1) == ".") { i++; continue; }
            if (w is "clustered" or "nonclustered") continue;
            if (w is "nvarchar" or "varchar" or "varbinary" && Nx(i + 1) == "(" && Nx(i + 2) == "max" && Nx(i + 3) == ")")
            { o.Add(w == "varbinary" ? "blob" : "ntext"); i += 3; continue; }
            if (w == "identity" && Nx(i + 1) == "(")
            {   // <int type> IDENTITY(1,1) [NOT NULL] [PRIMARY KEY] -> INTEGER PRIMARY KEY AUTOINCREMENT
                i = Close(t, i + 1);
                if (o.Count > 0) o[^1] = "INTEGER";
                o.Add("PRIMARY KEY AUTOINCREMENT"); idPk = true; continue;
            }
            if (w == "primary" && idPk && Nx(i + 1) == "key") { i++; continue; }
            if (w == "on" && Nx(i + 1) == "primary") { i++; continue; } // ON [PRIMARY] file group
            if (w == "textimage_on") { i++; continue; }
            o.Add(k.Sql);
        }
        Flush(0);
        return string.Join(" ", o);
    }

    public static int Close(List<Tok> t, int open)
    {
        int d = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].K != 'p') continue;
            if (t[i].S == "(") d++;
            else if (t[i].S == ")" && --d == 0) return i;
        }
        throw new SqlError("Incorrect syntax: missing ')'.");
    }
}

// Splits tokens into statements; understands the control-flow forms of the procedures.
class Parser
{
    List<Tok> t; int p;
    public Parser(List<Tok> toks) { t = toks; }
    Tok Peek(int k = 0) => p + k < t.Count ? t[p + k] : null;
    string PL(int k = 0) => Peek(k) is Tok x && x.K == 'w' ? x.L : Peek(k)?.S ?? "";
    bool Eof => p >= t.Count;

    public List<Stmt> All()
    {
        var l = new List<Stmt>();
        while (!Eof) { if (Peek().S == ";") { p++; continue; } l.Add(One()); }
        return l;
    }

    Stmt One()
    {
        string w = PL();
        switch (w)
        {
            case "begin":
                p++;
                if (PL() is "tran" or "transaction") { p++; return new Stmt { Kind = "ignore" }; }
                var b = new Stmt { Kind = "block", Body = new() };
                while (!Eof && PL() != "end") { if (Peek().S == ";") { p++; continue; } b.Body.Add(One()); }
                p++; return b;
            case "if":
                {
                    p++; var s = new Stmt { Kind = "if", A = Until("if") };
                    s.Then = One();
                    while (Peek()?.S == ";") p++;
                    if (PL() == "else") { p++; s.Else = One(); }
                    return s;
                }
            case "declare":
                p++; return new Stmt { Kind = "declare", A = Until("declare") };
            case "set":
                p++;
                if (Peek()?.K == 'v' && PL(1) == "=") { var s = new Stmt { Kind = "set", Var = Peek().S }; p += 2; s.A = Until("set"); return s; }
                // SET NOCOUNT ON has no effect here. INSERT, UPDATE and DELETE still report their
                // row counts, which SQL Server leaves out while NOCOUNT is on.
                Until("set"); return new Stmt { Kind = "ignore" }; // SET NOCOUNT / IDENTITY_INSERT / ANSI_NULLS ...
            case "exec": case "execute":
                p++;
                if (PL() == "(") { int e = Lexer.Close(t, p); var s = new Stmt { Kind = "exec", A = t.GetRange(p + 1, e - p - 1) }; p = e + 1; return s; }
                return new Stmt { Kind = "execproc", A = Until("exec") };
            case "return":
                p++; return new Stmt { Kind = "return", A = Until("return") };
            // COMMIT and ROLLBACK are dropped like BEGIN TRAN above, so a ROLLBACK keeps every
            // change made before it, whereas SQL Server undoes them. PRINT sends none of the
            // informational messages SQL Server would send.
            case "print": case "commit": case "rollback":
                p++; Until(w); return new Stmt { Kind = "ignore" };
            case "create" when PL(1) is "procedure" or "proc":
                return new Stmt { Kind = "createproc", Proc = ParseProc() };
            case "select" when Peek(1)?.K == 'v' && PL(2) == "=":
                {
                    p++; var s = new Stmt { Kind = "selassign" };
                    s.A = Until("selassign"); // the "@v = expr, ..." list, ends at FROM or a new statement
                    if (PL() == "from") s.B = Until("select");
                    return s;
                }
        }
        var st = new Stmt { Kind = "sql", Head = w };
        var first = Peek(); p++;
        st.A = Until(w); st.A.Insert(0, first);
        return st;
    }

    // Reads tokens up to the start of the next statement (T-SQL needs no ';').
    List<Tok> Until(string head)
    {
        var l = new List<Tok>(); int d = 0, cs = 0;
        while (!Eof)
        {
            var k = Peek();
            if (k.K == 'p' && k.S == "(") d++;
            if (k.K == 'p' && k.S == ")") d--;
            if (d == 0 && k.K == 'p' && k.S == ";") break;
            if (d == 0 && k.K == 'w')
            {
                string w = k.L, prev = l.Count > 0 ? l[^1].L : "";
                if (w == "case") cs++;
                else if (w == "end" && cs > 0) cs--;
                else if (w is "end" or "else" or "begin" or "declare" or "exec" or "execute" or "print" or "return" or "create"
                    or "drop" or "alter" or "insert" or "go") break;
                else if (w == "if" && prev is not ("table" or "view" or "index" or "trigger")) break;
                else if (w is "update" or "delete" && prev != "on" && head != "create") break;
                else if (w == "set" && head != "update" && prev is not ("delete" or "update")) break;
                else if (w == "select" && head is not ("insert" or "create") && prev is not ("union" or "all" or "except" or "intersect")) break;
                else if (w == "from" && head == "selassign") break;
            }
            l.Add(k); p++;
        }
        return l;
    }

    Proc ParseProc()
    {
        p += 2; var pr = new Proc();
        var name = new List<Tok>();
        while (!Eof && PL() != "as" && Peek().K != 'v' && PL() != "(") name.Add(t[p++]);
        pr.Name = Engine.ProcName(string.Concat(name.Select(x => x.S)));
        if (PL() == "(") p++;
        while (!Eof && PL() != "as")
        {
            if (Peek().S is "," or ")") { p++; continue; }
            var nm = t[p++].S; var ty = new StringBuilder(); List<Tok> def = null; bool o = false; int d = 0;
            while (!Eof && !(d == 0 && (Peek().S == "," || PL() == "as")))
            {
                if (Peek().S == "(") d++;
                if (Peek().S == ")") { if (d == 0) break; d--; }
                if (PL() is "output" or "out") o = true;
                else if (Peek().S == "=") def = new();
                else if (def != null) def.Add(Peek());
                else ty.Append(Peek().S);
                p++;
            }
            pr.Params.Add((nm, ty.ToString().ToLowerInvariant(), def, o));
        }
        p++; // AS
        pr.Body = All();
        return pr;
    }
}

class Engine
{
    readonly SqliteConnection db;
    readonly Dictionary<string, Proc> procs = new();
    public readonly object Gate = new();

    public static string ProcName(string n)
    {
        n = n.Trim().Replace("[", "").Replace("]", "");
        // Only the part after the last dot is kept, so same-named procedures in different schemas
        // map to one entry, where SQL Server keeps them apart.
        if (n.Contains('.')) n = n.Substring(n.LastIndexOf('.') + 1);
        return n.ToLowerInvariant();
    }

    public Engine(string dbPath, string schemaPath)
    {
        bool fresh = !File.Exists(dbPath);
        db = new SqliteConnection("Data Source=" + dbPath);
        db.Open();
        var batches = new List<string>(); var sb = new StringBuilder();
        foreach (var line in File.ReadAllLines(schemaPath))
        {
            if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase)) { batches.Add(sb.ToString()); sb.Clear(); }
            else sb.AppendLine(line);
        }
        batches.Add(sb.ToString());
        if (fresh) Run("BEGIN", new Ctx());
        foreach (var b in batches)
        {
            try
            {
                var st = new Parser(Lexer.Lex(b)).All();
                foreach (var s in st)
                    if (s.Kind == "createproc") procs[s.Proc.Name] = s.Proc;
                    else if (fresh) RunStmt(s, new Ctx(), new List<Result>());
            }
            catch (Exception e) when (e is SqlError or SqliteException)
            {
                Console.Error.WriteLine("schema: " + e.Message + "\n  in: " + b.Trim());
            }
        }
        if (fresh) { EmptyToZero(); Run("COMMIT", new Ctx()); }
    }

    // SQL Server converts '' to 0 when storing it in a number column (the site relies on it);
    // SQLite keeps the text, so triggers put the 0 there.
    void EmptyToZero()
    {
        var tables = Run("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'", new Ctx()).Rows.Select(r => (string)r[0]).ToList();
        foreach (var tb in tables)
        {
            var cols = Run("SELECT name FROM pragma_table_info('" + tb + "') WHERE (type LIKE '%int%' OR type LIKE '%float%' OR type LIKE '%real%' OR type = 'bit') AND NOT (pk = 1 AND type = 'INTEGER')", new Ctx())
                .Rows.Select(r => "\"" + r[0] + "\"").ToList();
            if (cols.Count == 0) continue;
            var when = string.Join(" OR ", cols.Select(c => "new." + c + " = ''"));
            var set = string.Join(", ", cols.Select(c => c + " = CASE WHEN " + c + " = '' THEN 0 ELSE " + c + " END"));
            foreach (var ev in new[] { "INSERT", "UPDATE" })
                Run($"CREATE TRIGGER \"{tb}_{ev}_empty\" AFTER {ev} ON \"{tb}\" WHEN {when} BEGIN UPDATE \"{tb}\" SET {set} WHERE rowid = new.rowid; END", new Ctx());
        }
    }

    Result Run(string sql, Ctx c)
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var kv in c.Vars) cmd.Parameters.AddWithValue(kv.Key, kv.Value ?? DBNull.Value);
        using var r = cmd.ExecuteReader();
        var res = new Result();
        if (r.FieldCount == 0) { res.Count = r.RecordsAffected; return res; }
        res.Rows = new();
        var decl = new string[r.FieldCount];
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            res.Rows.Add(row);
        }
        for (int i = 0; i < decl.Length; i++) { try { decl[i] = r.GetDataTypeName(i); } catch { } }
        // like SQL Server, an expression without an alias has no column name
        string Name(int i) { var n = r.GetName(i); return n.All(ch => char.IsLetterOrDigit(ch) || ch == '_') ? n : ""; }
        res.Cols = Enumerable.Range(0, r.FieldCount).Select(i => (Name(i), ColType(decl[i], res.Rows, i))).ToList();
        res.Count = res.Rows.Count;
        return res;
    }

    /// <summary>
    /// The reported type comes from SQLite's declared column type or, for expressions, from the
    /// returned values. One query can therefore report Int for some rows and BigInt or Float for
    /// others, where SQL Server reports a fixed type per column.
    /// </summary>
    static T ColType(string decl, List<object[]> rows, int i)
    {
        var d = (decl ?? "").ToLowerInvariant();
        var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
        bool big = vals.Any(v => v is string s && s.Length > 4000);
        bool fitsInt = vals.All(v => !(v is long l) || (l >= int.MinValue && l <= int.MaxValue));
        if (d is "" or "integer" or "real" or "text" or "blob")
        {   // an expression (or a column typed by this stand-in): infer from the values
            if (vals.Count == 0) return d == "integer" ? T.Int : d == "real" ? T.Float : T.NVarChar;
            if (vals.All(v => v is long)) return fitsInt ? T.Int : T.BigInt;
            if (vals.All(v => v is long or double)) return T.Float;
            return big ? T.NText : T.NVarChar;
        }
        if (d.Contains("bigint")) return T.BigInt;
        if (d.Contains("int")) return fitsInt ? T.Int : T.BigInt;
        if (d == "bit") return T.Bit;
        if (d.Contains("float") || d.Contains("real") || d.Contains("double") || d.Contains("dec") || d.Contains("numeric") || d.Contains("money")) return T.Float;
        if (d.Contains("date") || d.Contains("time")) return T.DateTime;
        if (d.Contains("ntext") || d == "text" || big) return T.NText;
        return T.NVarChar;
    }

    // Entry points: run a batch or a procedure under the global lock; results are appended to outs.
    public void Batch(string sql, Ctx c, List<Result> outs)
    {
        // This one lock serializes every batch and procedure call of all connections, whereas SQL
        // Server runs sessions concurrently.
        lock (Gate) foreach (var s in new Parser(Lexer.Lex(sql)).All()) { RunStmt(s, c, outs); if (c.Returned) break; }
    }

    public Ctx Call(string name, List<(string Name, object Val)> args, List<Result> outs)
    {
        lock (Gate)
        {
            if (!procs.TryGetValue(ProcName(name), out var pr)) throw new SqlError("Could not find stored procedure '" + name + "'.");
            var c = new Ctx();
            for (int i = 0; i < pr.Params.Count; i++)
            {
                var (pn, ty, def, _) = pr.Params[i];
                int k = args.FindIndex(a => a.Name == pn);
                if (k < 0 && i < args.Count && string.IsNullOrEmpty(args[i].Name)) k = i;
                object v;
                if (k >= 0) v = args[k].Val;
                else if (def != null) v = Scalar("SELECT " + Lexer.Tr(def), c);
                else if (pr.Params[i].Out) v = null;
                else throw new SqlError("Procedure or function '" + pr.Name + "' expects parameter '" + pn + "', which was not supplied.");
                c.Types[pn] = ty; c.Vars[pn] = Coerce(v, ty);
            }
            foreach (var s in pr.Body) { RunStmt(s, c, outs); if (c.Returned) break; }
            return c;
        }
    }

    object Scalar(string sql, Ctx c)
    {
        var r = Run(sql, c);
        return r.Rows != null && r.Rows.Count > 0 ? r.Rows[0][0] : null;
    }

    void Assign(Ctx c, string v, object val)
    {
        if (!c.Vars.ContainsKey(v)) throw new SqlError("Must declare the scalar variable \"" + v + "\".");
        c.Vars[v] = c.Types.TryGetValue(v, out var ty) ? Coerce(val, ty) : val;
    }

    void RunStmt(Stmt s, Ctx c, List<Result> outs)
    {
        if (c.Returned) return;
        switch (s.Kind)
        {
            case "sql":
                var r = Run(Lexer.Tr(s.A), c);
                if (!r.IsSelect && s.Head is not ("insert" or "update" or "delete")) r.Count = -1;
                if (r.IsSelect || s.Head is "insert" or "update" or "delete") outs.Add(r);
                break;
            case "declare":
                foreach (var item in Split(s.A))
                {
                    int eq = item.FindIndex(x => x.S == "=");
                    var ty = string.Concat(item.Skip(1).Take((eq < 0 ? item.Count : eq) - 1).Select(x => x.S)).ToLowerInvariant();
                    c.Types[item[0].S] = ty;
                    c.Vars[item[0].S] = eq < 0 ? null : Coerce(Scalar("SELECT " + Lexer.Tr(item.Skip(eq + 1).ToList()), c), ty);
                }
                break;
            case "set":
                Assign(c, s.Var, Scalar("SELECT " + Lexer.Tr(s.A), c));
                break;
            case "selassign":
                {
                    var items = Split(s.A);
                    var exprs = items.Select(it => Lexer.Tr(it.Skip(2).ToList()));
                    var res = Run("SELECT " + string.Join(", ", exprs) + " " + Lexer.Tr(s.B), c);
                    if (res.Rows.Count > 0)
                        for (int i = 0; i < items.Count; i++) Assign(c, items[i][0].S, res.Rows[^1][i]);
                    break;
                }
            case "if":
                if (Convert.ToInt64(Scalar("SELECT CASE WHEN " + Lexer.Tr(s.A) + " THEN 1 ELSE 0 END", c)) == 1) RunStmt(s.Then, c, outs);
                else if (s.Else != null) RunStmt(s.Else, c, outs);
                break;
            case "block":
                foreach (var b in s.Body) RunStmt(b, c, outs);
                break;
            case "exec":
                {
                    var sql = Convert.ToString(Scalar("SELECT " + Lexer.Tr(s.A), c), CultureInfo.InvariantCulture) ?? "";
                    var inner = new Ctx();
                    foreach (var b in new Parser(Lexer.Lex(sql)).All()) { RunStmt(b, inner, outs); if (inner.Returned) break; }
                    break;
                }
            case "execproc":
                {   // EXEC name [@p =] value, ...  (values are literals or variables)
                    int at = s.A.Count > 1 && s.A[1].S == "=" && s.A[0].K == 'v' ? 2 : 0; // EXEC @ret = name
                    var name = s.A[at].S; int i = at + 1;
                    while (i + 1 < s.A.Count && s.A[i].S == ".") { name = s.A[i + 1].S; i += 2; }
                    var args = new List<(string, object)>(); var outVars = new List<(int Arg, string Var)>();
                    foreach (var a in Split(s.A.Skip(i).ToList()))
                    {
                        bool named = a.Count > 2 && a[0].K == 'v' && a[1].S == "=";
                        var ex = a.Skip(named ? 2 : 0).Where(x => x.L is not ("output" or "out")).ToList();
                        if (ex.Count < a.Count - (named ? 2 : 0) && ex.Count == 1 && ex[0].K == 'v') outVars.Add((args.Count, ex[0].S));
                        args.Add((named ? a[0].S : null, Scalar("SELECT " + Lexer.Tr(ex), c)));
                    }
                    var pc = Call(name, args, outs);
                    foreach (var (k, v) in outVars) Assign(c, v, pc.Vars[args[k].Item1 ?? procs[ProcName(name)].Params[k].Name]);
                    if (at == 2) Assign(c, s.A[0].S, (long)pc.Ret);
                    break;
                }
            case "createproc":
                procs[s.Proc.Name] = s.Proc;
                break;
            case "return":
                c.Ret = s.A.Count > 0 ? Convert.ToInt32(Scalar("SELECT " + Lexer.Tr(s.A), c)) : 0;
                c.Returned = true;
                break;
        }
    }

    static List<List<Tok>> Split(List<Tok> t)
    {
        var l = new List<List<Tok>> { new() }; int d = 0;
        foreach (var k in t)
        {
            if (k.S == "(") d++;
            if (k.S == ")") d--;
            if (d == 0 && k.K == 'p' && k.S == ",") { l.Add(new()); continue; }
            l[^1].Add(k);
        }
        return l.Where(x => x.Count > 0).ToList();
    }

    public static object Coerce(object v, string ty)
    {
        if (v == null) return null;
        if (ty.Contains("int") || ty == "bit") return ToLong(v);
        if (ty.Contains("float") || ty.Contains("real") || ty.Contains("dec") || ty.Contains("numeric") || ty.Contains("money")) return ToDouble(v);
        if (ty.Contains("char") || ty.Contains("text")) return ToStr(v);
        return v;
    }

    /// <summary>
    /// Text holding a decimal such as '1.5' becomes 1 here, whereas SQL Server raises a conversion
    /// error when converting it to int.
    /// </summary>
    public static long ToLong(object v) => v switch
    {
        long l => l, double d => (long)d, bool b => b ? 1 : 0,
        string s when s.Trim() == "" => 0,
        string s when long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) => l,
        string s when double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) => (long)d,
        _ => throw new SqlError("Conversion failed when converting the value '" + v + "' to data type int.")
    };

    public static double ToDouble(object v) => v switch
    {
        double d => d, long l => l, bool b => b ? 1 : 0,
        string s when s.Trim() == "" => 0,
        string s when double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) => d,
        _ => throw new SqlError("Error converting data type nvarchar to float.")
    };

    public static string ToStr(object v) => v switch
    {
        string s => s, byte[] b => Encoding.UTF8.GetString(b),
        _ => Convert.ToString(v, CultureInfo.InvariantCulture)
    };

    public static DateTime? ToDate(object v) => v switch
    {
        DateTime d => d,
        string s when DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) => d,
        _ => null
    };
}
