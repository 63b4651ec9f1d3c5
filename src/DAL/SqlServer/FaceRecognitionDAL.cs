/*
 * Runs SQL Server statements against an employee face table and two match-log tables: one for
 * hits, with per-candidate detail rows, and one for misses. Each method builds a SQL string around
 * a table name from ConnectionString and executes it through SqlHelper, using the connection
 * string the caller passes in. Callers hand in base model objects, and each method casts them to
 * the concrete record or query type it reads, so a wrong subtype throws InvalidCastException
 * before any SQL runs. Optional filters are appended after a 'where 1=1' seed, and the paged
 * methods turn a page size and page number into an inclusive ROW_NUMBER window. Nullable values
 * reach the database through the static SqlNull helper.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;


using BIMS_DBA.Interface;
using BIMS_DBA.Model;

namespace BIMS_DBA.DAL.SqlServer
{
    /// <summary>
    /// Holds no fields, and every method takes its connection string as an argument, so one
    /// instance can work against any database that has these tables.
    /// </summary>
    public class FaceRecognitionDAL : IFaceRecognition
    {
        #region IFaceRecognition 成员
        /// <summary>
        /// 写入人脸信息
        /// </summary>
        public System.Data.DataTable InsertFaceInfo(NDBRecord_Model _model, string conn)
        {
            // The cast ties this method to NDBRecord_FaceInfo; passing any other NDBRecord_Model
            // subtype throws here.
            NDBRecord_FaceInfo model = (NDBRecord_FaceInfo)_model;
            // FeatureData and both images use the long SqlParameter constructor, so their SQL type
            // is fixed as VarBinary or Image rather than inferred from the value. The two images
            // go through SqlNull, so a missing picture is sent as a database NULL.
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@CenterOnlyKey",model.CenterOnlyKey),
				new SqlParameter("@EmployeeId",model.EmployeeId),
                new SqlParameter("@EmployeeName",model.EmployeeName),
				new SqlParameter("@FeatureData",SqlDbType.VarBinary,0,ParameterDirection.Input,
                   null==model.FeatureData?false:true,0,0,"FeatureData",DataRowVersion.Default,model.FeatureData),
				new SqlParameter("@FullImage",SqlDbType.Image,0,ParameterDirection.Input,
                   null==model.FullImage?false:true,0,0,"FullImage",DataRowVersion.Default,SqlNull(model.FullImage)),
                new SqlParameter("@ThumbnailImage",SqlDbType.Image,0,ParameterDirection.Input,
                   null==model.ThumbnailImage?false:true,0,0,"ThumbnailImage",DataRowVersion.Default,SqlNull(model.ThumbnailImage)),
                new SqlParameter("@CreateTime",model.CreateTime),
                new SqlParameter("@UpdateTime",model.UpdateTime),
                new SqlParameter("@ContextReserve",model.ContextReserve)
                                         };
            StringBuilder strSql = new StringBuilder();
            // The insert and the identity query run as one batch. The first result table therefore
            // holds a single row with the value @@identity reports for the new row. OnlyKey is not
            // in the column list, so its value is left to the table.
            strSql.Append(string.Format(@"Insert into {0} (CenterOnlyKey, EmployeeId, EmployeeName, FeatureData, FullImage, ThumbnailImage, CreateTime, UpdateTime, ContextReserve)
                                values(@CenterOnlyKey, @EmployeeId, @EmployeeName, @FeatureData, @FullImage, @ThumbnailImage, @CreateTime, @UpdateTime, @ContextReserve);
                                select @@identity ",
                          ConnectionString.TABEmployeeFaceInfo));            
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        /// 删除人脸信息
        /// </summary>
        public bool DeleteFaceInfo(NDBQuery_Model _model, string conn)
        {
            NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
            // EmployeeId goes through SqlNull because this parameter is always sent, even though
            // the statement only refers to it when it is non-empty.
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@EmployeeId",SqlNull(model.EmployeeId)),
                new SqlParameter("@CreateTime",model.CreateTime)
            };
            StringBuilder strSql = new StringBuilder();
            // Seeding the WHERE clause with 1=1 lets each later condition start with And,
            // whichever of them apply.
            strSql.Append(string.Format("delete from {0} where 1=1",
                                         ConnectionString.TABEmployeeFaceInfo));
            // OnlyKey is an int and is appended as literal text; zero or a negative value adds no
            // key condition. Example: OnlyKey 42 appends ' And OnlyKey = 42'.
            if (model.OnlyKey > 0)
            {
                strSql.Append(" And OnlyKey = " + model.OnlyKey.ToString());
            }
            if (!string.IsNullOrEmpty(model.EmployeeId))
            {
                strSql.Append(" And EmployeeId = @EmployeeId");
            }
            // CreateTime is matched on every call. A delete removes only rows whose creation time
            // equals the model's value exactly, even when OnlyKey or EmployeeId already pick out a
            // row.
            strSql.Append(" And CreateTime = @CreateTime");
            // Returns true when at least one row was deleted, and false when nothing matched.
            return SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), param) > 0 ? true : false;
        }
        /// <summary>
        /// 获取所有人脸特征码
        /// </summary>
        public DataTable GetAllFeature(string conn)
        {            
            StringBuilder strSql = new StringBuilder();
            // Loads the key, center key, employee id, feature data and creation time of every face
            // row, with no filter and no paging.
            strSql.Append(string.Format(@"select OnlyKey, CenterOnlyKey, EmployeeId, FeatureData, CreateTime from 
                                                {0} where 1=1",
                              ConnectionString.TABEmployeeFaceInfo));
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// 取得某个人的特征码
        /// </summary>
        public System.Data.DataTable GetEmFeature(NDBQuery_Model _model, string conn)
        {
            NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@EmployeeId",model.EmployeeId)
            };
            StringBuilder strSql = new StringBuilder();
            // Returns the same feature columns as GetAllFeature, but only for rows whose
            // EmployeeId equals the given value exactly.
            strSql.Append(string.Format(@"select OnlyKey, CenterOnlyKey, EmployeeId, FeatureData, CreateTime from 
                                              {0} where 1=1 and EmployeeId = @EmployeeId",
                              ConnectionString.TABEmployeeFaceInfo));
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        /// <summary>
        /// 获取指定时间范围的人脸信息数量
        /// </summary>
        public DataTable GetFaceInfoCount(DateTime begintime, DateTime endtime, string factor, string conn)
        {
            StringBuilder strSql = new StringBuilder();
            // @factor goes through SqlNull because the parameter is always sent, even when the
            // prefix condition below is left out.
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@begintime",begintime),
                new SqlParameter("@endtime",endtime),
                new SqlParameter("@factor",SqlNull(factor))
            };
            // Yields a one-row, one-column table holding the number of face rows whose CreateTime
            // lies in the range. BETWEEN includes both ends of the range.
            strSql.Append(string.Format(@"select Count(OnlyKey) from {0} where 1=1 And (CreateTime BETWEEN @begintime AND @endtime)",
                              ConnectionString.TABEmployeeFaceInfo));
            if (!string.IsNullOrEmpty(factor))
            {
                // Appending '%' to the parameter makes this a prefix match: factor 'A12' counts
                // EmployeeIds that start with 'A12'. The paged SelectFaceInfo applies the same
                // rule, so the count matches what the pages hold.
                strSql.Append(" And EmployeeId like @factor + '%'");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        /// <summary>
        /// 获取指定时间范围的人脸信息
        /// </summary>
        public DataTable SelectFaceInfo(DateTime begintime, DateTime endtime, string factor,
            int pagesize, int pagenumber, bool getfullimage, string conn)
        {
            StringBuilder strSql = new StringBuilder();
            int beginrowindex;
            int endrowindex;
            // Pages are 1-based and the window is inclusive. Example: pagesize 20 and pagenumber 3
            // give beginrowindex 20*2+1 = 41 and endrowindex 41+20-1 = 60.
            beginrowindex = pagesize * (pagenumber - 1) + 1;
            endrowindex = beginrowindex + pagesize - 1;
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@begintime",begintime),
                new SqlParameter("@endtime",endtime),
                new SqlParameter("@beginrowindex",beginrowindex),
                new SqlParameter("@endrowindex",endrowindex),
                new SqlParameter("@factor",SqlNull(factor))
            };
            // getfullimage only decides whether FullImage is in the outer column list; the filters
            // and paging are the same in both branches.
            if (getfullimage)
            {
                // The innermost query applies the time range. The middle query numbers the
                // remaining rows by OnlyKey ascending. The outer query keeps only the requested
                // RowNo window.
                strSql.Append(string.Format(@"select OnlyKey, EmployeeId, EmployeeName, FeatureData, FullImage, ThumbnailImage, CreateTime, UpdateTime, ContextReserve from 
                                                (select *, ROW_NUMBER() OVER (order by OnlyKey ASC) AS RowNo from (select * from {0} where CreateTime BETWEEN @begintime AND @endtime) 
                                                tmpt where 1=1) tmp where (tmp.RowNo BETWEEN @beginrowindex AND @endrowindex)",
                      ConnectionString.TABEmployeeFaceInfo));
            }
            else
            {
                strSql.Append(string.Format(@"select OnlyKey, EmployeeId, EmployeeName, FeatureData, ThumbnailImage, CreateTime, UpdateTime, ContextReserve from 
                                                (select *, ROW_NUMBER() OVER (order by OnlyKey ASC) AS RowNo from (select * from {0} where CreateTime BETWEEN @begintime AND @endtime) 
                                                tmpt where 1=1) tmp where (tmp.RowNo BETWEEN @beginrowindex AND @endrowindex)",
                     ConnectionString.TABEmployeeFaceInfo));
            }
            if (!string.IsNullOrEmpty(factor))
            {
                // The prefix condition is spliced into the 'tmpt where 1=1' text, which sits
                // inside the numbered subquery. ROW_NUMBER then counts only matching rows, so page
                // 1 starts at the first matching employee. The replace depends on that exact text
                // being present in both templates above.
                strSql.Replace("tmpt where 1=1", "tmpt where 1=1 And EmployeeId like @factor + '%'");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        /// <summary>
        /// 获取指定条件的人脸信息
        /// </summary>
        public DataTable SelectFaceInfo(NDBQuery_Model _model, bool getfullimage, string conn)
        {
            // Returns the same columns as the paged overload, but with no time range and no
            // paging; an empty EmployeeId returns every face row.
            NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@EmployeeId",SqlNull(model.EmployeeId))
            };
            StringBuilder strSql = new StringBuilder();
            if (getfullimage)
            {
                strSql.Append(string.Format(@"select OnlyKey, EmployeeId, EmployeeName, FeatureData, FullImage, ThumbnailImage, CreateTime, UpdateTime, ContextReserve from 
                                                  {0} where 1=1",
                      ConnectionString.TABEmployeeFaceInfo));
            }
            else
            {
                strSql.Append(string.Format(@"select OnlyKey, EmployeeId, EmployeeName, FeatureData, ThumbnailImage, CreateTime, UpdateTime, ContextReserve from 
                                                  {0} where 1=1",
                     ConnectionString.TABEmployeeFaceInfo));
            }
            if (!string.IsNullOrEmpty(model.EmployeeId))
            {
                // Prefix match on EmployeeId, using the same rule as the paged overload.
                strSql.Append(" And EmployeeId like @EmployeeId + '%'");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        /// <summary>
        /// 获取指定人脸
        /// </summary>
        public DataTable GetFaceInfo(NDBQuery_Model _model, bool getfullimage, string conn)
        {
            NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
            // Both parameters are always sent, but each is used only when its condition is
            // appended below.
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@OnlyKey",model.OnlyKey),
				new SqlParameter("@EmployeeId",model.EmployeeId)
                                         };
            StringBuilder strSql = new StringBuilder();
            if (getfullimage)
            {
                // With getfullimage the query selects every column, which also brings back
                // CenterOnlyKey and FullImage. The other branch lists its columns and includes
                // neither of them.
                strSql.Append(string.Format(@"select * from {0} where 1=1",
                              ConnectionString.TABEmployeeFaceInfo));
            }
            else
            {
                strSql.Append(string.Format(@"select OnlyKey, EmployeeId, EmployeeName, FeatureData, ThumbnailImage, CreateTime, UpdateTime, ContextReserve from 
                                                {0} where 1=1",
                              ConnectionString.TABEmployeeFaceInfo));
            }
            // The two conditions combine with and, so giving both OnlyKey and EmployeeId requires
            // both to match. Giving neither appends nothing, and the whole table is returned.
            if (model.OnlyKey > 0)
            {
                strSql.Append(" and OnlyKey = @OnlyKey");
            }
            if (!string.IsNullOrEmpty(model.EmployeeId))
            {
                strSql.Append(" and EmployeeId = @EmployeeId");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        /// <summary>
        /// 更新人脸信息
        /// </summary>
        public DataTable UpdateFaceInfo(NDBQuery_Model _model, string conn)
        {
            NDBQuery_FaceInfo model = (NDBQuery_FaceInfo)_model;
            // This parameter list has no CreateTime, so an update leaves the stored creation time
            // unchanged.
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@OnlyKey",model.OnlyKey),
				new SqlParameter("@EmployeeId",model.EmployeeId),
                new SqlParameter("@EmployeeName",model.EmployeeName),
                new SqlParameter("@FeatureData",SqlDbType.VarBinary,0,ParameterDirection.Input,
                   null==model.FeatureData?false:true,0,0,"FeatureData",DataRowVersion.Default,model.FeatureData),
                new SqlParameter("@FullImage",SqlDbType.Image,0,ParameterDirection.Input,
                   null==model.FullImage?false:true,0,0,"FullImage",DataRowVersion.Default,SqlNull(model.FullImage)),
                 new SqlParameter("@ThumbnailImage",SqlDbType.Image,0,ParameterDirection.Input,
                   null==model.ThumbnailImage?false:true,0,0,"ThumbnailImage",DataRowVersion.Default,SqlNull(model.ThumbnailImage)),
                new SqlParameter("@UpdateTime",model.UpdateTime),
                new SqlParameter("@ContextReserve",model.ContextReserve)
            };
            StringBuilder strSql = new StringBuilder();
            // When the model carries FeatureData, the feature and both image columns are
            // overwritten; a null image is written as NULL through SqlNull. Without FeatureData
            // only the id, name, update time and reserve field change, and the stored feature and
            // images stay as they are.
            if(model.FeatureData!=null)
            {
                strSql.Append(string.Format(@"update {0} set EmployeeId=@EmployeeId, EmployeeName=@EmployeeName, FeatureData=@FeatureData, 
                                                FullImage=@FullImage, ThumbnailImage=@ThumbnailImage, UpdateTime=@UpdateTime, ContextReserve=@ContextReserve
                                                where 1=1",
                          ConnectionString.TABEmployeeFaceInfo));
            }
            else
            {
                strSql.Append(string.Format(@"update {0} set EmployeeId=@EmployeeId, EmployeeName=@EmployeeName, UpdateTime=@UpdateTime, 
                                                ContextReserve=@ContextReserve where 1=1",
                                               ConnectionString.TABEmployeeFaceInfo));
            }
            if (model.OnlyKey > 0)
            {
                strSql.Append(" and OnlyKey = @OnlyKey");
            }
            // The same @EmployeeId feeds both the SET list and this condition. A non-empty
            // EmployeeId can therefore only match rows that already hold that id, so such an
            // update never gives a matched row a different id.
            if (!string.IsNullOrEmpty(model.EmployeeId))
            {
                strSql.Append(" and EmployeeId = @EmployeeId");
            }
            // The UPDATE yields no result set; the SELECT returns one row when it matched a row.
            strSql.Append("; select 1 where @@ROWCOUNT > 0");
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        /// 写入比对记录
        /// </summary>
        public DataTable InsertHitRecord(NDBRecord_Model _model, string conn)
        {
            // Writes one comparison query to the hit table: the source id, the probe image (NULL
            // when absent) and the query time. The row returned through @@identity is the key that
            // detail rows carry as HitRecordkey; SelectHitRecordDetail looks them up by the hit
            // table's RecordKey.
            NDBRecord_HitRecord model = (NDBRecord_HitRecord)_model;
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@SourceId",model.SourceId),
				new SqlParameter("@QueryImage",SqlDbType.Image,0,ParameterDirection.Input,
                   null==model.QueryImage?false:true,0,0,"QueryImage",DataRowVersion.Default,SqlNull( model.QueryImage)),
                new SqlParameter("@QueryTime",model.QueryTime)
            };

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"Insert into {0} (SourceId, QueryImage, QueryTime)
                                values(@SourceId, @QueryImage, @QueryTime);
                                select @@identity ",
                         ConnectionString.TABEmployeeHitRecord));
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        /// <summary>
        ///  写入比对详情
        /// </summary>
        public DataTable InsertHitRecordDetail(NDBRecord_Model _model, string conn)
        {
            // Stores one candidate of a hit: the face row key, the parent hit key, its score and a
            // serial number. Several detail rows can share one HitRecordkey.
            NDBRecord_HitRecordDetail model = (NDBRecord_HitRecordDetail)_model;
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@EmployeeOnlykey",model.EmployeeOnlykey),
				new SqlParameter("@HitRecordkey",model.HitRecordkey),
                new SqlParameter("@Score",model.Score),
                 new SqlParameter("@SerialNum",model.SerialNum)
            };

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"Insert into {0} (EmployeeOnlykey, HitRecordkey, Score, SerialNum)
                                values(@EmployeeOnlykey, @HitRecordkey, @Score, @SerialNum);
                                select @@identity ",
                          ConnectionString.TABEmployeeHitRecordDetail));
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        /// 获取指定时间范围的比对记录数量
        /// </summary>
        public DataTable GetHitRecordCount(DateTime begintime, DateTime endtime, string factor, string conn)
        {
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@begintime",begintime),
                new SqlParameter("@endtime",endtime),
                new SqlParameter("@factor",factor)
            };
            // Uses the same counting pattern as GetFaceInfoCount, applied to QueryTime and a
            // SourceId prefix of the hit table.
            strSql.Append(string.Format(@"select Count(RecordKey) from {0} where 1=1 And (QueryTime BETWEEN @begintime AND @endtime)",
                              ConnectionString.TABEmployeeHitRecord));
            if (!string.IsNullOrEmpty(factor))
            {
                strSql.Append(" And SourceId like @factor + '%'");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        /// 获取比对记录
        /// </summary>
        public DataTable SelectHitRecord(DateTime begintime, DateTime endtime, string factor,
            int pagesize, int pagenumber, string conn)
        {
            StringBuilder strSql = new StringBuilder();
            int beginrowindex;
            int endrowindex;
            // The page window is computed as in SelectFaceInfo. Example: pagesize 10 and
            // pagenumber 1 give rows 1 to 10.
            beginrowindex = pagesize * (pagenumber - 1) + 1;
            endrowindex = beginrowindex + pagesize - 1;
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@begintime",begintime),
                new SqlParameter("@endtime",endtime),
                new SqlParameter("@factor",factor),
                new SqlParameter("@beginrowindex",beginrowindex),
                new SqlParameter("@endrowindex",endrowindex)
            };
            // Rows are numbered by RecordKey ascending after the QueryTime filter. RecordKey is
            // returned with each row, which is the value SelectHitRecordDetail takes.
            strSql.Append(string.Format(@"select RecordKey, SourceId, QueryImage, QueryTime from (select *, ROW_NUMBER() OVER (order by RecordKey ASC) AS RowNo from 
                                            (select * from {0} where QueryTime BETWEEN @begintime AND @endtime) tmpt where 1=1) tmp where (tmp.RowNo BETWEEN @beginrowindex 
                                            AND @endrowindex)",
                              ConnectionString.TABEmployeeHitRecord));
            if (!string.IsNullOrEmpty(factor))
            {
                // As in SelectFaceInfo, the SourceId prefix goes inside the numbered subquery, so
                // the row numbering covers only matching records.
                strSql.Replace("tmpt where 1=1", "tmpt where 1=1 And SourceId like @factor + '%'");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        ///  获取比对记录详情
        /// </summary>
        public DataTable SelectHitRecordDetail(int topnum, NDBQuery_Model _model, string conn)
        {
            NDBQuery_HitRecord model = (NDBQuery_HitRecord)_model;
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@HitRecordKey",model.RecordKey)
            };
            // topnum is formatted into the text as {1} rather than sent as a parameter. With
            // topnum 5 the statement begins 'select Top 5', and the rows are limited to details of
            // the one hit key.
            strSql.Append(string.Format(@"select Top {1} EmployeeOnlyKey, Score from {0} where 1=1 and HitRecordKey = @HitRecordKey",
                              ConnectionString.TABEmployeeHitRecordDetail, topnum.ToString()));
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        ///  获取比对记录详情
        /// </summary>
        public DataTable GetFaceInfo(NDBQuery_Model _model, string conn)
        {
            // Looks up the face row whose OnlyKey equals a detail row's EmployeeOnlykey. Only the
            // id, name, thumbnail and reserve field are returned.
            NDBQuery_HitRecordDetail model = (NDBQuery_HitRecordDetail)_model;
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@OnlyKey",model.EmployeeOnlykey)
            };
            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"select EmployeeId, EmployeeName, ThumbnailImage, ContextReserve from 
                                            {0} where 1=1 and OnlyKey = @OnlyKey",
                              ConnectionString.TABEmployeeFaceInfo));
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        /// 写入未比对记录
        /// </summary>
        public DataTable InsertNotHitRecord(NDBRecord_Model _model, string conn)
        {
            NDBRecord_NotHitRecord model = (NDBRecord_NotHitRecord)_model;
            // Has the same shape as InsertHitRecord but writes to the not-hit table; no method
            // here creates detail rows for these records.
            SqlParameter[] param = new SqlParameter[]{
				new SqlParameter("@SourceId",model.SourceId),
				new SqlParameter("@QueryImage",SqlDbType.Image,0,ParameterDirection.Input,
                   null==model.QueryImage?false:true,0,0,"QueryImage",DataRowVersion.Default,SqlNull( model.QueryImage)),
                new SqlParameter("@QueryTime",model.QueryTime)
            };

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"Insert into {0} (SourceId, QueryImage, QueryTime)
                                values(@SourceId, @QueryImage, @QueryTime);
                                select @@identity ",
                         ConnectionString.TABEmployeeNotHitRecord));
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        /// <summary>
        /// 获取指定时间范围的未人脸比对记录数量
        /// </summary>
        public DataTable GetNotHitRecordCount(DateTime begintime, DateTime endtime, string factor, string conn)
        {
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@begintime",begintime),
                new SqlParameter("@endtime",endtime),
                new SqlParameter("@factor",factor)
            };
            // Counts not-hit records by QueryTime and an optional SourceId prefix, using the same
            // pattern as GetHitRecordCount.
            strSql.Append(string.Format(@"select Count(RecordKey) from {0} where 1=1 And (QueryTime BETWEEN @begintime AND @endtime)",
                              ConnectionString.TABEmployeeNotHitRecord));
            if (!string.IsNullOrEmpty(factor))
            {
                strSql.Append(" And SourceId like @factor + '%'");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }

        /// <summary>
        /// 获取未比对记录
        /// </summary>
        public DataTable SelectNotHitRecord(DateTime begintime, DateTime endtime, string factor,
            int pagesize, int pagenumber, string conn)
        {
            StringBuilder strSql = new StringBuilder();
            int beginrowindex;
            int endrowindex;
            beginrowindex = pagesize * (pagenumber - 1) + 1;
            endrowindex = beginrowindex + pagesize - 1;
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@begintime",begintime),
                new SqlParameter("@endtime",endtime),
                new SqlParameter("@factor",factor),
                new SqlParameter("@beginrowindex",beginrowindex),
                new SqlParameter("@endrowindex",endrowindex)
            };
            // RecordKey drives the numbering but is not in the outer column list, so each row
            // comes back with SourceId, QueryImage and QueryTime only.
            strSql.Append(string.Format(@"select SourceId, QueryImage, QueryTime from (select *, ROW_NUMBER() OVER (order by RecordKey ASC) AS RowNo from 
                                            (select * from {0} where QueryTime BETWEEN @begintime AND @endtime) tmpt where 1=1) tmp where (tmp.RowNo BETWEEN 
                                            @beginrowindex AND @endrowindex)",
                              ConnectionString.TABEmployeeNotHitRecord));
            if (!string.IsNullOrEmpty(factor))
            {
                // The SourceId prefix is spliced into the inner subquery here too, so the page
                // window counts only matching rows.
                strSql.Replace("tmpt where 1=1", "tmpt where 1=1 And SourceId like @factor + '%'");
            }
            return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), param).Tables[0];
        }
        #endregion

        /// <summary>
        /// Maps a C# null to DBNull.Value and returns any other value unchanged. ADO.NET treats a
        /// parameter whose Value is null as not supplied, so DBNull is what actually sends SQL
        /// NULL. Empty strings and empty arrays are not null and pass through as they are.
        /// </summary>
        public static object SqlNull(object obj)
        {
            if (obj == null)
            {
                return DBNull.Value;
            }

            return obj;
        }      
    }
}
