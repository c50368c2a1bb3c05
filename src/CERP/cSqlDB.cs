using System;
using System.Data;
using System.Data.SqlClient;
using Npgsql;

namespace CERP
{
    /// <summary>
    /// The CERP accounts' query helper. The pages build a SqlCommand with @ parameters and no
    /// connection; its text and parameters run as given on the module's database.
    /// </summary>
    public class cSqlDB
    {
        public DataSet FetchData(SqlCommand cmd)
        {
            NpgsqlCommand command = new NpgsqlCommand(cmd.CommandText);
            foreach (SqlParameter p in cmd.Parameters)
            {
                command.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            }
            return NsCAPDAL.Db.Fill(command);
        }
    }
}
