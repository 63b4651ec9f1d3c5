using BIMS_DBA.DAL;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class SetupTests
    {
        [Fact]
        public void CreateDbAndTablesBuildsTheMySqlSchema()
        {
            TestDb.Fresh("bims_setup", tables: false);
            Assert.Equal(0, TestDb.TableCount("bims_setup"));

            ConnectionString.CreateTable("bims_setup");

            Assert.Equal(35, TestDb.TableCount("bims_setup"));
            Assert.Equal(1L, System.Convert.ToInt64(TestDb.Scalar(
                "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA='bims_setup' AND TABLE_NAME='" + ConnectionString.TABEmployeeFaceInfo + "'")));
        }
    }
}
