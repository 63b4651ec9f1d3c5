/*
 * Runs SQL Server commands either on a new connection built from a connection string or on the
 * connection of an existing transaction. Each public method builds its command through
 * PrepareCommand, which attaches the parameters and turns null values into DBNull. The DataSet
 * variants pass that command to Fill, which disposes it after loading every result set. The
 * connection-string overloads open and close their own connection on each call, while the
 * transaction overloads leave the connection and the commit or rollback to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BIMS_DBA.DAL.SqlServer
{
    /// <summary>
    /// SQL Server 数据库访问帮助类
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// 执行命令，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            // The connection is disposed when this block ends, so it lives only for this one
            // command.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (SqlCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 在事务中执行命令，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            // Uses the transaction's own connection, which must still be open; nothing here
            // commits, rolls back or closes it.
            using (SqlCommand command = PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行查询，返回结果集
        /// </summary>
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                // Fill runs inside the using block, so the table data is read while the connection
                // is still open; the returned DataSet stays usable after the connection closes.
                return Fill(PrepareCommand(connection, null, commandType, commandText, commandParameters));
            }
        }

        /// <summary>
        /// 在事务中执行查询，返回结果集
        /// </summary>
        public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Fill(PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters));
        }

        static DataSet Fill(SqlCommand command)
        {
            // Fill takes ownership of the command and disposes it, so callers pass a fresh command
            // and do not reuse it.
            using (command)
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                DataSet ds = new DataSet();
                // Each result set becomes its own table, so a batch with two SELECT statements
                // gives Tables[0] and Tables[1].
                adapter.Fill(ds);
                return ds;
            }
        }

        static SqlCommand PrepareCommand(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            SqlCommand command = new SqlCommand(commandText, connection, transaction);
            command.CommandType = commandType;
            // Passing no parameters gives an empty array through params; only an explicit null
            // array reaches the skip.
            if (commandParameters != null)
            {
                foreach (SqlParameter p in commandParameters)
                {
                    // The caller's parameter object is changed in place so that a null argument is
                    // sent as SQL NULL; SqlParameterCollection.Add refuses a parameter that
                    // already belongs to another command's collection, so the same parameter
                    // objects cannot be passed to a second call while the first command still
                    // holds them.
                    if (p.Value == null)
                    {
                        p.Value = DBNull.Value;
                    }
                    command.Parameters.Add(p);
                }
            }
            return command;
        }
    }
}
