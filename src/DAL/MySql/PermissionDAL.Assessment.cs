/*
 * MySQL data access for staff grading: one assessment table per employee, named by check_prefix
 * plus the WorkID, plus grading standards and their frame details, ID cards, units, lookup tables,
 * collector monitoring tables and inspection records. Query objects are turned into SQL by filter
 * helpers. Each filter whose flag is on appends a condition with numbered parameters to shared
 * lists, and WhereText joins the conditions with and. Inserts, upserts and updates are built from
 * arrays of column names whose entries must match the model's property names, because the values
 * are read by reflection. Paged reads return one page of rows together with the total row count
 * from a single command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using BIMS_DBA.Model;

namespace BIMS_DBA.DAL.MySql
{
    /// <summary>
    /// 权限与人员管理数据层（MySQL）：考核、标准、单位、选项、监控与稽查记录
    /// </summary>
    public partial class PermissionDAL
    {
        #region 辅助方法
        /// <summary>
        /// 考核表 Check_&lt;WorkID&gt; 的列（NDBRecord_HARFSObjectAssessment 中除 OnlyKey、WorkID 外的属性）
        /// </summary>
        private static readonly string[] AssessColumns = { "Name", "ServerIP", "DeviceIP", "ChannelID", "RoadID",
            "RecordPath", "CapturePath", "RecordTime", "TotalScore", "SmileScoreBefore", "IsStandard", "StandardScore",
            "avg_BottomLipAngle", "max_BottomLipAngle", "min_BottomLipAngle", "avg_LipRatio", "max_LipRatio", "min_LipRatio",
            "say_NiHao", "say_XieXie", "say_ZaiJian", "minParam", "maxParam", "avgParam",
            "ADDItem1", "ADDItem2", "ADDItem3", "ADDItem4", "ADDItem5", "FileHasDelete", "guId", "hitWorkID" };

        /// <summary>
        /// 分页查询员工考核记录、人员基本信息的每页条数
        /// </summary>
        private const int PageRows = 20;

        /// <summary>
        /// 反引号引用标识符，内部反引号加倍
        /// </summary>
        private static string Quote(string name)
        {
            // Example: a`b becomes `a``b`, and null becomes the empty identifier ``. Because
            // WorkID reaches table names through here, every character of it stays inside one
            // identifier.
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// 员工考核表名 Check_&lt;WorkID&gt;
        /// </summary>
        private static string CheckTable(string WorkID)
        {
            // The prefix and the WorkID are joined before quoting, so the whole table name sits
            // inside a single pair of backquotes.
            return Quote(ConnectionString.check_prefix + WorkID);
        }

        /// <summary>
        /// use 为真时加入过滤条件 condition（{0}、{1} 为各值的参数名）
        /// </summary>
        private static void Filter(List<string> where, List<MySqlParameter> ps, bool use, string condition, params object[] values)
        {
            // The caller has already evaluated values, but when use is false nothing is added to
            // either list.
            if (!use)
                return;
            // Names continue from the current size of ps: if ps already holds 2 parameters and two
            // values come in, they become @p2 and @p3. ToArray fixes these names before AddRange
            // grows ps; a lazily evaluated sequence would read the larger count.
            string[] names = values.Select((v, i) => "@p" + (ps.Count + i)).ToArray();
            // The string[] of names is passed as the format arguments, so {0} becomes names[0],
            // {1} becomes names[1], and so on.
            ps.AddRange(values.Select((v, i) => new MySqlParameter(names[i], v)));
            where.Add(string.Format(condition, names));
        }

        private static string WhereText(List<string> where)
        {
            // An empty list yields no where clause, so the statement matches every row; two
            // conditions yield " where A = @p0 and B = @p1".
            return where.Count > 0 ? " where " + string.Join(" and ", where) : "";
        }

        /// <summary>
        /// limit @limit 的参数，n 不大于0时不限
        /// </summary>
        private static MySqlParameter Limit(int n)
        {
            // Zero or a negative count becomes int.MaxValue, which removes any practical cap:
            // Limit(0) and Limit(-1) return every row, and Limit(5) returns at most 5.
            return new MySqlParameter("@limit", n > 0 ? n : int.MaxValue);
        }

        /// <summary>
        /// 模型同名属性的参数
        /// </summary>
        private static List<MySqlParameter> ModelParameters(object model, params string[] columns)
        {
            // Every column name must be a public property of the model's runtime type; for an
            // unknown name GetProperty returns null and the call throws. The parameter @Name
            // carries model.Name, and so on.
            return columns.Select(c => new MySqlParameter("@" + c, model.GetType().GetProperty(c).GetValue(model))).ToList();
        }

        private static string InsertSql(string table, params string[] columns)
        {
            // Example: table t with columns A and B gives "insert into t (A, B) values (@A, @B)",
            // which matches the names ModelParameters produces.
            return string.Format("insert into {0} ({1}) values (@{2})", table, string.Join(", ", columns), string.Join(", @", columns));
        }

        /// <summary>
        /// 插入，唯一键重复时改写其余列
        /// </summary>
        private static string UpsertSql(string table, params string[] columns)
        {
            // Every listed column, key columns included, is overwritten with the new values when
            // the insert hits a duplicate key, e.g. "on duplicate key update A = VALUES(A), B =
            // VALUES(B)". Which key counts is defined by the table, not by this code.
            return InsertSql(table, columns) + " on duplicate key update " + string.Join(", ", columns.Select(c => c + " = VALUES(" + c + ")"));
        }

        /// <summary>
        /// 返回 from 中第 pageIndex 页（从0开始，pageSize 不大于0时全部），total 为总条数
        /// </summary>
        private static DataTable SelectPage(string conn, string from, string order, List<MySqlParameter> ps, int pageIndex, int pageSize, ref int total)
        {
            // The offset is pageIndex times pageSize, so page 2 with 20 rows per page starts at
            // row 40. A pageSize of 0 or less gives offset 0, and Limit then makes the page
            // unbounded.
            ps.Add(new MySqlParameter("@offset", pageSize > 0 ? pageIndex * pageSize : 0));
            ps.Add(Limit(pageSize));
            // Both statements share the same from text, which may already end in a where clause,
            // and the same parameters. The first counts every matching row regardless of paging;
            // the second returns only the page.
            DataSet ds = SqlHelper.ExecuteDataset(conn, CommandType.Text, string.Format("select count(*) from {0}; select * from {0} order by {1} limit @offset, @limit", from, order), ps.ToArray());
            // The count comes from the first result table and the rows from the second, in the
            // order the two statements were sent.
            total = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            return ds.Tables[1];
        }

        private static DataTable SelectAll(string table, string conn)
        {
            // The table name goes into the text unquoted; the shown callers pass ConnectionString
            // table-name fields. Every table read this way needs an OnlyKey column.
            return GetDataTable(conn, string.Format("select * from {0} order by OnlyKey", table));
        }

        /// <summary>
        /// 考核记录的过滤条件（NDBQuery_HARFSObjectAssessment）：OnlyKey、ChannelID 为-1及空串不过滤，
        /// bUse 标志打开时按记录时间、每日有效时段、IsStandard 过滤，FileHasDelete 非0时过滤
        /// </summary>
        private static List<string> AssessFilters(NDBQuery_Model _QueryModel, List<MySqlParameter> ps)
        {
            // The cast throws if another query type is passed, so every caller of AssessFilters
            // must supply an NDBQuery_HARFSObjectAssessment.
            NDBQuery_HARFSObjectAssessment q = (NDBQuery_HARFSObjectAssessment)_QueryModel;
            List<string> where = new List<string>();
            // OnlyKey and ChannelID use -1 to mean no filter, so 0 is compared like any other
            // value.
            Filter(where, ps, q.OnlyKey != -1, "OnlyKey = {0}", q.OnlyKey);
            Filter(where, ps, !string.IsNullOrEmpty(q.ServerIP), "ServerIP = {0}", q.ServerIP);
            Filter(where, ps, !string.IsNullOrEmpty(q.DeviceIP), "DeviceIP = {0}", q.DeviceIP);
            Filter(where, ps, q.ChannelID != -1, "ChannelID = {0}", q.ChannelID);
            // between includes both ends; if recordTime1 is later than recordTime2, nothing
            // matches.
            Filter(where, ps, q.bUseDateTime, "RecordTime between {0} and {1}", q.recordTime1, q.recordTime2);
            // Only the time-of-day parts are compared, so 08:00 to 18:00 keeps records in that
            // daily window on every date. A window that crosses midnight, such as 22:00 to 06:00,
            // matches nothing, because between needs the lower bound first.
            Filter(where, ps, q.bUseValidDateTime, "TIME(RecordTime) between {0} and {1}", q.validDateTime1.TimeOfDay, q.validDateTime2.TimeOfDay);
            Filter(where, ps, q.bUseStandardFlag, "IsStandard = {0}", q.IsStandard);
            // Because 0 turns this filter off, asking for FileHasDelete 0 returns rows with any
            // FileHasDelete value.
            Filter(where, ps, q.FileHasDelete != 0, "FileHasDelete = {0}", q.FileHasDelete);
            // The query field guid is compared against the table column guId.
            Filter(where, ps, !string.IsNullOrEmpty(q.guid), "guId = {0}", q.guid);
            return where;
        }

        #endregion

        #region 人员定级
        /// <summary>
        /// 给新员工增加考核表 Check_&lt;WorkID&gt; 及其索引触发器；表存在即返回true
        /// </summary>
        public bool AddEmployeeAssessTable(string newWorkID, string conn)
        {
            // The resolved conn is used for the DDL, for reading the database name passed to
            // trigger creation, and for the final existence check.
            conn = ConnOrDefault(conn);
            // CREATE TABLE IF NOT EXISTS makes repeat calls leave an existing table and its rows
            // as they are, and the method still returns true. TotalScore defaults to -1, which the
            // TotalScore > 0 condition in CreateAssessReport leaves out.
            SqlHelper.ExecuteNonQuery(conn, CommandType.Text, string.Format(@"CREATE TABLE IF NOT EXISTS {0} (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`Name` VARCHAR (100) NULL,
	`ServerIP` VARCHAR (50) NULL,
	`DeviceIP` VARCHAR (50) NULL,
	`ChannelID` INT NOT NULL DEFAULT 0,
	`RoadID` INT NOT NULL DEFAULT 0,
	`RecordPath` VARCHAR (500) NULL,
	`CapturePath` VARCHAR (500) NULL,
	`RecordTime` datetime NULL,
	`TotalScore` INT NOT NULL DEFAULT -1,
	`SmileScoreBefore` INT NOT NULL DEFAULT -1,
	`IsStandard` INT NOT NULL DEFAULT 0,
	`StandardScore` INT NOT NULL DEFAULT 0,
	`avg_BottomLipAngle` FLOAT NOT NULL DEFAULT 0,
	`max_BottomLipAngle` FLOAT NOT NULL DEFAULT 0,
	`min_BottomLipAngle` FLOAT NOT NULL DEFAULT 0,
	`avg_LipRatio` FLOAT NOT NULL DEFAULT 0,
	`max_LipRatio` FLOAT NOT NULL DEFAULT 0,
	`min_LipRatio` FLOAT NOT NULL DEFAULT 0,
	`say_NiHao` INT NOT NULL DEFAULT -1,
	`say_XieXie` INT NOT NULL DEFAULT -1,
	`say_ZaiJian` INT NOT NULL DEFAULT -1,
	`minParam` FLOAT NOT NULL DEFAULT 0,
	`maxParam` FLOAT NOT NULL DEFAULT 0,
	`avgParam` FLOAT NOT NULL DEFAULT 0,
	`ADDItem1` INT NOT NULL DEFAULT 0,
	`ADDItem2` INT NOT NULL DEFAULT 0,
	`ADDItem3` INT NOT NULL DEFAULT 0,
	`ADDItem4` INT NOT NULL DEFAULT 0,
	`ADDItem5` INT NOT NULL DEFAULT 0,
	`FileHasDelete` INT NOT NULL DEFAULT 0,
	`guId` VARCHAR (64) NULL,
	`hitWorkID` VARCHAR (128) NULL,
	PRIMARY KEY (`OnlyKey`),
	INDEX `IX_RecordTime` (`RecordTime`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;", CheckTable(newWorkID)));
            // 触发器的返回值不可靠（DDL 不影响行），以表是否存在为准
            ConnectionString.CreateTrggerForEMCheck(new MySqlConnectionStringBuilder(conn).Database, newWorkID, conn);
            // The raw, unquoted name is passed because information_schema stores table names
            // without backquotes.
            return TableIsExistByTableName(ConnectionString.check_prefix + newWorkID, conn);
        }

        /// <summary>
        /// 删除员工考核表（触发器随表删除）及其索引行；表原本存在返回true
        /// </summary>
        public bool DelEmployeeAssessTable(string newWorkID, string conn)
        {
            conn = ConnOrDefault(conn);
            // When the assessment table is absent, the method returns before touching the index
            // table, so index rows for that WorkID stay.
            if (!TableIsExistByTableName(ConnectionString.check_prefix + newWorkID, conn))
                return false;
            // Both statements go in one command. The index table name is wrapped in backquotes
            // here, and its emp_id column is matched against the WorkID.
            SqlHelper.ExecuteNonQuery(conn, CommandType.Text, string.Format("DROP TABLE {0}; DELETE FROM `{1}` WHERE emp_id = @WorkID;",
                CheckTable(newWorkID), ConnectionString.TABAssessIndex), new MySqlParameter("@WorkID", newWorkID));
            return true;
        }

        /// <summary>
        /// 查询员工考核记录（NDBQuery_HARFSObjectAssessment），按 OnlyKey 排序
        /// </summary>
        public DataTable SelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            // With a default query there is no where clause, and every record of that employee
            // comes back.
            string strSql = string.Format("select * from {0}{1} order by OnlyKey", CheckTable(WorkID), WhereText(AssessFilters(_QueryModel, ps)));
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 分页查询员工考核记录：每页 PageRows 条，pageIndex 从0开始
        /// </summary>
        public DataTable SelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn, ref int totalCount, int pageIndex = 0)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            string from = CheckTable(WorkID) + WhereText(AssessFilters(_QueryModel, ps));
            // totalCount receives the number of matches across all pages. For example, pageIndex 3
            // uses offset 60 and limit 20, which gives rows 61 to 80.
            return SelectPage(ConnOrDefault(conn), from, "OnlyKey", ps, pageIndex, PageRows, ref totalCount);
        }

        /// <summary>
        /// 随机列出最多 RandomNum 条符合条件的考核记录，RandomNum 为0列出全部
        /// </summary>
        public DataTable SelectRandomNumEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, int RandomNum, string conn)
        {
            // @limit is added first, so the filter parameters start at @p1; the names differ, so
            // nothing clashes. RandomNum 10 gives up to 10 random rows, while 0 gives all rows in
            // random order.
            List<MySqlParameter> ps = new List<MySqlParameter> { Limit(RandomNum) };
            // ORDER BY RAND() sorts the whole filtered set on every call, so the cost grows with
            // the number of matching rows.
            string strSql = string.Format("select * from {0}{1} order by RAND() limit @limit", CheckTable(WorkID), WhereText(AssessFilters(_QueryModel, ps)));
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 条件查询再加调用方的 SQL 条件 add_condition_filter，最多 count 条（count 不大于0不限）
        /// </summary>
        public DataTable ReSelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string add_condition_filter, int count, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter> { Limit(count) };
            List<string> where = AssessFilters(_QueryModel, ps);
            if (!string.IsNullOrWhiteSpace(add_condition_filter))
                where.Add("(" + add_condition_filter + ")");
            string strSql = string.Format("select * from {0}{1} order by OnlyKey limit @limit", CheckTable(WorkID), WhereText(where));
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 插入员工考核记录（NDBRecord_HARFSObjectAssessment），触发器更新索引表
        /// </summary>
        public bool InsertEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn)
        {
            NDBRecord_HARFSObjectAssessment model = (NDBRecord_HARFSObjectAssessment)_NDBRecord_Model;
            // OnlyKey is not in the column list, so AUTO_INCREMENT assigns it; every other column
            // takes the model's value, even where the model holds a default.
            string strSql = InsertSql(CheckTable(WorkID), AssessColumns);
            return ExecuteSql(conn, strSql, ModelParameters(model, AssessColumns).ToArray());
        }

        /// <summary>
        /// 用记录的全部列更新符合条件的考核记录
        /// </summary>
        public bool UpdateEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, NDBQuery_Model _QueryModel, string conn)
        {
            NDBRecord_HARFSObjectAssessment model = (NDBRecord_HARFSObjectAssessment)_NDBRecord_Model;
            // The 32 model parameters go into ps first, so the filter parameters from
            // AssessFilters start at @p32.
            List<MySqlParameter> ps = ModelParameters(model, AssessColumns);
            // All 32 columns are set from the model; with a default query there is no where
            // clause, so every row of the table receives the same values.
            string strSql = string.Format("update {0} set {1}{2}", CheckTable(WorkID),
                string.Join(", ", AssessColumns.Select(c => c + " = @" + c)), WhereText(AssessFilters(_QueryModel, ps)));
            return ExecuteSql(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 删除符合条件的考核记录（无条件时删除全部）
        /// </summary>
        public bool DelEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            // The filters are the same as in SelectEmployeeAssess, so a select with the same query
            // shows exactly which rows will be removed.
            string strSql = string.Format("delete from {0}{1}", CheckTable(WorkID), WhereText(AssessFilters(_QueryModel, ps)));
            return ExecuteSql(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// fieldName 列在符合条件记录上的平均值（四舍五入取整，无记录为0）
        /// </summary>
        public int AvgValueOfEmployeeAssess(string fieldName, NDBQuery_Model _QueryModel, string WorkID, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            // fieldName is quoted as an identifier, so it can only name a column. AVG over no rows
            // is NULL, which IFNULL turns into 0. ROUND without digits rounds to a whole number:
            // for an integer column, an average of 82.5 gives 83.
            string strSql = string.Format("select IFNULL(ROUND(AVG({0})), 0) from {1}{2}", Quote(fieldName), CheckTable(WorkID), WhereText(AssessFilters(_QueryModel, ps)));
            // The result is a single row with a single cell; Convert.ToInt32 accepts whichever
            // numeric type the server returns for it.
            return Convert.ToInt32(GetDataTable(conn, strSql, ps.ToArray()).Rows[0][0]);
        }

        #endregion

        #region 定级管理与考证
        /// <summary>
        /// 标准表头中除 WorkID 外可写的列
        /// </summary>
        private static readonly string[] StandardColumns = { "Name", "A0", "A1", "A2", "A3", "A4", "AddItem1", "AddItem2" };

        /// <summary>
        /// 人员基本信息的表及过滤条件（NDBQuery_HARFSObjectBaseInfo）
        /// </summary>
        private static string BaseInfoFrom(NDBQuery_Model _QueryModel, List<MySqlParameter> ps)
        {
            // The cast requires an NDBQuery_HARFSObjectBaseInfo. The query's Name is compared
            // against the WorkName column, and ManageMent against Management.
            NDBQuery_HARFSObjectBaseInfo q = (NDBQuery_HARFSObjectBaseInfo)_QueryModel;
            List<string> where = new List<string>();
            Filter(where, ps, q.OnlyKey != -1, "OnlyKey = {0}", q.OnlyKey);
            Filter(where, ps, !string.IsNullOrEmpty(q.WorkID), "WorkID = {0}", q.WorkID);
            Filter(where, ps, !string.IsNullOrEmpty(q.Name), "WorkName = {0}", q.Name);
            Filter(where, ps, !string.IsNullOrEmpty(q.Station), "Station = {0}", q.Station);
            Filter(where, ps, !string.IsNullOrEmpty(q.ManageMent), "Management = {0}", q.ManageMent);
            Filter(where, ps, !string.IsNullOrEmpty(q.IfCheck), "IfCheck = {0}", q.IfCheck);
            // The returned text is the table name plus its where clause. It serves as the from
            // part both for the plain select and for the count and page statements in SelectPage.
            return ConnectionString.TABEmployeeDetails + WhereText(where);
        }

        /// <summary>
        /// 以 details 替换该人员的标准帧明细
        /// </summary>
        private static void ReplaceStandardDetails(List<NDBRecord_STD_HARFS_Detail> details, string WorkID, string conn)
        {
            // The batch starts with the delete, so every old detail for the WorkID goes before any
            // new one is inserted; an empty list leaves only the delete.
            List<MySqlParameter> ps = new List<MySqlParameter> { new MySqlParameter("@WorkID", WorkID) };
            StringBuilder strSql = new StringBuilder(string.Format("delete from {0} where WorkID = @WorkID;", ConnectionString.TABEmployeeStandardDetail));
            // A null details list throws here, before any statement is sent.
            for (int i = 0; i < details.Count; i++)
            {
                // Each entry gets its own parameter names carrying its index, so entry 0 uses @c0,
                // @b0, @l0, @d0 and @f0, while @WorkID is shared by every insert.
                strSql.AppendFormat(" insert into {0} (WorkID, CapturePath, BotAngle, LipRatio, DesiredScore, FrameIndex) values (@WorkID, @c{1}, @b{1}, @l{1}, @d{1}, @f{1});", ConnectionString.TABEmployeeStandardDetail, i);
                ps.AddRange(new[] { new MySqlParameter("@c" + i, details[i].CapturePath), new MySqlParameter("@b" + i, details[i].BotAngle),
                    new MySqlParameter("@l" + i, details[i].LipRatio), new MySqlParameter("@d" + i, details[i].DesiredScore), new MySqlParameter("@f" + i, details[i].FrameIndex) });
            }
            // The delete and all the inserts are sent as one command text.
            SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), ps.ToArray());
        }

        /// <summary>
        /// 查询人员基本信息（NDBQuery_HARFSObjectBaseInfo，null 或空串不过滤）
        /// </summary>
        public DataTable SelectEmployeeBaseInfo(NDBQuery_Model _QueryModel, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            // With an all-empty query, every staff row comes back.
            string strSql = "select * from " + BaseInfoFrom(_QueryModel, ps) + " order by OnlyKey";
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 分页查询人员基本信息：每页 PageRows 条，pageIndex 从0开始
        /// </summary>
        public DataTable SelectEmployeeBaseInfo(NDBQuery_Model _QueryModel, string conn, ref int totalCount, int pageIndex = 0)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            // The filters are the same as in the unpaged version; pageIndex 0 returns the first 20
            // rows.
            return SelectPage(ConnOrDefault(conn), BaseInfoFrom(_QueryModel, ps), "OnlyKey", ps, pageIndex, PageRows, ref totalCount);
        }

        /// <summary>
        /// 全部考核标准（查询类为默认值，不作过滤）
        /// </summary>
        public DataTable SelectHarfsStandard(NDBQuery_Model _QueryModel, string conn)
        {
            // _QueryModel is not read; every standard header is returned.
            return GetDataTable(conn, string.Format("select * from {0} order by OnlyKey", ConnectionString.TABEmployeeStandard));
        }

        /// <summary>
        /// A null or empty work_id returns every employee's details. Ordering by WorkID and then
        /// FrameIndex keeps each employee's frames together and in order.
        /// </summary>
        public DataTable SelectHarfsStandardDetail(string work_id, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            List<string> where = new List<string>();
            Filter(where, ps, !string.IsNullOrEmpty(work_id), "WorkID = {0}", work_id);
            string strSql = string.Format("select * from {0}{1} order by WorkID, FrameIndex", ConnectionString.TABEmployeeStandardDetail, WhereText(where));
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 修改标准表头（按 WorkID），并以 DetailList 替换其标准帧明细
        /// </summary>
        public bool UpdateEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn)
        {
            NDBRecord_STD_HARFS model = (NDBRecord_STD_HARFS)_NDBRecord_Model;
            // The eight StandardColumns become @Name, @A0 to @A4, @AddItem1 and @AddItem2, all
            // read from the model. @WorkID comes from the argument rather than from model.WorkID,
            // so the caller decides which row is updated.
            List<MySqlParameter> ps = ModelParameters(model, StandardColumns);
            ps.Add(new MySqlParameter("@WorkID", WorkID));
            string strSql = string.Format("update {0} set {1} where WorkID = @WorkID", ConnectionString.TABEmployeeStandard, string.Join(", ", StandardColumns.Select(c => c + " = @" + c)));
            // The details are replaced only when ExecuteSql reports success for the header update.
            if (!ExecuteSql(conn, strSql, ps.ToArray()))
                return false;
            ReplaceStandardDetails(model.DetailList, WorkID, ConnOrDefault(conn));
            return true;
        }

        /// <summary>
        /// 添加标准表头及其 DetailList 明细
        /// </summary>
        public bool InsertEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            NDBRecord_STD_HARFS model = (NDBRecord_STD_HARFS)_NDBRecord_Model;
            // WorkID is put in front of StandardColumns, so the insert has nine columns and the
            // key is taken from model.WorkID.
            string[] columns = new[] { "WorkID" }.Concat(StandardColumns).ToArray();
            bool rlt = ExecuteSql(conn, InsertSql(ConnectionString.TABEmployeeStandard, columns), ModelParameters(model, columns).ToArray());
            // The details are replaced whatever the value of rlt, and the returned value reflects
            // only the header insert.
            ReplaceStandardDetails(model.DetailList, model.WorkID, ConnOrDefault(conn));
            return rlt;
        }

        /// <summary>
        /// 删除人员的标准表头及明细
        /// </summary>
        public bool DeleteEmployeeStandard(string work_id, string conn)
        {
            bool rlt = ExecuteSql(conn, string.Format("delete from {0} where WorkID = @WorkID", ConnectionString.TABEmployeeStandard), new MySqlParameter("@WorkID", work_id));
            // An empty list turns ReplaceStandardDetails into a plain delete of that WorkID's
            // details; this also runs whatever the value of rlt.
            ReplaceStandardDetails(new List<NDBRecord_STD_HARFS_Detail>(), work_id, ConnOrDefault(conn));
            return rlt;
        }

        /// <summary>
        /// 当前库中是否存在该表
        /// </summary>
        public bool TableIsExistByTableName(String _tableName, string conn)
        {
            // Only base tables in the connection's current database count, so a view with the same
            // name or a table in another schema gives false. The name is compared as given,
            // without quotes.
            return GetDataTable(conn,
                "SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @name AND TABLE_TYPE = 'BASE TABLE'",
                new MySqlParameter("@name", _tableName)).Rows.Count > 0;
        }

        #endregion

        #region 身份证卡片信息
        /// <summary>
        /// 证件过滤条件（NDBQuery_CardDetail）
        /// </summary>
        private static List<string> CardFilters(NDBQuery_Model _QueryModel, List<MySqlParameter> ps)
        {
            // If both fields are empty, the list is empty: the select then returns every card,
            // while the delete refuses to run.
            NDBQuery_CardDetail q = (NDBQuery_CardDetail)_QueryModel;
            List<string> where = new List<string>();
            Filter(where, ps, !string.IsNullOrEmpty(q.CardID), "CardID = {0}", q.CardID);
            Filter(where, ps, !string.IsNullOrEmpty(q.WorkID), "WorkID = {0}", q.WorkID);
            return where;
        }

        /// <summary>
        /// 查询证件（NDBQuery_CardDetail，空串不过滤）
        /// </summary>
        public DataTable SelectEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            string strSql = string.Format("select * from {0}{1} order by OnlyKey", ConnectionString.TABCardDetail, WhereText(CardFilters(_QueryModel, ps)));
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 为人员办理证件：按 CardID 新增或改写（NDBRecord_CardDetail）
        /// </summary>
        public bool UpdateEmployeeCardInfo(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            string[] columns = { "CardID", "WorkID", "StationName", "RegisterTime" };
            // The four names must match NDBRecord_CardDetail properties; on a duplicate key, all
            // four columns take the new values.
            return ExecuteSql(conn, UpsertSql(ConnectionString.TABCardDetail, columns),
                ModelParameters((NDBRecord_CardDetail)_NDBRecord_Model, columns).ToArray());
        }

        /// <summary>
        /// 为人员销证：按 CardID/WorkID 删除；两者皆空不删除
        /// </summary>
        public bool DelEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            List<string> where = CardFilters(_QueryModel, ps);
            // Without this check, an empty filter would produce an unconditional delete of every
            // card.
            if (where.Count == 0)
                return false;
            string strSql = string.Format("delete from {0}{1}", ConnectionString.TABCardDetail, WhereText(where));
            return ExecuteSql(conn, strSql, ps.ToArray());
        }

        #endregion

        #region 生成考核报表数据统计
        /// <summary>
        /// 考核定级报表：每个参与考核人员的平均分（向上取整）、记录数与最后记录时间
        /// </summary>
        public DataTable CreateAssessReport(NDBQuery_Model _QueryModel, string station, string con)
        {
            // The connection is resolved once and reused for the staff query and for every
            // per-employee query. For the station value "A;B", the text ";A;B;" contains ";A;", so
            // staff at station A match, while staff at "AB" do not.
            string conn = ConnOrDefault(con);
            // 参与考核（IfCheck = '1'）且有考核表的人员；站点条件同 EmployeeDAL.GetAssessReport：空或“不限”为全部，可含多个站点
            DataTable dt = SqlHelper.ExecuteDataset(conn, CommandType.Text, string.Format(@"select d.WorkID, d.WorkName, d.Management, d.Duty, d.Station, d.Class,
0 as AvgScore, 0 as RecordNum, CAST(NULL AS DATETIME) as FinalTime from {0} d
join information_schema.TABLES t on t.TABLE_SCHEMA = DATABASE() and t.TABLE_NAME = CONCAT(@prefix, d.WorkID)
where d.IfCheck = '1' and (d.Station = @station or @station = '不限' or INSTR(CONCAT(';', @station, ';'), CONCAT(';', d.Station, ';')) > 0) order by d.OnlyKey", ConnectionString.TABEmployeeDetails),
                new MySqlParameter("@prefix", ConnectionString.check_prefix), new MySqlParameter("@station", string.IsNullOrEmpty(station) ? "不限" : station)).Tables[0];
            // A separate query runs against each listed employee's own table, so N employees cost
            // N + 1 round trips.
            foreach (DataRow row in dt.Rows)
            {
                // 只统计已评分（TotalScore > 0）的记录
                List<MySqlParameter> ps = new List<MySqlParameter>();
                // A new ps for each row restarts the parameter names at @p0; the same query model
                // filters every employee's table.
                List<string> where = AssessFilters(_QueryModel, ps);
                where.Add("TotalScore > 0");
                // CEILING rounds up, so an average of 82.1 becomes 83. With no scored records, AVG
                // is NULL and becomes 0, COUNT is 0 and MAX(RecordTime) stays NULL.
                DataRow stats = SqlHelper.ExecuteDataset(conn, CommandType.Text, string.Format("select IFNULL(CEILING(AVG(TotalScore)), 0), COUNT(*), MAX(RecordTime) from {0}{1}",
                    CheckTable(row["WorkID"].ToString()), WhereText(where)), ps.ToArray()).Tables[0].Rows[0];
                row["AvgScore"] = stats[0];
                row["RecordNum"] = stats[1];
                // The placeholder columns were selected as 0 and as a NULL cast to DATETIME, so
                // the result table already has typed slots for these values, including a NULL
                // final time.
                row["FinalTime"] = stats[2];
            }
            return dt;
        }

        #endregion

        #region 单位管理
        /// <summary>
        /// 查询单位，名称为空时查询全部
        /// </summary>
        public DataTable SelectManagement(string ManageName)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            List<string> where = new List<string>();
            Filter(where, ps, !string.IsNullOrEmpty(ManageName), "ManageName = {0}", ManageName);
            string strSql = string.Format("select * from {0}{1} order by OnlyKey", ConnectionString.TABManagement, WhereText(where));
            // This reads through ConnectionString.connectionString rather than a conn argument, so
            // it uses whichever connection string was set last.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql, ps.ToArray()).Tables[0];
        }

        /// <summary>
        /// 更新单位的站点列表，单位不存在则新增
        /// </summary>
        public bool UpdateManagement(string ManageName, string StationList, string conn)
        {
            MySqlParameter[] parameters = { new MySqlParameter("@ManageName", ManageName), new MySqlParameter("@StationList", StationList) };
            // On a duplicate key, StationList is overwritten, so the new list replaces the stored
            // one instead of being added to it.
            return ExecuteSql(conn, UpsertSql(ConnectionString.TABManagement, "ManageName", "StationList"), parameters);
        }

        public bool DelManagement(string ManageName, string conn)
        {
            // Every row with that name is removed; a null name matches nothing, because = NULL is
            // never true.
            return ExecuteSql(conn, string.Format("delete from {0} where ManageName = @ManageName", ConnectionString.TABManagement),
                new MySqlParameter("@ManageName", ManageName));
        }

        #endregion

        #region 基本信息维护表
        /// <summary>
        /// The three lookup readers differ only in the table name, and each returns the whole table
        /// ordered by OnlyKey.
        /// </summary>
        public DataTable SelectDuty(string conn)
        {
            return SelectAll(ConnectionString.TABDutyInfo, conn);
        }

        public DataTable SelectClassGroup(string conn)
        {
            return SelectAll(ConnectionString.TABClassGroupInfo, conn);
        }

        public DataTable SelectStation(string conn)
        {
            return SelectAll(ConnectionString.TABStationInfo, conn);
        }

        public DataTable SelectStationIPByName(string stationName, string conn)
        {
            // Several stations with the same name give several rows, and an unknown name gives an
            // empty table.
            return GetDataTable(conn, string.Format("select StationIP from {0} where StationName = @StationName", ConnectionString.TABStationInfo),
                new MySqlParameter("@StationName", stationName));
        }

        #endregion

        #region 视频备案表、RT 数据库远程IP表
        /// <summary>
        /// 查询视频备案（NDBQuery_STDVideoFileBackup）
        /// </summary>
        public DataTable SelectSTDVideoFileBackup(NDBQuery_Model _QueryModel, string conn)
        {
            NDBQuery_STDVideoFileBackup q = (NDBQuery_STDVideoFileBackup)_QueryModel;
            List<MySqlParameter> ps = new List<MySqlParameter>();
            List<string> where = new List<string>();
            Filter(where, ps, !string.IsNullOrEmpty(q.cCode), "cCode = {0}", q.cCode);
            Filter(where, ps, !string.IsNullOrEmpty(q.WorkID), "WorkID = {0}", q.WorkID);
            // Flag uses -1 to mean no filter, while cCode and WorkID are skipped when null or
            // empty.
            Filter(where, ps, q.Flag != -1, "Flag = {0}", q.Flag);
            string strSql = string.Format("select * from {0}{1} order by OnlyKey", ConnectionString.TABSTDVideoFileBackup, WhereText(where));
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 人员到过的站点（RT表）的 IP
        /// </summary>
        public DataTable SelectEmployeeStationRT(string WorkID, string conn)
        {
            // RT 表只记站点名称，StationIP 取自站点表
            string strSql = string.Format(@"select distinct s.StationIP from {0} r join {1} s on s.StationName = r.StationName
where r.WorkID = @WorkID order by s.StationIP", ConnectionString.TABEmployeeStationRT, ConnectionString.TABStationInfo);
            // distinct returns a station IP once, however many RT rows point to it. RT rows whose
            // StationName has no match in the station table drop out of the inner join.
            return GetDataTable(conn, strSql, new MySqlParameter("@WorkID", WorkID));
        }

        #endregion

        #region 采集存储 采集查询
        /// <summary>
        /// 监控表按 NDBQuery_ServerMonitor 中 columns 同名字段过滤并分页
        /// </summary>
        private static DataTable SelectMonitor(string table, NDBQuery_Model _QueryModel, string conn, ref int total, params string[] columns)
        {
            NDBQuery_ServerMonitor q = (NDBQuery_ServerMonitor)_QueryModel;
            List<MySqlParameter> ps = new List<MySqlParameter>();
            List<string> where = new List<string>();
            foreach (string c in columns)
            {
                // Each name is looked up as a public field of NDBQuery_ServerMonitor and cast to
                // string, and the same name goes unquoted into the condition. It must therefore be
                // a string field of the query and also a column of the table.
                string value = (string)typeof(NDBQuery_ServerMonitor).GetField(c).GetValue(q);
                Filter(where, ps, !string.IsNullOrEmpty(value), c + " = {0}", value);
            }
            // PageIndex and PageSize come from the query itself; a PageSize of 0 or less returns
            // every row.
            return SelectPage(ConnOrDefault(conn), table + WhereText(where), "OnlyKey", ps, q.PageIndex, q.PageSize, ref total);
        }

        /// <summary>
        /// 写入场景的一项状态（status 列、其 Descb 列与时间列）；分析文本写入场景的 Descb，为 null 时不改
        /// </summary>
        private static bool UpdateSceneStatus(string status, string time, string _uniqueID, int _status, string descb, string analysisTxt, string conn)
        {
            MySqlParameter[] parameters = { new MySqlParameter("@UniqueID", _uniqueID), new MySqlParameter("@status", _status),
                new MySqlParameter("@descb", descb), new MySqlParameter("@analysisTxt", analysisTxt) };
            // The status column name also builds its description column's name: SerialPortStatus
            // writes SerialPortStatusDescb. The time column is set from the server clock, and
            // IFNULL keeps the old Descb when analysisTxt is null.
            string strSql = string.Format("update {0} set {1} = @status, {1}Descb = @descb, {2} = NOW(), Descb = IFNULL(@analysisTxt, Descb) where UniqueID = @UniqueID",
                ConnectionString.TABServerMonitorStationScene, status, time);
            return ExecuteSql(conn, strSql, parameters);
        }

        /// <summary>
        /// 创建采集回采表 TR2_EMCHECKDETAILS：待截图的考核记录（WorkID + Check_ 表中的 OnlyKey）
        /// </summary>
        public void CreateTR2EmcheckTB(string conn)
        {
            // IF NOT EXISTS makes repeat calls leave the table as it is. The key is WorkID plus
            // OnlyKey because each employee's assessment table numbers its rows separately, so the
            // same OnlyKey can occur for different employees.
            SqlHelper.ExecuteNonQuery(ConnOrDefault(conn), CommandType.Text, string.Format(@"CREATE TABLE IF NOT EXISTS `{0}` (
	`WorkID` VARCHAR (128) NOT NULL,
	`OnlyKey` INT NOT NULL,
	`SceneViewID` INT NOT NULL DEFAULT 0,
	`RecordTime` datetime NULL,
	`RecordPath` VARCHAR (500) NULL,
	`CapturePath` VARCHAR (500) NULL,
	PRIMARY KEY (`WorkID`, `OnlyKey`),
	INDEX `IX_RecordTime` (`RecordTime`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;", ConnectionString.TABTR2EmCheckDetails));
        }

        /// <summary>
        /// 抓取要截图的数据（NDBQuery_HARFSObjectAssessment2），跳过 SkipOnlyKeyList；count 不大于0不限条数
        /// </summary>
        public DataTable SelectNeedCaptureAssessRecord(NDBQuery_Model _QueryModel, string conn, int count = -1)
        {
            NDBQuery_HARFSObjectAssessment2 q = (NDBQuery_HARFSObjectAssessment2)_QueryModel;
            // @limit is added before the filters, so the filter parameters start at @p1.
            List<MySqlParameter> ps = new List<MySqlParameter> { Limit(count) };
            List<string> where = new List<string>();
            Filter(where, ps, !string.IsNullOrEmpty(q.WorkID), "WorkID = {0}", q.WorkID);
            Filter(where, ps, q.OnlyKey != -1, "OnlyKey = {0}", q.OnlyKey);
            // DateTime.MinValue means unset for both bounds, so either bound can be used alone.
            Filter(where, ps, q.StartDate != DateTime.MinValue, "RecordTime >= {0}", q.StartDate);
            Filter(where, ps, q.EndDate != DateTime.MinValue, "RecordTime <= {0}", q.EndDate);
            Filter(where, ps, q.SceneViewID != 0, "SceneViewID = {0}", q.SceneViewID);
            // A null list is treated as empty. Each skipped key adds its own <> condition, so keys
            // 5 and 9 add two conditions with two parameters.
            foreach (int key in q.SkipOnlyKeyList ?? new List<int>())
                Filter(where, ps, true, "OnlyKey <> {0}", key);
            // The oldest RecordTime comes first, with ties broken by OnlyKey.
            string strSql = string.Format("select * from `{0}`{1} order by RecordTime, OnlyKey limit @limit", ConnectionString.TABTR2EmCheckDetails, WhereText(where));
            return GetDataTable(conn, strSql, ps.ToArray());
        }

        /// <summary>
        /// 查询采集服务监控，total 为总条数，按 NDBQuery_ServerMonitor 分页
        /// </summary>
        public DataTable SelectServerMonitorData_StationSoft(NDBQuery_Model _QueryModel, string conn, ref int total)
        {
            // StationIP and StationName must be both string fields of NDBQuery_ServerMonitor and
            // columns of the table.
            return SelectMonitor(ConnectionString.TABServerMonitorStation, _QueryModel, conn, ref total, "StationIP", "StationName");
        }

        /// <summary>
        /// 查询门禁采集服务监控，total 为总条数，按 NDBQuery_ServerMonitor 分页
        /// </summary>
        public DataTable SelectServerMonitorData_Station_Scene(NDBQuery_Model _QueryModel, string conn, ref int total)
        {
            return SelectMonitor(ConnectionString.TABServerMonitorStationScene, _QueryModel, conn, ref total, "StationIP", "StationName", "UniqueID");
        }

        /// <summary>
        /// 查询场景视图抓图，按 UniqueID / StationSceneID 匹配
        /// </summary>
        public DataTable SelectServerMonitorData_Station_SceneViewCaptureJPG(NDBQuery_Model _QueryModel, string conn)
        {
            // The total is discarded, but the query's PageIndex and PageSize still limit the rows.
            int total = 0;
            return SelectMonitor(ConnectionString.TABServerMonitorStationSceneView, _QueryModel, conn, ref total, "UniqueID", "StationSceneID");
        }

        /// <summary>
        /// 写入采集服务监控，按 StationIP 新增或改写
        /// </summary>
        public bool InsertServerMonitorData_StationSoft(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            string[] columns = { "StationIP", "StationName", "ServerHostClientStatus", "FTServerHostClientStatus", "Descb", "CreatedTime" };
            // The six names must match NDBRecord_ServerMonitorStation properties; on a duplicate
            // key, all six are overwritten.
            return ExecuteSql(conn, UpsertSql(ConnectionString.TABServerMonitorStation, columns),
                ModelParameters((NDBRecord_ServerMonitorStation)_NDBRecord_Model, columns).ToArray());
        }

        /// <summary>
        /// 写入门禁采集服务监控，按 UniqueID 新增或改写（不改状态列）
        /// </summary>
        public bool InsertServerMonitorData_Station_Scene(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            string[] columns = { "StationIP", "StationName", "UniqueID", "SceneID", "SceneName", "SceneViewCount", "Descb", "CreatedTime" };
            // 串口与读卡器状态由两个状态更新写入，新行的状态描述先为空串
            string strSql = UpsertSql(ConnectionString.TABServerMonitorStationScene, columns)
                .Replace(") values (", ", SerialPortStatusDescb, PipadCardReaderStatusDescb) values (").Replace(") on duplicate", ", '', '') on duplicate");
            // The two Replace calls add two columns to the insert list and two '' literals to the
            // values list, just before the on duplicate part. Because the update part names only
            // the eight model columns, an existing row keeps its descriptions and status. This
            // relies on ") values (" and ") on duplicate" each appearing once in the generated
            // text.
            return ExecuteSql(conn, strSql, ModelParameters((NDBRecord_ServerMonitorStationScene)_NDBRecord_Model, columns).ToArray());
        }

        public bool UpdateServerMonitorData_Station_Scene_SerialPort_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn)
        {
            return UpdateSceneStatus("SerialPortStatus", "SerialPortCreatedTime", _uniqueID, _status, descb, analysisTxt, conn);
        }

        /// <summary>
        /// This differs from the serial-port version only in its column pair: the description goes
        /// to PipadCardReaderStatusDescb and the time to PipadCardReaderStatusCreatedTime.
        /// </summary>
        public bool UpdateServerMonitorData_Station_Scene_PipadCardReader_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn)
        {
            return UpdateSceneStatus("PipadCardReaderStatus", "PipadCardReaderStatusCreatedTime", _uniqueID, _status, descb, analysisTxt, conn);
        }

        /// <summary>
        /// 写入场景视图最新抓图，按 UniqueID 新增或改写
        /// </summary>
        public bool InsertServerMonitorData_Station_SceneViewCaptureJPG(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            string[] columns = { "UniqueID", "StationSceneID", "SceneViewID", "SceneViewName", "LatestCaptureJPG", "CreatedTime" };
            // The six names must match NDBRecord_ServerMonitorStationSceneView properties, and all
            // six are overwritten on a duplicate key.
            return ExecuteSql(conn, UpsertSql(ConnectionString.TABServerMonitorStationSceneView, columns),
                ModelParameters((NDBRecord_ServerMonitorStationSceneView)_NDBRecord_Model, columns).ToArray());
        }

        #endregion

        #region 稽查记录
        /// <summary>
        /// 稽查记录表及过滤条件：QueryTime 在两时间之间，NDBQuery_ItemsRecord 中 -1 与空串不过滤
        /// </summary>
        private static string ItemsFrom(DateTime begintime, DateTime endtime, NDBQuery_Model _model, List<MySqlParameter> ps)
        {
            NDBQuery_ItemsRecord q = (NDBQuery_ItemsRecord)_model;
            List<string> where = new List<string>();
            // The time range is applied on every call with both ends included, so even an
            // otherwise empty query is bounded by it.
            Filter(where, ps, true, "QueryTime between {0} and {1}", begintime, endtime);
            Filter(where, ps, q.RecordKey != -1, "RecordKey = {0}", q.RecordKey);
            Filter(where, ps, !string.IsNullOrEmpty(q.SourceId), "SourceId = {0}", q.SourceId);
            Filter(where, ps, !string.IsNullOrEmpty(q.EmployeeId), "EmployeeId = {0}", q.EmployeeId);
            Filter(where, ps, q.TrueFlag != -1, "TrueFlag = {0}", q.TrueFlag);
            return ConnectionString.TABEmployeeItemsRecord + WhereText(where);
        }

        /// <summary>
        /// 插入稽查记录，返回新 RecordKey
        /// </summary>
        public DataTable InsertItemsRecord(NDBRecord_Model _model, string conn)
        {
            string[] columns = { "SourceId", "EmployeeId", "QueryImage", "TrueFlag", "QueryTime" };
            // The insert and select @@identity run in one command on one connection, so the single
            // cell of the returned table is the id that this insert generated.
            return GetDataTable(conn, InsertSql(ConnectionString.TABEmployeeItemsRecord, columns) + "; select @@identity;",
                ModelParameters((NDBRecord_ItemsRecord)_model, columns).ToArray());
        }

        /// <summary>
        /// 插入稽查处理记录，返回新 RecordKey
        /// </summary>
        public DataTable InsertItemsRecordDetail(NDBRecord_Model _model, string conn)
        {
            string[] columns = { "ItemsRecordkey", "ExMsg", "F_ItemsType", "ItemsPolygon", "SerialNum" };
            return GetDataTable(conn, InsertSql(ConnectionString.TABEmployeeItemsRecordDetail, columns) + "; select @@identity;",
                ModelParameters((NDBRecord_ItemsRecordDetail)_model, columns).ToArray());
        }

        /// <summary>
        /// 符合条件（QueryTime 在两时间之间，含端点）的稽查记录总数
        /// </summary>
        public DataTable GetItemsRecordCount(DateTime begintime, DateTime endtime, NDBQuery_Model _model, string conn)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            // The result is one row with one cell holding the count; the paging used by
            // SelectItemsRecord does not apply here.
            return GetDataTable(conn, "select count(*) from " + ItemsFrom(begintime, endtime, _model, ps), ps.ToArray());
        }

        /// <summary>
        /// 第 pagenumber 页（从1开始）的稽查记录
        /// </summary>
        public DataTable SelectItemsRecord(DateTime begintime, DateTime endtime, NDBQuery_Model _model, int pagesize, int pagenumber, string conn)
        {
            int total = 0;
            List<MySqlParameter> ps = new List<MySqlParameter>();
            // pagenumber is turned into a zero-based index: page 1 starts at offset 0, and page 3
            // with pagesize 10 starts at offset 20. A pagesize of 0 or less returns every row, and
            // the total is computed but dropped.
            return SelectPage(ConnOrDefault(conn), ItemsFrom(begintime, endtime, _model, ps), "RecordKey", ps, pagenumber - 1, pagesize, ref total);
        }

        /// <summary>
        /// 稽查记录 RecordKey 的处理记录
        /// </summary>
        public DataTable SelectItemsRecordDetail(NDBQuery_Model _model, string conn)
        {
            NDBQuery_ItemsRecord q = (NDBQuery_ItemsRecord)_model;
            // Only RecordKey is read from the query and matched against ItemsRecordkey. The
            // processing rows are ordered by SerialNum, then by their own RecordKey.
            return GetDataTable(conn, string.Format("select * from {0} where ItemsRecordkey = @RecordKey order by SerialNum, RecordKey", ConnectionString.TABEmployeeItemsRecordDetail),
                new MySqlParameter("@RecordKey", q.RecordKey));
        }
        #endregion
    }
}
