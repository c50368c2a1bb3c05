// STAND-IN, not part of the original product.
// transportoffline.aspx.cs reads an uploaded Excel sheet through OleDbConnection and
// OleDbDataAdapter with the Jet provider ("Microsoft.Jet.OLEDB.4.0", HDR=YES, IMEX=1), which Mono
// does not implement. These two classes, compiled into the site, take the place of
// System.Data.OleDb's for the members the page calls: the connection keeps the file named by
// "data source=", and Fill reads the sheet named in "select * from [Sheet$]" with ExcelDataReader
// (.xls or .xlsx): the first row gives the column names, every value comes as text.
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly string FileName;

        public OleDbConnection(string connectionString)
        {
            FileName = Regex.Match(connectionString, @"data source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
        }

        public void Open()
        {
            if (!File.Exists(FileName))
                throw new FileNotFoundException("Could not find file '" + FileName + "'.");
        }

        public void Dispose()
        {
        }
    }

    public class OleDbDataAdapter
    {
        readonly string sheet;
        readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            sheet = Regex.Match(selectCommandText, @"\[(.*)\$\]").Groups[1].Value;
            connection = selectConnection;
        }

        public int Fill(DataSet dataSet)
        {
            using (FileStream stream = File.OpenRead(connection.FileName))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    if (!string.Equals(reader.Name, sheet, StringComparison.OrdinalIgnoreCase))
                        continue;
                    DataTable table = new DataTable(sheet);
                    if (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string name = Text(reader.GetValue(i));
                            table.Columns.Add(name == "" || table.Columns.Contains(name) ? "F" + (i + 1) : name, typeof(string));
                        }
                        while (reader.Read())
                        {
                            DataRow row = table.NewRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                                row[i] = reader.GetValue(i) == null ? (object)DBNull.Value : Text(reader.GetValue(i));
                            table.Rows.Add(row);
                        }
                    }
                    dataSet.Tables.Add(table);
                    return table.Rows.Count;
                } while (reader.NextResult());
            }
            throw new InvalidOperationException("'" + sheet + "$' is not a valid name. Make sure that it does not include invalid characters or punctuation and that it is not too long.");
        }

        static string Text(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }
    }
}
