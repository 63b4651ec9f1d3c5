using System;
using BIMS_DBA.BLL;
using BIMS_DBA.DAL;
using BIMS_DBA.Model;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class PermissionAssessTests
    {
        const string Db = "bims_p2";
        static readonly string Conn = TestDb.Fresh(Db);

        static long Count(string sql)
        {
            return Convert.ToInt64(TestDb.Scalar(sql, Db));
        }

        static NDBRecord_HARFSObjectAssessment Rec(DateTime time, int score)
        {
            return new NDBRecord_HARFSObjectAssessment { Name = "Zhang", RecordTime = time, TotalScore = score, ChannelID = 2, guId = "g" + score };
        }

        [Fact]
        public void AssessTableIsCreatedFilledIndexedAndDropped()
        {
            ConnectionString.connectionString = Conn;
            PermissionBLL.DelEmployeeAssessTable("A1", Conn);
            Assert.True(PermissionBLL.AddEmployeeAssessTable("A1", Conn));
            var day = new DateTime(2024, 5, 7, 9, 0, 0);
            Assert.True(PermissionBLL.InsertEmployeeAssess(Rec(day, 80), "A1", Conn));
            Assert.True(PermissionBLL.InsertEmployeeAssess(Rec(day.AddHours(1), 90), "A1", Conn));
            Assert.True(PermissionBLL.InsertEmployeeAssess(Rec(day.AddDays(1), 70), "A1", Conn));

            Assert.Equal(3, Count("SELECT COUNT(*) FROM Check_A1 WHERE Name='Zhang' AND ChannelID=2"));
            Assert.Equal(90, Count("SELECT TotalScore FROM Check_A1 WHERE guId='g90'"));
            // the index trigger keeps the first and last key of each day
            Assert.Equal("1-2,3-3", TestDb.Scalar("SELECT GROUP_CONCAT(CONCAT(assess_key1,'-',assess_key2) ORDER BY date_flag) FROM EMAssessIndex WHERE emp_id='A1'", Db));

            Assert.True(PermissionBLL.DelEmployeeAssessTable("A1", Conn));
            Assert.False(PermissionBLL.TableIsExistByTableName("Check_A1", Conn));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM EMAssessIndex WHERE emp_id='A1'"));
            Assert.False(PermissionBLL.DelEmployeeAssessTable("A1", Conn));
        }
    }
}
