/*
 * Exercises PermissionBLL against a MariaDB test database through the MySQL code path, one xUnit
 * fact per area: card reads, employee photos and card images, permission rows and presets,
 * employee records and lookups, logins and ranges, notes, admin flags, the failed-SQL queue, raw
 * SQL helpers and card-to-employee bindings. One database is created once for the class. Before
 * each fact, the constructor points the global connection string at that database and empties the
 * shared tables, so every fact starts from empty rows in any order. Most facts write through the
 * BLL and read back through it. They also check that a repeated key replaces the earlier row and
 * that an absent key gives an empty, null or false result.
 */
using System;
using System.IO;
using System.Linq;
using BIMS_DBA.BLL;
using BIMS_DBA.DAL;
using BIMS_DBA.Model;
using Xunit;

namespace BIMS_DBA.Tests
{
    /// <summary>
    /// PermissionBLL on MariaDB (MySQL branch): card reads, photos and images, permissions and
    /// presets, employee records, logins, notes, admins, failed SQL and ID bindings.
    /// </summary>
    public class PermissionTests
    {
        /// <summary>
        /// Database name shared by the field below and by the raw TestDb calls that query or clear
        /// tables directly.
        /// </summary>
        const string Db = "bims_p1";
        /// <summary>
        /// Built once per class because the field is static. TestDb.Fresh creates the database and
        /// returns its connection string, which every BLL call below receives.
        /// </summary>
        static readonly string Conn = TestDb.Fresh(Db);

        /// <summary>
        /// xUnit builds a new instance for each fact, so this constructor runs before every test
        /// and gives each one empty tables.
        /// </summary>
        public PermissionTests()
        {
            // Some BLL calls, such as SelectPermission or CheckLogin, take no connection string
            // yet read rows written through Conn, so the global must point at the same database.
            ConnectionString.connectionString = Conn;
            // Covers every table the facts write to. A row left behind by one fact would change
            // counts and lookups in another.
            foreach (string t in new[] { "EmployeeDetails", "PermissionDistribution", "PermissionPreset", "NoteDetails", "AccountBehavior",
                "FailedSql", "TableModify", "IDBinding", "CardImage", "EmployeePhotoInfo", "WorkNumberCardInfo", "EmployeeFaceInfo" })
            {
                // Table names are quoted with backticks for MySQL.
                TestDb.Execute("DELETE FROM `" + t + "`", Db);
            }
        }

        /// <summary>
        /// Derives all fields from the ID and station so later facts can predict them. For example,
        /// Employee("E1", "S1") gives WorkName "NE1", Management "M-S1", Password "pwE1" and
        /// PermitRange 2. IfCheck defaults to "1" unless a caller passes "0".
        /// </summary>
        static NDBRecord_EmployeeDetails Employee(string id, string station, string ifCheck = "1")
        {
            return new NDBRecord_EmployeeDetails { WorkID = id, WorkName = "N" + id, Station = station, Management = "M-" + station, Class = "C1", IfCheck = ifCheck, Password = "pw" + id, PermitRange = 2 };
        }

        /// <summary>
        /// Asserts each insert so that a failed setup row fails the fact here rather than in a
        /// later lookup.
        /// </summary>
        static void AddEmployees(params NDBRecord_EmployeeDetails[] list)
        {
            foreach (var e in list)
            {
                Assert.True(PermissionBLL.InsertEmployeeDetails(e, Conn));
            }
        }

        [Fact]
        public void CardReaderGivesLatestReadOrEmptyModel()
        {
            // With no reads stored yet, the select returns an empty model whose WorkID is null
            // rather than returning null itself.
            Assert.Null(((NDBRecord_WorkNumberCardInfo)PermissionBLL.SelectWorkNumberCardInfo(Conn)).WorkID);
            Assert.True(PermissionBLL.InsertWorkNumberCardInfo(new NDBRecord_WorkNumberCardInfo { WorkID = "E1", CardID = "C1" }, Conn));
            // This insert passes an empty connection string and still succeeds. The read below
            // shows the row landed in the same database, as the latest read E2/C2.
            Assert.True(PermissionBLL.InsertWorkNumberCardInfo(new NDBRecord_WorkNumberCardInfo { WorkID = "E2", CardID = "C2" }, ""));

            var read = (NDBRecord_WorkNumberCardInfo)PermissionBLL.SelectWorkNumberCardInfo(Conn);
            Assert.Equal(new[] { "E2", "C2" }, new[] { read.WorkID, read.CardID });
        }

        [Fact]
        public void PhotosAndImagesAreStoredReplacedAndDeleted()
        {
            // Inserting a photo for a WorkID that already has one replaces it. After the third
            // insert, E1 reads back "A2" with bytes {3, 4} and flag 1, while E2 keeps {2}.
            Assert.True(PermissionBLL.InsertEmployeePhotoInfo(new NDBRecord_EmployeePhotoInfo { WorkID = "E1", WorkName = "A", ImgDATA = new byte[] { 1 } }, Conn));
            Assert.True(PermissionBLL.InsertEmployeePhotoInfo(new NDBRecord_EmployeePhotoInfo { WorkID = "E2", WorkName = "B", ImgDATA = new byte[] { 2 } }, Conn));
            Assert.True(PermissionBLL.InsertEmployeePhotoInfo(new NDBRecord_EmployeePhotoInfo { WorkID = "E1", WorkName = "A2", ImgDATA = new byte[] { 3, 4 }, NeedUpdateFlag = 1 }, Conn));
            var photo = (NDBRecord_EmployeePhotoInfo)PermissionBLL.SelectEmployeePhotoInfo("E1", Conn);
            Assert.Equal("A2", photo.WorkName);
            Assert.Equal(new byte[] { 3, 4 }, photo.ImgDATA);
            Assert.Equal(1, photo.NeedUpdateFlag);
            Assert.Equal(new byte[] { 2 }, ((NDBRecord_EmployeePhotoInfo)PermissionBLL.SelectEmployeePhotoInfo("E2", Conn)).ImgDATA);
            // An unknown WorkID yields a model with a null WorkID, not a null result.
            Assert.Null(((NDBRecord_EmployeePhotoInfo)PermissionBLL.SelectEmployeePhotoInfo("none", Conn)).WorkID);

            Assert.True(PermissionBLL.UploadImage("I1", new byte[] { 1, 1 }, Conn));
            Assert.True(PermissionBLL.UploadImage("I2", new byte[] { 2, 2 }, Conn));
            // Uploading under an existing image ID overwrites it, so I1 downloads as {9} and the
            // table still holds two rows, I1 and I2.
            Assert.True(PermissionBLL.UploadImage("I1", new byte[] { 9 }, Conn));
            // DownloadImage fills this stream through the ref parameter and returns false when no
            // image matches.
            MemoryStream stream = null;
            Assert.True(PermissionBLL.DownloadImage("I1", ref stream, Conn));
            Assert.Equal(new byte[] { 9 }, stream.ToArray());
            Assert.Equal(2L, Convert.ToInt64(TestDb.Scalar("SELECT COUNT(*) FROM CardImage", Db)));

            Assert.True(PermissionBLL.DeleteImage("I1", Conn));
            // After the delete, both the download and a second delete of I1 return false, while I2
            // is untouched.
            Assert.False(PermissionBLL.DownloadImage("I1", ref stream, Conn));
            Assert.False(PermissionBLL.DeleteImage("I1", Conn));
            Assert.True(PermissionBLL.DownloadImage("I2", ref stream, Conn));
        }

        [Fact]
        public void PermissionFlagsAndPresetsReadBack()
        {
            // Flags not set on the model read back as 0, for example P1001 for E1.
            Assert.True(PermissionBLL.InsertPermission(new NDBRecord_PermissionDistribution { WorkID = "E1", P1002 = 1, PS010 = 3 }, Conn));
            Assert.True(PermissionBLL.InsertPermission(new NDBRecord_PermissionDistribution { WorkID = "E2", P1002 = 1 }, Conn));
            Assert.True(PermissionBLL.InsertPermission(new NDBRecord_PermissionDistribution { WorkID = "E3", P3007 = 1 }, Conn));
            // A second insert for E2 replaces its row: P1002 drops to 0 and P2001 becomes 1. That
            // is why only E1 is returned for P1002 below.
            Assert.True(PermissionBLL.InsertPermission(new NDBRecord_PermissionDistribution { WorkID = "E2", P1002 = 0, P2001 = 1 }, Conn));

            var e1 = (NDBRecord_PermissionDistribution)PermissionBLL.SelectPermission("E1");
            Assert.Equal(new[] { 1, 0, 3 }, new[] { e1.P1002, e1.P1001, e1.PS010 });
            Assert.Equal(1, ((NDBRecord_PermissionDistribution)PermissionBLL.SelectPermission("E2")).P2001);
            Assert.Null(((NDBRecord_PermissionDistribution)PermissionBLL.SelectPermission("none")).WorkID);
            // SelectPermissiondt returns the same row as a DataTable, one row because the replace
            // kept E2 unique.
            Assert.Single(PermissionBLL.SelectPermissiondt("E2").Rows.Cast<System.Data.DataRow>());

            // Looks up work IDs by permission column name and returns only those whose flag is
            // set.
            Assert.Equal(new[] { "E1" }, PermissionBLL.SelectWorkIDByPermisssion("P1002"));
            Assert.Equal(new[] { "E3" }, PermissionBLL.SelectWorkIDByPermisssion("P3007"));
            // A column name followed by extra SQL text returns no IDs rather than every row.
            Assert.Empty(PermissionBLL.SelectWorkIDByPermisssion("P1002 or 1=1"));

            Assert.True(PermissionBLL.InsertPermissionPreSet(new NDBRecord_PermissionPreSet { Duty = "Leader", PermitRange = "2", P1003 = 1 }, Conn));
            Assert.True(PermissionBLL.InsertPermissionPreSet(new NDBRecord_PermissionPreSet { Duty = "Staff", PermitRange = "1" }, Conn));
            // A repeated Duty replaces the earlier preset, so Leader reads back PermitRange "3"
            // with P1003 and PS001 set and other flags 0.
            Assert.True(PermissionBLL.InsertPermissionPreSet(new NDBRecord_PermissionPreSet { Duty = "Leader", PermitRange = "3", P1003 = 1, PS001 = 1 }, Conn));
            var leader = (NDBRecord_PermissionPreSet)PermissionBLL.SelectPermissionPreSet("Leader");
            Assert.Equal(new[] { "Leader", "3" }, new[] { leader.Duty, leader.PermitRange });
            Assert.Equal(new[] { 1, 1, 0 }, new[] { leader.P1003, leader.PS001, leader.P1001 });
            Assert.Equal("1", ((NDBRecord_PermissionPreSet)PermissionBLL.SelectPermissionPreSet("Staff")).PermitRange);
            // A missing duty gives a model with a null Duty.
            Assert.Null(((NDBRecord_PermissionPreSet)PermissionBLL.SelectPermissionPreSet("none")).Duty);
        }

        [Fact]
        public void EmployeeRecordsAreAddedChangedAndRemoved()
        {
            // E2 starts at station S1, and the update below moves it to S2 with a new name and
            // PermitRange 5.
            AddEmployees(Employee("E1", "S1"), Employee("E2", "S1"));
            var e2 = Employee("E2", "S2");
            e2.WorkName = "Renamed";
            e2.PermitRange = 5;
            Assert.True(PermissionBLL.UpdateEmployeeDetails(e2, Conn));
            // Updating a WorkID that has no row returns false instead of throwing.
            Assert.False(PermissionBLL.UpdateEmployeeDetails(Employee("none", "S1"), Conn));
            var read = (NDBRecord_EmployeeDetails)PermissionBLL.SelectEmployeeDetails("E2");
            Assert.Equal(new[] { "Renamed", "S2", "5" }, new[] { read.WorkName, read.Station, read.PermitRange.ToString() });
            Assert.Equal("S1", PermissionBLL.SelectEmployeeDetailsStation("E1"));

            // SelectEmployeeWorkID and CheckServerWorkID both report whether a WorkID exists.
            // After the delete, both return false, and a second delete also returns false.
            Assert.True(PermissionBLL.SelectEmployeeWorkID("E1"));
            Assert.True(PermissionBLL.CheckServerWorkID("E2"));
            Assert.True(PermissionBLL.DelEmployeeDetails("E1", Conn));
            Assert.False(PermissionBLL.DelEmployeeDetails("E1", Conn));
            Assert.False(PermissionBLL.SelectEmployeeWorkID("E1", Conn));
            Assert.False(PermissionBLL.CheckServerWorkID("E1"));
        }

        [Fact]
        public void DuplicateWorkIDIsRefused()
        {
            AddEmployees(Employee("E1", "S1"));
            // The unique WorkID makes the second insert throw, whatever station it carries.
            Assert.ThrowsAny<Exception>(() => PermissionBLL.InsertEmployeeDetails(Employee("E1", "S2"), Conn));
        }

        [Fact]
        public void LookupsMapRowsAndSkipOthers()
        {
            var gone = Employee("E4", "S1");
            // E2 is stored with IfCheck "0", and E4 is marked in the state column below so the two
            // list queries can be told apart.
            AddEmployees(Employee("E1", "S1"), Employee("E2", "S1", "0"), Employee("E3", "S2"), gone);
            // Writes a state value directly, because no BLL method in these facts sets it.
            TestDb.Execute("UPDATE EmployeeDetails SET state = '离职' WHERE WorkID = 'E4'", Db);

            var e1 = (NDBRecord_EmployeeDetails)PermissionBLL.SelectEmployeeDetails("E1");
            Assert.Equal(new[] { "NE1", "M-S1", "C1", "pwE1" }, new[] { e1.WorkName, e1.Management, e1.Class, e1.Password });
            Assert.Equal(2, e1.PermitRange);
            Assert.Equal("M-S2", PermissionBLL.SelectEmployeeDetailsManagement("E3"));
            Assert.Equal("C1", PermissionBLL.SelectEmployeeDetailsClass("E3"));
            Assert.Equal("0", PermissionBLL.SelectEmployeeIfCheck("E2"));

            // Unlike the other lookups, a missing employee gives WorkID "" rather than null.
            // Station falls back to "" and IfCheck to "0".
            Assert.Equal("", ((NDBRecord_EmployeeDetails)PermissionBLL.SelectEmployeeDetails("none")).WorkID);
            Assert.Equal("", PermissionBLL.SelectEmployeeDetailsStation("none"));
            Assert.Equal("0", PermissionBLL.SelectEmployeeIfCheck("none"));

            // Of the S1 employees E1, E2 and E4, SelectEmployeeDetailsChecked keeps those with
            // IfCheck "1" (E1, E4), while SelectEmployeeDetailsCheck keeps E1 and E2 and leaves
            // out E4 with its changed state.
            Assert.Equal(new[] { "E1", "E4" }, PermissionBLL.SelectEmployeeDetailsChecked("S1").Select(m => ((NDBRecord_EmployeeDetails)m).WorkID));
            Assert.Equal(new[] { "E1", "E2" }, PermissionBLL.SelectEmployeeDetailsCheck("S1").Select(m => ((NDBRecord_EmployeeDetails)m).WorkID));
            // One row per distinct station, in order S1, S2.
            Assert.Equal(new[] { "S1", "S2" }, PermissionBLL.SelectEmployeeStation().Rows.Cast<System.Data.DataRow>().Select(r => r["Station"].ToString()));
        }

        [Fact]
        public void LoginRangeAndBehaviour()
        {
            AddEmployees(Employee("E1", "S1"), Employee("E2", "S2"));
            // A matching ID and password return a table holding the employee row. A wrong password
            // or an unknown ID returns null, not an empty table.
            Assert.Equal("NE1", PermissionBLL.CheckLogin("E1", "pwE1").Rows[0]["WorkName"]);
            Assert.Null(PermissionBLL.CheckLogin("E1", "pwE2"));
            Assert.Null(PermissionBLL.CheckLogin("none", "pwE1"));

            // PermitRange is passed as a string. An unknown WorkID updates nothing and returns
            // false.
            Assert.True(PermissionBLL.UpdateRange("E2", "7", Conn));
            Assert.False(PermissionBLL.UpdateRange("none", "7", Conn));
            Assert.Equal("7", PermissionBLL.SelectEmployeePermitRange("E2"));
            Assert.Equal("2", PermissionBLL.SelectEmployeePermitRange("E1"));
            // A missing employee reads as range "0". E1 keeps the default 2 set by the Employee
            // helper.
            Assert.Equal("0", PermissionBLL.SelectEmployeePermitRange("none"));
            var range = PermissionBLL.SelectEmployeeDetailsRange("E2").Rows[0];
            Assert.Equal(new[] { "7", "M-S2", "S2" }, new[] { range["PermitRange"], range["Management"], range["Station"] });

            Assert.True(PermissionBLL.InsertBehavior(new NDBRecord_AccountBehavior { WorkID = "E1", BehaviorClass = "login", BehaviorDetail = "ok" }, Conn));
            Assert.True(PermissionBLL.InsertBehavior(new NDBRecord_AccountBehavior { WorkID = "E2", BehaviorClass = "login", BehaviorDetail = "bad" }, Conn));
            // Behavior rows come back in insertion order by their key, giving "E1,E2".
            Assert.Equal("E1,E2", TestDb.Scalar("SELECT GROUP_CONCAT(WorkID ORDER BY BehaviorKey) FROM AccountBehavior", Db));
        }

        [Fact]
        public void NotesAreListedAndMarked()
        {
            // A fixed time with whole seconds lets the read-back value compare equal exactly.
            var t = new DateTime(2024, 5, 6, 7, 8, 9);
            Assert.True(PermissionBLL.InsertNote(new NDBRecord_NoteDetails { NoteWorkID = "E1", NoteClass = "a", NoteDetail = "first", NoteTime = t, state = "0" }, Conn));
            Assert.True(PermissionBLL.InsertNote(new NDBRecord_NoteDetails { NoteWorkID = "E1", NoteClass = "b", NoteDetail = "second", NoteTime = t, state = "0" }, Conn));
            Assert.True(PermissionBLL.InsertNote(new NDBRecord_NoteDetails { NoteWorkID = "E2", NoteClass = "c", NoteDetail = "other", NoteTime = t, state = "0" }, Conn));

            var notes = PermissionBLL.SelectNote("E1").Cast<NDBRecord_NoteDetails>().ToList();
            // Only E1's notes are returned, in insertion order.
            Assert.Equal(new[] { "first", "second" }, notes.Select(n => n.NoteDetail));
            Assert.Equal(t, notes[0].NoteTime);
            Assert.Equal(2, PermissionBLL.SelectNotedt("E1").Rows.Count);

            // Marks only the second note. UpdateNote on key "-1" matches nothing and returns
            // false.
            string key = notes[1].NoteKey.ToString();
            Assert.True(PermissionBLL.UpdateNote(key, Conn));
            Assert.False(PermissionBLL.UpdateNote("-1", Conn));
            var byKey = PermissionBLL.SelectNoteByKey(key);
            // The marked note reads back with state "1", and the first note keeps "0".
            Assert.Equal(new object[] { "second", "1" }, new[] { byKey.Rows[0]["NoteDetail"], byKey.Rows[0]["state"] });
            Assert.Equal("0", PermissionBLL.SelectNoteByKey(notes[0].NoteKey.ToString()).Rows[0]["state"]);
        }

        [Fact]
        public void AdminsAreFoundAndAssigned()
        {
            AddEmployees(Employee("E1", "S1"), Employee("E2", "S1"), Employee("E3", "S2"));
            foreach (var id in new[] { "E1", "E2", "E3" })
            {
                // Each employee needs a permission row before UpdateEmployeeAdmin is called on it.
                Assert.True(PermissionBLL.InsertPermission(new NDBRecord_PermissionDistribution { WorkID = id }, Conn));
            }
            // E2 is given the fifth argument "1" and E3 a third argument of "0".
            // CheckEmployeeAdmin matches on the station plus these values: S2 with "1","1" finds
            // nothing, but S2 with "1","0" finds E3.
            Assert.True(PermissionBLL.UpdateEmployeeAdmin("E2", "1", "1", Conn, "1"));
            Assert.True(PermissionBLL.UpdateEmployeeAdmin("E3", "1", "0", Conn));
            Assert.False(PermissionBLL.UpdateEmployeeAdmin("none", "1", "1", Conn));

            Assert.Equal("E2", PermissionBLL.CheckEmployeeAdmin("S1", "1", "1").Rows[0]["WorkID"]);
            Assert.Equal(0, PermissionBLL.CheckEmployeeAdmin("S2", "1", "1").Rows.Count);
            Assert.Equal("E3", PermissionBLL.CheckEmployeeAdmin("S2", "1", "0").Rows[0]["WorkID"]);
            // CheckManagementAdmin finds E2 through its Management value "M-S1". M-S2 yields no
            // row because E3 was not set as E2 was.
            Assert.Equal("E2", PermissionBLL.CheckManagementAdmin("M-S1", "1").Rows[0]["WorkID"]);
            Assert.Equal(0, PermissionBLL.CheckManagementAdmin("M-S2", "1").Rows.Count);
            // E3's permission row keeps PS002 at 0 after its admin update.
            Assert.Equal(0, ((NDBRecord_PermissionDistribution)PermissionBLL.SelectPermission("E3")).PS002);
        }

        [Fact]
        public void FailedSqlIsQueuedReplayedAndRemoved()
        {
            AddEmployees(Employee("E1", "S1"));
            string upd = "UPDATE EmployeeDetails SET Class = 'C9' WHERE WorkID = 'E1'";
            // Queues a runnable update and a second entry whose SQL text is not valid. Both
            // inserts succeed because the text is stored, not run.
            Assert.True(PermissionBLL.InsertFailedSql(new NDBRecord_FAILEDSQL { Sql_IP = "10.0.0.1", Sql_DBName = Db, Sql_StrDetail = upd, CreateDate = DateTime.Now }, Conn));
            Assert.True(PermissionBLL.InsertFailedSql(new NDBRecord_FAILEDSQL { Sql_IP = "10.0.0.2", Sql_DBName = Db, Sql_StrDetail = "x", CreateDate = DateTime.Now }, Conn));

            // An empty query returns every queued entry, while Sql_IP narrows it to one.
            Assert.Equal(2, PermissionBLL.SelectFailedSql(new NDBQuery_FAILEDSQL(), Conn).Count);
            var queued = PermissionBLL.SelectFailedSql(new NDBQuery_FAILEDSQL { Sql_IP = "10.0.0.1" }, Conn).Cast<NDBRecord_FAILEDSQL>().Single();
            // Replaying the stored update changes Class to C9. The same update aimed at an absent
            // WorkID changes no row and returns false.
            Assert.True(PermissionBLL.RunSql(queued.Sql_StrDetail, Conn));
            Assert.False(PermissionBLL.RunSql(upd.Replace("'E1'", "'none'"), Conn));
            Assert.Equal("C9", PermissionBLL.SelectEmployeeDetailsClass("E1"));
            Assert.True(PermissionBLL.DelFailedSql(queued.OnlyKey, Conn));
            Assert.False(PermissionBLL.DelFailedSql(queued.OnlyKey, Conn));
            Assert.Equal(new[] { "10.0.0.2" }, PermissionBLL.SelectFailedSql(new NDBQuery_FAILEDSQL(), Conn).Select(m => ((NDBRecord_FAILEDSQL)m).Sql_IP));

            // Face rows are inserted with hex byte literals, so FullImage for F2 is the single
            // byte 6.
            TestDb.Execute("INSERT INTO EmployeeFaceInfo (EmployeeId, EmployeeName, FeatureData, ThumbnailImage, FullImage, CreateTime, UpdateTime) VALUES ('F1', 'A', 0x01, 0x02, 0x03, NOW(), NOW()), ('F2', 'B', 0x04, 0x05, 0x06, NOW(), NOW())", Db);
            // RunSql_dt maps the selected row into a face model and returns null when the query
            // finds no row.
            var face = (NDBRecord_FaceInfo)PermissionBLL.RunSql_dt("SELECT * FROM EmployeeFaceInfo WHERE EmployeeId = 'F2'", Conn);
            Assert.Equal(new byte[] { 6 }, face.FullImage);
            Assert.Null(PermissionBLL.RunSql_dt("SELECT * FROM EmployeeFaceInfo WHERE EmployeeId = 'none'", Conn));

            TestDb.Execute("INSERT INTO TableModify (TabName, ModifyTime) VALUES ('EmployeeDetails', NOW()), ('IDBinding', NOW())", Db);
            Assert.Equal(2, PermissionBLL.SelectModifyTime(Conn).Rows.Count);
            // GetMySQLSetupPath should match the server's @@basedir variable.
            Assert.Equal(TestDb.Scalar("select @@basedir").ToString(), PermissionBLL.GetMySQLSetupPath(Conn));
        }

        [Fact]
        public void BindingsAreMadeMovedAndRemoved()
        {
            AddEmployees(Employee("E1", "S1"), Employee("E2", "S1"), Employee("E3", "S2"));
            // With no bindings, every employee is unbound. Both an empty and a null station filter
            // list all three.
            Assert.Equal(3, PermissionBLL.SelectNoBinding("", Conn).Rows.Count);

            Assert.True(PermissionBLL.InsertIDBinding("C1", "E1", "S1", Conn));
            Assert.True(PermissionBLL.InsertIDBinding("C2", "E3", "S2", Conn));
            // Card C1 is already bound, so binding it again throws.
            Assert.ThrowsAny<Exception>(() => PermissionBLL.InsertIDBinding("C1", "E2", "S1", Conn));
            Assert.Equal("E2", PermissionBLL.SelectNoBinding("S1", Conn).Rows.Cast<System.Data.DataRow>().Single()["WorkID"]);
            // Either the card ID or the WorkID can be left empty and the other is used for the
            // lookup.
            Assert.Equal("C1", PermissionBLL.SelectIDBinding("C1", "", Conn).Rows[0]["CodeID"]);
            Assert.Equal("C2", PermissionBLL.SelectIDBinding("", "E3", Conn).Rows[0]["CodeID"]);

            // Moving C1 from E1 to E2 leaves E1 as the only unbound employee at S1.
            Assert.True(PermissionBLL.UpdateIDBinding("C1", "E2", Conn));
            Assert.Equal("E1", PermissionBLL.SelectNoBinding("S1", Conn).Rows[0]["WorkID"]);
            Assert.True(PermissionBLL.RemoveIDBindingByCardID("C1", Conn));
            Assert.Equal(0, PermissionBLL.SelectIDBinding("C1", "E2", Conn).Rows.Count);
            Assert.True(PermissionBLL.RemoveIDBindingByWorkID("E3", Conn));
            // E3's binding is already gone, so the second removal returns false.
            Assert.False(PermissionBLL.RemoveIDBindingByWorkID("E3", Conn));
            Assert.Equal(3, PermissionBLL.SelectNoBinding(null, Conn).Rows.Count);
        }
    }
}
