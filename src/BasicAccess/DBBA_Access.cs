/*
 * Wraps one shared OLE DB connection. ConnectString is set first, then Connect opens the
 * connection, and DataTableExcute, SpecialExcute and TransactionExcute all run their SQL text on
 * it. Running a statement before Connect, or after Close, gives the command a null connection, so
 * OleDb throws. Only TransactionExcute catches errors. The other two methods pass exceptions on to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace ALMEVIO.BasicAccess
{
    /// <summary>
    /// Access 数据库基础访问类（OLE DB）
    /// </summary>
    public class DBBA_Access
    {
        /// <summary>
        /// Created eagerly when the type is first used. The constructor is private, so GetInstance
        /// always returns this one object.
        /// </summary>
        private static DBBA_Access m_instance = new DBBA_Access();

        private OleDbConnection m_connection = null;
        private string m_szConnectString = string.Empty;
        private DataTable m_resultDataTable = new DataTable();

        private DBBA_Access()
        {
        }

        /// <summary>
        /// 获取共用的实例（不连接数据库）
        /// </summary>
        public static DBBA_Access GetInstance()
        {
            return m_instance;
        }

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string ConnectString
        {
            get { return m_szConnectString; }
            set { m_szConnectString = value; }
        }

        /// <summary>
        /// 最近一次 DataTableExcute 的结果
        /// </summary>
        public DataTable ResultDataTable
        {
            get { return m_resultDataTable; }
        }

        /// <summary>
        /// 连接数据库
        /// </summary>
        public void Connect()
        {
            // Closes any earlier connection first, so calling Connect twice, or after changing
            // ConnectString, does not leave the old connection open.
            Close();
            m_connection = new OleDbConnection(m_szConnectString);
            m_connection.Open();
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void Close()
        {
            if (m_connection != null)
            {
                m_connection.Close();
                // Setting the field to null makes a second Close harmless and lets Connect build a
                // new connection.
                m_connection = null;
            }
        }

        /// <summary>
        /// 通过数据适配器执行任意语句，结果放到新的 ResultDataTable
        /// </summary>
        public void DataTableExcute(string sSQL)
        {
            // Each query fills a new table. A table taken earlier from ResultDataTable keeps its
            // rows, and a failing Fill throws before the assignment, leaving the previous result
            // in place.
            DataTable resultDataTable = new DataTable();
            using (OleDbDataAdapter adapter = new OleDbDataAdapter(sSQL, m_connection))
            {
                adapter.Fill(resultDataTable);
            }
            m_resultDataTable = resultDataTable;
        }

        /// <summary>
        /// 执行非查询语句，执行了返回 true
        /// </summary>
        public bool SpecialExcute(string sSQL)
        {
            using (OleDbCommand command = new OleDbCommand(sSQL, m_connection))
            {
                command.ExecuteNonQuery();
            }
            // Always returns true. A failing statement throws from ExecuteNonQuery instead of
            // returning false.
            return true;
        }

        /// <summary>
        /// 在一个事务中执行语句列表：全部成功提交，否则回滚并返回 false
        /// </summary>
        public bool TransactionExcute(List<string> sqlList)
        {
            // Begun outside the try, so failing to start a transaction throws to the caller. An
            // empty list commits nothing and returns true.
            OleDbTransaction transaction = m_connection.BeginTransaction();
            try
            {
                foreach (string sSQL in sqlList)
                {
                    using (OleDbCommand command = new OleDbCommand(sSQL, m_connection, transaction))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // On the first failing statement, the earlier statements are rolled back too, the
                // message is logged, and false is returned.
                transaction.Rollback();
                Foundation.Logger.Logger.WriteError(ex.Message, Foundation.Logger.ApplicationEnum.ApplicationDBOpt);
                return false;
            }
        }
    }
}
