/*
 * Exercises ManualCheckBLL's spot-check storage (headers, samples, per-sample details and check
 * tasks) and its monthly and checker-rank reports against the bims_mc MySQL database. The
 * constructor points the library's shared connection string at that database and empties the five
 * tables before each test, so calls that take no connection read this data. Writes go through
 * InTran, which hands every call one open transaction and then commits or rolls back. The Main,
 * Sample, Detail and Task builders fill every field with values derived from their arguments, so
 * stored rows can be traced back. Employee rows give checkers a PermitRange, which decides which
 * report column their scores land in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Threading;
using BIMS_DBA.BLL;
using BIMS_DBA.DAL;
using BIMS_DBA.Model;
using MySql.Data.MySqlClient;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class ManualCheckTests
    {
        const string Db = "bims_mc";
        /// <summary>
        /// Static, so the database is prepared once for the class and shared by all of its tests.
        /// </summary>
        static readonly string Conn = TestDb.Fresh(Db);

        public ManualCheckTests()
        {
            // Calls such as SelectMain take no connection, so the shared setting must name this
            // database before they run.
            ConnectionString.connectionString = Conn;
            // The tables are cleared before every test because the database outlives each test
            // instance.
            foreach (string t in new[] { "ManualCheckMain", "ManualCheckSample", "ManualCheckDetail", "ManualCheckTask", "EmployeeDetails" })
                TestDb.Execute("DELETE FROM " + t, Db);
        }

        static void InTran(Action<DbTransaction> work, bool commit = true)
        {
            // The using block disposes the connection after Commit or Rollback. If work throws,
            // neither runs and the transaction is left uncommitted.
            using (var con = new MySqlConnection(Conn))
            {
                con.Open();
                var tran = con.BeginTransaction();
                work(tran);
                // commit: false lets a test check that nothing written inside the transaction
                // remains.
                if (commit) tran.Commit(); else tran.Rollback();
            }
        }

        static long Count(string sql)
        {
            return Convert.ToInt64(TestDb.Scalar(sql, Db));
        }

        /// <summary>
        /// cCount is 2 and both check times are fixed. The month defaults to "03", so a header can
        /// be moved to another month.
        /// </summary>
        static NDBRecord_ManualCheckMain Main(string code, string worker, string checker, string score, string month = "03")
        {
            return new NDBRecord_ManualCheckMain
            {
                WorkID = worker, WorkName = worker + "-name", cCode = code, cYear = "2015", cMonth = month, cCheckman = checker,
                cCount = 2, cScore = score, cStartTime = new DateTime(2015, 3, 2, 9, 0, 0), cEndTime = new DateTime(2015, 3, 2, 10, 0, 0)
            };
        }

        static NDBRecord_ManualCheckSample Sample(string code, int index)
        {
            // Fields derive from index: SmileOnlyKey is 10 + index, the path is "v" + index +
            // ".mp4", and the seconds of RecordTime equal index, so a row read back shows which
            // sample it was.
            return new NDBRecord_ManualCheckSample
            {
                cCode = code, cIndex = index, SmileOnlyKey = 10 + index, RecordPath = "v" + index + ".mp4",
                RecordTime = new DateTime(2015, 3, 2, 9, 10, index), TotalScore = "8" + index, ServerIP = "10.0.0." + index
            };
        }

        static NDBRecord_ManualCheckDetail Detail(int mainKey, int index, string bonus)
        {
            var d = new NDBRecord_ManualCheckDetail { cMainKey = mainKey, cSampleIndex = index, cCheckman = "C", cCheckmanWorkId = "C1", cNumber = "n" + index, cSubScoreTotal = "9" + index };
            // cSubScore must already hold 21 slots. Slot i gets i + 1 as text, so slot 4 reads
            // "5", and the last slot, stored as cSubScore21, is then overwritten with bonus.
            for (int i = 0; i < 21; i++) d.cSubScore[i] = (i + 1).ToString();
            d.cSubScore[20] = bonus;
            return d;
        }

        static NDBRecord_ManualCheckTask Task(string code, string worker, string checker, string station)
        {
            // cMonth is the unpadded "3" here. The task starts as "待考核" with its hand-out and
            // check times equal.
            return new NDBRecord_ManualCheckTask
            {
                WorkID = worker, WorkName = worker + "-name", Station = station, cCode = code, cYear = "2015", cMonth = "3", cTurn = "1",
                CheckManID = checker, CheckMan = checker + "-name", HandoutManID = "H1", HandoutMan = "Hand", Memo = "m",
                Status = "待考核", HandoutTime = new DateTime(2015, 3, 1, 8, 0, 0), CheckTime = new DateTime(2015, 3, 1, 8, 0, 0)
            };
        }

        static void Employee(string workID, int permitRange)
        {
            // A checker's PermitRange decides which column of the manual report their scores fall
            // into.
            Assert.True(PermissionBLL.InsertEmployeeDetails(new NDBRecord_EmployeeDetails { WorkID = workID, WorkName = workID + "-name", CreateTime = DateTime.Now, PermitRange = permitRange }, Conn));
        }

        #region Record a spot check

        [Fact]
        public void SpotCheckIsRecordedInOneTransaction()
        {
            int k1 = 0, k2 = 0;
            InTran(tran =>
            {
                // Two headers share code A1 and worker W1 but differ in checker, so each gets its
                // own key.
                k1 = int.Parse(ManualCheckBLL.InsertMain(Main("A1", "W1", "C1", ""), tran));
                k2 = int.Parse(ManualCheckBLL.InsertMain(Main("A1", "W1", "C2", ""), tran));
                Assert.True(int.Parse(ManualCheckBLL.InsertSample(Sample("A1", 1), tran)) > 0);
                Assert.True(int.Parse(ManualCheckBLL.InsertSample(Sample("A1", 2), tran)) > 0);
                Assert.True(int.Parse(ManualCheckBLL.InsertDetail(Detail(k1, 1, "1"), tran)) > 0);
                Assert.True(int.Parse(ManualCheckBLL.InsertDetail(Detail(k1, 2, "2"), tran)) > 0);

                // k2 has no detail rows, so it reports false.
                Assert.True(ManualCheckBLL.bExistInDetail(k1, tran));
                Assert.False(ManualCheckBLL.bExistInDetail(k2, tran));
                // Updates match on main key and sample index. One row changes for k1 with index 2,
                // and none for k2 with index 1, because update does not insert.
                Assert.Equal(1, ManualCheckBLL.UpdateDetail(Detail(k1, 2, "5"), tran));
                Assert.Equal(0, ManualCheckBLL.UpdateDetail(Detail(k2, 1, "5"), tran));

                var scored = Main("A1", "W1", "C1", "92");
                // UpdateMain matches on code and checker, so only C1's header key comes back.
                Assert.Equal(new[] { k1.ToString() }, ManualCheckBLL.UpdateMain(scored, tran));
            });

            // Only the named checker's header is scored.
            Assert.Equal("C1", TestDb.Scalar("SELECT GROUP_CONCAT(cCheckman) FROM ManualCheckMain WHERE cCode='A1' AND cScore='92'", Db));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM ManualCheckSample WHERE cCode='A1'"));
            Assert.Equal("5", TestDb.Scalar("SELECT cSubScore21 FROM ManualCheckDetail WHERE cMainKey=" + k1 + " AND cSampleIndex=2", Db));
        }

        [Fact]
        public void RollbackUndoesEveryWriteOfTheSpotCheck()
        {
            InTran(tran =>
            {
                int key = int.Parse(ManualCheckBLL.InsertMain(Main("R1", "W1", "C1", "90"), tran));
                ManualCheckBLL.InsertSample(Sample("R1", 1), tran);
                ManualCheckBLL.InsertDetail(Detail(key, 1, "1"), tran);
                ManualCheckBLL.InsertCheckTask(Task("R1", "W1", "C1", "S1"), tran);
            }, commit: false);

            // One sum covers all four tables, so any surviving row fails the check.
            Assert.Equal(0, Count("SELECT (SELECT COUNT(*) FROM ManualCheckMain) + (SELECT COUNT(*) FROM ManualCheckSample) + (SELECT COUNT(*) FROM ManualCheckDetail) + (SELECT COUNT(*) FROM ManualCheckTask)"));
        }

        [Fact]
        public void ExistingRowsAreReplacedOrKept()
        {
            string first = null, second = null;
            InTran(tran =>
            {
                first = ManualCheckBLL.InsertMain(Main("E1", "W1", "C1", "80"), tran);
                // A second header with the same code, worker and checker replaces the first: it
                // gets a new key, and one row with 85 is left.
                second = ManualCheckBLL.InsertMain(Main("E1", "W1", "C1", "85"), tran);
                string kept = ManualCheckBLL.InsertSample(Sample("E1", 1), tran);
                ManualCheckBLL.InsertSample(Sample("E1", 2), tran);
                var again = Sample("E1", 1);
                again.RecordPath = "other.mp4";
                // A sample with an existing code and index returns the old key and keeps the old
                // path.
                Assert.Equal(kept, ManualCheckBLL.InsertSample(again, tran));
                ManualCheckBLL.InsertCheckTask(Task("E1", "W1", "C1", "S1"), tran);
                var task = Task("E1", "W1", "C1", "S1");
                task.Memo = "again";
                // A task with the same code and checker is replaced, so the single Memo read below
                // is "again".
                Assert.True(ManualCheckBLL.InsertCheckTask(task, tran));
            });

            // Main and task rows of the same code and checker are replaced, a sample is kept.
            Assert.NotEqual(first, second);
            Assert.Equal("85", TestDb.Scalar("SELECT GROUP_CONCAT(cScore) FROM ManualCheckMain", Db));
            Assert.Equal("v1.mp4", TestDb.Scalar("SELECT GROUP_CONCAT(RecordPath) FROM ManualCheckSample WHERE cIndex=1", Db));
            Assert.Equal("again", TestDb.Scalar("SELECT GROUP_CONCAT(Memo) FROM ManualCheckTask", Db));
        }

        [Fact]
        public void SampleTimeIsStoredWhateverTheCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Runs the insert under en-US, and the check below expects the exact time
                // regardless of culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                InTran(tran => ManualCheckBLL.InsertSample(Sample("T1", 1), tran));
            }
            finally
            {
                // Restored in finally so later work on this thread keeps its culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // Scalar returns the boxed column value, which must equal the sample's time to the
            // second.
            Assert.Equal(new DateTime(2015, 3, 2, 9, 10, 1), TestDb.Scalar("SELECT RecordTime FROM ManualCheckSample", Db));
        }

        #endregion

        #region Browse

        [Fact]
        public void BrowsingFindsTheRecordedCheck()
        {
            Employee("C1", 2);
            Employee("C2", 11);
            int k1 = 0, k2 = 0;
            InTran(tran =>
            {
                k1 = int.Parse(ManualCheckBLL.InsertMain(Main("B1", "W1", "C1", "90"), tran));
                k2 = int.Parse(ManualCheckBLL.InsertMain(Main("B1", "W1", "C2", "80"), tran));
                ManualCheckBLL.InsertMain(Main("B2", "W2", "C1", "70"), tran);
                ManualCheckBLL.InsertSample(Sample("B1", 1), tran);
                ManualCheckBLL.InsertSample(Sample("B1", 2), tran);
                ManualCheckBLL.InsertSample(Sample("B2", 1), tran);
                // Index 2 is inserted before index 1 so the read-back below shows it is ordered by
                // sample index.
                ManualCheckBLL.InsertDetail(Detail(k1, 2, "2"), tran);
                ManualCheckBLL.InsertDetail(Detail(k1, 1, "1"), tran);
                ManualCheckBLL.InsertDetail(Detail(k2, 1, "1"), tran);
                Assert.Equal(new[] { k1, k2 }, ManualCheckBLL.SelectOnlyKeysInMain("B1", tran).OrderBy(k => k));
                // Checkers come from EmployeeDetails, giving the name and PermitRange of each
                // header's checker.
                var checkers = ManualCheckBLL.SelectCheckersInMain("B1", tran).Cast<NDBRecord_EmployeeDetails>().OrderBy(e => e.WorkID).ToList();
                Assert.Equal(new[] { "C1-name", "C2-name" }, checkers.Select(e => e.WorkName));
                Assert.Equal(11, checkers[1].PermitRange);
            });

            var mains = ManualCheckBLL.SelectMain(new NDBQuery_ManualCheckMain { cCode = "B1" }).Cast<NDBRecord_ManualCheckMain>().OrderBy(m => m.OnlyKey).ToList();
            Assert.Equal(new[] { "C1", "C2" }, mains.Select(m => m.cCheckman));
            // The month stored as "03" reads back as "3".
            Assert.Equal("3", mains[0].cMonth);
            Assert.Equal(new DateTime(2015, 3, 2, 10, 0, 0), mains[1].cEndTime);

            var samples = ManualCheckBLL.SelectSample(new NDBQuery_ManualCheckSample { cCode = "B1" }).Cast<NDBRecord_ManualCheckSample>().OrderBy(s => s.cIndex).ToList();
            Assert.Equal(new[] { "v1.mp4", "v2.mp4" }, samples.Select(s => s.RecordPath));
            Assert.Equal(new DateTime(2015, 3, 2, 9, 10, 2), samples[1].RecordTime);

            var details = ManualCheckBLL.SelectDetail(new NDBQuery_ManualCheckDetail { cMainKey = k1 }).Cast<NDBRecord_ManualCheckDetail>().ToList();
            // The test does not sort these, so k1's details must come back in sample index order.
            Assert.Equal(new[] { 1, 2 }, details.Select(d => d.cSampleIndex));
            Assert.Equal(new[] { "1", "2" }, details.Select(d => d.cSubScore[20]));
            // Slot 4 holds "5" from the Detail builder.
            Assert.Equal("5", details[0].cSubScore[4]);
        }

        [Fact]
        public void DefaultQueryValuesFilterNothing()
        {
            InTran(tran =>
            {
                int k1 = int.Parse(ManualCheckBLL.InsertMain(Main("D1", "W1", "C1", "90"), tran));
                int k2 = int.Parse(ManualCheckBLL.InsertMain(Main("D2", "W2", "C2", "80"), tran));
                ManualCheckBLL.InsertSample(Sample("D1", 1), tran);
                ManualCheckBLL.InsertSample(Sample("D2", 2), tran);
                ManualCheckBLL.InsertDetail(Detail(k1, 1, "1"), tran);
                ManualCheckBLL.InsertDetail(Detail(k2, 2, "1"), tran);
                ManualCheckBLL.InsertCheckTask(Task("D1", "W1", "C1", "S1"), tran);
                ManualCheckBLL.InsertCheckTask(Task("D2", "W2", "C2", "S2"), tran);
            });

            // Default query objects filter nothing, so the two codes give two rows per table.
            Assert.Equal(2, ManualCheckBLL.SelectMain(new NDBQuery_ManualCheckMain()).Count);
            Assert.Equal(2, ManualCheckBLL.SelectSample(new NDBQuery_ManualCheckSample()).Count);
            Assert.Equal(2, ManualCheckBLL.SelectDetail(new NDBQuery_ManualCheckDetail()).Count);
            Assert.Equal(2, ManualCheckBLL.SelectCheckTaskdt(new NDBQuery_ManualCheckTask()).Rows.Count);
            // The month report gives one row per worker, W1 and W2.
            Assert.Equal(2, ManualCheckBLL.SelectMonthReport(new NDBQuery_ManualCheckMain()).Count);
        }

        #endregion

        #region Check tasks

        [Fact]
        public void CheckTasksAreHandedOutAndClosed()
        {
            InTran(tran =>
            {
                Assert.True(ManualCheckBLL.InsertCheckTask(Task("K1", "W1", "C1", "S1"), tran));
                Assert.True(ManualCheckBLL.InsertCheckTask(Task("K1", "W1", "C2", "S1"), tran));
                Assert.True(ManualCheckBLL.InsertCheckTask(Task("K2", "W2", "C1", "S2"), tran));
            });

            var list = new List<NDBRecord_ManualCheckTask>();
            ManualCheckBLL.SelectCheckTask(list, new NDBQuery_ManualCheckTask { cCode = "K1" });
            // Both checkers of K1 have a task each.
            Assert.Equal(new[] { "C1", "C2" }, list.Select(t => t.CheckManID).OrderBy(c => c));
            Assert.Equal(new DateTime(2015, 3, 1, 8, 0, 0), list[0].HandoutTime);

            // Code plus checker closes only C1's task, setting "已考核" and stamping a new check
            // time.
            InTran(tran => Assert.True(ManualCheckBLL.UpdateCheckTaskStatus(new NDBQuery_ManualCheckTask { cCode = "K1", CheckManID = "C1" }, tran)));
            // The overload without a transaction sets the given status on one task, found by key,
            // and leaves its check time as it was.
            Assert.True(ManualCheckBLL.UpdateCheckTaskStatus(new NDBQuery_ManualCheckTask { OnlyKey = list.Single(t => t.CheckManID == "C2").OnlyKey, Status = "已退回" }));

            var closed = ManualCheckBLL.SelectCheckTask(new NDBQuery_ManualCheckTask { cCode = "K1", Status = "已考核" }).Cast<NDBRecord_ManualCheckTask>().Single();
            Assert.Equal("C1", closed.CheckManID);
            Assert.True(closed.CheckTime > new DateTime(2015, 3, 1, 8, 0, 0));
            DataTable dt = ManualCheckBLL.SelectCheckTaskdt(new NDBQuery_ManualCheckTask { cCode = "K1", Status = "已退回" });
            Assert.Equal("C2", dt.Rows.Cast<DataRow>().Single()["CheckManID"]);
            Assert.Equal(new DateTime(2015, 3, 1, 8, 0, 0), dt.Rows[0]["CheckTime"]);
            // K2's task was never touched and keeps its starting status.
            Assert.Equal("待考核", TestDb.Scalar("SELECT Status FROM ManualCheckTask WHERE cCode='K2'", Db));
        }

        #endregion

        #region Reports

        [Fact]
        public void MonthReportAveragesPerWorkerAndMonth()
        {
            InTran(tran =>
            {
                int k1 = int.Parse(ManualCheckBLL.InsertMain(Main("P1", "W1", "C1", "90"), tran));
                int k2 = int.Parse(ManualCheckBLL.InsertMain(Main("P1", "W1", "C2", "80"), tran));
                int k3 = int.Parse(ManualCheckBLL.InsertMain(Main("P2", "W2", "C1", "70"), tran));
                // P3 falls in month 04 and must not count in the March report.
                ManualCheckBLL.InsertMain(Main("P3", "W1", "C1", "60", "04"), tran);
                ManualCheckBLL.InsertDetail(Detail(k1, 1, "1"), tran);
                ManualCheckBLL.InsertDetail(Detail(k1, 2, "2"), tran);
                ManualCheckBLL.InsertDetail(Detail(k2, 1, "4"), tran);
                ManualCheckBLL.InsertDetail(Detail(k3, 1, "0"), tran);
            });

            var rows = ManualCheckBLL.SelectMonthReport(new NDBQuery_ManualCheckMain { cYear = "2015", cMonth = "03" })
                .Cast<NDBReport_ManualCheckMonth>().OrderBy(r => r.WorkID).ToList();

            Assert.Equal(new[] { "W1", "W2" }, rows.Select(r => r.WorkID));
            // The expected values fit W1's two March headers, 90 and 80, with bonuses 1 + 2 and 4:
            // 7 / 2 = 3.5 for Addscore, and 100 - 85 + 3.5 = 18.5 for Mulscore.
            Assert.Equal("3.5", rows[0].Addscore);
            Assert.Equal("18.5", rows[0].Mulscore);
            // W2 has one header of 70 with bonus 0, and 100 - 70 + 0 = 30.0.
            Assert.Equal("30.0", rows[1].Mulscore);
        }

        [Fact]
        public void ManualReportAveragesClosedTasksByCheckerRank()
        {
            // PermitRange 2, 11 and 1 place CO, MA and ST in the company, manage and station
            // columns.
            Employee("CO", 2);
            Employee("MA", 11);
            Employee("ST", 1);
            InTran(tran =>
            {
                foreach (var t in new[] { Task("Q1", "W1", "CO", "S1"), Task("Q1", "W1", "MA", "S1"), Task("Q2", "W2", "CO", "S1"), Task("Q2", "W2", "ST", "S1"),
                    Task("Q3", "W3", "ST", "S1"), Task("Q4", "W3", "ST", "S1"), Task("Q5", "W3", "ST", "S1") })
                    ManualCheckBLL.InsertCheckTask(t, tran);
                ManualCheckBLL.InsertMain(Main("Q1", "W1", "CO", "90"), tran);
                ManualCheckBLL.InsertMain(Main("Q1", "W1", "MA", "81"), tran);
                ManualCheckBLL.InsertMain(Main("Q2", "W2", "CO", "70"), tran);
                ManualCheckBLL.InsertMain(Main("Q2", "W2", "ST", "100"), tran);
                ManualCheckBLL.InsertMain(Main("Q3", "W3", "ST", "95"), tran);
                ManualCheckBLL.InsertMain(Main("Q4", "W3", "ST", "95"), tran);
                ManualCheckBLL.InsertMain(Main("Q5", "W3", "ST", "93"), tran);
                // Code alone closes both of Q1's tasks, and Q2 closes only CO's, so ST's 100 stays
                // out. WorkID alone closes all three of W3's tasks.
                ManualCheckBLL.UpdateCheckTaskStatus(new NDBQuery_ManualCheckTask { cCode = "Q1" }, tran);
                ManualCheckBLL.UpdateCheckTaskStatus(new NDBQuery_ManualCheckTask { cCode = "Q2", CheckManID = "CO" }, tran);
                ManualCheckBLL.UpdateCheckTaskStatus(new NDBQuery_ManualCheckTask { WorkID = "W3" }, tran);
            });
            // Another caller's procedure of the common name survives the report.
            TestDb.Execute("DROP PROCEDURE IF EXISTS proc", Db);
            TestDb.Execute("CREATE PROCEDURE proc() SELECT 1", Db);

            // Year, task month "3" and station S1 select the tasks, and only closed tasks count.
            DataTable dt = ManualCheckBLL.SelectManualReport(new NDBQuery_ManualCheckTask { cYear = "2015", cMonth = "3", Station = "S1" });

            // The report must leave the procedure named proc in place.
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA='" + Db + "' AND ROUTINE_NAME='proc'"));
            var rows = dt.Rows.Cast<DataRow>().OrderBy(r => r["WorkID"]).ToList();
            Assert.Equal(new object[] { "W1", "W2", "W3" }, rows.Select(r => r["WorkID"]));
            // W1's company 90 and manage 81 give CEILING((90 + 81) / 2) = 86; an empty station
            // column reads 0.
            Assert.Equal(new object[] { 90, 81, 0, 86 }, new[] { "companyscore", "managescore", "stationscore", "avgscore" }.Select(c => (object)Convert.ToInt32(rows[0][c])));
            // W2's open station task is ignored, and its average stays 70, so zero columns don't
            // enter the average.
            Assert.Equal(new object[] { 70, 0, 0, 70 }, new[] { "companyscore", "managescore", "stationscore", "avgscore" }.Select(c => (object)Convert.ToInt32(rows[1][c])));
            // A worker checked at station level alone is listed; 94.33 rounds up.
            Assert.Equal(new object[] { 0, 0, 95, 95 }, new[] { "companyscore", "managescore", "stationscore", "avgscore" }.Select(c => (object)Convert.ToInt32(rows[2][c])));
        }

        [Fact]
        public void AssessDetailReadsOneRowOfTheWorkersTable()
        {
            // The worker's assessment table is dropped first because it is not among the tables
            // the constructor clears.
            PermissionBLL.DelEmployeeAssessTable("W1", Conn);
            Assert.True(PermissionBLL.AddEmployeeAssessTable("W1", Conn));
            foreach (int i in new[] { 1, 2 })
                Assert.True(PermissionBLL.InsertEmployeeAssess(new NDBRecord_HARFSObjectAssessment { Name = "n" + i, ServerIP = "10.0.0." + i, DeviceIP = "10.0.1." + i,
                    ChannelID = i, RoadID = 10 + i, TotalScore = 80 + i, RecordTime = new DateTime(2015, 3, 2, 9, i, 0) }, "W1", Conn));

            // The second argument picks the second record, n2, and WorkID is filled with the
            // table's worker id.
            var row = (NDBRecord_HARFSObjectAssessment)ManualCheckBLL.SelectAssessDetail("W1", 2).Single();

            Assert.Equal(new object[] { "W1", "n2", "10.0.0.2", "10.0.1.2", 2, 12, 82 }, new object[] { row.WorkID, row.Name, row.ServerIP, row.DeviceIP, row.ChannelID, row.RoadID, row.TotalScore });
        }

        #endregion
    }
}
