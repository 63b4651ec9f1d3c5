/*
 * Checks the ConnectionString setup routines against a live MySQL-compatible server: building a
 * database and its 35 tables, generating and storing connection strings, creating databases and
 * remote grants, renaming legacy tables, and installing triggers. Each fact prepares its own
 * database through TestDb, mostly by dropping it or creating it fresh first, so facts share no
 * rows. Several facts read or change static state on ConnectionString and ConfigManager. The
 * dialect fact restores MySQL in a finally block because later facts depend on it. Trigger facts
 * write with plain SQL and then count rows in TableModify, EmployeeStationRT or EMAssessIndex to
 * see what the triggers added.
 */
using System;
using BIMS_DBA.DAL;
using BIMS_RuntimeObject;
using MySql.Data.MySqlClient;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class SetupTests
    {
        /// <summary>
        /// Runs a scalar query in the given database and converts the result to long, as COUNT(*)
        /// returns a numeric value.
        /// </summary>
        static long Count(string sql, string db)
        {
            return Convert.ToInt64(TestDb.Scalar(sql, db));
        }

        [Fact]
        public void CreateDbAndTablesBuildsTheMySqlSchema()
        {
            // Creates the database without tables so the count below starts at zero.
            TestDb.Fresh("bims_setup", tables: false);
            Assert.Equal(0, TestDb.TableCount("bims_setup"));

            Assert.True(ConnectionString.CreateTable("bims_setup"));

            Assert.Equal(35, TestDb.TableCount("bims_setup"));
            // The face table's name comes from ConnectionString.TABEmployeeFaceInfo, so this
            // checks it under the name the code uses.
            Assert.Equal(1L, System.Convert.ToInt64(TestDb.Scalar(
                "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA='bims_setup' AND TABLE_NAME='" + ConnectionString.TABEmployeeFaceInfo + "'")));
            // A second run keeps the tables and reports success again.
            Assert.True(ConnectionString.CreateTable("bims_setup", ConnectionString.connectionString));
            // The count stays at 35, so the rerun adds no tables and removes none.
            Assert.Equal(35, TestDb.TableCount("bims_setup"));
        }

        [Fact]
        public void GeneratedConnectionStringsOpenTheirDatabase()
        {
            TestDb.Fresh("bims_s_gen1", tables: false);
            TestDb.Fresh("bims_s_gen2", tables: false);
            foreach (string db in new[] { "bims_s_gen1", "bims_s_gen2" })
            {
                // Each generated string must open its own database, as SELECT DATABASE() confirms.
                using (var con = new MySqlConnection(ConnectionString.GenerateConnectStr(TestDb.Server, db, TestDb.User, TestDb.Password)))
                {
                    con.Open();
                    Assert.Equal(db, new MySqlCommand("SELECT DATABASE()", con).ExecuteScalar());
                }
            }
        }

        [Fact]
        public void GenerateConnectStrFollowsTheConfiguredDialect()
        {
            try
            {
                // DBSqlType is static, so the change affects every later call until the finally
                // block resets it.
                ConfigManager.DBSqlType = DBSqlType.SQLSERVER;
                // The SQL Server string is parsed back with SqlConnectionStringBuilder to check
                // that each argument lands in its own key.
                var b = new System.Data.SqlClient.SqlConnectionStringBuilder(ConnectionString.GenerateConnectStr("srv", "db1", "u", "p"));
                Assert.Equal(new[] { "srv", "db1", "u", "p" }, new[] { b.DataSource, b.InitialCatalog, b.UserID, b.Password });
                // An unrecognised dialect value yields an empty string rather than an exception.
                ConfigManager.DBSqlType = 7;
                Assert.Equal("", ConnectionString.GenerateConnectStr("srv", "db1", "u", "p"));
            }
            finally
            {
                ConfigManager.DBSqlType = DBSqlType.MYSQL;
            }
        }

        [Fact]
        public void CreateDbCreatesADatabaseOnceAndRefusesAnExistingOne()
        {
            // Dropping first makes the fact repeatable, because the second CreateDB call expects
            // the database to exist already.
            TestDb.Execute("DROP DATABASE IF EXISTS bims_s_create");

            // CreateDB returns 0 when it creates the database and ushort.MaxValue when the name is
            // already taken.
            Assert.Equal(0, ConnectionString.CreateDB(TestDb.Server, TestDb.User, TestDb.Password, "bims_s_create"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM SCHEMATA WHERE SCHEMA_NAME='bims_s_create'", "information_schema"));

            Assert.Equal(ushort.MaxValue, ConnectionString.CreateDB(TestDb.Server, TestDb.User, TestDb.Password, "bims_s_create"));
        }

        [Fact]
        public void ConnectionStringsOfAnExistingDatabaseAreSet()
        {
            TestDb.Fresh("bims_s_local", tables: false);
            TestDb.Fresh("bims_s_global", tables: false);

            // Fresh left connectionString on bims_s_global.
            Assert.Equal(0, ConnectionString.GetConnectionString(TestDb.Server, "bims_s_local", TestDb.User, TestDb.Password));
            // Each call stores its string in a different static property, so the two asserts below
            // can tell them apart.
            Assert.Equal(0, ConnectionString.GetLocalConnectionString(TestDb.Server, "bims_s_global", TestDb.User, TestDb.Password));

            // Both stored strings follow the conStr_mySQL format with the server, database, user
            // and password filled in.
            Assert.Equal(string.Format(ConnectionString.conStr_mySQL, TestDb.Server, "bims_s_local", TestDb.User, TestDb.Password), ConnectionString.connectionString);
            Assert.Equal(string.Format(ConnectionString.conStr_mySQL, TestDb.Server, "bims_s_global", TestDb.User, TestDb.Password), ConnectionString.LocalConnectionString);
        }

        [Fact]
        public void MissingDatabasesAreCreatedWithRemoteRightsOnThemAlone()
        {
            TestDb.Execute("DROP DATABASE IF EXISTS bims_s_new");
            TestDb.Execute("DROP DATABASE IF EXISTS bims_s_newlocal");
            // The remote account is recreated first so the grants made while creating each
            // database have an account to attach to.
            TestDb.Execute("DROP USER IF EXISTS 'bims_remote'@'%'");
            TestDb.Execute("CREATE USER 'bims_remote'@'%' IDENTIFIED BY 'remote'");
            try
            {
                // Both calls return 0 even though neither database exists yet, and both databases
                // are then present.
                Assert.Equal(0, ConnectionString.GetConnectionString(TestDb.Server, "bims_s_new", TestDb.User, TestDb.Password));
                Assert.Equal(0, ConnectionString.GetLocalConnectionString(TestDb.Server, "bims_s_newlocal", TestDb.User, TestDb.Password));

                Assert.Equal(2L, Count("SELECT COUNT(*) FROM SCHEMATA WHERE SCHEMA_NAME IN ('bims_s_new', 'bims_s_newlocal')", "information_schema"));
                // A remote account may create triggers and events in each new database, and gains
                // no server-wide right.
                Assert.Equal(2L, Count("SELECT COUNT(*) FROM mysql.db WHERE User='bims_remote' AND Host='%' AND Db IN ('bims_s_new', 'bims_s_newlocal') AND Trigger_priv='Y' AND Event_priv='Y'", "information_schema"));
                // The account's global row shows "N" for the trigger, event and tablespace rights.
                Assert.Equal("NNN", TestDb.Scalar("SELECT CONCAT(Trigger_priv, Event_priv, Create_tablespace_priv) FROM mysql.user WHERE User='bims_remote' AND Host='%'"));
            }
            finally
            {
                // The account is dropped even when an assert fails, so reruns start clean.
                TestDb.Execute("DROP USER IF EXISTS 'bims_remote'@'%'");
            }
        }

        [Fact]
        public void CreateTableTakesTheTeamLeaderFromTheFlaggedDuty()
        {
            TestDb.Fresh("bims_s_duty");
            // Both duties have CaculateAVGFlag 0, so CreateTable leaves BANZHANGName at the value
            // set below.
            TestDb.Execute("INSERT INTO DutyInfo (DutyName, CaculateAVGFlag) VALUES ('收费员', 0), ('值班站长', 0)", "bims_s_duty");
            ConnectionString.BANZHANGName = "before";

            Assert.True(ConnectionString.CreateTable("bims_s_duty"));
            Assert.Equal("before", ConnectionString.BANZHANGName);

            // Once a duty with flag 1 exists, CreateTable copies its DutyName into BANZHANGName.
            TestDb.Execute("INSERT INTO DutyInfo (DutyName, CaculateAVGFlag) VALUES ('班长', 1)", "bims_s_duty");
            Assert.True(ConnectionString.CreateTable("bims_s_duty"));
            Assert.Equal("班长", ConnectionString.BANZHANGName);
        }

        [Fact]
        public void CreateTableReportsFailureForAMissingDatabase()
        {
            TestDb.Execute("DROP DATABASE IF EXISTS bims_s_missing");
            // The connection string names a database that was just dropped.
            string conn = string.Format(ConnectionString.conStr_mySQL, TestDb.Server, "bims_s_missing", TestDb.User, TestDb.Password);

            // Both routines report false for the missing database instead of throwing.
            Assert.False(ConnectionString.CreateTable("bims_s_missing", conn));
            Assert.False(ConnectionString.CreateTriggerStandard("bims_s_missing", conn));
        }

        [Fact]
        public void RenameTablesUpgradesLegacyTables()
        {
            const string db = "bims_s_rename";
            string conn = TestDb.Fresh(db, tables: false);
            // Builds legacy tables named with "@", each holding rows that must survive the rename:
            // 2 in the check table and 3 in the behavior table.
            TestDb.Execute("CREATE TABLE TableModify (TabName VARCHAR(50) NOT NULL, ModifyTime DATETIME NULL)", db);
            TestDb.Execute("CREATE TABLE `tab@em@check@main` (OnlyKey INT NOT NULL, WorkID VARCHAR(128) NOT NULL)", db);
            TestDb.Execute("CREATE TABLE `tab@account@behavior` (BehaviorKey INT NOT NULL, WorkID VARCHAR(128) NOT NULL)", db);
            TestDb.Execute("INSERT INTO `tab@em@check@main` VALUES (1, 'E1'), (2, 'E2')", db);
            TestDb.Execute("INSERT INTO `tab@account@behavior` VALUES (1, 'E1'), (2, 'E2'), (3, 'E3')", db);

            ConnectionString.RenameTables(db, conn);

            // Rows move to ManualCheckMain and AccountBehavior with their counts intact, and no
            // name starting with "tab@" remains.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM ManualCheckMain", db));
            Assert.Equal(3L, Count("SELECT COUNT(*) FROM AccountBehavior", db));
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM TABLES WHERE TABLE_SCHEMA='bims_s_rename' AND TABLE_NAME LIKE 'tab@%'", "information_schema"));
            // Expects three primary-key columns named OnlyKey or BehaviorKey across the database.
            Assert.Equal(3L, Count("SELECT COUNT(*) FROM KEY_COLUMN_USAGE WHERE TABLE_SCHEMA='bims_s_rename' AND CONSTRAINT_NAME='PRIMARY' AND COLUMN_NAME IN ('OnlyKey','BehaviorKey')", "information_schema"));

            // CreateTable adds the missing tables; a rerun on the current schema changes nothing
            // and leaves later writes on the same connection string committed.
            Assert.True(ConnectionString.CreateTable(db, conn));
            ConnectionString.RenameTables(db, conn);
            // Rerunning RenameTables after CreateTable leaves all 35 tables.
            Assert.Equal(35, TestDb.TableCount(db));
            // The face insert goes through the same connection string, and the count below shows
            // the row was stored.
            Assert.True(BLL.FaceRecognitionBLL.InsertFaceInfo(new Model.NDBRecord_FaceInfo { EmployeeId = "E1", FeatureData = new byte[] { 1 } }, conn) > 0);
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM EmployeeFaceInfo", db));
        }

        [Fact]
        public void ChangeStampTriggersStampTableModifyAndFillStationPairs()
        {
            const string db = "bims_s_trig";
            TestDb.Fresh(db);
            // Each routine installs a trigger set and returns true. All five are needed before the
            // inserts below.
            Assert.True(ConnectionString.CreateTriggerStandard(db));
            Assert.True(ConnectionString.CreateTriggerEmployeeDetail(db));
            Assert.True(ConnectionString.CreateTriggerIDNoBinding(db));
            Assert.True(ConnectionString.CreateTriggerIDBinding(db));
            Assert.True(ConnectionString.CreateTriggerForEMINFO(db));

            TestDb.Execute("INSERT INTO EmployeeStandard (WorkID, Name) VALUES ('E1', 'Zhang'), ('E2', 'Li')", db);
            TestDb.Execute("INSERT INTO EmployeeDetails (WorkID, WorkName, Station) VALUES ('E1', 'Zhang', 'S1'), ('E2', 'Li', 'S1')", db);
            TestDb.Execute("INSERT INTO CardDetail (CardID, WorkID) VALUES ('C1', 'E1'), ('C2', 'E2')", db);
            TestDb.Execute("INSERT INTO IDBinding (CodeID, WorkID) VALUES ('B1', 'E1'), ('B2', 'E2')", db);

            // One insert into each of the four watched tables leaves each with a TableModify row
            // whose ModifyTime is set.
            Assert.Equal(4L, Count("SELECT COUNT(*) FROM TableModify WHERE TabName IN ('EmployeeStandard','EmployeeDetails','CardDetail','IDBinding') AND ModifyTime IS NOT NULL", db));
            // Inserting E1 and E2 at S1 into EmployeeDetails adds one station pair for each.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM EmployeeStationRT WHERE StationName='S1' AND WorkID IN ('E1','E2')", db));
        }

        [Fact]
        public void ChangeStampsKeepOneRowPerTableAndFollowUpdatesAndDeletes()
        {
            const string db = "bims_s_stamp";
            TestDb.Fresh(db);
            Assert.True(ConnectionString.CreateTriggerIDBinding(db));
            // Installing the same triggers again, with an explicit connection string, still
            // returns true.
            Assert.True(ConnectionString.CreateTriggerIDBinding(db, ConnectionString.connectionString));
            Assert.True(ConnectionString.CreateTriggerForEMINFO(db));

            TestDb.Execute("INSERT INTO IDBinding (CodeID, WorkID) VALUES ('B1', 'E1'), ('B2', 'E2')", db);
            // Pushing every stamp back to 2000-01-01 lets the next check see whether the update
            // stamped IDBinding afresh.
            TestDb.Execute("UPDATE TableModify SET ModifyTime='2000-01-01'", db);
            TestDb.Execute("UPDATE IDBinding SET Station='S9' WHERE CodeID='B1'", db);
            // Exactly one IDBinding row is newer, so updates restamp the single row instead of
            // adding another.
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM TableModify WHERE TabName='IDBinding' AND ModifyTime > '2000-01-01'", db));
            TestDb.Execute("UPDATE TableModify SET ModifyTime='2000-01-01'", db);
            // The same reset shows that deletes also refresh the stamp.
            TestDb.Execute("DELETE FROM IDBinding WHERE CodeID='B2'", db);
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM TableModify WHERE TabName='IDBinding' AND ModifyTime > '2000-01-01'", db));

            // A new station adds a pair; an update that keeps the pair adds none.
            TestDb.Execute("INSERT INTO EmployeeDetails (WorkID, Station) VALUES ('E1', 'S1')", db);
            // Changing S1 to S2 adds the S2 pair and keeps S1, and the name-only update adds
            // nothing, giving "S1,S2".
            TestDb.Execute("UPDATE EmployeeDetails SET Station='S2' WHERE WorkID='E1'", db);
            TestDb.Execute("UPDATE EmployeeDetails SET WorkName='Zhang' WHERE WorkID='E1'", db);
            Assert.Equal("S1,S2", TestDb.Scalar("SELECT GROUP_CONCAT(StationName ORDER BY StationName) FROM EmployeeStationRT WHERE WorkID='E1'", db));
        }

        [Fact]
        public void AssessmentTriggerIndexesFirstAndLastRecordOfEachDay()
        {
            const string db = "bims_s_check";
            TestDb.Fresh(db);
            foreach (string id in new[] { "E1", "E2" })
            {
                // Each employee gets its own Check_ table, and the trigger is installed for that
                // ID.
                TestDb.Execute("CREATE TABLE `Check_" + id + "` (OnlyKey INT AUTO_INCREMENT PRIMARY KEY, RecordTime DATETIME, TotalScore INT, Name VARCHAR(50), ServerIP VARCHAR(50), DeviceIP VARCHAR(50), ChannelID INT, RoadID INT)", db);
                Assert.True(ConnectionString.CreateTrggerForEMCheck(db, id));
            }

            // E1 has three records on 1 March (keys 1 to 3) and one on 2 March (key 4), while E2
            // has one record on 1 March (key 1).
            TestDb.Execute("INSERT INTO Check_E1 (RecordTime, TotalScore) VALUES ('2024-03-01 08:00', 80), ('2024-03-01 09:00', 90), ('2024-03-01 10:00', 70), ('2024-03-02 08:00', 60)", db);
            TestDb.Execute("INSERT INTO Check_E2 (RecordTime, TotalScore) VALUES ('2024-03-01 11:00', 85)", db);

            // Each employee and day gets one index row holding the first and last OnlyKey of that
            // day. For example, E1 on 20240301 spans 1-3, and single records give equal keys such
            // as 4-4.
            Assert.Equal("E1:20240301:1-3,E1:20240302:4-4,E2:20240301:1-1", TestDb.Scalar(
                "SELECT GROUP_CONCAT(CONCAT(emp_id, ':', date_flag, ':', assess_key1, '-', assess_key2) ORDER BY emp_id, date_flag) FROM EMAssessIndex", db));
        }
    }
}
