/*
 * Runs parameterized SQL against PostgreSQL through Npgsql, using the "transport" connection
 * string from the config file. Command turns alternating name/value arguments into a command;
 * Fill, Tables and Table read result sets through a data adapter, while Scalar and Execute go
 * through Open. Transaction runs a caller's statements on one shared connection and transaction,
 * and Run wraps it so that it answers "S" or an exception message. Each public call opens its own
 * connection and disposes it before returning.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace NsCAPDAL
{
    /// <summary>
    /// The data layer's one connection helper. Every statement takes its values as parameters,
    /// given as name/value pairs: Db.Table("select ... where HaltId=@id", "@id", haltId).
    /// Several statements separated by ';' fill one table each.
    /// </summary>
    public static class Db
    {
        /// <summary>
        /// Null when the config has no "transport" entry; being a public static field, it can be
        /// reassigned before the first call.
        /// </summary>
        public static string ConnectionString = ConfigurationManager.ConnectionStrings["transport"] == null ? null
            : ConfigurationManager.ConnectionStrings["transport"].ConnectionString;

        public static NpgsqlCommand Command(string sql, params object[] nameValues)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql);
            // Reads pairs at i and i+1, so a trailing name with no value is skipped: ("@a", 1,
            // "@b") adds only @a.
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                // A null value is sent as SQL NULL through DBNull.Value; a name that is not a
                // string throws InvalidCastException here.
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
            }
            return cmd;
        }

        public static DataSet Fill(NpgsqlCommand cmd)
        {
            DataSet ds = new DataSet();
            using (NpgsqlConnection con = new NpgsqlConnection(ConnectionString))
            {
                cmd.Connection = con;
                // The adapter opens and closes the still-closed connection itself, and adds one
                // table per result set.
                new NpgsqlDataAdapter(cmd).Fill(ds);
            }
            return ds;
        }

        public static DataSet Tables(string sql, params object[] nameValues)
        {
            return Fill(Command(sql, nameValues));
        }

        public static DataTable Table(string sql, params object[] nameValues)
        {
            // Only the first result set is returned; any later ones are dropped.
            return Tables(sql, nameValues).Tables[0];
        }

        public static object Scalar(string sql, params object[] nameValues)
        {
            // Gives the first column of the first row, or null when the query returns no rows.
            return Open(Command(sql, nameValues), cmd => cmd.ExecuteScalar());
        }

        public static int Execute(string sql, params object[] nameValues)
        {
            // Gives the count of rows affected.
            return Open(Command(sql, nameValues), cmd => cmd.ExecuteNonQuery());
        }

        static T Open<T>(NpgsqlCommand cmd, Func<NpgsqlCommand, T> run)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(ConnectionString))
            using (cmd)
            {
                con.Open();
                cmd.Connection = con;
                // The command is disposed together with the connection after run returns.
                return run(cmd);
            }
        }

        /// <summary>Runs the statements in one transaction; each is (sql, name, value, ...).</summary>
        public static void Transaction(Action<Func<string, object[], int>> work)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(ConnectionString))
            {
                con.Open();
                using (NpgsqlTransaction tr = con.BeginTransaction())
                {
                    // Each call of this delegate runs one statement on the shared connection and
                    // transaction and gives the count of rows it affected.
                    work(delegate(string sql, object[] nameValues)
                    {
                        using (NpgsqlCommand cmd = Command(sql, nameValues))
                        {
                            cmd.Connection = con;
                            cmd.Transaction = tr;
                            return cmd.ExecuteNonQuery();
                        }
                    });
                    // Reached only when work returns without throwing; otherwise the transaction
                    // is disposed uncommitted and rolled back.
                    tr.Commit();
                }
            }
        }

        /// <summary>Runs the statements in one transaction: "S", or the database's message.</summary>
        public static string Run(Action<Func<string, object[], int>> work)
        {
            try
            {
                Transaction(work);
                return "S";
            }
            catch (Exception e)
            {
                // Any failure, including opening the connection or committing, becomes its
                // message; callers compare the result with "S".
                return e.Message;
            }
        }

        /// <summary>Runs one statement: "S", or the database's message.</summary>
        public static string Run(string sql, params object[] nameValues)
        {
            return Run(run => run(sql, nameValues));
        }
    }
}
