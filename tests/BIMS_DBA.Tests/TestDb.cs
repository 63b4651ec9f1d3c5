using System;
using BIMS_DBA.DAL;
using BIMS_RuntimeObject;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BIMS_DBA.Tests
{
    /// <summary>
    /// The MariaDB server that .ci/run starts: root on 127.0.0.1 with the password it sets.
    /// </summary>
    public static class TestDb
    {
        public const string Server = "127.0.0.1";
        public const string User = "root";
        public static readonly string Password = Environment.GetEnvironmentVariable("BIMS_DB_PASSWORD") ?? "bims_test";

        static TestDb()
        {
            ConfigManager.DBSqlType = DBSqlType.MYSQL;
            ConfigManager.SQLUser = User;
            ConfigManager.SQLPassword = Password;
        }

        /// <summary>
        /// Drops the database if a former run left it, then builds it the way a calling program
        /// does: CreateDB, GetConnectionString, CreateTable. Returns the connection string.
        /// </summary>
        public static string Fresh(string dbName, bool tables = true)
        {
            Execute("DROP DATABASE IF EXISTS `" + dbName + "`");
            Assert.Equal(0, ConnectionString.CreateDB(Server, User, Password, dbName));
            Assert.Equal(0, ConnectionString.GetConnectionString(Server, dbName, User, Password));
            if (tables)
            {
                ConnectionString.CreateTable(dbName);
            }
            return ConnectionString.connectionString;
        }

        /// <summary>
        /// Runs SQL straight on the server, outside the library, to set up or look at a database.
        /// </summary>
        public static object Scalar(string sql, string database = "information_schema")
        {
            using (var con = new MySqlConnection(string.Format(ConnectionString.conStr_mySQL, Server, database, User, Password)))
            {
                con.Open();
                return new MySqlCommand(sql, con).ExecuteScalar();
            }
        }

        public static void Execute(string sql, string database = "information_schema")
        {
            Scalar(sql, database);
        }

        public static long TableCount(string dbName)
        {
            return Convert.ToInt64(Scalar("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + dbName + "'"));
        }
    }
}
