/*
 * Runs PermissionBLL and the MySQL permission data layer against the bims_p2 database and checks
 * row counts, ordering, paging limits and what comes back on empty or unknown input. All facts
 * share one database, so each one clears or recreates the tables it reads before inserting its own
 * rows. Helpers build assessment records, fill per-employee Check_ tables, insert employees
 * through raw SQL and read TotalScore columns back in row order. The constructor copies the
 * connection string into the global ConnectionString, because some calls, such as
 * SelectManagement, take no connection argument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BIMS_DBA.BLL;
using BIMS_DBA.DAL;
using BIMS_DBA.DAL.Factory;
using BIMS_DBA.Model;
using Xunit;

namespace BIMS_DBA.Tests
{
    /// <summary>
    /// PermissionBLL on MariaDB (MySQL PermissionDAL): assessment tables and reports, base info,
    /// standards, cards, management units, lookup lists, video backups, capture backlog, server
    /// monitor and items records.
    /// </summary>
    public class PermissionAssessTests
    {
        /// <summary>
        /// Database name passed to every raw SQL helper; it must match the database behind Conn, or
        /// the checks would read a different schema.
        /// </summary>
        const string Db = "bims_p2";
        /// <summary>
        /// A static readonly initializer runs once when the class is first used, so TestDb.Fresh
        /// runs once for all facts rather than once per fact.
        /// </summary>
        static readonly string Conn = TestDb.Fresh(Db);
        /// <summary>
        /// Fixed base time: records are placed at offsets from it, so expected times are exact;
        /// Day.AddHours(1) is 10:00 on the same day.
        /// </summary>
        static readonly DateTime Day = new DateTime(2024, 5, 7, 9, 0, 0);

        public PermissionAssessTests()
        {
            ConnectionString.connectionString = Conn;
        }

        static long Count(string sql)
        {
            return Convert.ToInt64(TestDb.Scalar(sql, Db));
        }

        static void Sql(string sql)
        {
            TestDb.Execute(sql, Db);
        }

        static NDBRecord_HARFSObjectAssessment Rec(DateTime time, int score, int channel = 2)
        {
            return new NDBRecord_HARFSObjectAssessment { Name = "Zhang", RecordTime = time, TotalScore = score, ChannelID = channel, guId = "g" + score };
        }

        /// <summary>
        /// A fresh Check_ table for workID holding the given scores, one hour apart from Day.
        /// </summary>
        static void FreshAssess(string workID, params int[] scores)
        {
            PermissionBLL.DelEmployeeAssessTable(workID, Conn);
            Assert.True(PermissionBLL.AddEmployeeAssessTable(workID, Conn));
            // Record i gets Day plus i hours, so scores 60, 70, 80, 90 land at 9:00, 10:00, 11:00
            // and 12:00 on one day.
            for (int i = 0; i < scores.Length; i++)
                Assert.True(PermissionBLL.InsertEmployeeAssess(Rec(Day.AddHours(i), scores[i]), workID, Conn));
        }

        static int[] Scores(DataTable dt)
        {
            // Keeps row order, so array assertions check both the values and the order the query
            // returns them in.
            return dt.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["TotalScore"])).ToArray();
        }

        static void Employee(string workID, string name, string station, string ifCheck = "1")
        {
            Sql(string.Format("INSERT INTO EmployeeDetails (WorkID, WorkName, Station, Management, Duty, Class, IfCheck, CreateTime, PermitRange) VALUES ('{0}', '{1}', '{2}', 'M1', 'D', 'C', '{3}', NOW(), '0')", workID, name, station, ifCheck));
        }

        [Fact]
        public void AssessTableIsCreatedFilledIndexedAndDropped()
        {
            // Drops any table left from an earlier run so the keys start again and the index
            // string below is predictable.
            PermissionBLL.DelEmployeeAssessTable("A1", Conn);
            Assert.True(PermissionBLL.AddEmployeeAssessTable("A1", Conn));
            Assert.True(PermissionBLL.InsertEmployeeAssess(Rec(Day, 80), "A1", Conn));
            Assert.True(PermissionBLL.InsertEmployeeAssess(Rec(Day.AddHours(1), 90), "A1", Conn));
            // The third record falls on the next day, so the index gets a second row: keys 1 and 2
            // are the first and last of day one, key 3 is both ends of day two, giving "1-2,3-3".
            Assert.True(PermissionBLL.InsertEmployeeAssess(Rec(Day.AddDays(1), 70), "A1", Conn));

            Assert.Equal(3, Count("SELECT COUNT(*) FROM Check_A1 WHERE Name='Zhang' AND ChannelID=2"));
            Assert.Equal(90, Count("SELECT TotalScore FROM Check_A1 WHERE guId='g90'"));
            // the index trigger keeps the first and last key of each day
            Assert.Equal("1-2,3-3", TestDb.Scalar("SELECT GROUP_CONCAT(CONCAT(assess_key1,'-',assess_key2) ORDER BY date_flag) FROM EMAssessIndex WHERE emp_id='A1'", Db));

            // Dropping removes the Check_ table and its EMAssessIndex rows together; dropping
            // again returns false.
            Assert.True(PermissionBLL.DelEmployeeAssessTable("A1", Conn));
            Assert.False(PermissionBLL.TableIsExistByTableName("Check_A1", Conn));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM EMAssessIndex WHERE emp_id='A1'"));
            Assert.False(PermissionBLL.DelEmployeeAssessTable("A1", Conn));
        }

        [Fact]
        public void AssessRecordsAreFilteredUpdatedAveragedAndDeleted()
        {
            // Four channel-2 records at 9:00 to 12:00; the fifth below sits on channel 5 three
            // days later at 9:00.
            FreshAssess("A2", 60, 70, 80, 90);
            PermissionBLL.InsertEmployeeAssess(Rec(Day.AddDays(3), 50, channel: 5), "A2", Conn);

            var all = new NDBQuery_HARFSObjectAssessment();
            // An empty query applies no filter and returns the rows in insertion order.
            Assert.Equal(new[] { 60, 70, 80, 90, 50 }, Scores(PermissionBLL.SelectEmployeeAssess(all, "A2", Conn)));
            var ch2 = new NDBQuery_HARFSObjectAssessment { ChannelID = 2, bUseDateTime = true, recordTime1 = Day.AddHours(1), recordTime2 = Day.AddHours(2) };
            // Both date bounds are inclusive: 10:00 and 11:00 match, giving 70 and 80.
            Assert.Equal(new[] { 70, 80 }, Scores(PermissionBLL.SelectEmployeeAssess(ch2, "A2", Conn)));
            // each day's time window, checked on the time of day only
            var window = new NDBQuery_HARFSObjectAssessment { bUseValidDateTime = true, validDateTime1 = new DateTime(2000, 1, 1, 8, 0, 0), validDateTime2 = new DateTime(2000, 1, 1, 10, 30, 0) };
            // Only the time of day counts, so the 2000-01-01 date is irrelevant: 9:00 (60), 10:00
            // (70) and the later day's 9:00 (50) fall inside 8:00 to 10:30, while 11:00 and 12:00
            // do not.
            Assert.Equal(new[] { 60, 70, 50 }, Scores(PermissionBLL.SelectEmployeeAssess(window, "A2", Conn)));

            // All five scores: (60+70+80+90+50)/5 = 350/5 = 70.
            Assert.Equal(70, PermissionBLL.AvgValueOfEmployeeAssess("TotalScore", all, "A2", Conn));
            // Channel 2 within 10:00 to 11:00: (70+80)/2 = 75.
            Assert.Equal(75, PermissionBLL.AvgValueOfEmployeeAssess("TotalScore", ch2, "A2", Conn));
            // No row has key 99; the average of nothing comes back as 0 rather than an error.
            Assert.Equal(0, PermissionBLL.AvgValueOfEmployeeAssess("TotalScore", new NDBQuery_HARFSObjectAssessment { OnlyKey = 99 }, "A2", Conn));

            var rec = Rec(Day.AddHours(1), 75);
            rec.IsStandard = 1;
            // OnlyKey 2 is the second inserted row (score 70), since keys start at 1 in a fresh
            // table; its score becomes 75 and its standard flag is set.
            Assert.True(PermissionBLL.UpdateEmployeeAssess(rec, "A2", new NDBQuery_HARFSObjectAssessment { OnlyKey = 2 }, Conn));
            // Only the updated row carries IsStandard 1, so the flag filter returns just 75.
            Assert.Equal(new[] { 75 }, Scores(PermissionBLL.SelectEmployeeAssess(new NDBQuery_HARFSObjectAssessment { bUseStandardFlag = true, IsStandard = 1 }, "A2", Conn)));
            // An update that matches no row returns false, and so does one against a table that
            // does not exist.
            Assert.False(PermissionBLL.UpdateEmployeeAssess(rec, "A2", new NDBQuery_HARFSObjectAssessment { OnlyKey = 99 }, Conn));
            Assert.False(PermissionBLL.UpdateEmployeeAssess(rec, "NoSuchTable", all, Conn));

            // The channel filter removes only the day-four record, leaving four.
            Assert.True(PermissionBLL.DelEmployeeAssess(new NDBQuery_HARFSObjectAssessment { ChannelID = 5 }, "A2", Conn));
            Assert.Equal(4, PermissionBLL.SelectEmployeeAssess(all, "A2", Conn).Rows.Count);
            // An empty query deletes every row but keeps the table, so the select still works and
            // returns zero rows.
            Assert.True(PermissionBLL.DelEmployeeAssess(all, "A2", Conn));
            Assert.Equal(0, PermissionBLL.SelectEmployeeAssess(all, "A2", Conn).Rows.Count);
        }

        [Fact]
        public void AssessPagesRandomCountsAndExtraConditionsKeepTheirLimits()
        {
            // Twenty-five records scored 1 to 25, an hour apart, so the score equals the insertion
            // position.
            FreshAssess("A3", Enumerable.Range(1, 25).ToArray());
            var all = new NDBQuery_HARFSObjectAssessment();

            // Starts at -1 so the check proves the call overwrites it.
            int total = -1;
            // Without a page index the first page of 20 rows is returned, and total counts all 25
            // matching rows.
            Assert.Equal(Enumerable.Range(1, 20), Scores(PermissionBLL.SelectEmployeeAssess(all, "A3", Conn, ref total)));
            Assert.Equal(25, total);
            // Page indexes are zero-based: page 1 holds rows 21 to 25, and page 2 is empty while
            // total stays 25.
            Assert.Equal(Enumerable.Range(21, 5), Scores(PermissionBLL.SelectEmployeeAssess(all, "A3", Conn, ref total, 1)));
            Assert.Empty(Scores(PermissionBLL.SelectEmployeeAssess(all, "A3", Conn, ref total, 2)));
            Assert.Equal(25, total);

            // Five rows picked at random; only their distinctness is checked, since the choice
            // varies.
            int[] some = Scores(PermissionBLL.SelectRandomNumEmployeeAssess(all, "A3", 5, Conn));
            Assert.Equal(5, some.Distinct().Count());
            // A count of 0 means no limit, and a count above the row count (40) is capped at the
            // 25 rows there are.
            Assert.Equal(25, PermissionBLL.SelectRandomNumEmployeeAssess(all, "A3", 0, Conn).Rows.Count);
            Assert.Equal(25, PermissionBLL.SelectRandomNumEmployeeAssess(all, "A3", 40, Conn).Rows.Count);

            // The extra condition is added to the query: scores above 10 in insertion order,
            // limited to 3, give 11, 12, 13.
            Assert.Equal(new[] { 11, 12, 13 }, Scores(PermissionBLL.ReSelectEmployeeAssess(all, "A3", "TotalScore > 10", 3, Conn)));
            // A limit of 0 returns every match, 11 to 25, that is 15 rows; an empty condition with
            // -1 returns all 25.
            Assert.Equal(15, PermissionBLL.ReSelectEmployeeAssess(all, "A3", "TotalScore > 10", 0, Conn).Rows.Count);
            Assert.Equal(25, PermissionBLL.ReSelectEmployeeAssess(all, "A3", "", -1, Conn).Rows.Count);
        }

        [Fact]
        public void AssessReportAveragesScoredRecordsPerCheckedEmployee()
        {
            Sql("DELETE FROM EmployeeDetails");
            Employee("R1", "Wang", "S1");
            Employee("R2", "Li", "S1");
            Employee("R3", "Zhao", "S2");
            Employee("R4", "Sun", "S1", ifCheck: "0");
            // R1 has 80 at 9:00, 91 at 10:00 and -1 at 11:00; the -1 row is left out of the
            // report's average, count and latest time.
            FreshAssess("R1", 80, 91, -1);
            FreshAssess("R2", 70);
            FreshAssess("R3", 60);
            FreshAssess("R4", 50);

            // Station S1 with no filter: R3 is at S2, and R4 is excluded by IfCheck "0", leaving
            // R1 and R2.
            DataTable dt = PermissionBLL.CreateAssessReport(new NDBQuery_HARFSObjectAssessment(), "S1", Conn);
            Assert.Equal(new[] { "R1", "R2" }, dt.Rows.Cast<DataRow>().Select(r => r["WorkID"].ToString()));
            // (80+91)/2 = 85.5, read back as 86; RecordNum 2 and FinalTime 10:00 confirm the 11:00
            // row with -1 is not counted.
            Assert.Equal(86, Convert.ToInt32(dt.Rows[0]["AvgScore"]));
            Assert.Equal(2, Convert.ToInt32(dt.Rows[0]["RecordNum"]));
            Assert.Equal(Day.AddHours(1), dt.Rows[0]["FinalTime"]);
            Assert.Equal("Wang", dt.Rows[0]["WorkName"]);

            // From 9:30 to the next day's 9:00 only R1's 10:00 score of 91 counts; an empty
            // station covers every station.
            var late = new NDBQuery_HARFSObjectAssessment { bUseDateTime = true, recordTime1 = Day.AddMinutes(30), recordTime2 = Day.AddDays(1) };
            dt = PermissionBLL.CreateAssessReport(late, "", Conn);
            Assert.Equal(new[] { "R1", "R2", "R3" }, dt.Rows.Cast<DataRow>().Select(r => r["WorkID"].ToString()));
            // R2 and R3 have no record in the range but still get a row, with AvgScore 0 and a
            // null FinalTime.
            Assert.Equal(new[] { 91, 0, 0 }, dt.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["AvgScore"])));
            Assert.Equal(DBNull.Value, dt.Rows[1]["FinalTime"]);

            // An unknown station yields no rows rather than all employees.
            Assert.Equal(0, PermissionBLL.CreateAssessReport(new NDBQuery_HARFSObjectAssessment(), "Nowhere", Conn).Rows.Count);
            // As in EmployeeBLL.GetAssessReport: "不限" is every station, and one argument may list several.
            Assert.Equal(3, PermissionBLL.CreateAssessReport(new NDBQuery_HARFSObjectAssessment(), "不限", Conn).Rows.Count);
            // A semicolon-separated list: S9 matches nobody and the trailing separator adds no
            // empty station, so only R3 remains.
            Assert.Equal(new[] { "R3" }, PermissionBLL.CreateAssessReport(new NDBQuery_HARFSObjectAssessment(), "S2;S9;", Conn).Rows.Cast<DataRow>().Select(r => r["WorkID"].ToString()));
        }

        [Fact]
        public void BaseInfoIsFilteredAndPaged()
        {
            Sql("DELETE FROM EmployeeDetails");
            // B1 to B22, odd numbers at S1 and even numbers at S2, so each station has 11.
            for (int i = 1; i <= 22; i++)
                Employee("B" + i, "N" + i, i % 2 == 0 ? "S2" : "S1");

            Assert.Equal(22, PermissionBLL.SelectEmployeeBaseInfo(new NDBQuery_HARFSObjectBaseInfo(), Conn).Rows.Count);
            // An empty IfCheck adds no filter, so all 11 S2 employees come back.
            Assert.Equal(11, PermissionBLL.SelectEmployeeBaseInfo(new NDBQuery_HARFSObjectBaseInfo { Station = "S2", IfCheck = "" }, Conn).Rows.Count);
            DataTable one = PermissionBLL.SelectEmployeeBaseInfo(new NDBQuery_HARFSObjectBaseInfo { WorkID = "B3", Name = "N3", ManageMent = "M1" }, Conn);
            Assert.Equal("S1", one.Rows.Cast<DataRow>().Single()["Station"]);

            int total = 0;
            // The paged overload returns 20 rows for the first page and sets total to all 22
            // matches.
            Assert.Equal(20, PermissionBLL.SelectEmployeeBaseInfo(new NDBQuery_HARFSObjectBaseInfo(), Conn, ref total).Rows.Count);
            Assert.Equal(22, total);
            // Page 0 of S1 holds all 11 rows, and total reflects the station filter.
            DataTable page = PermissionBLL.SelectEmployeeBaseInfo(new NDBQuery_HARFSObjectBaseInfo { Station = "S1" }, Conn, ref total, 0);
            Assert.Equal(11, total);
            Assert.Equal(11, page.Rows.Count);
            // Page 1 holds 22 - 20 = 2 rows in insertion order; sorting WorkID as text would have
            // ended with B8 and B9 instead.
            Assert.Equal(new[] { "B21", "B22" }, PermissionBLL.SelectEmployeeBaseInfo(new NDBQuery_HARFSObjectBaseInfo(), Conn, ref total, 1).Rows.Cast<DataRow>().Select(r => r["WorkID"].ToString()));
        }

        static NDBRecord_STD_HARFS Standard(string workID, float a0, params int[] frames)
        {
            // The header fields checked later come from here: A0 varies, A4 is 1.5 and AddItem1 is
            // "x".
            var std = new NDBRecord_STD_HARFS { WorkID = workID, Name = "N" + workID, A0 = a0, A4 = 1.5f, AddItem1 = "x" };
            // One detail per frame index, with CapturePath "c" + f and BotAngle f + 0.5, so frame
            // 2 has angle 2.5.
            foreach (int f in frames)
                std.DetailList.Add(new NDBRecord_STD_HARFS_Detail { CapturePath = "c" + f, BotAngle = f + 0.5f, LipRatio = 0.25f, DesiredScore = 90, FrameIndex = f });
            return std;
        }

        [Fact]
        public void StandardsAreStoredWithTheirFramesAndReplaced()
        {
            // Both tables are cleared, since standards and their frame details are read back
            // together.
            Sql("DELETE FROM EmployeeStandard");
            Sql("DELETE FROM EmployeeStandardDetail");
            Assert.True(PermissionBLL.InsertEmployeeStandard(Standard("H1", 2.5f, 1, 2), Conn));
            Assert.True(PermissionBLL.InsertEmployeeStandard(Standard("H2", 3f), Conn));

            // Each standard comes back with its detail rows attached; a standard with no frames
            // gets an empty list, not null.
            List<NDBRecord_STD_HARFS> list = PermissionBLL.SelectHarfsStandard(new NDBQuery_HARFSObjectBaseInfo(), Conn);
            Assert.Equal(new[] { "H1", "H2" }, list.Select(s => s.WorkID));
            Assert.Equal(2.5f, list[0].A0);
            Assert.Equal(1.5f, list[0].A4);
            Assert.Equal("x", list[0].AddItem1);
            Assert.Equal(new[] { 1, 2 }, list[0].DetailList.Select(d => d.FrameIndex));
            Assert.Equal(2.5f, list[0].DetailList[1].BotAngle);
            Assert.Empty(list[1].DetailList);

            // The key argument picks H1 and the record's own WorkID is not used; the header and
            // all frames are replaced, so only frame 5 ("c5") remains.
            Assert.True(PermissionBLL.UpdateEmployeeStandard(Standard("ignored", 7f, 5), "H1", Conn));
            // Updating a WorkID with no standard returns false.
            Assert.False(PermissionBLL.UpdateEmployeeStandard(Standard("ignored", 7f, 5), "H9", Conn));
            list = PermissionBLL.SelectHarfsStandard(new NDBQuery_HARFSObjectBaseInfo(), Conn);
            Assert.Equal(7f, list[0].A0);
            Assert.Equal(new[] { "c5" }, list[0].DetailList.Select(d => d.CapturePath));
            // One detail row in total: H1's old frames 1 and 2 are gone, and H2 never had any.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM EmployeeStandardDetail"));

            // Deletion is called on the data layer object from the factory directly, not through
            // PermissionBLL.
            var dal = AbstactFactory.CreateFactory().CreateIPermission();
            Assert.True(dal.DeleteEmployeeStandard("H1", Conn));
            Assert.False(dal.DeleteEmployeeStandard("H1", Conn));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM EmployeeStandardDetail"));
            Assert.Equal(new[] { "H2" }, PermissionBLL.SelectHarfsStandard(new NDBQuery_HARFSObjectBaseInfo(), Conn).Select(s => s.WorkID));
            Assert.True(PermissionBLL.TableIsExistByTableName("EmployeeStandard", Conn));
            Assert.False(PermissionBLL.TableIsExistByTableName("NoSuchTable", Conn));
        }

        [Fact]
        public void CardsAreIssuedReissuedAndCancelled()
        {
            Sql("DELETE FROM CardDetail");
            Assert.True(PermissionBLL.UpdateEmployeeCardInfo(new NDBRecord_CardDetail { CardID = "C1", WorkID = "W1", StationName = "S1" }, Conn));
            Assert.True(PermissionBLL.UpdateEmployeeCardInfo(new NDBRecord_CardDetail { CardID = "C2", WorkID = "W1", StationName = "S1" }, Conn));
            // Cards are keyed by CardID: this call reassigns C1 to W2 at S2 instead of adding a
            // row, so two cards exist.
            Assert.True(PermissionBLL.UpdateEmployeeCardInfo(new NDBRecord_CardDetail { CardID = "C1", WorkID = "W2", StationName = "S2" }, Conn));

            Assert.Equal(2, PermissionBLL.SelectEmployeeCardInfo(new NDBQuery_CardDetail(), Conn).Rows.Count);
            DataTable c1 = PermissionBLL.SelectEmployeeCardInfo(new NDBQuery_CardDetail { CardID = "C1" }, Conn);
            Assert.Equal("W2", c1.Rows.Cast<DataRow>().Single()["WorkID"]);
            Assert.Equal("S2", c1.Rows[0]["StationName"]);

            // an empty query cancels nothing
            Assert.False(PermissionBLL.DelEmployeeCardInfo(new NDBQuery_CardDetail(), Conn));
            // Only C2 still belongs to W1, since C1 moved to W2; the repeat finds nothing and
            // returns false.
            Assert.True(PermissionBLL.DelEmployeeCardInfo(new NDBQuery_CardDetail { WorkID = "W1" }, Conn));
            Assert.False(PermissionBLL.DelEmployeeCardInfo(new NDBQuery_CardDetail { WorkID = "W1" }, Conn));
            Assert.Equal(new[] { "C1" }, PermissionBLL.SelectEmployeeCardInfo(new NDBQuery_CardDetail(), Conn).Rows.Cast<DataRow>().Select(r => r["CardID"].ToString()));
        }

        [Fact]
        public void ManagementUnitsAreUpsertedListedAndDeleted()
        {
            Sql("DELETE FROM Management");
            // Units are keyed by name: the third call replaces U1's "S1,S2" with "S4", so two
            // units remain.
            Assert.True(PermissionBLL.UpdateManagement("U1", "S1,S2", Conn));
            Assert.True(PermissionBLL.UpdateManagement("U2", "S3", Conn));
            Assert.True(PermissionBLL.UpdateManagement("U1", "S4", Conn));

            // SelectManagement uses the global connection string; an empty name lists every unit.
            Assert.Equal(2, PermissionBLL.SelectManagement("").Rows.Count);
            Assert.Equal("S4", PermissionBLL.SelectManagement("U1").Rows.Cast<DataRow>().Single()["StationList"]);
            Assert.True(PermissionBLL.DelManagement("U1", Conn));
            Assert.False(PermissionBLL.DelManagement("U1", Conn));
            Assert.Empty(PermissionBLL.SelectManagement("U1").Rows.Cast<DataRow>());
        }

        [Fact]
        public void LookupListsAndStationIPs()
        {
            Sql("DELETE FROM DutyInfo; DELETE FROM ClassGroupInfo; DELETE FROM StationInfo; DELETE FROM EmployeeStationRT");
            Sql("INSERT INTO DutyInfo (DutyName) VALUES ('D1'), ('D2'); INSERT INTO ClassGroupInfo (ClassGroupName) VALUES ('G1'), ('G2')");
            Sql("INSERT INTO StationInfo (StationName, StationIP) VALUES ('S1', '10.0.0.1'), ('S2', '10.0.0.2'), ('S3', '10.0.0.3')");

            Assert.Equal(new[] { "D1", "D2" }, PermissionBLL.SelectDuty(Conn));
            Assert.Equal(new[] { "G1", "G2" }, PermissionBLL.SelectClassGroup(Conn));
            Assert.Equal(new[] { "S1", "S2", "S3" }, PermissionBLL.SelectStation(Conn));
            Assert.Equal("10.0.0.2", PermissionBLL.SelectStationIPByName("S2", Conn));
            // An unknown station gives an empty string rather than null.
            Assert.Equal("", PermissionBLL.SelectStationIPByName("Nowhere", Conn));

            Sql("INSERT INTO EmployeeStationRT (WorkID, StationName) VALUES ('W1', 'S3'), ('W1', 'S1'), ('W1', 'Gone'), ('W2', 'S2')");
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.3" }, PermissionBLL.SelectEmployeeStationRT("W1", Conn));
            Assert.Empty(PermissionBLL.SelectEmployeeStationRT("W9", Conn));
        }

        [Fact]
        public void VideoBackupsAreFiltered()
        {
            Sql("DELETE FROM STDVideoFileBackup");
            Sql("INSERT INTO STDVideoFileBackup (cCode, WorkID, WorkName, Flag) VALUES ('K1', 'W1', 'a', 0), ('K1', 'W2', 'b', 1), ('K2', 'W1', 'c', 1)");

            // The empty query returns both Flag 0 and Flag 1 rows, so its default Flag applies no
            // filter.
            Assert.Equal(3, PermissionBLL.SelectSTDVideoFileBackup(new NDBQuery_STDVideoFileBackup(), Conn).Rows.Count);
            Assert.Equal(2, PermissionBLL.SelectSTDVideoFileBackup(new NDBQuery_STDVideoFileBackup { cCode = "K1" }, Conn).Rows.Count);
            // WorkID and Flag together leave only the K2 row with name "c".
            DataTable dt = PermissionBLL.SelectSTDVideoFileBackup(new NDBQuery_STDVideoFileBackup { WorkID = "W1", Flag = 1 }, Conn);
            Assert.Equal("c", dt.Rows.Cast<DataRow>().Single()["WorkName"]);
        }

        [Fact]
        public void CaptureBacklogSkipsDoneRecordsAndKeepsItsCount()
        {
            PermissionBLL.CreateTR2EmcheckTB(Conn);
            // Called twice; the second call on an existing table must not fail.
            PermissionBLL.CreateTR2EmcheckTB(Conn);
            Sql("DELETE FROM TR2_EMCHECKDETAILS");
            Sql("INSERT INTO TR2_EMCHECKDETAILS (WorkID, OnlyKey, SceneViewID, RecordTime) VALUES ('W1', 1, 3, '2024-05-07 09:00'), ('W1', 2, 3, '2024-05-07 10:00'), ('W1', 3, 4, '2024-05-08 09:00'), ('W2', 1, 3, '2024-05-07 11:00')");
            Func<DataTable, string> keys = dt => string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r["WorkID"] + ":" + r["OnlyKey"]));

            // With no filter, rows are ordered by RecordTime across employees: W1 at 9:00 and
            // 10:00, W2 at 11:00, then W1 on the next day.
            Assert.Equal("W1:1,W1:2,W2:1,W1:3", keys(PermissionBLL.SelectNeedCaptureAssessRecord(new NDBQuery_HARFSObjectAssessment2(), Conn)));
            var q = new NDBQuery_HARFSObjectAssessment2 { WorkID = "W1", SkipOnlyKeyList = new List<int> { 1 } };
            Assert.Equal("W1:2,W1:3", keys(PermissionBLL.SelectNeedCaptureAssessRecord(q, Conn)));
            // The third argument caps the result at one row, the earliest remaining one.
            Assert.Equal("W1:2", keys(PermissionBLL.SelectNeedCaptureAssessRecord(q, Conn, 1)));
            q = new NDBQuery_HARFSObjectAssessment2 { SceneViewID = 3, StartDate = new DateTime(2024, 5, 7, 9, 30, 0), EndDate = new DateTime(2024, 5, 8) };
            // Scene 3 between 9:30 and midnight leaves W1:2 at 10:00 and W2:1 at 11:00; W1:1 is
            // too early and W1:3 is scene 4.
            Assert.Equal("W1:2,W2:1", keys(PermissionBLL.SelectNeedCaptureAssessRecord(q, Conn)));
        }

        [Fact]
        public void ServerMonitorRowsAreUpsertedPagedAndGivenStatuses()
        {
            Sql("DELETE FROM ServerMonitorStation; DELETE FROM ServerMonitorStationScene; DELETE FROM ServerMonitorStationSceneView");
            for (int i = 1; i <= 3; i++)
                Assert.True(PermissionBLL.InsertServerMonitorData_StationSoft(new NDBRecord_ServerMonitorStation { StationIP = "10.0.0." + i, StationName = "S" + i, ServerHostClientStatus = 1 }, Conn));
            // Stations are keyed by StationIP: this updates S1's status to 2 with "down" and adds
            // no row, so total stays 3.
            Assert.True(PermissionBLL.InsertServerMonitorData_StationSoft(new NDBRecord_ServerMonitorStation { StationIP = "10.0.0.1", StationName = "S1", ServerHostClientStatus = 2, Descb = "down" }, Conn));

            int total = 0;
            // PageIndex is zero-based: with two rows per page, page 1 holds only the third
            // station, S3.
            DataTable page = PermissionBLL.SelectServerMonitorData_StationSoft(new NDBQuery_ServerMonitor { PageSize = 2, PageIndex = 1 }, Conn, ref total);
            Assert.Equal(3, total);
            Assert.Equal("S3", page.Rows.Cast<DataRow>().Single()["StationName"]);
            page = PermissionBLL.SelectServerMonitorData_StationSoft(new NDBQuery_ServerMonitor { StationIP = "10.0.0.1" }, Conn, ref total);
            Assert.Equal(1, total);
            Assert.Equal(2, page.Rows[0]["ServerHostClientStatus"]);
            Assert.Equal("down", page.Rows[0]["Descb"]);

            Assert.True(PermissionBLL.InsertServerMonitorData_Station_Scene(new NDBRecord_ServerMonitorStationScene { StationIP = "10.0.0.1", StationName = "S1", UniqueID = "U1", SceneName = "gate", SceneViewCount = 2 }, Conn));
            Assert.True(PermissionBLL.InsertServerMonitorData_Station_Scene(new NDBRecord_ServerMonitorStationScene { StationIP = "10.0.0.1", StationName = "S1", UniqueID = "U2", SceneName = "lane" }, Conn));
            Assert.True(PermissionBLL.UpdateServerMonitorData_Station_Scene_SerialPort_Status("U1", 3, "port lost", "com3", Conn));
            Assert.True(PermissionBLL.UpdateServerMonitorData_Station_Scene_PipadCardReader_Status("U1", 4, "reader ok", null, Conn));
            // An unknown scene updates nothing and returns false.
            Assert.False(PermissionBLL.UpdateServerMonitorData_Station_Scene_SerialPort_Status("U9", 3, "x", "y", Conn));
            // the analysis text goes to the scene's Descb; null leaves it
            Assert.Equal("com3", TestDb.Scalar("SELECT Descb FROM ServerMonitorStationScene WHERE UniqueID='U1'", Db));
            // Scenes are keyed by UniqueID: this re-insert renames U1 and sets Descb to "d", yet
            // keeps the statuses written above.
            Assert.True(PermissionBLL.InsertServerMonitorData_Station_Scene(new NDBRecord_ServerMonitorStationScene { StationIP = "10.0.0.1", StationName = "S1", UniqueID = "U1", SceneName = "gate2", Descb = "d" }, Conn));

            DataTable scenes = PermissionBLL.SelectServerMonitorData_Station_Scene(new NDBQuery_ServerMonitor { StationName = "S1" }, Conn, ref total);
            Assert.Equal(2, total);
            // U1 is the first row, and the re-insert has not moved it.
            DataRow u1 = scenes.Rows[0];
            Assert.Equal("gate2", u1["SceneName"]);
            Assert.Equal(3, u1["SerialPortStatus"]);
            Assert.Equal("port lost", u1["SerialPortStatusDescb"]);
            Assert.Equal(4, u1["PipadCardReaderStatus"]);
            Assert.Equal("reader ok", u1["PipadCardReaderStatusDescb"]);
            Assert.NotEqual(DBNull.Value, u1["PipadCardReaderStatusCreatedTime"]);
            Assert.Equal("d", u1["Descb"]);
            // U2 never received a status, so its description reads as an empty string, not DBNull.
            Assert.Equal("", scenes.Rows[1]["SerialPortStatusDescb"]);

            Assert.True(PermissionBLL.InsertServerMonitorData_Station_SceneViewCaptureJPG(new NDBRecord_ServerMonitorStationSceneView { UniqueID = "V1", StationSceneID = "U1", SceneViewName = "a", LatestCaptureJPG = new byte[] { 1 } }, Conn));
            Assert.True(PermissionBLL.InsertServerMonitorData_Station_SceneViewCaptureJPG(new NDBRecord_ServerMonitorStationSceneView { UniqueID = "V2", StationSceneID = "U1", SceneViewName = "b" }, Conn));
            // Scene views are keyed by UniqueID, so V1's image is replaced by {7, 8} and the count
            // stays 2.
            Assert.True(PermissionBLL.InsertServerMonitorData_Station_SceneViewCaptureJPG(new NDBRecord_ServerMonitorStationSceneView { UniqueID = "V1", StationSceneID = "U1", SceneViewName = "a", LatestCaptureJPG = new byte[] { 7, 8 } }, Conn));
            DataTable views = PermissionBLL.SelectServerMonitorData_Station_SceneViewCaptureJPG(new NDBQuery_ServerMonitor { StationSceneID = "U1" }, Conn);
            Assert.Equal(2, views.Rows.Count);
            Assert.Equal(new byte[] { 7, 8 }, (byte[])views.Rows[0]["LatestCaptureJPG"]);
            // An unknown view yields an empty table rather than null.
            Assert.Empty(PermissionBLL.SelectServerMonitorData_Station_SceneViewCaptureJPG(new NDBQuery_ServerMonitor { UniqueID = "V9" }, Conn).Rows.Cast<DataRow>());
        }

        [Fact]
        public void ItemsRecordsArePagedAndTheirDetailsReadBack()
        {
            Sql("DELETE FROM EmployeeItemsRecord; DELETE FROM EmployeeItemsRecordDetail");
            // Five records E0 to E4 one minute apart, with image byte i; SourceId alternates, so
            // T0 holds i = 0, 2 and 4.
            int[] keys = Enumerable.Range(0, 5).Select(i => PermissionBLL.InsertItemsRecord(
                new NDBRecord_ItemsRecord { SourceId = "T" + i % 2, EmployeeId = "E" + i, QueryImage = new byte[] { (byte)i }, TrueFlag = 1, QueryTime = Day.AddMinutes(i) }, Conn)).ToArray();
            // Each insert returns the new record's key, and all five keys are distinct and
            // positive.
            Assert.True(keys[0] > 0 && keys.Distinct().Count() == 5);
            Assert.True(PermissionBLL.InsertItemsRecordDetail(new NDBRecord_ItemsRecordDetail { ItemsRecordkey = keys[1], ExMsg = "late", F_ItemsType = 2, ItemsPolygon = "p", SerialNum = 2 }, Conn) > 0);
            Assert.True(PermissionBLL.InsertItemsRecordDetail(new NDBRecord_ItemsRecordDetail { ItemsRecordkey = keys[1], ExMsg = "gone", F_ItemsType = 3, SerialNum = 1 }, Conn) > 0);

            var all = new NDBQuery_ItemsRecord();
            DateTime end = Day.AddHours(1);
            // All five records fall in the hour: ceil(5/2) = 3 pages at size 2, and 1 page at size
            // 5.
            Assert.Equal(3, PermissionBLL.GetItemsRecordPageCount(Day, end, all, 2, Conn));
            Assert.Equal(1, PermissionBLL.GetItemsRecordPageCount(Day, end, all, 5, Conn));
            // Both bounds are inclusive: minutes 1 to 4 cover four records, giving 2 pages.
            Assert.Equal(2, PermissionBLL.GetItemsRecordPageCount(Day.AddMinutes(1), Day.AddMinutes(4), all, 2, Conn));
            // T0 has three records, giving ceil(3/2) = 2 pages; no record has TrueFlag 0, so that
            // filter gives 0 pages.
            Assert.Equal(2, PermissionBLL.GetItemsRecordPageCount(Day, end, new NDBQuery_ItemsRecord { SourceId = "T0" }, 2, Conn));
            Assert.Equal(0, PermissionBLL.GetItemsRecordPageCount(Day, end, new NDBQuery_ItemsRecord { TrueFlag = 0 }, 2, Conn));

            // Page numbers here are one-based: page 3 of size 2 holds only the fifth record, E4,
            // with its image and time intact.
            var page3 = PermissionBLL.GetItemsRecord(Day, end, all, 2, 3, Conn).Cast<NDBRecord_ItemsRecord>().Single();
            Assert.Equal("E4", page3.EmployeeId);
            Assert.Equal(new byte[] { 4 }, page3.QueryImage);
            Assert.Equal(Day.AddMinutes(4), page3.QueryTime);
            Assert.Equal(new[] { "E2", "E3" }, PermissionBLL.GetItemsRecord(Day, end, all, 2, 2, Conn).Cast<NDBRecord_ItemsRecord>().Select(r => r.EmployeeId));
            // A page past the end returns null, not an empty list.
            Assert.Null(PermissionBLL.GetItemsRecord(Day, end, all, 2, 4, Conn));

            // Details come back sorted by SerialNum, so "gone" (1) comes before "late" (2).
            var details = PermissionBLL.GetItemsRecordDetail(new NDBQuery_ItemsRecord { RecordKey = keys[1] }, Conn).Cast<NDBRecord_ItemsRecordDetail>().ToList();
            Assert.Equal(new[] { "gone", "late" }, details.Select(d => d.ExMsg));
            Assert.Equal(new[] { 3, 2 }, details.Select(d => d.F_ItemsType));
            // A record with no details returns null rather than an empty list.
            Assert.Null(PermissionBLL.GetItemsRecordDetail(new NDBQuery_ItemsRecord { RecordKey = keys[0] }, Conn));
        }
    }
}
