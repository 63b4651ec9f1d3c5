using System;
using System.Data;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using BIMS_DBA.Model;

namespace BIMS_DBA.DAL.MySql
{
    /// <summary>
    /// 权限与人员管理数据层（MySQL）：考核、标准、单位、选项、监控与稽查记录
    /// </summary>
    public partial class PermissionDAL
    {
        #region 人员定级
        /// <summary>
        /// 考核表 Check_&lt;WorkID&gt; 的列（NDBRecord_HARFSObjectAssessment 中除 OnlyKey、WorkID 外的属性）
        /// </summary>
        private static readonly string[] AssessColumns = { "Name", "ServerIP", "DeviceIP", "ChannelID", "RoadID",
            "RecordPath", "CapturePath", "RecordTime", "TotalScore", "SmileScoreBefore", "IsStandard", "StandardScore",
            "avg_BottomLipAngle", "max_BottomLipAngle", "min_BottomLipAngle", "avg_LipRatio", "max_LipRatio", "min_LipRatio",
            "say_NiHao", "say_XieXie", "say_ZaiJian", "minParam", "maxParam", "avgParam",
            "ADDItem1", "ADDItem2", "ADDItem3", "ADDItem4", "ADDItem5", "FileHasDelete", "guId", "hitWorkID" };

        /// <summary>
        /// 空连接串取当前连接串
        /// </summary>
        private static string UseConn(string conn)
        {
            return string.IsNullOrWhiteSpace(conn) ? ConnectionString.connectionString : conn;
        }

        /// <summary>
        /// 员工考核表名，反引号转义
        /// </summary>
        private static string CheckTable(string WorkID)
        {
            return "`" + (ConnectionString.check_prefix + WorkID).Replace("`", "``") + "`";
        }

        /// <summary>
        /// 给新员工增加考核表 Check_&lt;WorkID&gt; 及其索引触发器；表存在即返回true
        /// </summary>
        public bool AddEmployeeAssessTable(string newWorkID, string conn)
        {
            conn = UseConn(conn);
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
            return TableIsExistByTableName(ConnectionString.check_prefix + newWorkID, conn);
        }

        /// <summary>
        /// 删除员工考核表（触发器随表删除）及其索引行；表原本存在返回true
        /// </summary>
        public bool DelEmployeeAssessTable(string newWorkID, string conn)
        {
            conn = UseConn(conn);
            if (!TableIsExistByTableName(ConnectionString.check_prefix + newWorkID, conn))
                return false;
            SqlHelper.ExecuteNonQuery(conn, CommandType.Text, string.Format("DROP TABLE {0}; DELETE FROM `{1}` WHERE emp_id = @WorkID;",
                CheckTable(newWorkID), ConnectionString.TABAssessIndex), new MySqlParameter("@WorkID", newWorkID));
            return true;
        }

        public DataTable SelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn, ref int totalCount, int pageIndex = 0)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectRandomNumEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, int RandomNum, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable ReSelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string add_condition_filter, int count, string conn)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 插入员工考核记录（NDBRecord_HARFSObjectAssessment），触发器更新索引表
        /// </summary>
        public bool InsertEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn)
        {
            NDBRecord_HARFSObjectAssessment model = (NDBRecord_HARFSObjectAssessment)_NDBRecord_Model;
            string strSql = string.Format("insert into {0} ({1}) values (@{2})", CheckTable(WorkID),
                string.Join(", ", AssessColumns), string.Join(", @", AssessColumns));
            return SqlHelper.ExecuteNonQuery(UseConn(conn), CommandType.Text, strSql, AssessParameters(model)) > 0;
        }

        /// <summary>
        /// 考核记录各列的参数
        /// </summary>
        private static MySqlParameter[] AssessParameters(NDBRecord_HARFSObjectAssessment model)
        {
            return AssessColumns.Select(c => new MySqlParameter("@" + c, typeof(NDBRecord_HARFSObjectAssessment).GetProperty(c).GetValue(model))).ToArray();
        }

        public bool UpdateEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, NDBQuery_Model _QueryModel, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DelEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public int AvgValueOfEmployeeAssess(string fieldName, NDBQuery_Model _QueryModel, string WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        #endregion

        public DataTable SelectEmployeeBaseInfo(NDBQuery_Model _QueryModel, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeBaseInfo(NDBQuery_Model _QueryModel, string conn, ref int totalCount, int pageIndex = 0)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectHarfsStandard(NDBQuery_Model _QueryModel, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectHarfsStandardDetail(string work_id, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DeleteEmployeeStandard(string work_id, string conn)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 当前库中是否存在该表
        /// </summary>
        public bool TableIsExistByTableName(String _tableName, string conn)
        {
            DataTable dt = SqlHelper.ExecuteDataset(UseConn(conn), CommandType.Text,
                "SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @name AND TABLE_TYPE = 'BASE TABLE'",
                new MySqlParameter("@name", _tableName)).Tables[0];
            return dt.Rows.Count > 0;
        }

        public DataTable SelectEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateEmployeeCardInfo(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DelEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable CreateAssessReport(NDBQuery_Model _QueryModel, string station, string con)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectManagement(string ManageName)
        {
            throw new NotImplementedException();
        }

        public bool UpdateManagement(string ManageName, string StationList, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DelManagement(string ManageName, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectDuty(string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectClassGroup(string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectStation(string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectStationIPByName(string stationName, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectSTDVideoFileBackup(NDBQuery_Model _QueryModel, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeStationRT(string WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public void CreateTR2EmcheckTB(string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectNeedCaptureAssessRecord(NDBQuery_Model _QueryModel, string conn, int count = -1)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectServerMonitorData_StationSoft(NDBQuery_Model _QueryModel, string conn, ref int total)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectServerMonitorData_Station_Scene(NDBQuery_Model _QueryModel, string conn, ref int total)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectServerMonitorData_Station_SceneViewCaptureJPG(NDBQuery_Model _QueryModel, string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertServerMonitorData_StationSoft(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertServerMonitorData_Station_Scene(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateServerMonitorData_Station_Scene_SerialPort_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateServerMonitorData_Station_Scene_PipadCardReader_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertServerMonitorData_Station_SceneViewCaptureJPG(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable InsertItemsRecord(NDBRecord_Model _model, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable InsertItemsRecordDetail(NDBRecord_Model _model, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable GetItemsRecordCount(DateTime begintime, DateTime endtime, NDBQuery_Model _model, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectItemsRecord(DateTime begintime, DateTime endtime, NDBQuery_Model _model, int pagesize, int pagenumber, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectItemsRecordDetail(NDBQuery_Model _model, string conn)
        {
            throw new NotImplementedException();
        }
    }
}
