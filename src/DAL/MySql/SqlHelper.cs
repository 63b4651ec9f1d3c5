/*
 * Runs MySQL commands either on a short-lived connection opened from a connection string or on the
 * connection of an existing transaction. Every public method builds its command through
 * PrepareCommand. The dataset queries then hand that command to Fill, which disposes it after
 * loading every result set into a new DataSet. Connections opened here are closed when the method
 * returns, while the transaction overloads leave the connection, commit and rollback to whoever
 * owns the transaction.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace BIMS_DBA.DAL.MySql
{
    /// <summary>
    /// MySQL 数据库访问帮助类
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// 执行命令，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                // The connection is opened here because PrepareCommand only attaches it to the
                // command and never opens it.
                connection.Open();
                using (MySqlCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 在事务中执行命令，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(MySqlTransaction transaction, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            using (MySqlCommand command = PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行查询，返回结果集
        /// </summary>
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                // Fill runs inside the using block, so all rows are loaded before the connection
                // is disposed.
                return Fill(PrepareCommand(connection, null, commandType, commandText, commandParameters));
            }
        }

        /// <summary>
        /// 在事务中执行查询，返回结果集
        /// </summary>
        public static DataSet ExecuteDataset(MySqlTransaction transaction, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            // The transaction must still hold its connection, which stays open after this call.
            return Fill(PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters));
        }

        static DataSet Fill(MySqlCommand command)
        {
            // Fill takes ownership of the command, so it is disposed even when the adapter throws.
            using (command)
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(command))
            {
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        static MySqlCommand PrepareCommand(MySqlConnection connection, MySqlTransaction transaction, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
        {
            MySqlCommand command = new MySqlCommand(commandText, connection, transaction);
            command.CommandType = commandType;
            // The array is null only when a caller passes null explicitly instead of no arguments.
            if (commandParameters != null)
            {
                foreach (MySqlParameter p in commandParameters)
                {
                    // A null Value is replaced with DBNull so it is sent as SQL NULL; this changes
                    // the caller's own parameter object.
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
