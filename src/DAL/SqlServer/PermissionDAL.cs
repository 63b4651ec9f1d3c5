/*
 * Reads and writes the SQL Server tables behind staff records, permission flags, permission
 * presets, ID card bindings and card reads, staff photos, stored images, management notes, account
 * actions and a queue of failed SQL commands. Each public method builds a parameterized statement
 * whose table name comes from a ConnectionString field and hands it to one of the private helpers,
 * which pass it to SqlHelper. A null or blank conn falls back to the default connection string,
 * and the methods that take no conn pass null, so they always use the default database. Writes
 * report success as a bool based on affected rows, and reads return a DataTable or a filled model.
 * The two permission upserts share one SQL generator driven by the fixed list of 28 flag columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using BIMS_DBA.Model;

namespace BIMS_DBA.DAL.SqlServer
{
    /// <summary>
    /// 权限与人员管理数据层（SQL Server）
    /// </summary>
    public partial class PermissionDAL : BIMS_DBA.Interface.IPermission
    {
        /// <summary>
        /// 空连接字符串时使用 ConnectionString.connectionString
        /// </summary>
        private static string ConnOrDefault(string conn)
        {
            // Blank here means null, empty or whitespace only, so a conn of " " also selects the
            // default connection.
            return string.IsNullOrWhiteSpace(conn) ? ConnectionString.connectionString : conn;
        }

        /// <summary>
        /// 执行查询，返回第一个结果集
        /// </summary>
        private static DataTable GetDataTable(string conn, string sql, params SqlParameter[] parameters)
        {
            // Only the first result set is kept, so in a batch the first statement that produces
            // rows decides what the caller sees; a query that matches nothing still yields a table
            // with zero rows.
            return SqlHelper.ExecuteDataset(ConnOrDefault(conn), CommandType.Text, sql, parameters).Tables[0];
        }

        /// <summary>
        /// 执行命令，有受影响行时返回true
        /// </summary>
        private static bool ExecuteSql(string conn, string sql, params SqlParameter[] parameters)
        {
            // ExecuteNonQuery's count covers every statement in the text, so for a batch such as
            // UploadImage's delete plus insert the result is positive if either statement touched
            // a row.
            return SqlHelper.ExecuteNonQuery(ConnOrDefault(conn), CommandType.Text, sql, parameters) > 0;
        }

        /// <summary>
        /// 执行一条修改语句，按 @@ROWCOUNT 判断是否有行受影响（表上的触发器写入的行不计在内）
        /// </summary>
        private static bool ExecuteSqlRowCount(string conn, string sql, params SqlParameter[] parameters)
        {
            // The appended select must come directly after the statement so that @@ROWCOUNT refers
            // to it; because update and delete produce no result set, the select's single value is
            // the first table that GetDataTable returns.
            return Convert.ToInt32(GetDataTable(conn, sql + "; select @@ROWCOUNT", parameters).Rows[0][0]) > 0;
        }

        /// <summary>
        /// 权限分配表与权限预设表共有的28个权限标志列
        /// </summary>
        private static readonly string[] PermFlags = { "P1001", "P1002", "P1003", "P1004", "P1005",
            "P2001", "P2002", "P2003", "P2004", "P2005", "P2006",
            "P3001", "P3002", "P3003", "P3004", "P3005", "P3006", "P3007",
            "PS001", "PS002", "PS003", "PS004", "PS005", "PS006", "PS007", "PS008", "PS009", "PS010" };

        /// <summary>
        /// 写入键列与全部28个权限标志；第一个键列（表上无唯一键）已有行时更新该行，否则插入
        /// </summary>
        private static bool UpsertFlags(string table, object model, string conn, params SqlParameter[] keys)
        {
            // Key parameters go first, so the first key becomes cols[0], the column used in both
            // the exists test and the update's where clause.
            List<SqlParameter> parameters = new List<SqlParameter>(keys);
            foreach (string flag in PermFlags)
            {
                // Each flag is read by reflection, so the model must expose a public property
                // named exactly like the flag; its value is passed unchanged.
                parameters.Add(new SqlParameter("@" + flag, model.GetType().GetProperty(flag).GetValue(model, null)));
            }
            // Column names are the parameter names without their leading @, so each key parameter
            // must be named @ followed by its column name.
            List<string> cols = parameters.Select(p => p.ParameterName.Substring(1)).ToList();
            // Traced for the preset table with keys @Duty and @PermitRange: cols holds Duty,
            // PermitRange, P1001 through PS010 (30 names), the update sets
            // Duty=@Duty,PermitRange=@PermitRange,P1001=@P1001 and so on where Duty=@Duty, and the
            // insert lists the same 30 columns with values @Duty,@PermitRange,@P1001; the @ in the
            // template plus the ",@" join puts @ before every name.
            string sql = string.Format("if exists (select 1 from {0} where {1} = @{1}) update {0} set {2} where {1} = @{1} else insert into {0} ({3}) values (@{4})",
                table, cols[0], string.Join(",", cols.Select(c => c + "=@" + c)), string.Join(",", cols), string.Join(",@", cols));
            // Either branch touches a row when it succeeds, so true means at least one row was
            // updated or inserted.
            return ExecuteSql(conn, sql, parameters.ToArray());
        }

        #region 身份证读卡器插入读卡记录
        /// <summary>
        /// 插入读卡记录（工号与卡号）
        /// </summary>
        public bool InsertWorkNumberCardInfo(NDBRecord_Model model, string conn)
        {
            // The cast throws InvalidCastException if the caller passes a different
            // NDBRecord_Model subtype; the same holds for the casts in the other methods.
            NDBRecord_WorkNumberCardInfo _model = (NDBRecord_WorkNumberCardInfo)model;
            SqlParameter[] parameters = {
                new SqlParameter("@WorkID", _model.WorkID),
                new SqlParameter("@CardID", _model.CardID),
                new SqlParameter("@CreatedTime", _model.CreatedTime)
            };
            // CreatedTime comes from the model, not from the server clock.
            return ExecuteSql(conn, string.Format("insert into {0} (WorkID, CardID, CreatedTime) values (@WorkID, @CardID, @CreatedTime)",
                ConnectionString.TABWorkNumberCardInfo), parameters);
        }

        /// <summary>
        /// 读取最新一条读卡记录，无记录时返回空对象
        /// </summary>
        public NDBRecord_Model SelectWorkNumberCardInfo(string conn)
        {
            // The newest read is taken as the row with the highest OnlyKey, not the one with the
            // latest CreatedTime.
            DataTable dt = GetDataTable(conn, string.Format("select top 1 WorkID, CardID, CreatedTime from {0} order by OnlyKey desc",
                ConnectionString.TABWorkNumberCardInfo));
            // When there are no rows, the model keeps its default property values, so callers must
            // look at its fields to tell that nothing was read.
            NDBRecord_WorkNumberCardInfo model = new NDBRecord_WorkNumberCardInfo();
            if (dt.Rows.Count > 0)
            {
                model.WorkID = dt.Rows[0]["WorkID"].ToString();
                model.CardID = dt.Rows[0]["CardID"].ToString();
                model.CreatedTime = Convert.ToDateTime(dt.Rows[0]["CreatedTime"]);
            }
            return model;
        }
        #endregion

        #region 人员照片信息
        /// <summary>
        /// 保存人员照片，同一工号已存在时覆盖
        /// </summary>
        public bool InsertEmployeePhotoInfo(NDBRecord_Model model, string conn)
        {
            NDBRecord_EmployeePhotoInfo _model = (NDBRecord_EmployeePhotoInfo)model;
            // ImgDATA is declared with the image type explicitly, and its value passes through
            // FaceRecognitionDAL.SqlNull before it is sent.
            SqlParameter[] parameters = {
                new SqlParameter("@WorkID", _model.WorkID),
                new SqlParameter("@WorkName", _model.WorkName),
                new SqlParameter("@ImgDATA", SqlDbType.Image) { Value = FaceRecognitionDAL.SqlNull(_model.ImgDATA) },
                new SqlParameter("@NeedUpdateFlag", _model.NeedUpdateFlag),
                new SqlParameter("@CreatedTime", _model.CreatedTime)
            };
            // Existence is tested on WorkID only, and on a match every column, ImgDATA included,
            // is overwritten rather than merged.
            return ExecuteSql(conn, string.Format(@"if exists (select 1 from {0} where WorkID = @WorkID)
                update {0} set WorkName=@WorkName, ImgDATA=@ImgDATA, NeedUpdateFlag=@NeedUpdateFlag, CreatedTime=@CreatedTime where WorkID = @WorkID
                else insert into {0} (WorkID, WorkName, ImgDATA, NeedUpdateFlag, CreatedTime)
                values (@WorkID, @WorkName, @ImgDATA, @NeedUpdateFlag, @CreatedTime)",
                ConnectionString.TABEmployeePhotoInfo), parameters);
        }

        /// <summary>
        /// 按工号读取人员照片，无记录时返回空对象
        /// </summary>
        public NDBRecord_Model SelectEmployeePhotoInfo(string _WorkID, string conn)
        {
            // Every column, the image included, is fetched, and only the first matching row is
            // mapped.
            DataTable dt = GetDataTable(conn, string.Format("select * from {0} where WorkID = @WorkID", ConnectionString.TABEmployeePhotoInfo),
                new SqlParameter("@WorkID", _WorkID));
            NDBRecord_EmployeePhotoInfo model = new NDBRecord_EmployeePhotoInfo();
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                model.WorkID = row["WorkID"].ToString();
                model.WorkName = row["WorkName"].ToString();
                // The "as byte[]" conversion turns a NULL column (DBNull) into null instead of
                // throwing.
                model.ImgDATA = row["ImgDATA"] as byte[];
                model.NeedUpdateFlag = Convert.ToInt32(row["NeedUpdateFlag"]);
                model.CreatedTime = Convert.ToDateTime(row["CreatedTime"]);
            }
            return model;
        }
        #endregion

        #region 记录过滤或告警的图像
        /// <summary>
        /// 读取图像（同一编号取最新一条）到新的内存流，找到图像返回true
        /// </summary>
        public bool DownloadImage(string _imgID, ref MemoryStream _stream, string conn)
        {
            // Ordering by OnlyKey descending picks the most recently written row when several
            // share the id.
            DataTable dt = GetDataTable(conn, string.Format("select top 1 IMG_DATA from {0} where IMG_ID = @IMG_ID order by OnlyKey desc",
                ConnectionString.TABCardImage), new SqlParameter("@IMG_ID", _imgID));
            // A missing row and a NULL IMG_DATA both give null here, and both end in false.
            byte[] data = dt.Rows.Count > 0 ? dt.Rows[0][0] as byte[] : null;
            if (data == null)
            {
                // On false the caller's stream is left as it was.
                return false;
            }
            // On success the ref argument is replaced by a new stream over the bytes, positioned
            // at 0; any stream the caller passed in is not disposed here.
            _stream = new MemoryStream(data);
            return true;
        }

        /// <summary>
        /// 保存图像，同一编号的旧图像被替换
        /// </summary>
        public bool UploadImage(string _imgID, byte[] _imgData, string conn)
        {
            SqlParameter[] parameters = {
                new SqlParameter("@IMG_ID", _imgID),
                new SqlParameter("@IMG_DATA", SqlDbType.Image) { Value = FaceRecognitionDAL.SqlNull(_imgData) }
            };
            // The delete and the insert run in one batch text, so once the insert succeeds only
            // the new row remains for that id; the returned count sums both statements.
            return ExecuteSql(conn, string.Format(@"delete from {0} where IMG_ID = @IMG_ID;
                insert into {0} (IMG_ID, IMG_DATA) values (@IMG_ID, @IMG_DATA)", ConnectionString.TABCardImage), parameters);
        }

        public bool DeleteImage(string _imgID, string conn)
        {
            // Removes every row with the id, and returns false when none existed.
            return ExecuteSql(conn, string.Format("delete from {0} where IMG_ID = @IMG_ID", ConnectionString.TABCardImage),
                new SqlParameter("@IMG_ID", _imgID));
        }
        #endregion

        #region 语音权限相关
        /// <summary>
        /// 添加控制权限，工号已存在时更新
        /// </summary>
        public bool InsertPermission(NDBRecord_Model _permission, string conn)
        {
            NDBRecord_PermissionDistribution model = (NDBRecord_PermissionDistribution)_permission;
            // WorkID is the only key, so the upsert matches on it and writes it together with the
            // 28 flags.
            return UpsertFlags(ConnectionString.TABPermissionDistribution, model, conn, new SqlParameter("@WorkID", model.WorkID));
        }

        public DataTable SelectPermission(string _WorkID)
        {
            return GetDataTable(null, string.Format("select * from {0} where WorkID = @WorkID", ConnectionString.TABPermissionDistribution),
                new SqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// _perm 为权限列名（如 P1002），返回该权限为1的工号；未知列名返回空表
        /// </summary>
        public DataTable SelectWorkIDByPermisssion(string _perm)
        {
            // A column name can't be passed as a SQL parameter, so _perm is matched against the
            // fixed flag list before it is placed in the text; for example "P1002" passes, while
            // "WorkName" returns an empty table with no columns.
            if (!PermFlags.Contains(_perm))
            {
                return new DataTable();
            }
            // Flags are compared with the string '1'.
            return GetDataTable(null, string.Format("select WorkID from {0} where [{1}] = '1' order by WorkID", ConnectionString.TABPermissionDistribution, _perm));
        }

        /// <summary>
        /// 执行SQL语句，有受影响行返回true
        /// </summary>
        public bool RunSql(string sql, string conn)
        {
            // The text runs unchanged with no parameters; a select, or a statement that affects no
            // rows, returns false.
            return ExecuteSql(conn, sql);
        }

        /// <summary>
        /// 初始化职务的默认权限值，职务已存在时更新
        /// </summary>
        public bool InsertPermissionPreSet(NDBRecord_Model _permission, string conn)
        {
            NDBRecord_PermissionPreSet model = (NDBRecord_PermissionPreSet)_permission;
            // Only Duty is matched in the exists test and PermitRange is just written, so a second
            // call with the same Duty and a different PermitRange updates the existing row's range
            // instead of adding a row.
            return UpsertFlags(ConnectionString.TABPermissionPreset, model, conn,
                new SqlParameter("@Duty", model.Duty), new SqlParameter("@PermitRange", model.PermitRange));
        }

        public DataTable SelectPermissionPreSet(string _Duty)
        {
            return GetDataTable(null, string.Format("select * from {0} where Duty = @Duty", ConnectionString.TABPermissionPreset),
                new SqlParameter("@Duty", _Duty));
        }

        /// <summary>
        /// 人员细目各列的参数（插入与修改共用）
        /// </summary>
        private static SqlParameter[] EmployeeParameters(NDBRecord_EmployeeDetails model)
        {
            // InsertEmployeeDetails and UpdateEmployeeDetails both use this list; the update text
            // doesn't reference @CreateTime or @CreateMan, so those two values are sent but not
            // used there.
            return new SqlParameter[] {
                new SqlParameter("@WorkID", model.WorkID),
                new SqlParameter("@WorkName", model.WorkName),
                new SqlParameter("@Gender", model.Gender),
                new SqlParameter("@Email", model.Email),
                new SqlParameter("@Duty", model.Duty),
                new SqlParameter("@CreateTime", model.CreateTime),
                new SqlParameter("@Password", model.Password),
                new SqlParameter("@IfCheck", model.IfCheck),
                new SqlParameter("@Company", model.Company),
                new SqlParameter("@Management", model.Management),
                new SqlParameter("@Station", model.Station),
                new SqlParameter("@Class", model.Class),
                new SqlParameter("@PermitRange", model.PermitRange.ToString()),
                new SqlParameter("@CreateMan", model.CreateMan),
                new SqlParameter("@StarLevel", model.StarLevel)
            };
        }

        public bool InsertEmployeeDetails(NDBRecord_Model _permission, string conn)
        {
            NDBRecord_EmployeeDetails model = (NDBRecord_EmployeeDetails)_permission;
            // Unlike the photo and permission writes, there is no exists test here, so an existing
            // WorkID is not updated.
            return ExecuteSql(conn, string.Format(@"insert into {0} (WorkID, WorkName, Gender, Email, Duty, CreateTime, Password, IfCheck, Company, Management, Station, Class, PermitRange, CreateMan, StarLevel)
                values (@WorkID, @WorkName, @Gender, @Email, @Duty, @CreateTime, @Password, @IfCheck, @Company, @Management, @Station, @Class, @PermitRange, @CreateMan, @StarLevel)",
                ConnectionString.TABEmployeeDetails), EmployeeParameters(model));
        }

        public bool DelEmployeeDetails(string _WorkID, string conn)
        {
            // The count comes from @@ROWCOUNT, so true means an employee row itself was deleted,
            // whatever a trigger on the table does.
            return ExecuteSqlRowCount(conn, string.Format("delete from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// 按工号修改人员细目；创建时间与创建人保持不变
        /// </summary>
        public bool UpdateEmployeeDetails(NDBRecord_Model _updateModel, string conn)
        {
            NDBRecord_EmployeeDetails model = (NDBRecord_EmployeeDetails)_updateModel;
            // Returns false when no row has that WorkID, because the result is the @@ROWCOUNT of
            // this update.
            return ExecuteSqlRowCount(conn, string.Format(@"update {0} set WorkName=@WorkName, Gender=@Gender, Email=@Email, Duty=@Duty, Password=@Password, IfCheck=@IfCheck,
                Company=@Company, Management=@Management, Station=@Station, Class=@Class, PermitRange=@PermitRange, StarLevel=@StarLevel where WorkID = @WorkID",
                ConnectionString.TABEmployeeDetails), EmployeeParameters(model));
        }

        public DataTable SelectEmployeeDetails(string _WorkID)
        {
            return GetDataTable(null, string.Format("select * from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// 按电站查询选中（IfCheck = '1'）的用户
        /// </summary>
        public DataTable SelectEmployeeDetailsChecked(string _station)
        {
            // IfCheck is compared with the string '1', and the rows are ordered by WorkID.
            return GetDataTable(null, string.Format("select * from {0} where Station = @Station and IfCheck = '1' order by WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@Station", _station));
        }

        /// <summary>
        /// 查询单位人员信息，排除 state 为“离职”的人员
        /// </summary>
        public DataTable SelectEmployeeDetailsCheck(string Station)
        {
            // ISNULL maps a NULL state to '', so staff with no state are kept; without it, NULL <>
            // @left would evaluate to unknown and those rows would be dropped.
            return GetDataTable(null, string.Format("select * from {0} where Station = @Station and ISNULL(state, '') <> @left order by WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@Station", Station), new SqlParameter("@left", "离职"));
        }

        /// <summary>
        /// 查询有考核人员（IfCheck = '1'）的电站
        /// </summary>
        public DataTable SelectEmployeeStation()
        {
            // distinct gives one row per station, however many checked staff that station has.
            return GetDataTable(null, string.Format("select distinct Station from {0} where IfCheck = '1' order by Station", ConnectionString.TABEmployeeDetails));
        }

        /// <summary>
        /// 添加管理记录
        /// </summary>
        public bool InsertNote(NDBRecord_Model _note, string conn)
        {
            NDBRecord_NoteDetails model = (NDBRecord_NoteDetails)_note;
            SqlParameter[] parameters = {
                new SqlParameter("@NoteClass", model.NoteClass),
                new SqlParameter("@NoteDetail", model.NoteDetail),
                new SqlParameter("@NoteWorkID", model.NoteWorkID),
                new SqlParameter("@NoteTime", model.NoteTime),
                new SqlParameter("@state", model.state)
            };
            return ExecuteSql(conn, string.Format("insert into {0} (NoteClass, NoteDetail, NoteWorkID, NoteTime, state) values (@NoteClass, @NoteDetail, @NoteWorkID, @NoteTime, @state)",
                ConnectionString.TABNoteDeatils), parameters);
        }

        public DataTable SelectNote(string _WorkID)
        {
            // Notes are returned in NoteKey order.
            return GetDataTable(null, string.Format("select * from {0} where NoteWorkID = @WorkID order by NoteKey", ConnectionString.TABNoteDeatils),
                new SqlParameter("@WorkID", _WorkID));
        }

        public DataTable SelectNoteByKey(string NoteKey)
        {
            return GetDataTable(null, string.Format("select * from {0} where NoteKey = @NoteKey", ConnectionString.TABNoteDeatils),
                new SqlParameter("@NoteKey", NoteKey));
        }

        /// <summary>
        /// 查询人员管理范围：权限区域及所属公司、单位、电站、班组
        /// </summary>
        public DataTable SelectEmployeeDetailsRange(string _WorkID)
        {
            return GetDataTable(null, string.Format("select WorkID, PermitRange, Company, Management, Station, Class from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@WorkID", _WorkID));
        }

        public DataTable SelectEmployeePermitRange(string _WorkID)
        {
            return GetDataTable(null, string.Format("select PermitRange from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// 工号与密码一致时返回人员细目，否则返回null
        /// </summary>
        public DataTable CheckLogin(string _WorkID, string _PassWord)
        {
            // Both WorkID and Password must equal the stored values as SQL Server compares them
            // under the columns' collation.
            DataTable dt = GetDataTable(null, string.Format("select * from {0} where WorkID = @WorkID and Password = @Password", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@WorkID", _WorkID), new SqlParameter("@Password", _PassWord));
            // On no match this returns null rather than an empty table, so callers must test for
            // null.
            return dt.Rows.Count > 0 ? dt : null;
        }

        public bool InsertBehavior(NDBRecord_Model _Behavior, string conn)
        {
            NDBRecord_AccountBehavior model = (NDBRecord_AccountBehavior)_Behavior;
            SqlParameter[] parameters = {
                new SqlParameter("@BehaviorClass", model.BehaviorClass),
                new SqlParameter("@BehaviorDetail", model.BehaviorDetail),
                new SqlParameter("@WorkID", model.WorkID),
                new SqlParameter("@BehaviorTime", model.BehaviorTime)
            };
            return ExecuteSql(conn, string.Format("insert into {0} (BehaviorClass, BehaviorDetail, WorkID, BehaviorTime) values (@BehaviorClass, @BehaviorDetail, @WorkID, @BehaviorTime)",
                ConnectionString.TABAccountBehavior), parameters);
        }

        public bool SelectEmployeeWorkID(string _WorkID, string conn)
        {
            // A pure existence test; a blank conn means the default connection is used.
            return GetDataTable(conn, string.Format("select WorkID from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@WorkID", _WorkID)).Rows.Count > 0;
        }

        /// <summary>
        /// 将管理记录状态置为已处理（'1'）
        /// </summary>
        public bool UpdateNote(string NoteKey, string conn)
        {
            // When no row has the key, the method returns false.
            return ExecuteSql(conn, string.Format("update {0} set state = '1' where NoteKey = @NoteKey", ConnectionString.TABNoteDeatils),
                new SqlParameter("@NoteKey", NoteKey));
        }

        public bool UpdateRange(string _WorkID, string _range, string conn)
        {
            // Because the count comes from @@ROWCOUNT, false means no employee has that WorkID.
            return ExecuteSqlRowCount(conn, string.Format("update {0} set PermitRange = @range where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new SqlParameter("@WorkID", _WorkID), new SqlParameter("@range", _range));
        }

        /// <summary>
        /// 电站内 P1002 与 P1003 均为给定值的管理员工号与姓名
        /// </summary>
        public DataTable CheckEmployeeAdmin(string Station, string P1002, string P1003)
        {
            // The inner join drops staff who have no permission row, and the two flags are
            // compared as strings with the given values.
            return GetDataTable(null, string.Format(@"select d.WorkID, d.WorkName from {0} d inner join {1} p on p.WorkID = d.WorkID
                where d.Station = @Station and p.P1002 = @P1002 and p.P1003 = @P1003 order by d.WorkID", ConnectionString.TABEmployeeDetails, ConnectionString.TABPermissionDistribution),
                new SqlParameter("@Station", Station), new SqlParameter("@P1002", P1002), new SqlParameter("@P1003", P1003));
        }

        /// <summary>
        /// 单位内 PS002 为给定值的管理员工号与姓名
        /// </summary>
        public DataTable CheckManagementAdmin(string Management, string PS002)
        {
            // Uses the same join as CheckEmployeeAdmin, but filters on Management and PS002 alone.
            return GetDataTable(null, string.Format(@"select d.WorkID, d.WorkName from {0} d inner join {1} p on p.WorkID = d.WorkID
                where d.Management = @Management and p.PS002 = @PS002 order by d.WorkID", ConnectionString.TABEmployeeDetails, ConnectionString.TABPermissionDistribution),
                new SqlParameter("@Management", Management), new SqlParameter("@PS002", PS002));
        }

        /// <summary>
        /// 更新已有权限行的 P1002、P1003、PS002；无权限行时返回false
        /// </summary>
        public bool UpdateEmployeeAdmin(string _WorkID, string _P1002, string _P1003, string PS002, string conn)
        {
            return ExecuteSql(conn, string.Format("update {0} set P1002 = @P1002, P1003 = @P1003, PS002 = @PS002 where WorkID = @WorkID", ConnectionString.TABPermissionDistribution),
                new SqlParameter("@WorkID", _WorkID), new SqlParameter("@P1002", _P1002), new SqlParameter("@P1003", _P1003), new SqlParameter("@PS002", PS002));
        }

        public bool CheckServerWorkID(string _WorkID)
        {
            // Passes null, so the check always runs against the default connection string.
            return SelectEmployeeWorkID(_WorkID, null);
        }

        public bool InsertFailedSql(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            NDBRecord_FAILEDSQL model = (NDBRecord_FAILEDSQL)_NDBRecord_Model;
            SqlParameter[] parameters = {
                new SqlParameter("@Sql_IP", model.Sql_IP),
                new SqlParameter("@Sql_DBName", model.Sql_DBName),
                new SqlParameter("@Sql_DBUser", model.Sql_DBUser),
                new SqlParameter("@Sql_DBPassword", model.Sql_DBPassword),
                new SqlParameter("@Sql_StrDetail", model.Sql_StrDetail),
                new SqlParameter("@CreateDate", model.CreateDate)
            };
            // Stores the target server fields and the command text as one row, which
            // SelectFailedSql can find later.
            return ExecuteSql(conn, string.Format(@"insert into {0} (Sql_IP, Sql_DBName, Sql_DBUser, Sql_DBPassword, Sql_StrDetail, CreateDate)
                values (@Sql_IP, @Sql_DBName, @Sql_DBUser, @Sql_DBPassword, @Sql_StrDetail, @CreateDate)", ConnectionString.TABFailedSql), parameters);
        }

        /// <summary>
        /// 按 Sql_IP、Sql_DBName（null 不过滤）查询待执行命令语句，按写入顺序返回
        /// </summary>
        public DataTable SelectFailedSql(NDBQuery_Model _NDBQuery_Model, string conn)
        {
            NDBQuery_FAILEDSQL query = (NDBQuery_FAILEDSQL)_NDBQuery_Model;
            // Ordering by OnlyKey returns the oldest entry first, and each entry can then be
            // removed by its OnlyKey through DelFailedSql.
            return GetDataTable(conn, string.Format(@"select * from {0} where (@Sql_IP is null or Sql_IP = @Sql_IP)
                and (@Sql_DBName is null or Sql_DBName = @Sql_DBName) order by OnlyKey", ConnectionString.TABFailedSql),
                new SqlParameter("@Sql_IP", query.Sql_IP), new SqlParameter("@Sql_DBName", query.Sql_DBName));
        }

        public bool DelFailedSql(int OnlyKey, string conn)
        {
            // Deletes the entry with that OnlyKey, and returns false if it no longer exists.
            return ExecuteSql(conn, string.Format("delete from {0} where OnlyKey = @OnlyKey", ConnectionString.TABFailedSql),
                new SqlParameter("@OnlyKey", OnlyKey));
        }

        public DataTable RunSql_dt(string sql, string conn)
        {
            // Runs the text unchanged and returns its first result set.
            return GetDataTable(conn, sql);
        }

        public DataTable SelectModifyTime(string conn)
        {
            // Returns every row, each holding a table name and its ModifyTime.
            return GetDataTable(conn, string.Format("select TabName, ModifyTime from {0}", ConnectionString.TABTableModify));
        }
        #endregion

        #region 身份证附加信息
        /// <summary>
        /// 按卡号或工号（任一相符）查询绑定关系
        /// </summary>
        public DataTable SelectIDBinding(string CodeID, string WorkID, string conn)
        {
            // Because of the OR, the result can hold two different bindings: for example, with
            // card A bound to worker 1 and card B bound to worker 2, a call with CodeID A and
            // WorkID 2 returns both rows.
            return GetDataTable(conn, string.Format("select * from {0} where CodeID = @CodeID or WorkID = @WorkID", ConnectionString.TABIDBinding),
                new SqlParameter("@CodeID", CodeID), new SqlParameter("@WorkID", WorkID));
        }

        public bool RemoveIDBindingByWorkID(string work_id, string conn)
        {
            // Removes every binding of the worker, and returns true if at least one was removed.
            return ExecuteSqlRowCount(conn, string.Format("delete from {0} where WorkID = @WorkID", ConnectionString.TABIDBinding),
                new SqlParameter("@WorkID", work_id));
        }

        /// <summary>
        /// 按卡号（CodeID）解绑
        /// </summary>
        public bool RemoveIDBindingByCardID(string card_id, string conn)
        {
            // Follows the same @@ROWCOUNT rule as RemoveIDBindingByWorkID, keyed on the card
            // instead.
            return ExecuteSqlRowCount(conn, string.Format("delete from {0} where CodeID = @CodeID", ConnectionString.TABIDBinding),
                new SqlParameter("@CodeID", card_id));
        }

        public bool InsertIDBinding(string CodeID, string WorkID, string Station, string conn)
        {
            // Nothing here checks for an existing binding of the card or the worker before
            // inserting.
            return ExecuteSql(conn, string.Format("insert into {0} (CodeID, WorkID, Station) values (@CodeID, @WorkID, @Station)", ConnectionString.TABIDBinding),
                new SqlParameter("@CodeID", CodeID), new SqlParameter("@WorkID", WorkID), new SqlParameter("@Station", Station));
        }

        /// <summary>
        /// 将卡号改绑到另一工号
        /// </summary>
        public bool UpdateIDBinding(string CodeID, string WorkID, string conn)
        {
            // Returns false when the card has no binding; only WorkID changes, and Station keeps
            // its stored value.
            return ExecuteSqlRowCount(conn, string.Format("update {0} set WorkID = @WorkID where CodeID = @CodeID", ConnectionString.TABIDBinding),
                new SqlParameter("@CodeID", CodeID), new SqlParameter("@WorkID", WorkID));
        }

        /// <summary>
        /// 查询未绑定卡号的人员（Station 为空时查询全部）
        /// </summary>
        public DataTable SelectNoBinding(string Station, string conn)
        {
            // not exists keeps only staff with no binding row, and ISNULL(@Station, '') = '' turns
            // the station filter off for both NULL and an empty string.
            return GetDataTable(conn, string.Format(@"select d.WorkID, d.WorkName, d.Station from {0} d where not exists (select 1 from {1} b where b.WorkID = d.WorkID)
                and (ISNULL(@Station, '') = '' or d.Station = @Station) order by d.WorkID", ConnectionString.TABEmployeeDetails, ConnectionString.TABIDBinding),
                new SqlParameter("@Station", Station));
        }
        #endregion

        /// <summary>
        /// SQL Server 实例安装目录（注册表 Setup\SQLPath），对应 MySQL 的 @@basedir
        /// </summary>
        public string GetMySQLSetupPath(string conn)
        {
            // xp_instance_regread reads the registry key of the instance the connection points to;
            // a missing value leaves @path NULL, and ToString on that DBNull yields an empty
            // string.
            return GetDataTable(conn, @"declare @path nvarchar(512);
                exec master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE', N'Software\Microsoft\MSSQLServer\Setup', N'SQLPath', @path output;
                select @path").Rows[0][0].ToString();
        }
    }
}
