/*
 * Reads and writes MySQL tables for staff records, permission flags, card bindings, images, notes,
 * account actions and queued SQL statements. Each public method builds a SQL text with a table
 * name from ConnectionString and values as MySqlParameter objects. It then passes that text to one
 * of two helpers: GetDataTable for reads, which returns the first result table, or ExecuteSql for
 * writes, which reports whether any row was affected. Both helpers route the connection string
 * through ConnOrDefault, so callers may pass null or blank to use the default connection. The
 * permission distribution and preset tables share one list of flag columns, written by a
 * reflection-based upsert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using BIMS_DBA.Model;

namespace BIMS_DBA.DAL.MySql
{
    /// <summary>
    /// 权限与人员管理数据层（MySQL）
    /// </summary>
    public partial class PermissionDAL : BIMS_DBA.Interface.IPermission
    {
        /// <summary>
        /// 空连接字符串时使用 ConnectionString.connectionString
        /// </summary>
        private static string ConnOrDefault(string conn)
        {
            // IsNullOrWhiteSpace treats null, "" and "   " alike, so any of them selects the
            // default connection string; any other value is used exactly as given.
            return string.IsNullOrWhiteSpace(conn) ? ConnectionString.connectionString : conn;
        }

        /// <summary>
        /// 执行查询，返回第一个结果集
        /// </summary>
        private static DataTable GetDataTable(string conn, string sql, params MySqlParameter[] parameters)
        {
            // Only the first table of the returned dataset is kept, so each caller passes a single
            // query whose result set is what it needs; further result sets are dropped.
            return SqlHelper.ExecuteDataset(ConnOrDefault(conn), CommandType.Text, sql, parameters).Tables[0];
        }

        /// <summary>
        /// 执行命令，有受影响行时返回true
        /// </summary>
        private static bool ExecuteSql(string conn, string sql, params MySqlParameter[] parameters)
        {
            // A command that runs without error but touches no rows returns false, for example an
            // update whose WHERE clause matches no WorkID.
            return SqlHelper.ExecuteNonQuery(ConnOrDefault(conn), CommandType.Text, sql, parameters) > 0;
        }

        /// <summary>
        /// 权限分配表与权限预设表共有的28个权限标志列
        /// </summary>
        private static readonly string[] PermFlags = { "P1001", "P1002", "P1003", "P1004", "P1005",
            "P2001", "P2002", "P2003", "P2004", "P2005", "P2006",
            "P3001", "P3002", "P3003", "P3004", "P3005", "P3006", "P3007",
            "PS001", "PS002", "PS003", "PS004", "PS005", "PS006", "PS007", "PS008", "PS009", "PS010" };

        /// <summary>
        /// 写入键列与全部28个权限标志（读取方逐列转换为整数，不能留NULL），唯一键已存在时更新该行
        /// </summary>
        private static bool UpsertFlags(string table, object model, string conn, params MySqlParameter[] keys)
        {
            List<MySqlParameter> parameters = new List<MySqlParameter>(keys);
            // Each flag gets one parameter, so the SQL always carries all 28 flag columns plus the
            // key columns, and no flag is left out of an insert.
            foreach (string flag in PermFlags)
            {
                // The value is read through reflection from a public property named exactly like
                // the flag, e.g. "P1002"; if the model type has no such property, GetProperty
                // returns null and this line throws.
                parameters.Add(new MySqlParameter("@" + flag, model.GetType().GetProperty(flag).GetValue(model, null)));
            }
            // Column names are the parameter names without the leading '@', keys first. The
            // distribution table gets WorkID plus 28 flags (29 columns), and the preset table gets
            // Duty, PermitRange plus 28 flags (30 columns).
            string sql = UpsertSql(table, parameters.Select(p => p.ParameterName.Substring(1)).ToArray());
            return ExecuteSql(conn, sql, parameters.ToArray());
        }

        #region 身份证读卡器插入读卡记录
        /// <summary>
        /// 插入读卡记录（工号与卡号）
        /// </summary>
        public bool InsertWorkNumberCardInfo(NDBRecord_Model model, string conn)
        {
            // The cast throws InvalidCastException if the caller passes a different
            // NDBRecord_Model subtype.
            NDBRecord_WorkNumberCardInfo _model = (NDBRecord_WorkNumberCardInfo)model;
            MySqlParameter[] parameters = {
                new MySqlParameter("@WorkID", _model.WorkID),
                new MySqlParameter("@CardID", _model.CardID),
                new MySqlParameter("@CreatedTime", _model.CreatedTime)
            };
            return ExecuteSql(conn, string.Format("insert into {0} (WorkID, CardID, CreatedTime) values (@WorkID, @CardID, @CreatedTime)",
                ConnectionString.TABWorkNumberCardInfo), parameters);
        }

        /// <summary>
        /// 读取最新一条读卡记录，无记录时返回空对象
        /// </summary>
        public NDBRecord_Model SelectWorkNumberCardInfo(string conn)
        {
            // OnlyKey descending with limit 1 picks the row with the highest key, used here as the
            // newest card read.
            DataTable dt = GetDataTable(conn, string.Format("select WorkID, CardID, CreatedTime from {0} order by OnlyKey desc limit 1",
                ConnectionString.TABWorkNumberCardInfo));
            // The model is created before the query result is checked, so an empty table yields an
            // object with its properties left at their defaults instead of null.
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
            // Same cast rule as the card record: any other record subtype throws here.
            NDBRecord_EmployeePhotoInfo _model = (NDBRecord_EmployeePhotoInfo)model;
            MySqlParameter[] parameters = {
                new MySqlParameter("@WorkID", _model.WorkID),
                new MySqlParameter("@WorkName", _model.WorkName),
                new MySqlParameter("@ImgDATA", MySqlDbType.LongBlob) { Value = (object)_model.ImgDATA ?? DBNull.Value },
                new MySqlParameter("@NeedUpdateFlag", _model.NeedUpdateFlag),
                new MySqlParameter("@CreatedTime", _model.CreatedTime)
            };
            // The on duplicate key clause turns a second save for the same unique key into an
            // overwrite of name, image, flag and time instead of a failed insert.
            return ExecuteSql(conn, string.Format(@"insert into {0} (WorkID, WorkName, ImgDATA, NeedUpdateFlag, CreatedTime)
                values (@WorkID, @WorkName, @ImgDATA, @NeedUpdateFlag, @CreatedTime)
                on duplicate key update WorkName=@WorkName, ImgDATA=@ImgDATA, NeedUpdateFlag=@NeedUpdateFlag, CreatedTime=@CreatedTime",
                ConnectionString.TABEmployeePhotoInfo), parameters);
        }

        /// <summary>
        /// 按工号读取人员照片，无记录时返回空对象
        /// </summary>
        public NDBRecord_Model SelectEmployeePhotoInfo(string _WorkID, string conn)
        {
            DataTable dt = GetDataTable(conn, string.Format("select * from {0} where WorkID = @WorkID", ConnectionString.TABEmployeePhotoInfo),
                new MySqlParameter("@WorkID", _WorkID));
            NDBRecord_EmployeePhotoInfo model = new NDBRecord_EmployeePhotoInfo();
            if (dt.Rows.Count > 0)
            {
                // Only the first row is read; with no match the returned model keeps its default
                // values.
                DataRow row = dt.Rows[0];
                model.WorkID = row["WorkID"].ToString();
                model.WorkName = row["WorkName"].ToString();
                // The "as" cast yields null when the column is NULL (DBNull), so a stored empty
                // image reaches the caller as a null array.
                model.ImgDATA = row["ImgDATA"] as byte[];
                // Convert.ToInt32 accepts the numeric or string value the driver returns; a NULL
                // in this column would throw.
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
            // If several rows share one IMG_ID, the one with the highest OnlyKey is returned.
            DataTable dt = GetDataTable(conn, string.Format("select IMG_DATA from {0} where IMG_ID = @IMG_ID order by OnlyKey desc limit 1",
                ConnectionString.TABCardImage), new MySqlParameter("@IMG_ID", _imgID));
            // Both a missing row and a NULL IMG_DATA end up as a null array, so both give false
            // below.
            byte[] data = dt.Rows.Count > 0 ? dt.Rows[0][0] as byte[] : null;
            if (data == null)
            {
                return false;
            }
            // The caller's stream reference is replaced only on success; on failure the stream
            // passed in by ref stays as it was.
            _stream = new MemoryStream(data);
            return true;
        }

        /// <summary>
        /// 保存图像，同一编号的旧图像被替换
        /// </summary>
        public bool UploadImage(string _imgID, byte[] _imgData, string conn)
        {
            // A null image array is stored as NULL through DBNull, so the row is still written.
            MySqlParameter[] parameters = {
                new MySqlParameter("@IMG_ID", _imgID),
                new MySqlParameter("@IMG_DATA", MySqlDbType.LongBlob) { Value = (object)_imgData ?? DBNull.Value }
            };
            // Delete and insert are sent as one command text, so the delete runs first and any
            // earlier rows for this IMG_ID are removed before the new one is added.
            return ExecuteSql(conn, string.Format(@"delete from {0} where IMG_ID = @IMG_ID;
                insert into {0} (IMG_ID, IMG_DATA) values (@IMG_ID, @IMG_DATA)", ConnectionString.TABCardImage), parameters);
        }

        /// <summary>
        /// Removes every row with the given IMG_ID; returns false when none existed.
        /// </summary>
        public bool DeleteImage(string _imgID, string conn)
        {
            return ExecuteSql(conn, string.Format("delete from {0} where IMG_ID = @IMG_ID", ConnectionString.TABCardImage),
                new MySqlParameter("@IMG_ID", _imgID));
        }
        #endregion

        #region 语音权限相关
        /// <summary>
        /// 添加控制权限，工号已存在时更新
        /// </summary>
        public bool InsertPermission(NDBRecord_Model _permission, string conn)
        {
            // Same cast rule; the model must also expose every flag in PermFlags as a property for
            // UpsertFlags.
            NDBRecord_PermissionDistribution model = (NDBRecord_PermissionDistribution)_permission;
            // WorkID is the only key column, so the existing permission row of that employee is
            // the one updated.
            return UpsertFlags(ConnectionString.TABPermissionDistribution, model, conn, new MySqlParameter("@WorkID", model.WorkID));
        }

        /// <summary>
        /// Reads on the default connection; returns all permission columns for one employee, an
        /// empty table if there is no row.
        /// </summary>
        public DataTable SelectPermission(string _WorkID)
        {
            return GetDataTable(null, string.Format("select * from {0} where WorkID = @WorkID", ConnectionString.TABPermissionDistribution),
                new MySqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// _perm 为权限列名（如 P1002），返回该权限为1的工号；未知列名返回空表
        /// </summary>
        public DataTable SelectWorkIDByPermisssion(string _perm)
        {
            // The name is written into the SQL as a column, because identifiers cannot be
            // parameters, so only the 28 listed names get through. Contains compares exactly, so
            // "p1002" is rejected and returns an empty table with no columns.
            if (!PermFlags.Contains(_perm))
            {
                return new DataTable();
            }
            // Flags are compared with the string '1', so only rows holding that value are listed,
            // sorted by WorkID.
            return GetDataTable(null, string.Format("select WorkID from {0} where {1} = '1' order by WorkID", ConnectionString.TABPermissionDistribution, _perm));
        }

        /// <summary>
        /// 执行SQL语句，有受影响行返回true
        /// </summary>
        public bool RunSql(string sql, string conn)
        {
            // No parameters are passed, so the statement must be complete text; a valid statement
            // that changes no rows still returns false.
            return ExecuteSql(conn, sql);
        }

        /// <summary>
        /// 初始化职务的默认权限值，职务已存在时更新
        /// </summary>
        public bool InsertPermissionPreSet(NDBRecord_Model _permission, string conn)
        {
            // Presets are keyed by both Duty and PermitRange, so these two values are written as
            // columns in front of the flags.
            NDBRecord_PermissionPreSet model = (NDBRecord_PermissionPreSet)_permission;
            return UpsertFlags(ConnectionString.TABPermissionPreset, model, conn,
                new MySqlParameter("@Duty", model.Duty), new MySqlParameter("@PermitRange", model.PermitRange));
        }

        /// <summary>
        /// Matches on Duty only, so presets stored for several PermitRange values of one duty all
        /// come back.
        /// </summary>
        public DataTable SelectPermissionPreSet(string _Duty)
        {
            return GetDataTable(null, string.Format("select * from {0} where Duty = @Duty", ConnectionString.TABPermissionPreset),
                new MySqlParameter("@Duty", _Duty));
        }

        /// <summary>
        /// 人员细目各列的参数（插入与修改共用）
        /// </summary>
        private static MySqlParameter[] EmployeeParameters(NDBRecord_EmployeeDetails model)
        {
            // Builds all 15 parameters for both insert and update; the update text never
            // references @CreateTime or @CreateMan, so those values are passed but left unused
            // there.
            return new MySqlParameter[] {
                new MySqlParameter("@WorkID", model.WorkID),
                new MySqlParameter("@WorkName", model.WorkName),
                new MySqlParameter("@Gender", model.Gender),
                new MySqlParameter("@Email", model.Email),
                new MySqlParameter("@Duty", model.Duty),
                new MySqlParameter("@CreateTime", model.CreateTime),
                new MySqlParameter("@Password", model.Password),
                new MySqlParameter("@IfCheck", model.IfCheck),
                new MySqlParameter("@Company", model.Company),
                new MySqlParameter("@Management", model.Management),
                new MySqlParameter("@Station", model.Station),
                new MySqlParameter("@Class", model.Class),
                new MySqlParameter("@PermitRange", model.PermitRange.ToString()),
                new MySqlParameter("@CreateMan", model.CreateMan),
                new MySqlParameter("@StarLevel", model.StarLevel)
            };
        }

        /// <summary>
        /// Plain insert with no duplicate handling; a second insert for a WorkID that is a unique
        /// key fails in the database instead of updating.
        /// </summary>
        public bool InsertEmployeeDetails(NDBRecord_Model _permission, string conn)
        {
            NDBRecord_EmployeeDetails model = (NDBRecord_EmployeeDetails)_permission;
            return ExecuteSql(conn, string.Format(@"insert into {0} (WorkID, WorkName, Gender, Email, Duty, CreateTime, Password, IfCheck, Company, Management, Station, Class, PermitRange, CreateMan, StarLevel)
                values (@WorkID, @WorkName, @Gender, @Email, @Duty, @CreateTime, @Password, @IfCheck, @Company, @Management, @Station, @Class, @PermitRange, @CreateMan, @StarLevel)",
                ConnectionString.TABEmployeeDetails), EmployeeParameters(model));
        }

        /// <summary>
        /// Deletes only the detail row; permission rows, bindings and notes for the same WorkID are
        /// left in their own tables.
        /// </summary>
        public bool DelEmployeeDetails(string _WorkID, string conn)
        {
            return ExecuteSql(conn, string.Format("delete from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// 按工号修改人员细目；创建时间与创建人保持不变
        /// </summary>
        public bool UpdateEmployeeDetails(NDBRecord_Model _updateModel, string conn)
        {
            // Returns false when no detail row has the given WorkID; this method does not insert
            // one.
            NDBRecord_EmployeeDetails model = (NDBRecord_EmployeeDetails)_updateModel;
            return ExecuteSql(conn, string.Format(@"update {0} set WorkName=@WorkName, Gender=@Gender, Email=@Email, Duty=@Duty, Password=@Password, IfCheck=@IfCheck,
                Company=@Company, Management=@Management, Station=@Station, Class=@Class, PermitRange=@PermitRange, StarLevel=@StarLevel where WorkID = @WorkID",
                ConnectionString.TABEmployeeDetails), EmployeeParameters(model));
        }

        /// <summary>
        /// Returns every detail column for one WorkID on the default connection.
        /// </summary>
        public DataTable SelectEmployeeDetails(string _WorkID)
        {
            return GetDataTable(null, string.Format("select * from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// 按电站查询选中（IfCheck = '1'）的用户
        /// </summary>
        public DataTable SelectEmployeeDetailsChecked(string _station)
        {
            // IfCheck is compared with the string '1'; rows with any other value or NULL are left
            // out.
            return GetDataTable(null, string.Format("select * from {0} where Station = @Station and IfCheck = '1' order by WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@Station", _station));
        }

        /// <summary>
        /// 查询单位人员信息，排除 state 为“离职”的人员
        /// </summary>
        public DataTable SelectEmployeeDetailsCheck(string Station)
        {
            // IFNULL maps a NULL state to '', so staff with no state are kept; a plain NULL <>
            // '离职' test would be NULL and drop those rows.
            return GetDataTable(null, string.Format("select * from {0} where Station = @Station and IFNULL(state, '') <> @left order by WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@Station", Station), new MySqlParameter("@left", "离职"));
        }

        /// <summary>
        /// 查询有考核人员（IfCheck = '1'）的电站
        /// </summary>
        public DataTable SelectEmployeeStation()
        {
            // distinct gives each station once, however many checked staff it has.
            return GetDataTable(null, string.Format("select distinct Station from {0} where IfCheck = '1' order by Station", ConnectionString.TABEmployeeDetails));
        }

        /// <summary>
        /// 添加管理记录
        /// </summary>
        public bool InsertNote(NDBRecord_Model _note, string conn)
        {
            // Same cast rule as the other insert methods.
            NDBRecord_NoteDetails model = (NDBRecord_NoteDetails)_note;
            MySqlParameter[] parameters = {
                new MySqlParameter("@NoteClass", model.NoteClass),
                new MySqlParameter("@NoteDetail", model.NoteDetail),
                new MySqlParameter("@NoteWorkID", model.NoteWorkID),
                new MySqlParameter("@NoteTime", model.NoteTime),
                new MySqlParameter("@state", model.state)
            };
            // The state value comes from the model; UpdateNote later sets it to '1'.
            return ExecuteSql(conn, string.Format("insert into {0} (NoteClass, NoteDetail, NoteWorkID, NoteTime, state) values (@NoteClass, @NoteDetail, @NoteWorkID, @NoteTime, @state)",
                ConnectionString.TABNoteDeatils), parameters);
        }

        /// <summary>
        /// Notes come back in NoteKey order for one employee's WorkID (NoteWorkID).
        /// </summary>
        public DataTable SelectNote(string _WorkID)
        {
            return GetDataTable(null, string.Format("select * from {0} where NoteWorkID = @WorkID order by NoteKey", ConnectionString.TABNoteDeatils),
                new MySqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// The key is passed as a string; MySQL converts it when comparing with the key column.
        /// </summary>
        public DataTable SelectNoteByKey(string NoteKey)
        {
            return GetDataTable(null, string.Format("select * from {0} where NoteKey = @NoteKey", ConnectionString.TABNoteDeatils),
                new MySqlParameter("@NoteKey", NoteKey));
        }

        /// <summary>
        /// 查询人员管理范围：权限区域及所属公司、单位、电站、班组
        /// </summary>
        public DataTable SelectEmployeeDetailsRange(string _WorkID)
        {
            // Selects just the scope columns instead of the whole row.
            return GetDataTable(null, string.Format("select WorkID, PermitRange, Company, Management, Station, Class from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// Returns a one-column table; it is empty when the WorkID is unknown.
        /// </summary>
        public DataTable SelectEmployeePermitRange(string _WorkID)
        {
            return GetDataTable(null, string.Format("select PermitRange from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@WorkID", _WorkID));
        }

        /// <summary>
        /// 工号与密码一致时返回人员细目，否则返回null
        /// </summary>
        public DataTable CheckLogin(string _WorkID, string _PassWord)
        {
            // Both WorkID and Password must match the stored values exactly.
            DataTable dt = GetDataTable(null, string.Format("select * from {0} where WorkID = @WorkID and Password = @Password", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@WorkID", _WorkID), new MySqlParameter("@Password", _PassWord));
            // With no matching row, null is returned instead of an empty table, so callers must
            // test for null, not Rows.Count.
            return dt.Rows.Count > 0 ? dt : null;
        }

        /// <summary>
        /// Logs one account action; the cast requires an NDBRecord_AccountBehavior.
        /// </summary>
        public bool InsertBehavior(NDBRecord_Model _Behavior, string conn)
        {
            NDBRecord_AccountBehavior model = (NDBRecord_AccountBehavior)_Behavior;
            MySqlParameter[] parameters = {
                new MySqlParameter("@BehaviorClass", model.BehaviorClass),
                new MySqlParameter("@BehaviorDetail", model.BehaviorDetail),
                new MySqlParameter("@WorkID", model.WorkID),
                new MySqlParameter("@BehaviorTime", model.BehaviorTime)
            };
            return ExecuteSql(conn, string.Format("insert into {0} (BehaviorClass, BehaviorDetail, WorkID, BehaviorTime) values (@BehaviorClass, @BehaviorDetail, @WorkID, @BehaviorTime)",
                ConnectionString.TABAccountBehavior), parameters);
        }

        /// <summary>
        /// Existence check: true when at least one detail row has this WorkID on the given or
        /// default connection.
        /// </summary>
        public bool SelectEmployeeWorkID(string _WorkID, string conn)
        {
            return GetDataTable(conn, string.Format("select WorkID from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@WorkID", _WorkID)).Rows.Count > 0;
        }

        /// <summary>
        /// 将管理记录状态置为已处理（'1'）
        /// </summary>
        public bool UpdateNote(string NoteKey, string conn)
        {
            // Affects every row with this NoteKey; returns false when the key is not found.
            return ExecuteSql(conn, string.Format("update {0} set state = '1' where NoteKey = @NoteKey", ConnectionString.TABNoteDeatils),
                new MySqlParameter("@NoteKey", NoteKey));
        }

        /// <summary>
        /// The range string is written as given, with no conversion; false when the WorkID has no
        /// detail row.
        /// </summary>
        public bool UpdateRange(string _WorkID, string _range, string conn)
        {
            return ExecuteSql(conn, string.Format("update {0} set PermitRange = @range where WorkID = @WorkID", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@WorkID", _WorkID), new MySqlParameter("@range", _range));
        }

        /// <summary>
        /// 电站内 P1002 与 P1003 均为给定值的管理员工号与姓名
        /// </summary>
        public DataTable CheckEmployeeAdmin(string Station, string P1002, string P1003)
        {
            // The inner join drops staff who have no row in the permission table, whatever their
            // station.
            return GetDataTable(null, string.Format(@"select d.WorkID, d.WorkName from {0} d inner join {1} p on p.WorkID = d.WorkID
                where d.Station = @Station and p.P1002 = @P1002 and p.P1003 = @P1003 order by d.WorkID", ConnectionString.TABEmployeeDetails, ConnectionString.TABPermissionDistribution),
                new MySqlParameter("@Station", Station), new MySqlParameter("@P1002", P1002), new MySqlParameter("@P1003", P1003));
        }

        /// <summary>
        /// 单位内 PS002 为给定值的管理员工号与姓名
        /// </summary>
        public DataTable CheckManagementAdmin(string Management, string PS002)
        {
            // Same join rule: only staff with a permission row can match.
            return GetDataTable(null, string.Format(@"select d.WorkID, d.WorkName from {0} d inner join {1} p on p.WorkID = d.WorkID
                where d.Management = @Management and p.PS002 = @PS002 order by d.WorkID", ConnectionString.TABEmployeeDetails, ConnectionString.TABPermissionDistribution),
                new MySqlParameter("@Management", Management), new MySqlParameter("@PS002", PS002));
        }

        /// <summary>
        /// 更新已有权限行的 P1002、P1003、PS002；无权限行时返回false
        /// </summary>
        public bool UpdateEmployeeAdmin(string _WorkID, string _P1002, string _P1003, string PS002, string conn)
        {
            // This is an update only; for an employee with no permission row, nothing changes and
            // the result is false. InsertPermission creates such a row.
            return ExecuteSql(conn, string.Format("update {0} set P1002 = @P1002, P1003 = @P1003, PS002 = @PS002 where WorkID = @WorkID", ConnectionString.TABPermissionDistribution),
                new MySqlParameter("@WorkID", _WorkID), new MySqlParameter("@P1002", _P1002), new MySqlParameter("@P1003", _P1003), new MySqlParameter("@PS002", PS002));
        }

        /// <summary>
        /// Same check as SelectEmployeeWorkID, always on the default connection.
        /// </summary>
        public bool CheckServerWorkID(string _WorkID)
        {
            return SelectEmployeeWorkID(_WorkID, null);
        }

        /// <summary>
        /// Stores one SQL text together with the target server, database and login it was meant
        /// for, so it can be read back with SelectFailedSql.
        /// </summary>
        public bool InsertFailedSql(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            NDBRecord_FAILEDSQL model = (NDBRecord_FAILEDSQL)_NDBRecord_Model;
            MySqlParameter[] parameters = {
                new MySqlParameter("@Sql_IP", model.Sql_IP),
                new MySqlParameter("@Sql_DBName", model.Sql_DBName),
                new MySqlParameter("@Sql_DBUser", model.Sql_DBUser),
                new MySqlParameter("@Sql_DBPassword", model.Sql_DBPassword),
                new MySqlParameter("@Sql_StrDetail", model.Sql_StrDetail),
                new MySqlParameter("@CreateDate", model.CreateDate)
            };
            // Plain insert; each call adds a row even for an identical statement.
            return ExecuteSql(conn, string.Format(@"insert into {0} (Sql_IP, Sql_DBName, Sql_DBUser, Sql_DBPassword, Sql_StrDetail, CreateDate)
                values (@Sql_IP, @Sql_DBName, @Sql_DBUser, @Sql_DBPassword, @Sql_StrDetail, @CreateDate)", ConnectionString.TABFailedSql), parameters);
        }

        /// <summary>
        /// 按 Sql_IP、Sql_DBName（null 不过滤）查询待执行命令语句，按写入顺序返回
        /// </summary>
        public DataTable SelectFailedSql(NDBQuery_Model _NDBQuery_Model, string conn)
        {
            NDBQuery_FAILEDSQL query = (NDBQuery_FAILEDSQL)_NDBQuery_Model;
            // A null parameter makes "@x is null" true, so that filter is skipped. Example: Sql_IP
            // null and Sql_DBName "db1" returns rows for db1 from every IP, while both null
            // returns the whole table.
            return GetDataTable(conn, string.Format(@"select * from {0} where (@Sql_IP is null or Sql_IP = @Sql_IP)
                and (@Sql_DBName is null or Sql_DBName = @Sql_DBName) order by OnlyKey", ConnectionString.TABFailedSql),
                new MySqlParameter("@Sql_IP", query.Sql_IP), new MySqlParameter("@Sql_DBName", query.Sql_DBName));
        }

        /// <summary>
        /// Deletes one queued row by its OnlyKey, the key returned in SelectFailedSql rows.
        /// </summary>
        public bool DelFailedSql(int OnlyKey, string conn)
        {
            return ExecuteSql(conn, string.Format("delete from {0} where OnlyKey = @OnlyKey", ConnectionString.TABFailedSql),
                new MySqlParameter("@OnlyKey", OnlyKey));
        }

        /// <summary>
        /// Runs caller-supplied SQL with no parameters and returns its first result table.
        /// </summary>
        public DataTable RunSql_dt(string sql, string conn)
        {
            return GetDataTable(conn, sql);
        }

        /// <summary>
        /// Returns every row of the modify-time table, one per TabName.
        /// </summary>
        public DataTable SelectModifyTime(string conn)
        {
            return GetDataTable(conn, string.Format("select TabName, ModifyTime from {0}", ConnectionString.TABTableModify));
        }
        #endregion

        #region 身份证附加信息
        /// <summary>
        /// 按卡号或工号（任一相符）查询绑定关系
        /// </summary>
        public DataTable SelectIDBinding(string CodeID, string WorkID, string conn)
        {
            // The OR means one call can return two different rows, one bound to the card and
            // another bound to the employee; a null argument makes its side of the OR never true.
            return GetDataTable(conn, string.Format("select * from {0} where CodeID = @CodeID or WorkID = @WorkID", ConnectionString.TABIDBinding),
                new MySqlParameter("@CodeID", CodeID), new MySqlParameter("@WorkID", WorkID));
        }

        /// <summary>
        /// Removes every binding of the employee; false when none exist.
        /// </summary>
        public bool RemoveIDBindingByWorkID(string work_id, string conn)
        {
            return ExecuteSql(conn, string.Format("delete from {0} where WorkID = @WorkID", ConnectionString.TABIDBinding),
                new MySqlParameter("@WorkID", work_id));
        }

        /// <summary>
        /// 按卡号（CodeID）解绑
        /// </summary>
        public bool RemoveIDBindingByCardID(string card_id, string conn)
        {
            // Removes every row with the given CodeID; false when that card has no binding.
            return ExecuteSql(conn, string.Format("delete from {0} where CodeID = @CodeID", ConnectionString.TABIDBinding),
                new MySqlParameter("@CodeID", card_id));
        }

        /// <summary>
        /// Plain insert with no check for an existing card or employee binding; SelectIDBinding can
        /// be used to look for one first.
        /// </summary>
        public bool InsertIDBinding(string CodeID, string WorkID, string Station, string conn)
        {
            return ExecuteSql(conn, string.Format("insert into {0} (CodeID, WorkID, Station) values (@CodeID, @WorkID, @Station)", ConnectionString.TABIDBinding),
                new MySqlParameter("@CodeID", CodeID), new MySqlParameter("@WorkID", WorkID), new MySqlParameter("@Station", Station));
        }

        /// <summary>
        /// 将卡号改绑到另一工号
        /// </summary>
        public bool UpdateIDBinding(string CodeID, string WorkID, string conn)
        {
            // Only the WorkID changes; the Station stored with the binding stays as it was, and
            // the result is false when the card is not bound.
            return ExecuteSql(conn, string.Format("update {0} set WorkID = @WorkID where CodeID = @CodeID", ConnectionString.TABIDBinding),
                new MySqlParameter("@CodeID", CodeID), new MySqlParameter("@WorkID", WorkID));
        }

        /// <summary>
        /// 查询未绑定卡号的人员（Station 为空时查询全部）
        /// </summary>
        public DataTable SelectNoBinding(string Station, string conn)
        {
            // The not exists subquery keeps staff with no binding row. IFNULL(@Station, '') = ''
            // turns both null and "" into no station filter, so Station "" lists all stations
            // while "A" lists only station A.
            return GetDataTable(conn, string.Format(@"select d.WorkID, d.WorkName, d.Station from {0} d where not exists (select 1 from {1} b where b.WorkID = d.WorkID)
                and (IFNULL(@Station, '') = '' or d.Station = @Station) order by d.WorkID", ConnectionString.TABEmployeeDetails, ConnectionString.TABIDBinding),
                new MySqlParameter("@Station", Station));
        }
        #endregion

        /// <summary>
        /// MySQL 安装目录（@@basedir）
        /// </summary>
        public string GetMySQLSetupPath(string conn)
        {
            // Reads the server variable @@basedir; the query always yields one row, so Rows[0][0]
            // is its value as a string.
            return GetDataTable(conn, "select @@basedir").Rows[0][0].ToString();
        }
    }
}
