// Stand-in for the Access engine: takes the Access SQL this library sends and runs it in SQLite.
// - #...# date literals (yyyy-MM-dd HH:mm:ss or the current culture's DateTime text) become ISO text;
//   Access takes no date before the year 100.
// - SELECT TOP n ... becomes ... LIMIT n; + next to a string literal joins strings (||).
// - DDL: autoincrement(seed,step) columns (a counter table and a trigger number the rows, also the rows
//   a table already has when the column is added), Memo, text compared without case as Access does,
//   several columns in one ALTER TABLE ... ADD COLUMN, ALTER TABLE ... DROP CONSTRAINT name.
// - Result columns typed as Access types them, from each column's declared type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class AccessSql
    {
        private const string CounterTable = "StandInCounters";
        private const string IsoDateFormat = "yyyy-MM-dd HH:mm:ss";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        private static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\s+(\w+)\s*\((.*)\)\s*;?\s*$", Options);
        private static readonly Regex AlterAddColumn = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+ADD\s+(?:COLUMN\s+)?(?!CONSTRAINT\b)(.*?)\s*;?\s*$", Options);
        private static readonly Regex AlterDropConstraint = new Regex(@"^\s*ALTER\s+TABLE\s+(\w+)\s+DROP\s+CONSTRAINT\s+(\w+)\s*;?\s*$", Options);
        private static readonly Regex SelectTop = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*?)\s*;?\s*$", Options);
        private static readonly Regex ColumnType = new Regex(@"^(\w+)(\s*\(\s*\d+\s*(?:,\s*\d+\s*)?\))?(.*)$", Options);

        public static IEnumerable<string> SplitScript(string script)
        {
            StringBuilder statement = new StringBuilder();
            foreach (string line in script.Split('\n'))
            {
                if (!line.TrimStart().StartsWith("--"))
                {
                    statement.Append(line).Append('\n');
                }
            }
            foreach (string part in SplitTopLevel(statement.ToString(), ';'))
            {
                if (part.Trim().Length != 0)
                {
                    yield return part;
                }
            }
        }

        public static int ExecuteNonQuery(SqliteConnection connection, SqliteTransaction transaction, string accessSql)
        {
            if (RunDdl(connection, transaction, accessSql))
            {
                return 0;
            }
            using (SqliteCommand command = NewCommand(connection, transaction, TranslateDml(accessSql)))
            {
                return command.ExecuteNonQuery();
            }
        }

        public static int Fill(SqliteConnection connection, string accessSql, DataTable dataTable)
        {
            if (RunDdl(connection, null, accessSql))
            {
                return 0;
            }
            using (SqliteCommand command = NewCommand(connection, null, TranslateDml(accessSql)))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                List<object[]> rows = new List<object[]>();
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    rows.Add(values);
                }
                Type[] types = new Type[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Expression columns such as COUNT(*) or constants have no declared type. They
                    // come out as object columns holding SQLite's value, a long for integers,
                    // where Access gives each such column a concrete type. Declared Currency, Byte
                    // and Short columns are likewise left as object, whereas Access gives decimal,
                    // byte and short.
                    types[i] = AccessType(reader.GetDataTypeName(i));
                    dataTable.Columns.Add(reader.GetName(i), types[i]);
                }
                foreach (object[] values in rows)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = ToAccessValue(values[i], types[i]);
                    }
                    dataTable.Rows.Add(values);
                }
                return rows.Count;
            }
        }

        private static SqliteCommand NewCommand(SqliteConnection connection, SqliteTransaction transaction, string sql)
        {
            SqliteCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = sql;
            return command;
        }

        // Runs one statement; values bind to $p0, $p1, ...
        private static void Run(SqliteConnection connection, SqliteTransaction transaction, string sql, params object[] values)
        {
            using (SqliteCommand command = NewCommand(connection, transaction, sql))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("$p" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }

        #region Access types

        private static Type AccessType(string declaredType)
        {
            switch (Regex.Replace(declaredType, @"\(.*$", string.Empty).Trim().ToUpperInvariant())
            {
                case "TEXT": case "LONGTEXT": case "MEMO":
                    return typeof(string);
                case "LONG": case "INTEGER": case "COUNTER": case "AUTOINCREMENT":
                    return typeof(int);
                case "SINGLE": case "REAL":
                    return typeof(float);
                case "DOUBLE":
                    return typeof(double);
                case "BIT":
                    return typeof(bool);
                case "DATETIME":
                    return typeof(DateTime);
            }
            // An expression has no declared type: its values stay as SQLite gives them.
            return typeof(object);
        }

        private static object ToAccessValue(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            if (type == typeof(DateTime))
            {
                return ParseDate(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(bool))
            {
                string text = value as string;
                return text == null ? Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0 : bool.Parse(text);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static DateTime ParseDate(string text)
        {
            DateTime value;
            // Text that is not ISO is read in the current culture, so under a day-first culture a
            // slash date is read day first. Access reads #...# literals month first.
            if (!DateTime.TryParseExact(text.Trim(), new[] { IsoDateFormat, "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                && !DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
            {
                throw new InvalidOperationException("Syntax error in date: " + text);
            }
            if (value.Year < 100)
            {
                throw new InvalidOperationException("Syntax error in date in query expression '#" + text + "#'.");
            }
            return value;
        }

        #endregion

        #region DML

        private static string TranslateDml(string accessSql)
        {
            StringBuilder sql = new StringBuilder();
            bool afterString = false;
            for (int i = 0; i < accessSql.Length; i++)
            {
                char c = accessSql[i];
                if (c == '\'')
                {
                    int end = StringEnd(accessSql, i);
                    sql.Append(accessSql, i, end - i + 1);
                    i = end;
                    afterString = true;
                    continue;
                }
                if (c == '#')
                {
                    int end = accessSql.IndexOf('#', i + 1);
                    if (end > i)
                    {
                        sql.Append('\'').Append(ParseDate(accessSql.Substring(i + 1, end - i - 1)).ToString(IsoDateFormat, CultureInfo.InvariantCulture)).Append('\'');
                        i = end;
                        afterString = false;
                        continue;
                    }
                }
                // Only a + next to a quoted literal becomes ||. Between two text columns it stays
                // +, which SQLite evaluates as numeric addition, whereas Access joins the two
                // texts.
                if (c == '+' && (afterString || accessSql.Substring(i + 1).TrimStart().StartsWith("'")))
                {
                    sql.Append("||");
                    afterString = false;
                    continue;
                }
                sql.Append(c);
                if (!char.IsWhiteSpace(c))
                {
                    afterString = false;
                }
            }
            Match top = SelectTop.Match(sql.ToString());
            // Only a statement that begins with SELECT TOP is rewritten, so TOP inside a subquery
            // reaches SQLite unchanged and fails. LIMIT also cuts off rows tied on the last ORDER
            // BY value, which Access TOP returns.
            return top.Success ? "SELECT " + top.Groups[2].Value + " LIMIT " + top.Groups[1].Value : sql.ToString();
        }

        // Index of the quote that closes the string literal opened at start ('' is a quote inside it).
        private static int StringEnd(string sql, int start)
        {
            for (int i = start + 1; i < sql.Length; i++)
            {
                if (sql[i] == '\'')
                {
                    if (i + 1 < sql.Length && sql[i + 1] == '\'')
                    {
                        i++;
                        continue;
                    }
                    return i;
                }
            }
            throw new InvalidOperationException("Syntax error in string in query expression: " + sql);
        }

        private static List<string> SplitTopLevel(string text, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int begin = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'')
                {
                    i = StringEnd(text, i);
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                else if (c == separator && depth == 0)
                {
                    parts.Add(text.Substring(begin, i - begin));
                    begin = i + 1;
                }
            }
            parts.Add(text.Substring(begin));
            return parts;
        }

        #endregion

        #region DDL

        private static bool RunDdl(SqliteConnection connection, SqliteTransaction transaction, string accessSql)
        {
            Match match = CreateTable.Match(accessSql);
            if (match.Success)
            {
                string table = match.Groups[1].Value;
                List<string> definitions = new List<string>();
                List<KeyValuePair<string, long[]>> counters = new List<KeyValuePair<string, long[]>>();
                foreach (string item in SplitTopLevel(match.Groups[2].Value, ','))
                {
                    definitions.Add(Regex.IsMatch(item, @"^\s*(CONSTRAINT|PRIMARY|FOREIGN|UNIQUE|CHECK)\b", Options) ? item.Trim() : ColumnDefinition(item, counters));
                }
                Run(connection, transaction, "CREATE TABLE " + table + " (" + string.Join(", ", definitions) + ")");
                foreach (KeyValuePair<string, long[]> counter in counters)
                {
                    AddCounter(connection, transaction, table, counter.Key, counter.Value[0], counter.Value[1]);
                }
                return true;
            }
            match = AlterDropConstraint.Match(accessSql);
            if (match.Success)
            {
                DropConstraint(connection, transaction, match.Groups[1].Value, match.Groups[2].Value);
                return true;
            }
            match = AlterAddColumn.Match(accessSql);
            if (match.Success)
            {
                string table = match.Groups[1].Value;
                foreach (string item in SplitTopLevel(match.Groups[2].Value, ','))
                {
                    List<KeyValuePair<string, long[]>> counters = new List<KeyValuePair<string, long[]>>();
                    Run(connection, transaction, "ALTER TABLE " + table + " ADD COLUMN " + ColumnDefinition(item, counters));
                    foreach (KeyValuePair<string, long[]> counter in counters)
                    {
                        AddCounter(connection, transaction, table, counter.Key, counter.Value[0], counter.Value[1]);
                    }
                }
                return true;
            }
            return false;
        }

        // "Name Type(n) rest": autoincrement(seed,step) becomes a Counter column, Memo LongText, text
        // columns compare without case.
        private static string ColumnDefinition(string item, List<KeyValuePair<string, long[]>> counters)
        {
            string[] nameAndType = item.Trim().Split(new[] { ' ', '\t', '\r', '\n' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (nameAndType.Length < 2)
            {
                throw new InvalidOperationException("Syntax error in field definition: " + item);
            }
            Match type = ColumnType.Match(nameAndType[1].Trim());
            string typeName = type.Groups[1].Value;
            string typeArguments = type.Groups[2].Value;
            if (typeName.Equals("autoincrement", StringComparison.OrdinalIgnoreCase) || typeName.Equals("counter", StringComparison.OrdinalIgnoreCase))
            {
                long[] seedAndStep = { 1, 1 };
                if (typeArguments.Length != 0)
                {
                    string[] numbers = typeArguments.Trim('(', ')', ' ').Split(',');
                    seedAndStep[0] = long.Parse(numbers[0].Trim(), CultureInfo.InvariantCulture);
                    seedAndStep[1] = numbers.Length > 1 ? long.Parse(numbers[1].Trim(), CultureInfo.InvariantCulture) : 1;
                }
                counters.Add(new KeyValuePair<string, long[]>(nameAndType[0], seedAndStep));
                return nameAndType[0] + " Counter" + type.Groups[3].Value;
            }
            if (typeName.Equals("Memo", StringComparison.OrdinalIgnoreCase))
            {
                typeName = "LongText";
            }
            string collation = Regex.IsMatch(typeName, "^(Text|LongText)$", RegexOptions.IgnoreCase) ? " COLLATE NOCASE" : string.Empty;
            return nameAndType[0] + " " + typeName + typeArguments + collation + type.Groups[3].Value;
        }

        private static void AddCounter(SqliteConnection connection, SqliteTransaction transaction, string table, string column, long seed, long step)
        {
            Run(connection, transaction, "CREATE TABLE IF NOT EXISTS " + CounterTable + " (TableName TEXT, ColumnName TEXT, NextValue INTEGER, Step INTEGER)");
            // Rows the table already has are numbered from the seed, in the order they were stored.
            Run(connection, transaction, "UPDATE " + table + " SET " + column + " = $p0 + $p1"
                + " * (SELECT COUNT(*) FROM " + table + " AS counted WHERE counted.rowid < " + table + ".rowid)", seed, step);
            Run(connection, transaction, "DELETE FROM " + CounterTable + " WHERE TableName = $p0 AND ColumnName = $p1", table, column);
            Run(connection, transaction, "INSERT INTO " + CounterTable + " (TableName, ColumnName, NextValue, Step)"
                + " VALUES ($p0, $p1, $p2 + $p3 * (SELECT COUNT(*) FROM " + table + "), $p3)", table, column, seed, step);
            string where = " WHERE TableName = '" + table + "' AND ColumnName = '" + column + "'";
            Run(connection, transaction, "CREATE TRIGGER " + CounterTable + "_" + table + "_" + column + " AFTER INSERT ON " + table + " BEGIN"
                + " UPDATE " + table + " SET " + column + " = (SELECT NextValue FROM " + CounterTable + where + ") WHERE rowid = NEW.rowid AND NEW." + column + " IS NULL;"
                + " UPDATE " + CounterTable + " SET NextValue = MAX(NextValue, (SELECT " + column + " FROM " + table + " WHERE rowid = NEW.rowid) + Step)" + where + ";"
                + " END");
        }

        // SQLite cannot drop a constraint, so the clause is taken out of the table's stored definition
        // (allowed for FOREIGN KEY and CHECK constraints, which do not change how rows are stored).
        private static void DropConstraint(SqliteConnection connection, SqliteTransaction transaction, string table, string constraint)
        {
            string definition;
            using (SqliteCommand command = NewCommand(connection, transaction, "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = $p0 COLLATE NOCASE"))
            {
                command.Parameters.AddWithValue("$p0", table);
                definition = command.ExecuteScalar() as string;
            }
            Match clause = definition == null ? Match.Empty
                : Regex.Match(definition, @",\s*CONSTRAINT\s+" + Regex.Escape(constraint) + @"\b(?:[^,()']|\([^()]*\))*|\s*CONSTRAINT\s+" + Regex.Escape(constraint) + @"\b(?:[^,()']|\([^()]*\))*", Options);
            if (!clause.Success)
            {
                bool chinese = CultureInfo.CurrentUICulture.Name.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
                throw new InvalidOperationException(chinese ? "CHECK 约束 '" + constraint + "' 不存在。" : "CHECK constraint '" + constraint + "' does not exist.");
            }
            long schemaVersion;
            using (SqliteCommand command = NewCommand(connection, transaction, "PRAGMA schema_version"))
            {
                schemaVersion = (long)command.ExecuteScalar();
            }
            Run(connection, transaction, "PRAGMA writable_schema = ON");
            Run(connection, transaction, "UPDATE sqlite_master SET sql = $p0 WHERE type = 'table' AND name = $p1 COLLATE NOCASE", definition.Remove(clause.Index, clause.Length), table);
            Run(connection, transaction, "PRAGMA schema_version = " + (schemaVersion + 1));
            Run(connection, transaction, "PRAGMA writable_schema = OFF");
        }

        #endregion
    }
}
