// STAND-IN, not part of the original product.
// SQL Server accepts a batch of several statements with nothing between them, e.g.
//   Update tblStudentHalts Set ... Where ...  Update tblEmployeeHalts Set ... Where ...
// and finds where each statement begins by parsing the batch. PostgreSQL does not, so this
// small splitter does that part of SQL Server's batch parsing for the given SQL that the data
// layer runs as is (CAPStoresDAL.UpdateStudentsHalt): a new statement starts at an UPDATE,
// INSERT or DELETE word outside parentheses and '..' texts, so subqueries stay whole.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NsCAPDAL
{
    public static class SqlBatch
    {
        static readonly Regex StatementStart = new Regex(@"\G(update|insert|delete)\b", RegexOptions.IgnoreCase);

        /// <summary>Splits a batch into its statements, trimmed, without empty ones.</summary>
        public static string[] Split(string sql)
        {
            List<string> statements = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                    quoted = !quoted;   // a doubled '' inside a text turns it off and on again
                else if (quoted)
                    continue;
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (depth == 0 && i > start && !IsWordChar(sql[i - 1]) && StatementStart.IsMatch(sql, i))
                {
                    statements.Add(sql.Substring(start, i - start).Trim());
                    start = i;
                }
            }
            statements.Add(sql.Substring(start).Trim());
            return statements.FindAll(s => s.Length > 0).ToArray();
        }

        static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@';
        }
    }
}
