using System;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;
using BIMS_DBA.Model;

namespace BIMS_DBA.DAL.MySql
{
    /// <summary>
    /// 权限与人员管理数据层（MySQL）：考核、标准、单位、选项、监控与稽查记录
    /// </summary>
    public partial class PermissionDAL
    {
        public bool AddEmployeeAssessTable(string newWorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DelEmployeeAssessTable(string newWorkID, string conn)
        {
            throw new NotImplementedException();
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

        public bool InsertEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn)
        {
            throw new NotImplementedException();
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

        public bool TableIsExistByTableName(String _tableName, string conn)
        {
            throw new NotImplementedException();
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
