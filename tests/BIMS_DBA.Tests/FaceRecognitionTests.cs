using System.Linq;
using BIMS_DBA.BLL;
using BIMS_DBA.Model;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class FaceRecognitionTests
    {
        static readonly string Conn = TestDb.Fresh("bims_face");

        [Fact]
        public void StoredFeaturesReadBack()
        {
            TestDb.Execute("DELETE FROM EmployeeFaceInfo", "bims_face");
            int k1 = FaceRecognitionBLL.InsertFaceInfo(new NDBRecord_FaceInfo { EmployeeId = "E1", EmployeeName = "Zhang", FeatureData = new byte[] { 1, 2, 3 } }, Conn);
            int k2 = FaceRecognitionBLL.InsertFaceInfo(new NDBRecord_FaceInfo { EmployeeId = "E2", EmployeeName = "Li", FeatureData = new byte[] { 4, 5, 6, 7 } }, Conn);
            Assert.True(k1 > 0 && k2 > k1);

            var all = FaceRecognitionBLL.GetAllFeature(Conn).OrderBy(f => f.OnlyKey).ToList();

            Assert.Equal(new[] { k1, k2 }, all.Select(f => f.OnlyKey));
            Assert.Equal(new[] { "E1", "E2" }, all.Select(f => f.EmployeeId));
            Assert.Equal(new byte[] { 4, 5, 6, 7 }, all[1].FeatureData);
        }
    }
}
