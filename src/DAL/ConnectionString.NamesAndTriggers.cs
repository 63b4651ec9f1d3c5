/*
 * Builds and runs the DDL that installs change-tracking triggers and creates databases, for either
 * SQL Server or MySQL, choosing the dialect from ConfigManager.DBSqlType on each call. The trigger
 * methods format SQL text with string.Format, escape identifiers and literals with the four
 * private helpers at the end, and run it through the SqlServer or MySql SqlHelper. They use the
 * connection string passed in, or the shared static connectionString when that argument is blank
 * or whitespace. The triggers stamp TableModify when IDBinding changes, fill EmployeeStationRT
 * from EmployeeDetails, and keep EMAssessIndex pointing at each employee's first and latest check
 * record per day. CreateDB instead opens its own connection from the conStr_ templates.
 */
using BIMS_RuntimeObject;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;

namespace BIMS_DBA.DAL
{

    /// <summary>
    /// 连接字符串及helper的使用地址
    /// </summary>
    public partial class ConnectionString
    {

        /// <summary>
        /// 当前的连接字符串
        /// </summary>
        public static string connectionString;
        /// <summary>
        /// mysql数据库连接通用参数
        /// </summary>
        public static readonly string conStr_mySQL =
            "Data Source={0};Port=3306;database={1};User Id={2};password={3};CharSet=utf8;Pooling=true;Allow User Variables=True;";
        /// <summary>
        /// sqlserver数据库连接通用参数
        /// </summary>
        public static readonly string conStr_sqlServer =
            "Data Source={0};Integrated Security=false;Initial Catalog={1};User ID={2};password={3};";

        /// <summary>
        /// 考核记录检索表前缀
        /// </summary>
        public static readonly string check_prefix = "Check_", TABEmployeeDetails = "EmployeeDetails",
            TABTableModify = "TableModify", TABIDBinding = "IDBinding",
            TABAssessIndex = "EMAssessIndex", TABEmployeeStationRT = "EmployeeStationRT",
            TABManualCheckMain = "ManualCheckMain", TABManualCheckDetail = "ManualCheckDetail",
            TABManualCheckSample = "ManualCheckSample", TABManualCheckTask = "ManualCheckTask",
            TABAccountBehavior = "AccountBehavior", TABNoteDeatils = "NoteDetails",
            TABPermissionDistribution = "PermissionDistribution", TABPermissionPreset = "PermissionPreset",
            TABFailedSql = "FailedSql", TABEmployeeStandard = "EmployeeStandard",
            TABEmployeeStandardDetail = "EmployeeStandardDetail", TABManagement = "Management",
            TABCardDetail = "CardDetail", TABCardImage = "CardImage", TABStationInfo = "StationInfo",
            TABDutyInfo = "DutyInfo", TABClassGroupInfo = "ClassGroupInfo",
            TABSTDVideoFileBackup = "STDVideoFileBackup", TABEmployeePhotoInfo = "EmployeePhotoInfo",
            TABOutsideScreenShowInfo = "OutsideScreenShowInfo", TABServerMonitorStation = "ServerMonitorStation",
            TABServerMonitorStationScene = "ServerMonitorStationScene",
            TABServerMonitorStationSceneView = "ServerMonitorStationSceneView",
            TABEmployeeFaceInfo = "EmployeeFaceInfo", TABEmployeeHitRecord = "EmployeeHitRecord",
            TABEmployeeHitRecordDetail = "EmployeeHitRecordDetail", TABEmployeeNotHitRecord = "EmployeeNotHitRecord",
            TABEmployeeItemsRecord = "EmployeeItemsRecord", TABEmployeeItemsRecordDetail = "EmployeeItemsRecordDetail";
        public static readonly string TABWorkNumberCardInfo = "WorkNumberCardInfo", TABTR2EmCheckDetails = "TR2_EMCHECKDETAILS";

        /// <summary>
        /// 本地数据库连接字符串
        /// </summary>
        public static string LocalConnectionString;

        /// <summary>
        /// 班长职务名称（职务表中 CaculateAVGFlag = 1 的职务）
        /// </summary>
        public static string BANZHANGName;

        /// <summary>
        /// Installs triggers so that any insert, update or delete on IDBinding records the current
        /// time against the name IDBinding in TableModify. It returns false on an unknown database
        /// type or on any exception, which is traced.
        /// </summary>
        public static bool CreateTriggerIDBinding(string dbname, string _connectString = "")
        {
            StringBuilder string_build = new StringBuilder();
            bool flag = false;
            try
            {
                switch (ConfigManager.DBSqlType)
                {
                    case DBSqlType.SQLSERVER:
                        string dropTrigger = String.Format(@"
IF OBJECT_ID('TRI_Check_Modify_IDBinding','TR') IS NOT NULL
DROP TRIGGER TRI_Check_Modify_IDBinding
");
                        // The drop runs as its own call because SQL Server requires CREATE TRIGGER
                        // to be the first statement in its batch. The flag set here is replaced by
                        // the result of the create.
                        flag = SqlServer.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, dropTrigger) > 0;

                        // The USE line is commented out, so the trigger goes into whichever
                        // database the connection string opens, not necessarily dbname. One
                        // trigger covers all three events and updates the TableModify row for
                        // IDBinding, inserting it first if it is missing.
                        string_build.Append(string.Format(@"
-- USE [{0}];
CREATE TRIGGER TRI_Check_Modify_IDBinding

ON [{1}]

AFTER UPDATE,DELETE,INSERT 

AS 

BEGIN

IF NOT EXISTS (SELECT 1 FROM [{2}] WHERE TabName='{1}')
INSERT INTO [{2}](TabName,ModifyTime)VALUES('{1}',GETDATE())
ELSE
UPDATE [{2}] SET ModifyTime=GETDATE() WHERE TabName='{1}'

END

", SqlServerName(dbname), TABIDBinding, TABTableModify));
                        // DDL reports -1 affected rows, so the >= -1 test accepts a create that
                        // ran without an exception.
                        flag = SqlServer.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, string_build.ToString(), null) >= -1;

                        break;
                    case DBSqlType.MYSQL:
                        // MySQL needs one trigger per event, so three are dropped and recreated.
                        // REPLACE INTO overwrites an existing row only when the new row matches a
                        // primary or unique key in TableModify; otherwise it adds a row.
                        string_build.Append(string.Format(@"
USE `{0}`;
DROP TRIGGER
IF EXISTS `TRI_Check_INSERT_IDBinding`;

CREATE TRIGGER `TRI_Check_INSERT_IDBinding` AFTER INSERT ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	('{1}', NOW());

DROP TRIGGER
IF EXISTS `TRI_Check_UPDATE_IDBinding`;

CREATE TRIGGER `TRI_Check_UPDATE_IDBinding` AFTER UPDATE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	('{1}', NOW());

DROP TRIGGER
IF EXISTS `TRI_Check_DELETE_IDBinding`;

CREATE TRIGGER `TRI_Check_DELETE_IDBinding` AFTER DELETE ON `{1}` FOR EACH ROW REPLACE INTO `{2}` (TabName, ModifyTime)
VALUES
	('{1}', NOW());

", MySqlName(dbname), TABIDBinding, TABTableModify));
                        // The @ names in these scripts reach MySQL as user variables because the
                        // conStr_mySQL template sets Allow User Variables=True.
                        flag = MySql.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, string_build.ToString(), null) >= 0;
                        break;
                }

            }
            catch (Exception e)
            {
                // Errors are traced, not rethrown, so a failure shows up to the caller only as a
                // false result.
                Trace.TraceError(e.ToString());
            }
            return flag;
        }

        /// <summary>
        /// Installs triggers on EmployeeDetails that add each inserted or updated WorkID and
        /// Station pair to EmployeeStationRT unless that pair is already there. Like the IDBinding
        /// method, it returns false on an unknown type or a traced exception.
        /// </summary>
        public static bool CreateTriggerForEMINFO(string dbname, string _connectString = "")
        {
            StringBuilder string_build = new StringBuilder();
            bool flag = false;
            try
            {
                switch (ConfigManager.DBSqlType)
                {
                    case DBSqlType.SQLSERVER:

                        // delete old trigger 
                        string dropTrigger = String.Format(@"
IF OBJECT_ID('TRI_EMINFO','TR') IS NOT NULL
DROP TRIGGER TRI_EMINFO");
                        // This is a separate call so that the CREATE TRIGGER below starts its own
                        // batch.
                        flag = SqlServer.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, dropTrigger) > 0;
                        // create triggger
                        string_build.Append(string.Format(@"
-- USE [{0}];

CREATE TRIGGER [dbo].[TRI_EMINFO]
ON [dbo].[{1}] FOR INSERT, UPDATE AS
BEGIN
    if object_id('{2}','U') is not null
    BEGIN 

        INSERT INTO [{2}](
            WorkID, StationName, CreatedTime
        )
        SELECT DISTINCT i.WorkID, i.Station, GETDATE() FROM Inserted i
        WHERE NOT EXISTS (SELECT 1 from [{2}] r where r.WorkID=i.WorkID and r.StationName=i.Station)
    END
END
", SqlServerName(dbname), TABEmployeeDetails, TABEmployeeStationRT));


                        // The SQL Server trigger does nothing when EmployeeStationRT does not
                        // exist. DISTINCT keeps a single statement from adding the same pair
                        // twice.
                        flag = SqlServer.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, string_build.ToString()) >= -1;
                        break;
                    case DBSqlType.MYSQL:


                        // MySQL triggers fire once per row, so insert and update each get their
                        // own trigger, named TRI_EMINFO1 and TRI_EMINFO2. @num becomes 1 when a
                        // matching pair is found and 0 otherwise, and only 0 leads to the insert.
                        string_build.Append(string.Format(@"
USE `{0}`;
DROP TRIGGER IF EXISTS `TRI_EMINFO1`;
CREATE TRIGGER `TRI_EMINFO1` AFTER INSERT ON 
`{1}` FOR EACH ROW 
BEGIN
	SET @num = IF((SELECT count(*) FROM `{2}`	WHERE WorkID = new.WorkID and StationName = new.Station),1,0);
    IF @num=0 then
        INSERT INTO `{2}`(WorkID, StationName, CreatedTime)VALUES(new.WorkID, new.Station, NOW());
    end if;
END;

DROP TRIGGER IF EXISTS `TRI_EMINFO2`;
CREATE TRIGGER `TRI_EMINFO2` AFTER UPDATE ON 
`{1}` FOR EACH ROW 
BEGIN
	SET @num = IF((SELECT count(*) FROM `{2}`	WHERE WorkID = new.WorkID and StationName = new.Station),1,0);
    IF @num=0 then
        INSERT INTO `{2}`(WorkID, StationName, CreatedTime)VALUES(new.WorkID, new.Station, NOW());
    end if;
END;
", MySqlName(dbname), TABEmployeeDetails, TABEmployeeStationRT));
                        flag = MySql.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, string_build.ToString()) >= 0;
                        break;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }
            return flag;
        }

        /// <summary>
        /// Installs the per-employee insert trigger on Check_&lt;workid&gt; that keeps
        /// EMAssessIndex current. It returns true when the create statement runs (DDL affects no
        /// rows). Errors are traced and give false.
        /// </summary>
        public static bool CreateTrggerForEMCheck(string dbname, string workid,string _connectString ="")
        {
            StringBuilder string_build = new StringBuilder();
            bool flag = false;
            try
            {
                switch (ConfigManager.DBSqlType)
                {
                    case DBSqlType.SQLSERVER:

                        # region Remove the old Trigger                                    
                        // The trigger name appears twice with different escaping: as a quoted
                        // literal inside OBJECT_ID and as a bracketed identifier inside DROP
                        // TRIGGER.
                        string dropTrigger = String.Format(@"
IF OBJECT_ID('TRI_EMCheck_{0}','TR') IS NOT NULL
DROP TRIGGER [TRI_EMCheck_{1}]
",
                        SqlServerText(workid), SqlServerName(workid));
                        flag = SqlServer.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, dropTrigger) > 0;
                        #endregion

                        # region

                        // Arguments: {1} is the table Check_<workid>, {3} is the trigger-name
                        // suffix and {4} is workid as a string literal for emp_id. date_flag packs
                        // the record's day as a yyyyMMdd integer. The first insert on a given day
                        // creates an index row with both keys set to the new OnlyKey; later
                        // inserts that day move only assess_key2.
                        string_build.Append(string.Format(@"
-- USE [{0}];

CREATE TRIGGER [dbo].[TRI_EMCheck_{3}]
ON [dbo].[{1}] AFTER INSERT AS
BEGIN
    --更新考核记录索引表
    if object_id('{2}','U') is not null
    BEGIN 
		DECLARE @new_id int,@date_flag INT, @index_count INT;
	    DECLARE @record_time datetime;
        SELECT @new_id = OnlyKey,@record_time = RecordTime FROM inserted ;  
	    SET @date_flag = YEAR(@record_time)*10000 + MONTH(@record_time)*100 + DAY(@record_time);
        SELECT @index_count = COUNT(date_flag) from [{2}] where emp_id='{4}' and date_flag= @date_flag;
        if @index_count = 0
        BEGIN
            INSERT INTO [{2}](
                emp_id, date_flag, assess_key1, assess_key2
            )
            VALUES(
                '{4}', @date_flag, @new_id, @new_id
            )
        END
        else
        BEGIN
            UPDATE [{2}]
            SET assess_key2 = @new_id
            WHERE emp_id='{4}' and date_flag= @date_flag 
        END
    END
END
-- GO 2
", SqlServerName(dbname), SqlServerName(check_prefix + workid), TABAssessIndex, SqlServerName(workid), SqlServerText(workid)));
                        #endregion

                        flag = SqlServer.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, string_build.ToString()) >= -1;

                        break;
                    case DBSqlType.MYSQL:
                        // The MySQL version checks information_schema.TABLES for EMAssessIndex by
                        // table name alone, so a table with that name in any visible schema
                        // counts. @index_count is reset to 0 first so that a value left in the
                        // session is never reused.
                        string_build.Append(string.Format(@"
USE `{0}`;
DROP TRIGGER IF EXISTS `TRI_EMCheck_{1}`;
CREATE TRIGGER `TRI_EMCheck_{1}` AFTER INSERT ON 
`{2}` FOR EACH ROW 
BEGIN
		SET @index_count = 0;
        SET @new_id = new.OnlyKey;
		SET @date_flag = YEAR(new.RecordTime)*10000+MONTH(new.RecordTime)*100+DAY(new.RecordTime);
		SET @tab_count = IF((SELECT	count(*) FROM information_schema.`TABLES`	WHERE TABLE_NAME = '{3}'),1,0);
		IF @tab_count>0 THEN
			SELECT  COUNT(date_flag) INTO @index_count from `{3}` where emp_id='{4}' and date_flag= @date_flag;
			IF @index_count>0 
				THEN UPDATE `{3}` SET assess_key2=@new_id WHERE emp_id='{4}' AND date_flag = @date_flag;
				ELSE INSERT INTO `{3}`(emp_id, date_flag, assess_key1, assess_key2)VALUES('{4}',@date_flag,@new_id,@new_id);
			END IF;
		END IF;
END;
", MySqlName(dbname), MySqlName(workid), MySqlName(check_prefix + workid), TABAssessIndex, MySqlText(workid)));
                        // The text holds the USE, the drop and the create together, so a failure
                        // in any of them reaches the catch below and gives false.
                        flag = MySql.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, string_build.ToString()) >= 0;
                        break;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }
            return flag;
        }


        /// <summary>
        /// 为员工表生成考核录入记录索引表的更新触发器
        /// </summary>
        public static bool PatchCreateTriggerForAllEMCheckTables(string _connectString = "")
        {
            // A single batch loops over every EmployeeDetails row with IfCheck = '1' and rebuilds
            // TRI_EMCheck_<WorkID> on each matching Check_<WorkID> table that exists. Employees
            // without such a table are skipped.
            StringBuilder string_build = new StringBuilder();
            switch (ConfigManager.DBSqlType)
            {
                case DBSqlType.SQLSERVER:
                    // Inside the batch, @name doubles ] for the bracketed trigger and table names,
                    // and @lit doubles quotes so the WorkID stays a single literal within the
                    // dynamic SQL. The quotes in the format string are doubled because the whole
                    // trigger body is itself a string literal passed to sp_executesql. Running it
                    // through sp_executesql lets each CREATE TRIGGER start its own batch inside
                    // the loop.
                    string_build.AppendFormat(@"
DECLARE @workid VARCHAR(50)
DECLARE @sqlp NVARCHAR(1024)
DECLARE @name NVARCHAR(200), @lit NVARCHAR(200)
DECLARE cursor_emp CURSOR FOR select WorkID from {0} WHERE IfCheck = '1'
OPEN cursor_emp
FETCH NEXT FROM cursor_emp INTO @workid
WHILE @@FETCH_STATUS = 0
BEGIN
	SET @name = REPLACE(@workid, N']', N']]')
	SET @lit = REPLACE(@workid, N'''', N'''''')
	if object_id('{1}'+@workid,'U') is not null
	BEGIN
		IF OBJECT_ID('TRI_EMCheck_'+@workid,'TR') IS NOT NULL
		BEGIN
			set @sqlp=N'DROP TRIGGER [TRI_EMCheck_'+@name+N']'
			EXEC sp_executesql @sqlp
		END;

		set @sqlp =N'
CREATE TRIGGER [dbo].[TRI_EMCheck_'+@name+N']
ON [dbo].[{1}'+@name+N'] AFTER INSERT AS
BEGIN
    --更新考核记录索引表
    if object_id(''{2}'',''U'') is not null
    BEGIN 
		DECLARE @new_id int,@date_flag INT, @index_count INT;
	    DECLARE @record_time datetime;
        SELECT @new_id = OnlyKey,@record_time = RecordTime FROM inserted ;  
				SET @date_flag = YEAR(@record_time)*10000 + MONTH(@record_time)*100 + DAY(@record_time);
        SELECT @index_count = COUNT(date_flag) from [{2}] where emp_id='''+@lit+N''' and date_flag= @date_flag
        if @index_count = 0
        BEGIN
            INSERT INTO [{2}](
                emp_id, date_flag, assess_key1, assess_key2
            )
            VALUES(
                '''+@lit+N''', @date_flag, @new_id, @new_id
            )
        END
        else
        BEGIN
            UPDATE [{2}]
            SET assess_key2 = @new_id
            WHERE emp_id='''+@lit+N''' and date_flag= @date_flag 
        END
    END
END
';
		EXEC sp_executesql @sqlp
	END
	FETCH NEXT FROM cursor_emp INTO  @workid
END
CLOSE cursor_emp
DEALLOCATE cursor_emp
", TABEmployeeDetails, check_prefix, TABAssessIndex);
                    break;
                default:
                    // The patch is for SQL Server only; other database types create nothing here.
                    return false;
            }
            // Exceptions are not caught here and reach the caller.
            return SqlServer.SqlHelper.ExecuteNonQuery(String.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, string_build.ToString(), null) >= -1;
        }

        /// <summary>
        /// 创建数据库
        /// </summary>
        public static int CreateDB(string _ip, string _user, string _pwd, string _dbName)
        {
            // Returns 0 on success and also for a database type with no case here; any exception
            // is traced and returned as 65535.
            try
            {
                switch (ConfigManager.DBSqlType)
                {
                    case DBSqlType.SQLSERVER:
                        SqlConnection new_con1 = new SqlConnection();
                        try
                        {
                            // The connection opens master, because the new database does not exist
                            // yet to connect to.
                            new_con1.ConnectionString = String.Format(conStr_sqlServer, _ip, "master", _user, _pwd);
                            new_con1.Open();
                            using (SqlCommand comm = new SqlCommand())
                            {
                                comm.Connection = new_con1;
                                // Creation is skipped when sysdatabases already lists the name, so
                                // an existing database still returns 0. The files go under a fixed
                                // c:\BIMSDATABASE\SQL folder as <name>Data.mdf and <name>Log.ldf,
                                // start at 5 MB and 1 MB, grow by 10% and are capped at 100 MB
                                // each. The name is escaped as a literal for the lookup and the
                                // file paths, and as a bracketed identifier for CREATE DATABASE.
                                comm.CommandText = string.Format(@"
USE [master]

IF not EXISTS(SELECT  *
            FROM    sysdatabases
            WHERE   name = '{0}')
CREATE DATABASE [{1}] ON  PRIMARY 
( NAME = N'BotDB_Data', FILENAME = N'c:\BIMSDATABASE\SQL\{0}Data.mdf' , SIZE = 5120KB , MAXSIZE = 102400KB , FILEGROWTH = 10%)
 LOG ON 
( NAME = N'BotDB_Log', FILENAME = N'c:\BIMSDATABASE\SQL\{0}Log.ldf' , SIZE = 1024KB , MAXSIZE = 102400KB , FILEGROWTH = 10%)
 COLLATE Chinese_PRC_CI_AS

", SqlServerText(_dbName), SqlServerName(_dbName));
                                comm.ExecuteScalar();
                                new_con1.Close();
                                return 0;
                            }
                        }
                        finally
                        {
                            // The finally disposes the connection on both the return and the
                            // exception path.
                            new_con1.Dispose();
                        }
                    case DBSqlType.MYSQL:
                        MySqlConnection new_con2 = new MySqlConnection();
                        try
                        {
                            // information_schema serves only as a database to open before
                            // CREATE DATABASE.
                            new_con2.ConnectionString = String.Format(conStr_mySQL, _ip, "information_schema", _user, _pwd);
                            new_con2.Open();
                            using (MySqlCommand comm = new MySqlCommand())
                            {
                                comm.Connection = new_con2;
                                // There is no IF NOT EXISTS here, so a name that already exists
                                // makes MySQL raise an error, which the outer catch turns into
                                // 65535.
                                comm.CommandText = string.Format(@"CREATE DATABASE `{0}` DEFAULT CHARACTER SET utf8 COLLATE utf8_general_ci;", MySqlName(_dbName));
                                comm.ExecuteNonQuery();
                                new_con2.Close();
                                return 0;
                            }
                        }
                        finally
                        {
                            new_con2.Dispose();
                        }
                }

            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                // ushort.MaxValue is 65535, the only failure code this method returns.
                return (ushort.MaxValue);
            }
            return 0;
        }

        /// <summary>
        /// Escapes a name for use inside [ ] by doubling each closing bracket, so a]b becomes a]]b.
        /// Null becomes an empty string.
        /// </summary>
        private static string SqlServerName(string name)
        {
            return (name ?? string.Empty).Replace("]", "]]");
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL Server literal by doubling each
        /// quote, so O'x becomes O''x. Null becomes an empty string.
        /// </summary>
        private static string SqlServerText(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Escapes a name for use inside MySQL backticks by doubling each backtick. Null becomes an
        /// empty string.
        /// </summary>
        private static string MySqlName(string name)
        {
            return (name ?? string.Empty).Replace("`", "``");
        }

        /// <summary>
        /// Escapes a value for a single-quoted MySQL literal, where the backslash is also an escape
        /// character. Both backslashes and quotes are doubled, so O'x\ becomes O''x\\. Null becomes
        /// an empty string.
        /// </summary>
        private static string MySqlText(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
        }


    }
}
