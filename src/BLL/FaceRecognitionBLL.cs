/*
 * Wraps face recognition data access behind static methods that forward to one IFaceRecognition
 * object resolved from the abstract factory, then map the returned DataTable rows by column name
 * into face, hit and not-hit record models. Every method catches all exceptions and turns them
 * into a neutral result: 0 for inserts and page counts, false for update and delete, and null for
 * queries. Query methods also return null when no rows come back, so callers cannot tell an empty
 * result from a failure. Inserts return the new key from the first cell of the first row, and all
 * but the detail insert fill unset timestamps with the current time first.
 */
using BIMS_DBA.DAL.Factory;
using BIMS_DBA.Interface;
using BIMS_DBA.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace BIMS_DBA.BLL
{
    /// <summary>
    /// 人脸识别BLL
    /// </summary>
    public class FaceRecognitionBLL
    {
        /// <summary>
        /// Both fields are resolved once, before first use, and are shared by every method, so all
        /// calls go through one IFaceRecognition instance.
        /// </summary>
        private static readonly AbstactFactory factory = AbstactFactory.CreateFactory();
        private static readonly IFaceRecognition iFaceRecognition = factory.CreateIFaceRecognition();

        /// <summary>
        /// 新增一个脸部特征记录在人脸特征信息表
        /// </summary>
        /// <param name="_model">人脸信息</param>
        /// <param name="conn">连接串</param>
        /// <returns>成功则返回该记录的唯一键，失败则返回0</returns>
        public static int InsertFaceInfo(NDBRecord_Model _model,string conn)
        {
            try
            {
                // The argument must be an NDBRecord_FaceInfo; any other subtype throws
                // InvalidCastException, which the catch below turns into 0. DateTime.MinValue
                // counts as unset, so explicit timestamps pass through unchanged and unset ones
                // get the current time.
                NDBRecord_FaceInfo model = (NDBRecord_FaceInfo)_model;
                if (model.CreateTime == DateTime.MinValue) model.CreateTime = DateTime.Now;
                if (model.UpdateTime == DateTime.MinValue) model.UpdateTime = DateTime.Now;

                DataTable dt = iFaceRecognition.InsertFaceInfo(model,conn);
                if(dt != null && dt.Rows.Count >0)
                {
                    // The key is read through its string form; a non-numeric first cell throws and
                    // also yields 0.
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
                return 0;
            }
            catch (Exception)
            {
                // Failures from the cast, the DAL call or the conversion all land here. A result
                // of 0 can therefore mean any of these, or simply that no row came back.
                return 0;
            }
        }

        /// <summary>
        /// 删除脸部信息记录
        /// </summary>
        /// <param name="_model">过滤条件</param>
        /// <param name="conn">连接串</param>
        /// <returns>删除成功则返回True，否则返回False</returns>
        public static bool DeleteFaceInfo(NDBQuery_Model _model, string conn)
        {
            try
            {
                NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
                // At least one filter is required: an OnlyKey above zero or a non-empty
                // EmployeeId. With neither set, the DAL is not called and the result is false.
                if (model.OnlyKey > 0 || !string.IsNullOrEmpty(model.EmployeeId))
                {
                    return iFaceRecognition.DeleteFaceInfo(model,conn);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取所有特征
        /// </summary>
        /// <param name="conn">连接串</param>
        /// <returns>特征集合</returns>
        public static List<NDBRecord_FaceInfo> GetAllFeature(string conn)
        {
            try
            {
                // Loads every stored feature in one query with no filter, and builds the whole
                // list in memory.
                DataTable dt = iFaceRecognition.GetAllFeature(conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_FaceInfo> datas = new List<NDBRecord_FaceInfo>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_FaceInfo model = new NDBRecord_FaceInfo();
                        model.OnlyKey = Convert.ToInt32(dt.Rows[i]["OnlyKey"]);
                        // CenterOnlyKey is the only column here checked for DBNull; when it is
                        // null the model keeps its default. The other columns are cast directly,
                        // so a DBNull in any of them throws, and the whole call returns null
                        // instead of a partial list.
                        if(dt.Rows[i]["CenterOnlyKey"] != null && dt.Rows[i]["CenterOnlyKey"] != DBNull.Value) model.CenterOnlyKey = Convert.ToInt32(dt.Rows[i]["CenterOnlyKey"]);
                        model.EmployeeId = dt.Rows[i]["EmployeeId"].ToString();
                        model.FeatureData = (byte[])dt.Rows[i]["FeatureData"];
                        model.CreateTime = (DateTime)dt.Rows[i]["CreateTime"];
                        datas.Add(model);
                    }
                    return datas;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取员工特征
        /// </summary>
        /// <param name="_model">员工ID</param>
        /// <param name="conn">连接串</param>
        /// <returns>特征值</returns>
        public static List<NDBRecord_Model> GetEmFeature(NDBQuery_Model _model, string conn)
        {
            try
            {
                NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
                // An empty EmployeeId returns null before any query. The original _model is passed
                // on, and it is the same object as the cast model.
                if (string.IsNullOrEmpty(model.EmployeeId)) return null;
                DataTable dt = iFaceRecognition.GetEmFeature(_model, conn);                         
                if(dt != null && dt.Rows.Count>0)
                {
                    List<NDBRecord_Model> datas = new List<NDBRecord_Model>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Unlike GetAllFeature, this mapping does not read CenterOnlyKey.
                        NDBRecord_FaceInfo faceInfo = new NDBRecord_FaceInfo();
                        faceInfo.OnlyKey = Convert.ToInt32(dt.Rows[i]["OnlyKey"]);
                        faceInfo.EmployeeId = dt.Rows[i]["EmployeeId"].ToString();
                        faceInfo.FeatureData = (byte[])dt.Rows[i]["FeatureData"];
                        faceInfo.CreateTime = (DateTime)dt.Rows[i]["CreateTime"];
                        datas.Add(faceInfo);
                    }
                    return datas;
                }
                return null;
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取分页信息
        /// </summary>
        /// <param name="begintime">过滤条件,开始时间</param>
        /// <param name="endtime">过滤条件,结束时间</param>
        /// <param name="factor">查询过滤字段</param>
        /// <param name="pagesize">根据pagesize换算多少页</param>
        /// <param name="conn">连接串</param>
        /// <returns>页数</returns>
        public static int GetFaceInfoPageCount(DateTime begintime, DateTime endtime,string factor, int pagesize, string conn)
        {
            try
            {
                DataTable dt = iFaceRecognition.GetFaceInfoCount(begintime,endtime,factor,conn);
                if(dt != null && dt.Rows.Count > 0)
                {
                    int result = 0;
                    int count = Convert.ToInt32(dt.Rows[0][0]);
                    // Ceiling division: 25 records at pagesize 10 give 25/10 = 2 full pages, plus
                    // 1 for the remainder of 5, so 3. Zero records give 0 pages. A pagesize of 0
                    // throws DivideByZeroException, which the catch turns into 0.
                    result = count/pagesize;
                    if(count % pagesize > 0) result += 1;
                    return result;
                }
                return 0;
            }
            catch(Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据分页信息获取ID集合
        /// </summary>
        /// <param name="begintime">过滤条件,开始时间</param>
        /// <param name="endtime">过滤条件,结束时间</param>
        /// <param name="factor">查询过滤字段</param>
        /// <param name="pagesize">分页大小</param>
        /// <param name="pagenumber">第几页</param>
        /// <param name="getfullimage">是否获取原图（原图体积很大）</param>
        /// <param name="conn">连接串</param>
        /// <returns>记录集合</returns>
        public static List<NDBRecord_Model> GetUserFaceInfo(DateTime begintime, DateTime endtime, string factor, int pagesize, int pagenumber, bool getfullimage, string conn)
        {
            try
            {
                // pagesize and pagenumber go straight to the DAL; this method does no range
                // checking of its own.
                DataTable dt = iFaceRecognition.SelectFaceInfo(begintime,endtime,factor,pagesize,pagenumber,getfullimage,conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_Model> datas = new List<NDBRecord_Model>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_FaceInfo model = new NDBRecord_FaceInfo();
                        model.OnlyKey = Convert.ToInt32(dt.Rows[i]["OnlyKey"]);
                        model.EmployeeId = dt.Rows[i]["EmployeeId"].ToString();
                        model.EmployeeName = dt.Rows[i]["EmployeeName"].ToString();
                        model.FeatureData = (byte[])dt.Rows[i]["FeatureData"];
                        // FullImage is read only when getfullimage is true, matching the flag
                        // given to the DAL query; otherwise the model's FullImage keeps its
                        // default. FeatureData and ThumbnailImage are always cast directly, so
                        // they must not be DBNull.
                        if(getfullimage) model.FullImage = (byte[])dt.Rows[i]["FullImage"];
                        model.ThumbnailImage = (byte[])dt.Rows[i]["ThumbnailImage"];
                        model.CreateTime = (DateTime)dt.Rows[i]["CreateTime"];
                        model.UpdateTime = (DateTime)dt.Rows[i]["UpdateTime"];
                        model.ContextReserve = dt.Rows[i]["ContextReserve"].ToString();
                        datas.Add(model);
                    }
                    return datas;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 查询脸部信息
        /// </summary>
        /// <param name="_model">过滤条件</param>
        /// <param name="getfullimage">是否获取原图</param>
        /// <param name="conn">连接串</param>
        /// <returns>人脸特征信息</returns>
        public static List<NDBRecord_FaceInfo> SelectFaceInfo(NDBQuery_Model _model, bool getfullimage, string conn)
        {
            try
            {
                // Uses the same column mapping as the paged GetUserFaceInfo, but takes its filter
                // from the query model and returns records typed as NDBRecord_FaceInfo.
                DataTable dt = iFaceRecognition.SelectFaceInfo(_model, getfullimage, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_FaceInfo> records = new List<NDBRecord_FaceInfo>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_FaceInfo model = new NDBRecord_FaceInfo();
                        model.OnlyKey = Convert.ToInt32(dt.Rows[i]["OnlyKey"]);
                        model.EmployeeId = dt.Rows[i]["EmployeeId"].ToString();
                        model.EmployeeName = dt.Rows[i]["EmployeeName"].ToString();
                        model.FeatureData = (byte[])dt.Rows[i]["FeatureData"];
                        if(getfullimage) model.FullImage = (byte[])dt.Rows[i]["FullImage"];
                        model.ThumbnailImage = (byte[])dt.Rows[i]["ThumbnailImage"];
                        model.CreateTime = (DateTime)dt.Rows[i]["CreateTime"];
                        model.UpdateTime = (DateTime)dt.Rows[i]["UpdateTime"];
                        model.ContextReserve = dt.Rows[i]["ContextReserve"].ToString();
                        records.Add(model);
                    }
                    return records;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 查询用户脸部信息
        /// </summary>
        /// <param name="_model">查询条件</param>
        /// <param name="getfullimage">是否含有原图</param>
        /// <param name="conn">连接串</param>
        /// <returns>查询结果集合</returns>
        public static List<NDBRecord_Model> GetUserFaceInfo(NDBQuery_Model _model, bool getfullimage,string conn)
        {
            try
            {
                // Calls the DAL's GetFaceInfo rather than SelectFaceInfo; the row mapping is the
                // same, and the records are returned under the base type.
                DataTable dt = iFaceRecognition.GetFaceInfo(_model, getfullimage,conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_Model> datas = new List<NDBRecord_Model>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_FaceInfo model = new NDBRecord_FaceInfo();
                        model.OnlyKey = Convert.ToInt32(dt.Rows[i]["OnlyKey"]);
                        model.EmployeeId = dt.Rows[i]["EmployeeId"].ToString();
                        model.EmployeeName = dt.Rows[i]["EmployeeName"].ToString();
                        model.FeatureData = (byte[])dt.Rows[i]["FeatureData"];
                        if(getfullimage) model.FullImage = (byte[])dt.Rows[i]["FullImage"];
                        model.ThumbnailImage = (byte[])dt.Rows[i]["ThumbnailImage"];
                        model.CreateTime = (DateTime)dt.Rows[i]["CreateTime"];
                        model.UpdateTime = (DateTime)dt.Rows[i]["UpdateTime"];
                        model.ContextReserve = dt.Rows[i]["ContextReserve"].ToString();
                        datas.Add(model);
                    }
                    return datas;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 更新人脸FeatureData
        /// </summary>
        /// <param name="_model">过滤条件和更新内容</param>
        /// <param name="conn">连接串</param>
        /// <returns>成功则返回True，否则返回False</returns>
        public static bool UpdateFaceInfo(NDBQuery_Model _model,string conn)
        {
            try
            {
                NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
                // As with inserts, an unset UpdateTime becomes the current time, so the DAL always
                // receives a set update time.
                if (model.UpdateTime == DateTime.MinValue) model.UpdateTime = DateTime.Now;
                DataTable dt = iFaceRecognition.UpdateFaceInfo(model,conn);
                // Success means the DAL returned a row, which it does when the update matched at
                // least one row.
                if(dt != null && dt.Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 新增抓拍记录
        /// </summary>
        /// <param name="_model">记录信息</param>
        /// <param name="conn">连接串</param>
        /// <returns>成功则返回该记录的唯一键，失败则返回0</returns>
        public static int InsertHitRecord(NDBRecord_Model _model,string conn)
        {
            try
            {
                NDBRecord_HitRecord model = (NDBRecord_HitRecord)_model;
                // Only QueryTime is defaulted here. A model of the wrong subtype fails the cast
                // and returns 0.
                if (model.QueryTime == DateTime.MinValue) model.QueryTime = DateTime.Now;

                DataTable dt = iFaceRecognition.InsertHitRecord(model,conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 新增抓拍记录明细
        /// </summary>
        /// <param name="_model">记录内容</param>
        /// <param name="conn">连接串</param>
        /// <returns>成功则返回该记录的唯一键，失败则返回0</returns>
        public static int InsertHitRecordDetail(NDBRecord_Model _model, string conn)
        {
            try
            {
                // The model goes to the DAL as given, with no cast and no timestamp default, so
                // any field checks happen there.
                DataTable dt = iFaceRecognition.InsertHitRecordDetail(_model,conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取抓拍分页信息
        /// </summary>
        /// <param name="begintime">过滤条件,开始时间</param>
        /// <param name="endtime">过滤条件,结束时间</param>
        /// <param name="factor">查询过滤字段</param>
        /// <param name="pagesize">根据pagesize换算多少页</param>
        /// <param name="conn">连接串</param>
        /// <returns>页数</returns>
        public static int GetHitRecordPageCount(DateTime begintime, DateTime endtime, string factor, int pagesize, string conn)
        {
            try
            {
                DataTable dt = iFaceRecognition.GetHitRecordCount(begintime,endtime,factor,conn);
                if(dt != null && dt.Rows.Count > 0)
                {
                    int result = 0;
                    int count = Convert.ToInt32(dt.Rows[0][0]);
                    // Uses the same ceiling division as GetFaceInfoPageCount: 11 records at
                    // pagesize 5 give 2 + 1 = 3 pages.
                    result = count/pagesize;
                    if(count % pagesize > 0) result += 1;
                    return result;
                }
                return 0;
            }
            catch(Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取抓拍记录信息
        /// </summary>
        /// <param name="begintime">过滤条件,开始时间</param>
        /// <param name="endtime">过滤条件,结束时间</param>
        /// <param name="factor">查询过滤字段</param>
        /// <param name="topnum">抓拍相似记录前N个</param>
        /// <param name="pagesize">分页大小</param>
        /// <param name="pagenumber">第几页</param>
        /// <param name="conn">连接串</param>
        /// <returns>记录集合</returns>
        public static List<NDBRecord_Model> GetHitRecordInfo(DateTime begintime, DateTime endtime, string factor, int topnum, int pagesize, int pagenumber, string conn)
        {
            try
            {
                // topnum is not sent with the page query; it limits only the detail lookups below.
                // Each page row costs one detail query, plus one face query per detail row used.
                // At pagesize 10 and topnum 3, that is up to 1 + 10 × (1 + 3) = 41 queries.
                DataTable dt = iFaceRecognition.SelectHitRecord(begintime,endtime, factor, pagesize, pagenumber,conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_Model> datas = new List<NDBRecord_Model>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_HitRecordInfo model = new NDBRecord_HitRecordInfo();

                        NDBQuery_HitRecord FactorRecord = new NDBQuery_HitRecord();
                        // Detail rows are looked up by this record's key. topnum goes both to that
                        // query and to the loop bound below.
                        FactorRecord.RecordKey = Convert.ToInt32(dt.Rows[i]["RecordKey"]);
                        DataTable dtDetail = iFaceRecognition.SelectHitRecordDetail(topnum,FactorRecord,conn);

                        List<byte[]> HitImage = new List<byte[]>();
                        // A record may have fewer than topnum detail rows, and a matched face
                        // record may have been deleted; such hits are skipped, not the record.
                        for (int j = 0; j < topnum && j < dtDetail.Rows.Count; j++)
                        {
                            NDBQuery_HitRecordDetail FactorDetail = new NDBQuery_HitRecordDetail();
                            FactorDetail.EmployeeOnlykey = Convert.ToInt32(dtDetail.Rows[j]["EmployeeOnlykey"]);
                            // The face is looked up by the key taken from the detail row, through
                            // the two-argument GetFaceInfo overload, which has no full-image flag.
                            DataTable dtFace = iFaceRecognition.GetFaceInfo(FactorDetail, conn);
                            if (dtFace.Rows.Count == 0) continue;
                            // Only the thumbnail of each matched face is kept; no full image is
                            // read for hits.
                            HitImage.Add((byte[])dtFace.Rows[0]["ThumbnailImage"]);
                            // Only the first hit found sets the reported employee, context and
                            // score. The remaining hits add only thumbnails to HitImage.
                            if(HitImage.Count == 1){
                                model.EmployeeId = dtFace.Rows[0]["EmployeeId"].ToString();
                                model.EmployeeName = dtFace.Rows[0]["EmployeeName"].ToString();
                                model.ContextReserve = dtFace.Rows[0]["ContextReserve"].ToString();
                                // The score comes from the detail row that produced the first
                                // resolved face, which is not necessarily the first detail row.
                                model.Score = Convert.ToSingle(dtDetail.Rows[j]["Score"]);
                            }
                        }

                        // These record-level fields come from the page row whatever the detail
                        // lookups found. A record with no resolved hit still gets them, along with
                        // an empty HitImage; its employee fields and Score keep their defaults.
                        model.SourceId = dt.Rows[i]["SourceId"].ToString();
                        model.QueryImage = (byte[])dt.Rows[i]["QueryImage"];
                        model.HitImage = HitImage;
                        model.QueryTime = (DateTime)dt.Rows[i]["QueryTime"];
                        // QueryTime is cast directly, so a DBNull there throws, and the catch
                        // makes the whole page return null.
                        datas.Add(model);
                    }
                    return datas;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 新增一条不命中记录
        /// </summary>
        /// <param name="_model">记录信息</param>
        /// <param name="conn">连接串</param>
        /// <returns>成功则返回该记录的唯一键，失败则返回0</returns>
        public static int InsertNotHitRecord(NDBRecord_Model _model, string conn)
        {
            try
            {
                // An NDBRecord_NotHitRecord is required, and only QueryTime is defaulted before
                // the insert.
                NDBRecord_NotHitRecord model = (NDBRecord_NotHitRecord)_model;
                if (model.QueryTime == DateTime.MinValue) model.QueryTime = DateTime.Now;

                DataTable dt = iFaceRecognition.InsertNotHitRecord(model, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取不命中记录分页信息
        /// </summary>
        /// <param name="begintime">过滤条件,开始时间</param>
        /// <param name="endtime">过滤条件,结束时间</param>
        /// <param name="factor">查询过滤字段</param>
        /// <param name="pagesize">根据pagesize换算多少页</param>
        /// <param name="conn">连接串</param>
        /// <returns>页数</returns>
        public static int GetNotHitRecordPageCount(DateTime begintime, DateTime endtime, string factor, int pagesize, string conn)
        {
            try
            {
                DataTable dt = iFaceRecognition.GetNotHitRecordCount(begintime, endtime, factor, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    int result = 0;
                    int count = Convert.ToInt32(dt.Rows[0][0]);
                    // Uses the same ceiling division: 7 records at pagesize 3 give 2 + 1 = 3
                    // pages.
                    result = count / pagesize;
                    if (count % pagesize > 0) result += 1;
                    return result;
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取抓拍记录不命中记录
        /// </summary>
        /// <param name="begintime">过滤条件,开始时间</param>
        /// <param name="endtime">过滤条件,结束时间</param>
        /// <param name="factor">查询过滤字段</param>
        /// <param name="pagesize">分页大小</param>
        /// <param name="pagenumber">第几页</param>
        /// <param name="conn">连接串</param>
        /// <returns>记录集合</returns>
        public static List<NDBRecord_Model> GetNotHitRecord(DateTime begintime, DateTime endtime, string factor, int pagesize, int pagenumber, string conn)
        {
            try
            {
                // Not-hit records carry only a source, a query image and a query time; no face or
                // employee columns are read.
                DataTable dt = iFaceRecognition.SelectNotHitRecord(begintime, endtime, factor, pagesize, pagenumber, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_Model> datas = new List<NDBRecord_Model>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_NotHitRecord model = new NDBRecord_NotHitRecord();
                        model.SourceId = dt.Rows[i]["SourceId"].ToString();
                        // QueryImage is cast directly, so one DBNull image fails the whole page,
                        // and the catch returns null.
                        model.QueryImage = (byte[])dt.Rows[i]["QueryImage"];
                        model.QueryTime = (DateTime)dt.Rows[i]["QueryTime"];
                        datas.Add(model);
                    }
                    return datas;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
