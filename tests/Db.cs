using System.Data.SqlClient;

// SQL sent to the site's database (the SQL Server stand-in), for arranging and checking rows.
public static class Db
{
    const string Connect = "Data Source=127.0.0.1,1433;Initial Catalog=site;User ID=sa;Password=sa;Encrypt=false;";

    public static int Exec(string sql, params object[] values)
    {
        using var con = new SqlConnection(Connect);
        con.Open();
        return Command(con, sql, values).ExecuteNonQuery();
    }

    public static string Scalar(string sql, params object[] values)
    {
        using var con = new SqlConnection(Connect);
        con.Open();
        return Command(con, sql, values).ExecuteScalar()?.ToString();
    }

    // Values bind to @p0, @p1, ... in order.
    static SqlCommand Command(SqlConnection con, string sql, object[] values)
    {
        var cmd = new SqlCommand(sql, con);
        for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
        return cmd;
    }
}
