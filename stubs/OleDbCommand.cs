// Stand-in for the Access engine: System.Data.OleDb command, data adapter and transaction over SQLite.
// Only the members DBBA_Access calls; the SQL is translated from Access by AccessSql.
using System;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : IDisposable
    {
        private readonly string m_commandText;
        private readonly OleDbConnection m_connection;
        private readonly OleDbTransaction m_transaction;

        public OleDbCommand(string commandText, OleDbConnection connection)
            : this(commandText, connection, null)
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection, OleDbTransaction transaction)
        {
            m_commandText = commandText;
            m_connection = connection;
            m_transaction = transaction;
        }

        public int ExecuteNonQuery()
        {
            return AccessSql.ExecuteNonQuery(m_connection.Sqlite, m_transaction == null ? null : m_transaction.Sqlite, m_commandText);
        }

        public void Dispose()
        {
        }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        private readonly string m_selectCommandText;
        private readonly OleDbConnection m_connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            m_selectCommandText = selectCommandText;
            m_connection = connection;
        }

        // Runs any statement; a statement that returns rows fills the table, typed as Access types them.
        public int Fill(DataTable dataTable)
        {
            return AccessSql.Fill(m_connection.Sqlite, m_selectCommandText, dataTable);
        }

        public void Dispose()
        {
        }
    }

    public sealed class OleDbTransaction
    {
        internal SqliteTransaction Sqlite { get; private set; }

        internal OleDbTransaction(SqliteTransaction transaction)
        {
            Sqlite = transaction;
        }

        public void Commit()
        {
            Sqlite.Commit();
        }

        public void Rollback()
        {
            Sqlite.Rollback();
        }
    }
}
