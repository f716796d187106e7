// Stand-in for the Access engine: System.Data.OleDb.OleDbConnection over SQLite (Microsoft.Data.Sqlite).
// Only the members DBBA_Access calls. A Windows "Data Source" such as D:\IXRIRA\...\DR.mdb is read as
// D/IXRIRA/.../DR.mdb under the current folder; a database that is not there yet is made from the schema
// file shipped beside the library (DR.mdb -> DR.sql), as the product's installer does.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        private readonly string m_connectionString;

        internal SqliteConnection Sqlite { get; private set; }

        public OleDbConnection(string connectionString)
        {
            m_connectionString = connectionString;
        }

        public void Open()
        {
            string path = MapDataSource(ReadDataSource(m_connectionString));
            bool isNew = !File.Exists(path);
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false };
            Sqlite = new SqliteConnection(builder.ToString());
            Sqlite.Open();
            if (isNew)
            {
                string schemaPath = Path.Combine(AppContext.BaseDirectory, Path.GetFileNameWithoutExtension(path) + ".sql");
                try
                {
                    foreach (string statement in AccessSql.SplitScript(File.ReadAllText(schemaPath)))
                    {
                        AccessSql.ExecuteNonQuery(Sqlite, null, statement);
                    }
                }
                catch
                {
                    Close();
                    File.Delete(path);
                    throw;
                }
            }
        }

        public void Close()
        {
            if (Sqlite != null)
            {
                Sqlite.Dispose();
                Sqlite = null;
            }
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Sqlite.BeginTransaction());
        }

        public void Dispose()
        {
            Close();
        }

        private static string ReadDataSource(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int equal = part.IndexOf('=');
                if (equal > 0 && part.Substring(0, equal).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(equal + 1).Trim();
                }
            }
            throw new InvalidOperationException("The connection string has no Data Source.");
        }

        // D:\a\b.mdb -> D/a/b.mdb under the current folder; other paths stay as they are.
        private static string MapDataSource(string dataSource)
        {
            if (dataSource.Length > 2 && char.IsLetter(dataSource[0]) && dataSource[1] == ':' && dataSource[2] == '\\')
            {
                return Path.Combine(Directory.GetCurrentDirectory(), dataSource[0] + dataSource.Substring(2).Replace('\\', '/'));
            }
            return dataSource;
        }
    }
}
