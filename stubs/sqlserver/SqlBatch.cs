// STAND-IN, not part of the original product.
// SQL Server accepts a batch of several statements with nothing between them, e.g.
//   Update tblStudentHalts Set ... Where ...  Update tblEmployeeHalts Set ... Where ...
// and finds where each statement begins by parsing the batch. PostgreSQL does not, so this
// small splitter does that part of SQL Server's batch parsing for the given SQL that the data
// layer runs as is (CAPStoresDAL.UpdateStudentsHalt / UpdateHaltRoute).
//
// A new statement starts at an UPDATE, INSERT or DELETE keyword at top level: outside
// parentheses, quotes ('..', "..", [..]) and comments (-- and /* */), and not right after ON,
// FOR, THEN or OF (ON DELETE, FOR UPDATE, ...). A top-level ';' also ends a statement. SELECT
// never starts one, so subqueries and INSERT ... SELECT stay whole. A statement that begins
// with WITH and is followed by its UPDATE/INSERT/DELETE is not supported.
using System;
using System.Collections.Generic;
using System.Text;

namespace NsCAPDAL
{
    public static class SqlBatch
    {
        static readonly string[] StatementKeywords = { "UPDATE", "INSERT", "DELETE" };
        static readonly string[] NoSplitAfter = { "ON", "FOR", "THEN", "OF" };

        /// <summary>Splits a batch into its statements, trimmed, without empty ones.</summary>
        public static string[] Split(string sql)
        {
            List<string> statements = new List<string>();
            if (string.IsNullOrEmpty(sql))
                return statements.ToArray();

            int depth = 0;
            int start = 0;              // start of the current statement
            string lastWord = null;     // previous top-level word of the current statement
            int i = 0;
            int n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == close)
                        {
                            // A doubled closing character is an escaped one ('it''s').
                            if (i + 1 < n && sql[i + 1] == close)
                            {
                                i += 2;
                                continue;
                            }
                            break;
                        }
                        i++;
                    }
                    i++;
                    lastWord = null;
                }
                else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n')
                        i++;
                }
                else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? n : end + 2;
                }
                else if (c == '(')
                {
                    depth++;
                    i++;
                    lastWord = null;
                }
                else if (c == ')')
                {
                    if (depth > 0)
                        depth--;
                    i++;
                    lastWord = null;
                }
                else if (c == ';' && depth == 0)
                {
                    Add(statements, sql.Substring(start, i - start));
                    i++;
                    start = i;
                    lastWord = null;
                }
                else if (IsWordChar(c))
                {
                    int wordStart = i;
                    while (i < n && IsWordChar(sql[i]))
                        i++;
                    if (depth == 0)
                    {
                        string word = sql.Substring(wordStart, i - wordStart).ToUpperInvariant();
                        if (Array.IndexOf(StatementKeywords, word) >= 0
                            && (lastWord == null || Array.IndexOf(NoSplitAfter, lastWord) < 0)
                            && sql.Substring(start, wordStart - start).Trim().Length > 0)
                        {
                            Add(statements, sql.Substring(start, wordStart - start));
                            start = wordStart;
                        }
                        lastWord = word;
                    }
                }
                else
                {
                    if (!char.IsWhiteSpace(c))
                        lastWord = null;
                    i++;
                }
            }
            Add(statements, sql.Substring(start));
            return statements.ToArray();
        }

        static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
        }

        static void Add(List<string> statements, string text)
        {
            string s = text.Trim();
            if (s.Length > 0)
                statements.Add(s);
        }
    }
}
