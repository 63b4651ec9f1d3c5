/*
 * Exercises EmployeeBLL's standards export and its score reports against a test database. Each
 * test seeds its own data through PermissionBLL helpers: employee rows, one assessment table per
 * employee filled with timed scores, and standard rows. Every seeding call is asserted, so a
 * failed setup stops the test before the report call. The Curves, Assessed and Ranked data sets
 * use scores chosen so that each expected value can be traced by hand. They feed the month, week,
 * day and hour curves, the assessment report, and the station, class and personal rankings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BIMS_DBA.BLL;
using BIMS_DBA.DAL;
using BIMS_DBA.Model;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class EmployeeTests
    {
        const string Db = "bims_emp";
        /// <summary>
        /// xUnit builds a new instance for each test, so this initializer runs TestDb.Fresh once
        /// per test.
        /// </summary>
        readonly string conn = TestDb.Fresh(Db);
        static readonly DateTime Day3 = new DateTime(2015, 3, 3), Day4 = new DateTime(2015, 3, 4);

        /// <summary>
        /// Adds one employee row with IfCheck "1". Duty defaults to "收费员", and the leader rows pass
        /// "班长" instead.
        /// </summary>
        void Employee(string id, string name, string station, string cls, string duty = "收费员")
        {
            Assert.True(PermissionBLL.InsertEmployeeDetails(new NDBRecord_EmployeeDetails { WorkID = id, WorkName = name, Duty = duty, IfCheck = "1", Station = station, Class = cls }, conn));
        }

        /// <summary>Check_&lt;id&gt; with its index trigger, then one record per "yyyy-MM-dd HH:mm", score pair, in time order.</summary>
        void Records(string id, params object[] timeScore)
        {
            Assert.True(PermissionBLL.AddEmployeeAssessTable(id, conn));
            // Arguments come in pairs: an even index holds the time text and the next holds the
            // score. The score must be a boxed int for the cast, and an odd count throws at
            // timeScore[i + 1].
            for (int i = 0; i < timeScore.Length; i += 2)
            {
                // Name is set to the employee id, and the same id picks the table the record goes
                // into.
                Assert.True(PermissionBLL.InsertEmployeeAssess(new NDBRecord_HARFSObjectAssessment { Name = id, DeviceIP = "10.0.0.2", RecordTime = DateTime.Parse((string)timeScore[i]), TotalScore = (int)timeScore[i + 1] }, id, conn));
            }
        }

        void Standard(string id, float a0)
        {
            // The standard row uses the id for both WorkID and Name, and A0 is the only score set.
            Assert.True(PermissionBLL.InsertEmployeeStandard(new NDBRecord_STD_HARFS { WorkID = id, Name = id, A0 = a0 }, conn));
        }

        [Fact]
        public void ExportStdJoinsStandardsToEmployees()
        {
            Employee("E1", "张三", "S1", "甲");
            Employee("E2", "李四", "S2", "乙");
            Standard("E1", 1.5f);
            Standard("E2", 2.5f);
            // E9 has a standard but no employee row, so the join must leave it out.
            Standard("E9", 9f);

            // Rows are sorted here because the export's own row order is not part of the check.
            var rows = EmployeeBLL.ExportSTD().Select().OrderBy(r => r["em_id"]).ToList();

            Assert.Equal(new[] { "E1", "E2" }, rows.Select(r => r["em_id"]));
            Assert.Equal(new[] { "张三", "李四" }, rows.Select(r => r["em_name"]));
            Assert.Equal(new[] { "S1", "S2" }, rows.Select(r => r["em_station"]));
            // A0 is compared as double; 1.5 and 2.5 are exact in float, so no rounding slack is
            // needed.
            Assert.Equal(new[] { 1.5, 2.5 }, rows.Select(r => Convert.ToDouble(r["A0"])));
        }

        [Fact]
        public void GetStandardExistLooksUpTheGivenDatabase()
        {
            Standard("E1", 1f);
            Standard("E2", 2f);
            // Blanking the shared connection string shows that the lookup goes through the conn
            // argument.
            ConnectionString.connectionString = "";

            Assert.True(EmployeeBLL.GetStandardExist("E1", conn));
            Assert.True(EmployeeBLL.GetStandardExist("E2", conn));
            // E3 has no standard row, so the answer is false rather than an exception.
            Assert.False(EmployeeBLL.GetStandardExist("E3", conn));
        }

        /// <summary>E1 on Mon 2, Tue 3 (three records at 9, one at 14) and Mon 9 March 2015; E2 once on Tue 3.</summary>
        void Curves()
        {
            Records("E1", "2015-03-02 10:00", 50, "2015-03-03 09:10", 80, "2015-03-03 09:40", 81, "2015-03-03 09:50", 81,
                "2015-03-03 14:00", 91, "2015-03-09 10:00", 70);
            Records("E2", "2015-03-03 09:20", 99);
        }

        [Fact]
        public void GetMonthScoreFillsEachDayAndMissingDaysWith60()
        {
            Curves();
            float[] e1 = new float[31], e2 = new float[31];

            EmployeeBLL.GetMonthScore(Day3, "E1", ref e1);
            EmployeeBLL.GetMonthScore(Day3, "E2", ref e2);

            // The index is the day of the month minus one. Day 3 averages all four of its records,
            // (80 + 81 + 81 + 91) / 4 = 83.25, not the mean of its hourly means (85.83). Days with
            // no record (1, and 4 to 8) read 60.
            Assert.Equal(new float[] { 60, 50, 83.25f, 60, 60, 60, 60, 60, 70 }, e1.Take(9));
            Assert.All(e1.Skip(9), s => Assert.Equal(60f, s));
            Assert.Equal(99f, e2[2]);
            // E2's single record fills index 2, leaving the other 30 of 31 slots at 60.
            Assert.Equal(30, e2.Count(s => s == 60f));
        }

        [Fact]
        public void GetWeekScoreFillsTheWeekdaysOfThatWeek()
        {
            Curves();
            float[] e1 = new float[7], e2 = new float[7];

            // The week runs Monday to Sunday: Mon 2 to Sun 8 is the week of Wed 4, Mon 9 is not in it.
            EmployeeBLL.GetWeekScore(Day4, "E1", ref e1);
            EmployeeBLL.GetWeekScore(Day4, "E2", ref e2);

            // Index 0 is Monday 2 with its single 50, then Tuesday 3 with the same 83.25 as in the
            // month view; the rest of the week has no records.
            Assert.Equal(new float[] { 50, 83.25f, 60, 60, 60, 60, 60 }, e1);
            Assert.Equal(new float[] { 60, 99, 60, 60, 60, 60, 60 }, e2);
        }

        [Fact]
        public void GetDayScoreFillsEachHourRoundedTo2Decimals()
        {
            Curves();
            float[] e1 = new float[24], e2 = new float[24];

            EmployeeBLL.GetDayScore(Day3, "E1", ref e1);
            EmployeeBLL.GetDayScore(Day3, "E2", ref e2);

            // 242 / 3 = 80.666... is kept as 80.67.
            Assert.Equal(80.67f, e1[9]);
            Assert.Equal(91f, e1[14]);
            // Only hours 9 and 14 hold E1 records, so 22 of the 24 slots keep the default 60.
            Assert.Equal(22, e1.Count(s => s == 60f));
            Assert.Equal(99f, e2[9]);
            Assert.Equal(23, e2.Count(s => s == 60f));
        }

        [Fact]
        public void GetHourScoreListsTheRecordsOfThatHour()
        {
            Curves();
            List<NDBRecord_Model> e1 = null, e2 = null, none = null;

            // The hour comes from the time part of the argument, here 09:00 on day 3.
            EmployeeBLL.GetHourScore(Day3.AddHours(9), "E1", ref e1);
            EmployeeBLL.GetHourScore(Day3.AddHours(9), "E2", ref e2);
            EmployeeBLL.GetHourScore(Day3.AddHours(10), "E1", ref none);

            var r1 = e1.Cast<NDBRecord_HARFSObjectAssessment>().ToList();
            Assert.Equal(new[] { 80, 81, 81 }, r1.Select(r => r.TotalScore));
            // Records come back in time order. WorkID is filled with the id whose table was read,
            // though only Name was set on insert.
            Assert.Equal(new[] { 10, 40, 50 }, r1.Select(r => r.RecordTime.Minute));
            Assert.Equal(new[] { "E1", "E1", "E1" }, r1.Select(r => r.WorkID));
            Assert.Equal("10.0.0.2", r1[0].DeviceIP);
            Assert.Equal(99, ((NDBRecord_HARFSObjectAssessment)e2.Single()).TotalScore);
            // An hour with no records yields an empty list, not null.
            Assert.Empty(none);
        }

        /// <summary>S1 class 甲: E1, E2 and leader L1; S2 class 乙: E3 and leader L2.</summary>
        void Assessed()
        {
            Employee("E1", "张三", "S1", "甲");
            Employee("E2", "李四", "S1", "甲");
            Employee("L1", "王五", "S1", "甲", "班长");
            Employee("E3", "赵六", "S2", "乙");
            Employee("L2", "钱七", "S2", "乙", "班长");
            // E1's 20:00 record is outside the daily window, its 5 March record outside the days.
            Records("E1", "2015-03-03 09:10", 80, "2015-03-03 09:40", 85, "2015-03-03 20:00", 10, "2015-03-05 10:00", 100);
            Records("E2", "2015-03-04 10:00", 90);
            Records("E3", "2015-03-03 10:00", 70);
        }

        /// <summary>
        /// Maps WorkID to AvgScore as an int; a WorkID appearing twice in the report would make
        /// ToDictionary throw.
        /// </summary>
        static Dictionary<string, int> Scores(System.Data.DataTable dt)
        {
            return dt.Select().ToDictionary(r => (string)r["WorkID"], r => Convert.ToInt32(r["AvgScore"]));
        }

        [Fact]
        public void GetAssessReportScoresEmployeesInTheValidTimeAndLeadersByClass()
        {
            Assessed();
            // Another caller's procedure and view of the common names survive the report.
            TestDb.Execute("CREATE PROCEDURE proc() SELECT 1", Db);
            TestDb.Execute("CREATE VIEW tmp_view AS SELECT 'X' AS WorkID", Db);

            // An empty station takes all stations. The days run from 3 to 4, and the daily window
            // from 08:00 to 18:00.
            var scores = Scores(EmployeeBLL.GetAssessReport(Day3, Day4, Day3.AddHours(8), Day3.AddHours(18), ""));

            // E1: CEILING((80 + 85) / 2); L1: CEILING((83 + 90) / 2).
            Assert.Equal(new Dictionary<string, int> { { "E1", 83 }, { "E2", 90 }, { "L1", 87 }, { "E3", 70 }, { "L2", 70 } }, scores);
            // The sum is 2 only if both the procedure and the view created above still exist.
            Assert.Equal(2L, Convert.ToInt64(TestDb.Scalar("SELECT (SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA='bims_emp' AND ROUTINE_NAME='proc') + (SELECT COUNT(*) FROM information_schema.VIEWS WHERE TABLE_SCHEMA='bims_emp' AND TABLE_NAME='tmp_view')")));
        }

        [Fact]
        public void GetAssessReportKeepsOnlyTheGivenStation()
        {
            Assessed();

            // With station "S2", the S1 employees and their leader drop out; L2 takes E3's 70 as
            // its class score.
            var scores = Scores(EmployeeBLL.GetAssessReport(Day3, Day4, Day3.AddHours(8), Day3.AddHours(18), "S2"));

            Assert.Equal(new Dictionary<string, int> { { "E3", 70 }, { "L2", 70 } }, scores);
        }

        /// <summary>
        /// Station S1: class 甲 P1 90, P2 80; 乙 P3 70; 丙 P4 60, P5 50. Station S2: 甲 Q1 95.
        /// Each score is the mean of two days; a record on 6 March lies outside the ranked days.
        /// </summary>
        void Ranked()
        {
            // The tuples are listed out of score order, so a result kept in insertion order would
            // fail the ranking checks.
            var people = new[] { ("P3", "S1", "乙", 70), ("P4", "S1", "丙", 60), ("P1", "S1", "甲", 90), ("P5", "S1", "丙", 50), ("P2", "S1", "甲", 80), ("Q1", "S2", "甲", 95) };
            foreach (var p in people)
            {
                Employee(p.Item1, p.Item1 + "名", p.Item2, p.Item3);
                // Scores of p - 2 and p + 2 on days 3 and 4 average to exactly p. The 1 on day 6
                // would pull the mean down if that day leaked into the range.
                Records(p.Item1, "2015-03-03 10:00", p.Item4 - 2, "2015-03-04 10:00", p.Item4 + 2, "2015-03-06 10:00", 1);
            }
        }

        [Fact]
        public void SelectStationReportRanksStationsByScore()
        {
            Ranked();

            var list = EmployeeBLL.SelectStationReport(Day3, Day4).Cast<NDBReport_Rank>().ToList();

            Assert.Equal(new[] { "S2", "S1" }, list.Select(r => r.strName));
            Assert.Equal(new[] { 1, 2 }, list.Select(r => r.iRank));
            // S1 averages (90 + 80 + 70 + 60 + 50) / 5 = 70, below S2's single 95.
            Assert.Equal(new[] { 95f, 70f }, list.Select(r => r.fAVG_Score));
        }

        [Fact]
        public void ClassRankInStationRanksTheClassesOfOneStation()
        {
            Ranked();

            var list = EmployeeBLL.ClassRankInStation(Day3, Day4, "S1").Cast<NDBReport_Rank>().ToList();

            Assert.Equal(new[] { "甲", "乙", "丙" }, list.Select(r => r.strName));
            Assert.Equal(new[] { 1, 2, 3 }, list.Select(r => r.iRank));
            // Class means in S1 are 甲 (90 + 80) / 2 = 85, 乙 70 and 丙 (60 + 50) / 2 = 55; Q1 of S2
            // is left out.
            Assert.Equal(new[] { 85f, 70f, 55f }, list.Select(r => r.fAVG_Score));
        }

        [Fact]
        public void PersonalRankPutsTheTopTwoFirstAndTheBottomTwoLast()
        {
            Ranked();

            var list = EmployeeBLL.PersonalRank(Day3, Day4, "S1").Cast<NDBReport_Emp>().ToList();

            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, list.Select(r => r.iRank));
            Assert.Equal(new[] { "P1", "P2" }, list.Take(2).Select(r => r.strEmpID));
            Assert.Equal(new[] { "P4", "P5" }, list.Skip(3).Select(r => r.strEmpID));
            // The full name list shows all five S1 employees in descending score order, with Q1 of
            // S2 excluded.
            Assert.Equal(new[] { "P1名", "P2名", "P3名", "P4名", "P5名" }, list.Select(r => r.strEmpName));
            Assert.Equal(new[] { 90f, 80f, 70f, 60f, 50f }, list.Select(r => r.fAVG_Score));
        }
    }
}
