/*
 * Exercises FaceRecognitionBLL's storage of face features, hit records with their match details,
 * and not-hit records in one test database shared by every test of the class. The constructor
 * empties the four tables before each test. The Face, Hit and NotHit helpers insert rows at fixed
 * minutes after T0, using byte arrays whose lengths and values show which column and which row
 * came back. The tests cover keys, updates and deletions, inclusive time ranges, factor filters
 * applied before paging, and page-count rounding. They also cover the null, zero or false answers
 * given for empty or incomplete input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BIMS_DBA.BLL;
using BIMS_DBA.Model;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class FaceRecognitionTests
    {
        /// <summary>
        /// Static, so the database is set up once for the class; per-test isolation comes from the
        /// constructor's deletes.
        /// </summary>
        static readonly string Conn = TestDb.Fresh("bims_face");
        static readonly DateTime T0 = new DateTime(2024, 3, 1, 8, 0, 0);

        public FaceRecognitionTests()
        {
            // xUnit runs the constructor before every test, so each test starts with empty face,
            // hit, detail and not-hit tables.
            foreach (var t in new[] { "EmployeeFaceInfo", "EmployeeHitRecord", "EmployeeHitRecordDetail", "EmployeeNotHitRecord" })
                TestDb.Execute("DELETE FROM " + t, "bims_face");
        }

        static int Face(string id, int minute, byte b)
        {
            var t = T0.AddMinutes(minute);
            // Feature, thumbnail and full image get 1, 2 and 3 copies of b, so the length of a
            // returned array tells which image it is and b tells which face. Both times equal T0
            // plus minute, and deletion later matches on that time.
            return FaceRecognitionBLL.InsertFaceInfo(new NDBRecord_FaceInfo { EmployeeId = id, EmployeeName = "N" + id, FeatureData = new[] { b },
                ThumbnailImage = new[] { b, b }, FullImage = new[] { b, b, b }, CreateTime = t, UpdateTime = t }, Conn);
        }

        static int Hit(string source, int minute, byte b)
        {
            // Returns the new record key; the one-byte query image carries b.
            return FaceRecognitionBLL.InsertHitRecord(new NDBRecord_HitRecord { SourceId = source, QueryImage = new[] { b }, QueryTime = T0.AddMinutes(minute) }, Conn);
        }

        static int NotHit(string source, int minute, byte b)
        {
            return FaceRecognitionBLL.InsertNotHitRecord(new NDBRecord_NotHitRecord { SourceId = source, QueryImage = new[] { b }, QueryTime = T0.AddMinutes(minute) }, Conn);
        }

        static int[] Keys(IEnumerable<NDBRecord_Model> list)
        {
            // Keys are sorted so the assertions don't depend on the order the rows are returned
            // in.
            return list.Cast<NDBRecord_FaceInfo>().Select(f => f.OnlyKey).OrderBy(k => k).ToArray();
        }

        [Fact]
        public void StoredFeaturesReadBack()
        {
            TestDb.Execute("DELETE FROM EmployeeFaceInfo", "bims_face");
            int k1 = FaceRecognitionBLL.InsertFaceInfo(new NDBRecord_FaceInfo { EmployeeId = "E1", EmployeeName = "Zhang", FeatureData = new byte[] { 1, 2, 3 } }, Conn);
            int k2 = FaceRecognitionBLL.InsertFaceInfo(new NDBRecord_FaceInfo { EmployeeId = "E2", EmployeeName = "Li", FeatureData = new byte[] { 4, 5, 6, 7 } }, Conn);
            // Keys are positive and grow with each insert.
            Assert.True(k1 > 0 && k2 > k1);

            var all = FaceRecognitionBLL.GetAllFeature(Conn).OrderBy(f => f.OnlyKey).ToList();

            Assert.Equal(new[] { k1, k2 }, all.Select(f => f.OnlyKey));
            Assert.Equal(new[] { "E1", "E2" }, all.Select(f => f.EmployeeId));
            // The feature bytes come back whole, including the second face's four-byte array.
            Assert.Equal(new byte[] { 4, 5, 6, 7 }, all[1].FeatureData);
        }

        [Fact]
        public void FeaturesAreFoundUpdatedAndDeleted()
        {
            int a1 = Face("E1", 0, 1), a2 = Face("E1", 1, 2), b = Face("E2", 2, 3);

            // Both of E1's rows are returned, and E2's is not.
            Assert.Equal(new[] { a1, a2 }, Keys(FaceRecognitionBLL.GetEmFeature(new NDBQuery_FaceInfo { EmployeeId = "E1" }, Conn)));
            // The update by OnlyKey replaces only a2's feature; a1 keeps its original byte.
            Assert.True(FaceRecognitionBLL.UpdateFaceInfo(new NDBQuery_FaceInfo { OnlyKey = a2, EmployeeId = "E1", FeatureData = new byte[] { 9, 9 } }, Conn));
            var e1 = FaceRecognitionBLL.GetEmFeature(new NDBQuery_FaceInfo { EmployeeId = "E1" }, Conn).Cast<NDBRecord_FaceInfo>().OrderBy(f => f.OnlyKey).ToList();
            Assert.Equal(new byte[] { 9, 9 }, e1[1].FeatureData);
            Assert.Equal(new byte[] { 1 }, e1[0].FeatureData);

            // Deletion needs the create time to match, and b was stamped at T0 plus 2 minutes.
            Assert.True(FaceRecognitionBLL.DeleteFaceInfo(new NDBQuery_FaceInfo { OnlyKey = b, CreateTime = T0.AddMinutes(2) }, Conn));
            // Employee id plus T0 removes only a1, because a2 of the same employee was created a
            // minute later.
            Assert.True(FaceRecognitionBLL.DeleteFaceInfo(new NDBQuery_FaceInfo { EmployeeId = "E1", CreateTime = T0 }, Conn));
            Assert.Equal(new[] { a2 }, FaceRecognitionBLL.GetAllFeature(Conn).Select(f => f.OnlyKey));
        }

        [Fact]
        public void FeatureCallsWithoutEmployeeOrMatchGiveZeroNullOrFalse()
        {
            int a = Face("E1", 0, 1);

            // No employee id, or an id without rows, gives null rather than an empty list.
            Assert.Null(FaceRecognitionBLL.GetEmFeature(new NDBQuery_FaceInfo(), Conn));
            Assert.Null(FaceRecognitionBLL.GetEmFeature(new NDBQuery_FaceInfo { EmployeeId = "E9" }, Conn));
            // A create time without a key or an employee id deletes nothing.
            Assert.False(FaceRecognitionBLL.DeleteFaceInfo(new NDBQuery_FaceInfo { CreateTime = T0 }, Conn));
            // A time one second off fails the match, so no row is removed.
            Assert.False(FaceRecognitionBLL.DeleteFaceInfo(new NDBQuery_FaceInfo { OnlyKey = a, CreateTime = T0.AddSeconds(1) }, Conn));
            Assert.False(FaceRecognitionBLL.UpdateFaceInfo(new NDBQuery_FaceInfo { OnlyKey = a + 1, FeatureData = new byte[] { 5 } }, Conn));
            // A face without FeatureData is refused with key 0, and the next line confirms that
            // nothing was stored.
            Assert.Equal(0, FaceRecognitionBLL.InsertFaceInfo(new NDBRecord_FaceInfo { EmployeeId = "E2" }, Conn));
            Assert.Equal(new[] { a }, FaceRecognitionBLL.GetAllFeature(Conn).Select(f => f.OnlyKey));

            TestDb.Execute("DELETE FROM EmployeeFaceInfo", "bims_face");
            // An empty table also gives null.
            Assert.Null(FaceRecognitionBLL.GetAllFeature(Conn));
        }

        [Fact]
        public void UpdateWithoutFeatureDataKeepsFeaturesAndImages()
        {
            int a = Face("E1", 0, 1);

            // Only the name is given, so the stored feature and images must stay as they were.
            Assert.True(FaceRecognitionBLL.UpdateFaceInfo(new NDBQuery_FaceInfo { OnlyKey = a, EmployeeName = "Wang" }, Conn));

            // The true flag asks for the full image, which the following asserts read.
            var f = (NDBRecord_FaceInfo)FaceRecognitionBLL.GetUserFaceInfo(new NDBQuery_FaceInfo { OnlyKey = a }, true, Conn).Single();
            Assert.Equal("Wang", f.EmployeeName);
            Assert.Equal(new byte[] { 1 }, f.FeatureData);
            Assert.Equal(new byte[] { 1, 1, 1 }, f.FullImage);
        }

        [Fact]
        public void FacesAreBrowsedByPageAndEmployee()
        {
            int a1 = Face("A1", 0, 1), b1 = Face("B1", 1, 2), a2 = Face("A2", 2, 3);

            // Three faces at minutes 0 to 2 with a page size of 2 make two pages.
            Assert.Equal(2, FaceRecognitionBLL.GetFaceInfoPageCount(T0, T0.AddMinutes(2), "", 2, Conn));
            // Page numbers start at 1, and page 1 holds the two earliest faces.
            Assert.Equal(new[] { a1, b1 }, Keys(FaceRecognitionBLL.GetUserFaceInfo(T0, T0.AddMinutes(2), "", 2, 1, false, Conn)));
            // Page 2 holds the one remaining face, and with true its full image is included.
            var last = (NDBRecord_FaceInfo)FaceRecognitionBLL.GetUserFaceInfo(T0, T0.AddMinutes(2), "", 2, 2, true, Conn).Single();
            Assert.Equal(a2, last.OnlyKey);
            Assert.Equal(new byte[] { 3, 3, 3 }, last.FullImage);

            var one = (NDBRecord_FaceInfo)FaceRecognitionBLL.GetUserFaceInfo(new NDBQuery_FaceInfo { EmployeeId = "B1" }, false, Conn).Single();
            // Passing false leaves FullImage null.
            Assert.Equal(new object[] { b1, "NB1", null }, new object[] { one.OnlyKey, one.EmployeeName, one.FullImage });

            // Factor "A" matches A1 and A2 but not B1, and true returns both image columns.
            var a = FaceRecognitionBLL.SelectFaceInfo(new NDBQuery_FaceInfo { EmployeeId = "A" }, true, Conn).OrderBy(f => f.OnlyKey).ToList();
            Assert.Equal(new[] { a1, a2 }, a.Select(f => f.OnlyKey));
            Assert.Equal(new byte[] { 3, 3 }, a[1].ThumbnailImage);
            Assert.Equal(new byte[] { 3, 3, 3 }, a[1].FullImage);
        }

        [Fact]
        public void PageCountsRoundUpOverAnInclusiveTimeRange()
        {
            for (int m = 0; m < 4; m++)
            {
                Face("E" + m, m, 1);
                Hit("S" + m, m, 1);
                NotHit("S" + m, m, 1);
            }
            // Minutes 1 to 3, both ends included, hold three rows of each kind.
            DateTime from = T0.AddMinutes(1), to = T0.AddMinutes(3);

            // Page counts round up: three rows give 2 pages of size 2 and 1 page of size 3, and a
            // page size of 0 gives 0. A null factor filters nothing.
            Assert.Equal(new[] { 2, 1, 0 }, new[] { 2, 3, 0 }.Select(size => FaceRecognitionBLL.GetFaceInfoPageCount(from, to, null, size, Conn)));
            Assert.Equal(new[] { 2, 1, 0 }, new[] { 2, 3, 0 }.Select(size => FaceRecognitionBLL.GetHitRecordPageCount(from, to, null, size, Conn)));
            Assert.Equal(new[] { 2, 1, 0 }, new[] { 2, 3, 0 }.Select(size => FaceRecognitionBLL.GetNotHitRecordPageCount(from, to, null, size, Conn)));
            // Page 3 of size 2 lies past the three rows and yields null.
            Assert.Null(FaceRecognitionBLL.GetUserFaceInfo(from, to, null, 2, 3, false, Conn));
            // A range with no rows counts 0 pages.
            Assert.Equal(0, FaceRecognitionBLL.GetFaceInfoPageCount(T0.AddMinutes(5), T0.AddMinutes(9), null, 2, Conn));
        }

        [Fact]
        public void FactorFiltersBeforeRowsArePaged()
        {
            int a1 = Face("A1", 0, 1);
            Face("B1", 1, 2);
            int a2 = Face("A2", 2, 3);
            Face("B2", 3, 4);
            foreach (var s in new[] { "CamA-1", "CamB-1", "CamA-2", "CamB-2" })
            {
                Hit(s, 0, 1);
                NotHit(s, 0, 1);
            }
            // Links every hit record to face a1 with score 0.5, so each hit has one match detail.
            TestDb.Execute("INSERT INTO EmployeeHitRecordDetail (EmployeeOnlykey, HitRecordkey, Score) SELECT " + a1 + ", RecordKey, 0.5 FROM EmployeeHitRecord", "bims_face");
            DateTime to = T0.AddMinutes(3);

            // Factor "A" keeps A1 and A2, so a page size of 1 gives 2 pages, and page 2 is the
            // later a2.
            Assert.Equal(2, FaceRecognitionBLL.GetFaceInfoPageCount(T0, to, "A", 1, Conn));
            Assert.Equal(new[] { a2 }, Keys(FaceRecognitionBLL.GetUserFaceInfo(T0, to, "A", 1, 2, false, Conn)));
            Assert.Equal(2, FaceRecognitionBLL.GetHitRecordPageCount(T0, to, "CamA", 1, Conn));
            // After the factor come matches per record, page size and page: one match, one record
            // per page, and page 2 gives CamA-2 from the two CamA sources.
            Assert.Equal("CamA-2", ((NDBRecord_HitRecordInfo)FaceRecognitionBLL.GetHitRecordInfo(T0, to, "CamA", 1, 1, 2, Conn).Single()).SourceId);
            Assert.Equal(2, FaceRecognitionBLL.GetNotHitRecordPageCount(T0, to, "CamA", 1, Conn));
            // Not-hit records take only a page size and a page after the factor.
            Assert.Equal("CamA-2", ((NDBRecord_NotHitRecord)FaceRecognitionBLL.GetNotHitRecord(T0, to, "CamA", 1, 2, Conn).Single()).SourceId);
        }

        [Fact]
        public void HitRecordsReadBackWithTheirBestMatches()
        {
            int e1 = Face("E1", 0, 1), e2 = Face("E2", 0, 2);
            int h1 = Hit("Cam1", 0, 7), h2 = Hit("Cam2", 1, 8);
            Assert.True(h1 > 0 && h2 > h1);
            // Each hit gets two matches: h1 scores E1 0.9 over E2 0.8, and h2 scores E2 0.7 over
            // E1 0.6.
            foreach (var d in new[] { new { e = e1, h = h1, s = 0.9f }, new { e = e2, h = h1, s = 0.8f }, new { e = e2, h = h2, s = 0.7f }, new { e = e1, h = h2, s = 0.6f } })
                Assert.True(FaceRecognitionBLL.InsertHitRecordDetail(new NDBRecord_HitRecordDetail { EmployeeOnlykey = d.e, HitRecordkey = d.h, Score = d.s, SerialNum = 1 }, Conn) > 0);

            Assert.Equal(1, FaceRecognitionBLL.GetHitRecordPageCount(T0, T0.AddMinutes(1), "", 10, Conn));
            // Asks for two matches per record, a page size of 10 and page 1.
            var hits = FaceRecognitionBLL.GetHitRecordInfo(T0, T0.AddMinutes(1), "", 2, 10, 1, Conn).Cast<NDBRecord_HitRecordInfo>().ToList();

            Assert.Equal(new[] { "Cam1", "Cam2" }, hits.Select(h => h.SourceId));
            Assert.Equal(new[] { "E1", "E2" }, hits.Select(h => h.EmployeeId));
            Assert.Equal(new[] { "NE1", "NE2" }, hits.Select(h => h.EmployeeName));
            // The reported employee and score are those of each record's highest-scoring match.
            Assert.Equal(new[] { 0.9f, 0.7f }, hits.Select(h => h.Score));
            // HitImage holds the matches' two-byte thumbnails in descending score order, so for h2
            // it is E2's thumbnail and then E1's.
            Assert.Equal(new[] { new byte[] { 2, 2 }, new byte[] { 1, 1 } }, hits[1].HitImage);
            Assert.Equal(new byte[] { 8 }, hits[1].QueryImage);
            Assert.Equal(T0.AddMinutes(1), hits[1].QueryTime);

            // A deleted face drops only its hits; the next match is reported instead.
            TestDb.Execute("DELETE FROM EmployeeFaceInfo WHERE OnlyKey = " + e1, "bims_face");
            hits = FaceRecognitionBLL.GetHitRecordInfo(T0, T0.AddMinutes(1), "", 2, 10, 1, Conn).Cast<NDBRecord_HitRecordInfo>().ToList();
            Assert.Equal(new[] { "E2", "E2" }, hits.Select(h => h.EmployeeId));
            // h1 now reports E2's 0.8, and h2 lists only E2's thumbnail.
            Assert.Equal(new[] { 0.8f, 0.7f }, hits.Select(h => h.Score));
            Assert.Equal(new[] { new byte[] { 2, 2 } }, hits[1].HitImage);
        }

        [Fact]
        public void HitRecordCallsGiveZeroOrNullOnFailure()
        {
            int e1 = Face("E1", 0, 1);
            int h1 = Hit("Cam1", 0, 7);
            FaceRecognitionBLL.InsertHitRecordDetail(new NDBRecord_HitRecordDetail { EmployeeOnlykey = e1, HitRecordkey = h1, Score = 0.9f }, Conn);

            // A detail without keys or a score is refused with 0.
            Assert.Equal(0, FaceRecognitionBLL.InsertHitRecordDetail(new NDBRecord_HitRecord(), Conn));
            // A not-hit record without a source is refused with 0.
            Assert.Equal(0, FaceRecognitionBLL.InsertNotHitRecord(new NDBRecord_NotHitRecord { SourceId = null }, Conn));
            // Fewer details than asked for still give the record.
            var one = (NDBRecord_HitRecordInfo)FaceRecognitionBLL.GetHitRecordInfo(T0, T0, "", 2, 10, 1, Conn).Single();
            Assert.Equal("E1", one.EmployeeId);
            Assert.Single(one.HitImage);
            // A day without hit records yields null.
            Assert.Null(FaceRecognitionBLL.GetHitRecordInfo(T0.AddDays(1), T0.AddDays(1), "", 2, 10, 1, Conn));
            // This test inserts no not-hit records, so the call yields null.
            Assert.Null(FaceRecognitionBLL.GetNotHitRecord(T0, T0, "", 10, 1, Conn));
        }

        [Fact]
        public void NotHitRecordsArePaged()
        {
            NotHit("Cam1", 0, 1);
            NotHit("Cam2", 1, 2);
            NotHit("Cam3", 2, 3);

            Assert.Equal(2, FaceRecognitionBLL.GetNotHitRecordPageCount(T0, T0.AddMinutes(2), "", 2, Conn));
            // Page 2 of size 2 holds only the third record, Cam3, with its time and image.
            var page = FaceRecognitionBLL.GetNotHitRecord(T0, T0.AddMinutes(2), "", 2, 2, Conn).Cast<NDBRecord_NotHitRecord>().Single();
            Assert.Equal(new object[] { "Cam3", T0.AddMinutes(2) }, new object[] { page.SourceId, page.QueryTime });
            Assert.Equal(new byte[] { 3 }, page.QueryImage);
            // Page 1 holds the other two records.
            Assert.Equal(2, FaceRecognitionBLL.GetNotHitRecord(T0, T0.AddMinutes(2), "", 2, 1, Conn).Count);
        }

        [Fact]
        public void UnsetTimesAreStampedWithNow()
        {
            FaceRecognitionBLL.InsertFaceInfo(new NDBRecord_FaceInfo { EmployeeId = "E1", FeatureData = new byte[] { 1 } }, Conn);
            FaceRecognitionBLL.InsertHitRecord(new NDBRecord_HitRecord { SourceId = "Cam2" }, Conn);
            FaceRecognitionBLL.InsertNotHitRecord(new NDBRecord_NotHitRecord { SourceId = "Cam3" }, Conn);
            // Records inserted without times must be stamped inside this two-minute window around
            // now.
            DateTime from = DateTime.Now.AddMinutes(-1), to = DateTime.Now.AddMinutes(1);

            Assert.Equal(1, FaceRecognitionBLL.GetFaceInfoPageCount(from, to, "", 5, Conn));
            Assert.Equal(1, FaceRecognitionBLL.GetHitRecordPageCount(from, to, "", 5, Conn));
            Assert.Equal(1, FaceRecognitionBLL.GetNotHitRecordPageCount(from, to, "", 5, Conn));
        }
    }
}
