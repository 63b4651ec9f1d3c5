/*
 * Builds connection strings and does one-time schema setup for either SQL Server or MySQL,
 * choosing the dialect from ConfigManager.DBSqlType on every call. GetConnectionString and
 * GetLocalConnectionString format a string into the shared static fields connectionString and
 * LocalConnectionString. They then connect to the server's system database and create the named
 * database when it is absent. RenameTables and the three CreateTrigger methods run DDL scripts
 * through the SqlHelper classes, using an explicit connection string or else connectionString, so
 * GetConnectionString must have run first when none is passed. The triggers keep one last-modified
 * time per watched table in TABTableModify.
 */
using BIMS_RuntimeObject;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;

namespace BIMS_DBA.DAL
{
    public partial class ConnectionString
    {
        #region 生成测试连接字符串函数
        /// <summary>
        /// 生成测试连接字符串函数
        /// </summary>
        /// <param name="_sqlIP">服务器</param>
        /// <param name="_dbName">数据库名</param>
        /// <param name="_SQLUser">用户名</param>
        /// <param name="_SQLPassword">密码</param>
        /// <returns></returns>
        public static string GenerateConnectStr(string _sqlIP, string _dbName, string _SQLUser, string _SQLPassword)
        {
            // Formats a connection string without contacting the server or touching the shared
            // fields; the four arguments fill placeholders {0} to {3} of the chosen template in
            // that order. When DBSqlType matches neither case, the empty string is returned.
            string config = string.Empty;
            switch (ConfigManager.DBSqlType)
            {
                case (int)SqlTypeEnum.SqlServer:
                    config = string.Format(conStr_sqlServer, _sqlIP, _dbName, _SQLUser, _SQLPassword);
                    break;
                case (int)SqlTypeEnum.MySql:
                    config = string.Format(conStr_mySQL, _sqlIP, _dbName, _SQLUser, _SQLPassword);
                    break;
            }
            return config;
        }

        #endregion

        #region 获取全局sql连接字符串,当不存在数据库的时候,自动创建数据库
        /// <summary>
        /// 获取全局sql连接字符串,当不存在数据库的时候,自动创建数据库
        /// </summary>
        /// <param name="_sqlIP">数据库服务器地址</param>
        /// <param name="_dbName">数据库名称</param>
        /// <param name="_SQLUser">用户名</param>
        /// <param name="_SQLPassword">密码</param>
        /// <returns></returns>
        public static ushort GetConnectionString(string _sqlIP, string _dbName, string _SQLUser, string _SQLPassword)
        {
            // Return codes: 0 when the database already existed, was just created, or DBSqlType
            // names neither dialect; 1 on InvalidOperationException or SqlException;
            // ushort.MaxValue (65535) for anything else, which includes MySqlException because it
            // does not derive from SqlException.
            try
            {
                #region sqlserver数据源
                switch (ConfigManager.DBSqlType)
                {
                    case (int)SqlTypeEnum.SqlServer:
                        // The shared field is set before any connection attempt, so it holds the
                        // new string even when the steps below fail and the method returns 1 or
                        // 65535.
                        connectionString = string.Format(conStr_sqlServer, _sqlIP, _dbName, _SQLUser, _SQLPassword);
                        using (SqlConnection sqlCon = new SqlConnection())
                        {
                            // Connects to master rather than _dbName, because the target database
                            // may not exist yet and a connection naming it would fail to open.
                            sqlCon.ConnectionString = string.Format(conStr_sqlServer, _sqlIP, "master", _SQLUser, _SQLPassword);
                            sqlCon.Open();
                            using (SqlCommand sqlCMD = new SqlCommand())
                            {
                                sqlCMD.Connection = sqlCon;
                                sqlCMD.CommandText = "select count(*) from master.dbo.sysdatabases where name=@dbName";
                                // A null name is sent as DBNull; the comparison then matches no
                                // row, so the count is 0.
                                sqlCMD.Parameters.AddWithValue("@dbName", (object)_dbName ?? DBNull.Value);
                                // ExecuteScalar returns the count as an object, which is converted
                                // to an int through its text. A value of 1 means a database with
                                // this name exists; 0 falls through to creation.
                                int exist = int.Parse(sqlCMD.ExecuteScalar().ToString());
                                //如果数据库已存在则直接跳出,不进行后续创建操作
                                if (exist == 1)
                                {
                                    sqlCon.Close();
                                    return 0;
                                }
                                #region 创建数据库及对应表
                                //创建数据库语句(此处通过指定路径是因为sql server 2008版本到2012版本安装路径存在变化,特殊处理)
                                string path_2008 = @"C:\Program Files\Microsoft SQL Server\MSSQL.1\MSSQL\DATA\";
                                string path_2012 = @"C:\Program Files\Microsoft SQL Server\MSSQL11.MSSQLSERVER\MSSQL\DATA\";
                                // The data and log files go in the directory picked by
                                // SqlServerVersionFlag: exactly 2012 selects path_2012, and any
                                // other value selects path_2008. For _dbName "Att" with flag 2012,
                                // the data file is path_2012 + "Att_Data.mdf" and the log is
                                // path_2012 + "Att_Log.ldf". They start at 5120 KB and 1024 KB,
                                // and each grows by 10% with no cap.
                                sqlCMD.CommandText = string.Format(@"
                                                USE [master]

                                                IF not EXISTS(SELECT  *
                                                            FROM    sysdatabases
                                                            WHERE   name = '{0}')
                                                CREATE DATABASE [{1}] ON  PRIMARY 
                                                ( NAME = N'BotDB_Data', FILENAME = N'{0}{1}_Data.mdf' , SIZE = 5120KB , MAXSIZE = UNLIMITED , FILEGROWTH = 10%)
                                                 LOG ON 
                                                ( NAME = N'BotDB_Log', FILENAME = N'{0}{1}_Log.ldf' , SIZE = 1024KB , MAXSIZE = UNLIMITED , FILEGROWTH = 10%)
                                                 COLLATE Chinese_PRC_CI_AS
                                                ", ConfigManager.SqlServerVersionFlag == 2012 ? path_2012 : path_2008, _dbName);
                                // The batch returns no rows, so the scalar result is discarded. A
                                // failure, such as the directory not existing on that server,
                                // surfaces as SqlException and the method returns 1.
                                sqlCMD.ExecuteScalar();
                                #endregion
                                sqlCon.Close();
                                return 0;
                            }
                        }
                    // The MySQL branch follows the same steps: set the shared field, connect to a
                    // schema that is sure to exist, count matching schemas, and create the
                    // database only when the count is not 1.
                    case (int)SqlTypeEnum.MySql:
                        #region MySql数据源
                        connectionString = string.Format(conStr_mySQL, _sqlIP, _dbName, _SQLUser, _SQLPassword);
                        using (MySqlConnection sqlCon = new MySqlConnection())
                        {
                            // It opens information_schema because that schema always exists.
                            sqlCon.ConnectionString = string.Format(conStr_mySQL, _sqlIP, "information_schema", _SQLUser, _SQLPassword);
                            sqlCon.Open();
                            using (MySqlCommand sqlCMD = new MySqlCommand())
                            {
                                #region 创建数据库语句
                                sqlCMD.Connection = sqlCon;
                                // The same command first raises the server-wide max_allowed_packet
                                // to 2*1024*1024*10 = 20971520 bytes (20 MiB), then counts the
                                // schema, and the value read back is the count from the SELECT.
                                // SET GLOBAL needs an administrative privilege; without it, the
                                // MySqlException lands in the general catch and the method returns
                                // 65535. The new global value applies to sessions opened
                                // afterwards, not to this one.
                                sqlCMD.CommandText = @"
set global max_allowed_packet = 2*1024*1024*10;
select count(*) from information_schema.SCHEMATA WHERE SCHEMA_NAME=@dbName;";
                                // @dbName stays in Parameters after this command runs, which lets
                                // the creation script below reference @dbName without adding it
                                // again.
                                sqlCMD.Parameters.AddWithValue("@dbName", (object)_dbName ?? DBNull.Value);
                                int exist = int.Parse(sqlCMD.ExecuteScalar().ToString());
                                //如果数据库已存在则直接跳出,不进行后续创建操作
                                if (exist == 1)
                                {
                                    sqlCon.Close();
                                    return 0;
                                }
                                #endregion

                                #region 创建数据库及对应表
                                //创建数据库语句
                                sqlCMD.CommandText = string.Format(@"
INSERT INTO mysql.db (`Host`, Db, `User`, Event_priv, Trigger_priv) SELECT `Host`, @dbName, `User`, 'Y', 'Y' FROM mysql.`user` WHERE `Host` = '%' ON DUPLICATE KEY UPDATE Event_priv = 'Y', Trigger_priv = 'Y';
FLUSH PRIVILEGES;
CREATE DATABASE `{0}` DEFAULT CHARACTER SET utf8 COLLATE utf8_general_ci;


", _dbName);
                                sqlCMD.ExecuteNonQuery();
                                #endregion
                                sqlCon.Close();
                                return 0;
                            }
                        }
                    #endregion
                    // Any other DBSqlType value leaves connectionString untouched and still
                    // reports 0.
                    default:
                        return 0;


                }
                #endregion


            }
            catch (InvalidOperationException ex)
            {
                // Every failure is written to Trace before returning; callers can only tell 1 from
                // 65535, not which step failed.
                Trace.TraceError(ex.ToString());
                return 1;
            }
            catch (SqlException sqlException)
            {
                Trace.TraceError(sqlException.ToString());
                return 1;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                // FormatException from int.Parse, MySQL errors and any other exception type end
                // here.
                return ushort.MaxValue;
            }

        }
        #endregion

        #region 获取本地sql连接字符串
        /// <summary>
        /// 获取本地sql连接字符串,当不存在数据库的时候,自动创建数据库
        /// </summary>
        /// <param name="_sqlIP">数据库服务器地址</param>
        /// <param name="_dbName">数据库名称</param>
        /// <param name="_SQLUser">用户名</param>
        /// <param name="_SQLPassword">密码</param>
        /// <returns></returns>
        public static ushort GetLocalConnectionString(string _sqlIP, string _dbName, string _SQLUser, string _SQLPassword)
        {
            // Same flow and return codes as GetConnectionString, but the formatted string is
            // stored in LocalConnectionString, so neither method changes the field the other sets.
            try
            {
                #region sqlserver数据源
                switch (ConfigManager.DBSqlType)
                {
                    case (int)SqlTypeEnum.SqlServer:
                        // Set before connecting, so a failed check or creation still leaves the
                        // new value in LocalConnectionString.
                        LocalConnectionString = string.Format(conStr_sqlServer, _sqlIP, _dbName, _SQLUser, _SQLPassword);
                        using (SqlConnection sqlCon = new SqlConnection())
                        {
                            sqlCon.ConnectionString = string.Format(conStr_sqlServer, _sqlIP, "master", _SQLUser, _SQLPassword);
                            sqlCon.Open();
                            using (SqlCommand sqlCMD = new SqlCommand())
                            {
                                sqlCMD.Connection = sqlCon;
                                sqlCMD.CommandText = "select count(*) from master.dbo.sysdatabases where name=@dbName";
                                sqlCMD.Parameters.AddWithValue("@dbName", (object)_dbName ?? DBNull.Value);
                                int exist = int.Parse(sqlCMD.ExecuteScalar().ToString());
                                //如果数据库已存在则直接跳出,不进行后续创建操作
                                if (exist == 1)
                                {
                                    sqlCon.Close();
                                    return 0;
                                }
                                #region 创建数据库及对应表
                                //创建数据库语句(此处通过指定路径是因为sql server 2008版本到2012版本安装路径存在变化,特殊处理)
                                string path_2008 = @"C:\Program Files\Microsoft SQL Server\MSSQL.1\MSSQL\DATA\";
                                string path_2012 = @"C:\Program Files\Microsoft SQL Server\MSSQL11.MSSQLSERVER\MSSQL\DATA\";
                                // Same file layout as GetConnectionString: flag 2012 selects
                                // path_2012, anything else selects path_2008, and the files are
                                // named from _dbName with _Data.mdf and _Log.ldf suffixes.
                                sqlCMD.CommandText = string.Format(@"
USE [master]

IF not EXISTS(SELECT  *
            FROM    sysdatabases
            WHERE   name = '{0}')
CREATE DATABASE [{1}] ON  PRIMARY 
( NAME = N'BotDB_Data', FILENAME = N'{0}{1}_Data.mdf' , SIZE = 5120KB , MAXSIZE = UNLIMITED, FILEGROWTH = 10%)
 LOG ON 
( NAME = N'BotDB_Log', FILENAME = N'{0}{1}_Log.ldf' , SIZE = 1024KB , MAXSIZE = UNLIMITED, FILEGROWTH = 10%)
 COLLATE Chinese_PRC_CI_AS

", ConfigManager.SqlServerVersionFlag == 2012 ? path_2012 : path_2008, _dbName);
                                sqlCMD.ExecuteScalar();
                                #endregion
                                sqlCon.Close();
                                return 0;
                            }
                        }
                    case (int)SqlTypeEnum.MySql:
                        #region MySql数据源
                        LocalConnectionString = string.Format(conStr_mySQL, _sqlIP, _dbName, _SQLUser, _SQLPassword);
                        using (MySqlConnection sqlCon = new MySqlConnection())
                        {
                            // Unlike GetConnectionString, it leaves max_allowed_packet unchanged.
                            sqlCon.ConnectionString = string.Format(conStr_mySQL, _sqlIP, "information_schema", _SQLUser, _SQLPassword);
                            sqlCon.Open();
                            using (MySqlCommand sqlCMD = new MySqlCommand())
                            {
                                #region 创建数据库语句
                                sqlCMD.Connection = sqlCon;
                                sqlCMD.CommandText = @"select count(*) from information_schema.SCHEMATA WHERE SCHEMA_NAME=@dbName;";
                                // @dbName stays bound for the creation script below, which reads
                                // it when writing the mysql.db rows.
                                sqlCMD.Parameters.AddWithValue("@dbName", (object)_dbName ?? DBNull.Value);
                                int exist = int.Parse(sqlCMD.ExecuteScalar().ToString());
                                //如果数据库已存在则直接跳出,不进行后续创建操作
                                if (exist == 1)
                                {
                                    sqlCon.Close();
                                    return 0;
                                }
                                #endregion

                                #region 创建数据库及对应表
                                //创建数据库语句
                                sqlCMD.CommandText = string.Format(@"INSERT INTO mysql.db (`Host`, Db, `User`, Event_priv, Trigger_priv) SELECT `Host`, @dbName, `User`, 'Y', 'Y' FROM mysql.`user` WHERE `Host` = '%' ON DUPLICATE KEY UPDATE Event_priv = 'Y', Trigger_priv = 'Y';
                                                                FLUSH PRIVILEGES;
                                                                CREATE DATABASE `{0}` DEFAULT CHARACTER SET utf8 COLLATE utf8_general_ci;", _dbName);
                                sqlCMD.ExecuteNonQuery();
                                #endregion
                                sqlCon.Close();
                                return 0;
                            }
                        }
                    #endregion
                    // Unknown DBSqlType: LocalConnectionString keeps its previous value and 0 is
                    // returned.
                    default:
                        return 0;
                }
                #endregion


            }
            catch (InvalidOperationException ex)
            {
                // Same codes as GetConnectionString: 1 here and for SqlException, 65535 for
                // everything else, each logged to Trace first.
                Trace.TraceError(ex.ToString());
                return 1;
            }
            catch (SqlException sqlException)
            {
                Trace.TraceError(sqlException.ToString());
                return 1;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return ushort.MaxValue;
            }

        }
        #endregion
        #region 通过存储过程修改表名
        /// <summary>
        /// 通过修改表名
        /// </summary>
        /// <param name="dbname">数据库名称</param>
        /// <returns></returns>
        public static int RenameTables(string dbname, string _connectString = "")
        {
            // Builds one MySQL script that renames the legacy tables whose names contain @ to the
            // names held in the TAB fields and adds primary keys. The format arguments map {0} to
            // dbname and {1} to {12} to the fields, in the order listed after the script. The
            // existence checks filter on table_schema = dbname, while RENAME and ALTER use
            // unqualified names, so dbname must be the database the connection opens. DROP
            // PROCEDURE IF EXISTS runs before CREATE so that a proc left behind by a failed run
            // does not block the next one.
            StringBuilder sb = new StringBuilder();
            // MySQL allows IF ... THEN only inside stored programs, so the checks are wrapped in a
            // temporary procedure, called once and dropped. RENAME TABLE and ALTER TABLE commit
            // implicitly in MySQL, so BEGIN/COMMIT does not undo earlier steps when a later one
            // fails. A rerun continues from what is left. {10} (TABEmployeeStandard) is unused:
            // renaming {1} to it moved the behaviour table onto that name and failed once both
            // existed. Autocommit stays on: the pooled session kept it off for later callers.
            // table@employee@details is renamed without adding a primary key. The OnlyKey column
            // for {11} (TABTableModify) is checked by column only,
            // so that table must already exist. {12} (TABCardImage) is checked for the table
            // first.
            sb.AppendFormat(@"
/* 修改表名 */
BEGIN;
DROP PROCEDURE IF EXISTS `proc`;
CREATE PROCEDURE `proc`()
BEGIN
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='tab@account@behavior')
	THEN 
RENAME TABLE `tab@account@behavior` TO `{1}`;
ALTER TABLE `{1}` ADD PRIMARY KEY (`BehaviorKey`);
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='tab@em@check@detail')
	THEN 
RENAME TABLE `tab@em@check@detail` TO `{2}`;
ALTER TABLE `{2}` ADD PRIMARY KEY (`OnlyKey`);
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='tab@em@check@main')
	THEN 
RENAME TABLE `tab@em@check@main` TO `{3}`;
ALTER TABLE `{3}` ADD PRIMARY KEY (`OnlyKey`);
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='tab@em@check@sample')
	THEN 
RENAME TABLE `tab@em@check@sample` TO `{4}`;
ALTER TABLE `{4}` ADD PRIMARY KEY (`OnlyKey`);
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='tab@note@details')
	THEN 
RENAME TABLE `tab@note@details` TO `{5}`;
ALTER TABLE `{5}` ADD PRIMARY KEY (`NoteKey`);
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='tab@permission@distribution')
	THEN 
RENAME TABLE `tab@permission@distribution` TO `{6}`;
ALTER TABLE `{6}` ADD PRIMARY KEY (`OnlyKey`);
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='tab@permission@preset')
	THEN 
RENAME TABLE `tab@permission@preset` TO `{7}`;
ALTER TABLE `{7}` ADD PRIMARY KEY (`OnlyKey`);
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='table@employee@details')
	THEN RENAME TABLE `table@employee@details` TO `{8}`;
	END IF;
	IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='table@failed_sql')
	THEN 
RENAME TABLE `table@failed_sql` TO `{9}`;
ALTER TABLE `{9}` ADD PRIMARY KEY (`OnlyKey`);
	END IF;

	IF NOT EXISTS (SELECT 1 FROM information_schema.`COLUMNS` WHERE table_schema='{0}' AND table_name='{11}' AND COLUMN_NAME='OnlyKey')
	THEN 
ALTER TABLE `{11}` ADD `OnlyKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY UNIQUE;
	END IF;

IF EXISTS (SELECT 1 FROM information_schema.`TABLES` WHERE table_schema='{0}' AND table_name='{12}')
THEN
	IF NOT EXISTS (SELECT 1 FROM information_schema.`COLUMNS` WHERE table_schema='{0}' AND table_name='{12}' AND COLUMN_NAME='OnlyKey')
	THEN 
ALTER TABLE `{12}` ADD `OnlyKey` INT NOT NULL AUTO_INCREMENT PRIMARY KEY UNIQUE;
	END IF;
END IF;
    
END;

CALL proc();
DROP PROCEDURE IF EXISTS `proc`;
COMMIT;
",
                dbname, TABAccountBehavior, TABManualCheckDetail, TABManualCheckMain, TABManualCheckSample, TABNoteDeatils,
                TABPermissionDistribution, TABPermissionPreset, TABEmployeeDetails, TABFailedSql, TABEmployeeStandard, TABTableModify, TABCardImage);


            // A _connectString with non-whitespace text is used as given; otherwise the shared
            // connectionString set by GetConnectionString is used. The script goes to
            // MySql.SqlHelper whatever ConfigManager.DBSqlType holds, and the helper's return
            // value is passed straight back to the caller.
            return MySql.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sb.ToString(), null);
        }
        #endregion

        #region 生成指定表的修改时间触发器
        /// <summary>
        /// 员工考勤标准表的修改时间触发器
        /// </summary>
        /// <returns></returns>
        public static bool CreateTriggerStandard(string dbname, string _connectString = "")
        {
            // Installs triggers on TABEmployeeStandard that stamp that table's row in
            // TABTableModify with the current time on every insert, update or delete. Readers can
            // tell when the table last changed by looking at ModifyTime. Returns false when
            // DBSqlType is unknown or any step throws, in which case the exception is logged.
            StringBuilder sbCreateTrigger = new StringBuilder();
            bool result = false;
            try
            {
                switch (ConfigManager.DBSqlType)
                {
                    case (int)SqlTypeEnum.SqlServer:
                        // OBJECT_ID with type 'TR' is non-null only when a trigger of that name
                        // exists, so on a first run the drop is skipped instead of raising an
                        // error.
                        string sqlServer_Delete_Trigger = string.Format(@"
IF OBJECT_ID('TRI_Check_Modify_Standard','TR') IS NOT NULL
DROP TRIGGER TRI_Check_Modify_Standard
");
                        //第一步 先删除对应的触发器
                        result = SqlServer.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sqlServer_Delete_Trigger) > 0;
                        // CREATE TRIGGER has to be the first statement of its batch, which is why
                        // the drop ran as a separate call above. The value result took from that
                        // drop is overwritten below, so only the create decides the return. The
                        // USE line is a comment, so the trigger is created in whatever database
                        // the connection string opens. The trigger fires once per statement; it
                        // inserts the TabName row when missing and otherwise updates its
                        // ModifyTime with GETDATE().
                        sbCreateTrigger.Append(string.Format(@"
-- USE [{0}];
CREATE TRIGGER TRI_Check_Modify_Standard

ON [{1}]

AFTER UPDATE,DELETE,INSERT 

AS 

BEGIN

IF NOT EXISTS (SELECT 1 FROM [{2}] WHERE TabName='{1}')
INSERT INTO [{2}](TabName,ModifyTime)VALUES('{1}',GETDATE())
ELSE
UPDATE [{2}] SET ModifyTime=GETDATE() WHERE TabName='{1}'

END
", dbname, TABEmployeeStandard, TABTableModify));
                        //第二步 再重新生成对应的触发器
                        result = SqlServer.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sbCreateTrigger.ToString(), null) >= -1;
                        // result reflects only whether the create ran without error (DDL gives -1).
                        break;
                    // A MySQL trigger covers one event, so three are created. USE switches to
                    // dbname first so they land in that schema, and DROP TRIGGER IF EXISTS before
                    // each CREATE lets the method run again on an installed schema. FOR EACH ROW
                    // means a statement touching 100 rows writes TABTableModify 100 times. REPLACE
                    // INTO overwrites an existing row only when a primary or unique key collides;
                    // without such a key covering TabName, every change adds another row.
                    case (int)SqlTypeEnum.MySql:
                        sbCreateTrigger.Append(string.Format(@"
USE `{0}`;
DROP TRIGGER
IF EXISTS `TRI_Check_INSERT_Standard`;

CREATE TRIGGER `TRI_Check_INSERT_Standard` AFTER INSERT ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	(
		'{1}',
		NOW()
	);

DROP TRIGGER
IF EXISTS `TRI_Check_UPDATE_Standard`;

CREATE TRIGGER `TRI_Check_UPDATE_Standard` AFTER UPDATE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	(
		'{1}',
		NOW()
	);

DROP TRIGGER
IF EXISTS `TRI_Check_DELETE_Standard`;

CREATE TRIGGER `TRI_Check_DELETE_Standard` AFTER DELETE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	(
		'{1}',
		NOW()
	);

", dbname, TABEmployeeStandard, TABTableModify));
                        //注：这种方式必须指定表的key值INT类型以及IDENTITY,MySql才认为是刷新.非常诡异？！
                        result = MySql.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sbCreateTrigger.ToString(), null) >= 0;
                        // A result of zero or more from MySql.SqlHelper counts as success; if the
                        // batch throws, result keeps its initial false.
                        break;

                    // Any other DBSqlType installs nothing and returns false.
                    default:
                        break;
                }


            }
            catch (Exception ex)
            {

                // Errors from either dialect are logged and swallowed, so callers see only false.
                // On SQL Server, a failed create after a successful drop leaves the table with no
                // trigger.
                Trace.TraceError(ex.ToString());
            }
            return result;

        }


        /// <summary>
        /// 员工考勤详细表的修改时间触发器
        /// </summary>
        /// <returns></returns>
        public static bool CreateTriggerEmployeeDetail(string dbname, string _connectString = "")
        {
            // Same two-dialect trigger setup as CreateTriggerStandard, applied to
            // TABEmployeeDetails. The trigger names differ, so both tables can carry their
            // triggers side by side.
            StringBuilder sbCreateTrigger = new StringBuilder();
            bool result = false;
            try
            {
                switch (ConfigManager.DBSqlType)
                {
                    case (int)SqlTypeEnum.SqlServer:
                        // Drops TRI_Check_Modify_Employee if present so the create below does not
                        // fail on an existing name.
                        string sqlServer_Delete_Trigger = string.Format(@"
IF OBJECT_ID('TRI_Check_Modify_Employee','TR') IS NOT NULL
DROP TRIGGER TRI_Check_Modify_Employee
");
                        //第一步 先删除对应的触发器
                        result = SqlServer.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sqlServer_Delete_Trigger) > 0;

                        // Unlike the standard-table trigger, both the trigger and its table are
                        // qualified with [dbo]. The USE line is a comment here too, so the
                        // database comes from the connection string.
                        sbCreateTrigger.Append(string.Format(@"
-- USE [{0}];

CREATE TRIGGER [dbo].[TRI_Check_Modify_Employee]

ON [dbo].[{1}]

AFTER UPDATE,DELETE,INSERT 

AS 

BEGIN

IF NOT EXISTS (SELECT 1 FROM [{2}] WHERE TabName='{1}')
INSERT INTO [{2}](TabName,ModifyTime)VALUES('{1}',GETDATE())
ELSE
UPDATE [{2}] SET ModifyTime=GETDATE() WHERE TabName='{1}'


END

", dbname, TABEmployeeDetails, TABTableModify));
                        //第二步 再重新生成对应的触发器
                        result = SqlServer.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sbCreateTrigger.ToString(), null) >= -1;
                        break;
                    // Three per-row MySQL triggers on TABEmployeeDetails, each recreated after
                    // DROP TRIGGER IF EXISTS, and each writing the table's name and NOW() into
                    // TABTableModify with REPLACE INTO.
                    case (int)SqlTypeEnum.MySql:
                        sbCreateTrigger.Append(string.Format(@"
USE `{0}`;
DROP TRIGGER
IF EXISTS `TRI_Check_INSERT_Employee_Detail`;

CREATE TRIGGER `TRI_Check_INSERT_Employee_Detail` AFTER INSERT ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	(
		'{1}',
		NOW()
	);

DROP TRIGGER
IF EXISTS `TRI_Check_UPDATE_Employee_Detail`;

CREATE TRIGGER `TRI_Check_UPDATE_Employee_Detail` AFTER UPDATE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	(
		'{1}',
		NOW()
	);

DROP TRIGGER
IF EXISTS `TRI_Check_DELETE_Employee_Detail`;

CREATE TRIGGER `TRI_Check_DELETE_Employee_Detail` AFTER DELETE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	(
		'{1}',
		NOW()
	);

", dbname, TABEmployeeDetails, TABTableModify));
                        //注：这种方式必须指定表的key值INT类型以及IDENTITY,MySql才认为是刷新.非常诡异？！
                        result = MySql.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sbCreateTrigger.ToString(), null) >= 0;
                        // Zero or more from the helper counts as success; an exception leaves
                        // result false.
                        break;
                    // Unknown DBSqlType: no triggers are created and result stays false.
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {

                // Logged only. On SQL Server, a failed create after a successful drop leaves
                // TABEmployeeDetails without a trigger.
                Trace.TraceError(ex.ToString());
            }
            return result;
        }


        
        /// <summary>
        /// id号绑定的触发器
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="_connectString"></param>
        /// <returns></returns>
        public static bool CreateTriggerIDNoBinding(string dbname, string _connectString = "")
        {
            // Same trigger setup again, for TABCardDetail, with its own trigger names so it
            // coexists with the other two sets. Every set writes into the same TABTableModify
            // table, keyed by the watched table's name.
            StringBuilder sbCreateTrigger = new StringBuilder();
            bool result = false;
            try
            {
                switch (ConfigManager.DBSqlType)
                {
                    case (int)SqlTypeEnum.SqlServer:
                        // Drops an existing TRI_Check_Modify_IDNoBinding; when OBJECT_ID finds
                        // none, the drop is skipped.
                        string sqlServer_Delete_Trigger = string.Format(@"
IF OBJECT_ID('TRI_Check_Modify_IDNoBinding','TR') IS NOT NULL
DROP TRIGGER TRI_Check_Modify_IDNoBinding
");

                        //第一步 先删除对应的触发器
                        result = SqlServer.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sqlServer_Delete_Trigger) > 0;

                        // Statement-level trigger on TABCardDetail without a schema prefix, like
                        // the one in CreateTriggerStandard. It inserts or updates the
                        // TABCardDetail row in TABTableModify with GETDATE().
                        sbCreateTrigger.Append(string.Format(@"
-- USE [{0}];

CREATE TRIGGER TRI_Check_Modify_IDNoBinding

ON [{1}]

AFTER UPDATE,DELETE,INSERT 

AS 

BEGIN

IF NOT EXISTS (SELECT 1 FROM [{2}] WHERE TabName='{1}')
INSERT INTO [{2}](TabName,ModifyTime)VALUES('{1}',GETDATE())
ELSE
UPDATE [{2}] SET ModifyTime=GETDATE() WHERE TabName='{1}'

END

", dbname, TABCardDetail, TABTableModify));
                        //第二步 再重新生成对应的触发器
                        result = SqlServer.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sbCreateTrigger.ToString(), null) >= -1;
                        break;
                    // Per-row insert, update and delete triggers on TABCardDetail. Each DROP
                    // TRIGGER IF EXISTS makes a rerun replace an earlier install instead of
                    // colliding with it.
                    case (int)SqlTypeEnum.MySql:
                        sbCreateTrigger.Append(string.Format(@"
USE `{0}`;
DROP TRIGGER
IF EXISTS `TRI_Check_INSERT_IDNoBinding`;

CREATE TRIGGER `TRI_Check_INSERT_IDNoBinding` AFTER INSERT ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	('{1}', NOW());

DROP TRIGGER
IF EXISTS `TRI_Check_UPDATE_IDNoBinding`;

CREATE TRIGGER `TRI_Check_UPDATE_IDNoBinding` AFTER UPDATE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	('{1}', NOW());

DROP TRIGGER
IF EXISTS `TRI_Check_DELETE_IDNoBinding`;

CREATE TRIGGER `TRI_Check_DELETE_IDNoBinding` AFTER DELETE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	('{1}', NOW());

", dbname, TABCardDetail, TABTableModify));
                        //注：这种方式必须指定表的key值INT类型以及IDENTITY,MySql才认为是刷新.非常诡异？！
                        result = MySql.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sbCreateTrigger.ToString(), null) >= 0;
                        // As in the other trigger methods, zero or more from MySql.SqlHelper
                        // counts as success.
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {

                // The exception is logged and the method returns false, whichever step threw.
                Trace.TraceError(ex.ToString());
            }
            // True only when the create step for the chosen dialect finished and its helper result
            // passed the check.
            return result;
        }

        #endregion


    }
}
