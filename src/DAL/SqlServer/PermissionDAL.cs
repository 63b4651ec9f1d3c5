using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using BIMS_DBA.Model;

namespace BIMS_DBA.DAL.SqlServer
{
    /// <summary>
    /// 权限与人员管理数据层（SQL Server）
    /// </summary>
    public partial class PermissionDAL : BIMS_DBA.Interface.IPermission
    {
        public bool InsertWorkNumberCardInfo(NDBRecord_Model model, string conn)
        {
            throw new NotImplementedException();
        }

        public NDBRecord_Model SelectWorkNumberCardInfo(string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertEmployeePhotoInfo(NDBRecord_Model model, string conn)
        {
            throw new NotImplementedException();
        }

        public NDBRecord_Model SelectEmployeePhotoInfo(string _WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DownloadImage(string _imgID, ref MemoryStream _stream, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UploadImage(string _imgID, byte[] _imgData, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DeleteImage(string _imgID, string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertPermission(NDBRecord_Model _permission, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectPermission(string _WorkID)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectWorkIDByPermisssion(string _perm)
        {
            throw new NotImplementedException();
        }

        public bool RunSql(string sql, string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertPermissionPreSet(NDBRecord_Model _permission, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectPermissionPreSet(string _Duty)
        {
            throw new NotImplementedException();
        }

        public bool InsertEmployeeDetails(NDBRecord_Model _permission, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DelEmployeeDetails(string _WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateEmployeeDetails(NDBRecord_Model _updateModel, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeDetails(string _WorkID)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeDetailsChecked(string _station)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeDetailsCheck(string Station)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeStation()
        {
            throw new NotImplementedException();
        }

        public bool InsertNote(NDBRecord_Model _note, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectNote(string _WorkID)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectNoteByKey(string NoteKey)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeeDetailsRange(string _WorkID)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectEmployeePermitRange(string _WorkID)
        {
            throw new NotImplementedException();
        }

        public DataTable CheckLogin(string _WorkID, string _PassWord)
        {
            throw new NotImplementedException();
        }

        public bool InsertBehavior(NDBRecord_Model _Behavior, string conn)
        {
            throw new NotImplementedException();
        }

        public bool SelectEmployeeWorkID(string _WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateNote(string NoteKey, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateRange(string _WorkID, string _range, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable CheckEmployeeAdmin(string Station, string P1002, string P1003)
        {
            throw new NotImplementedException();
        }

        public DataTable CheckManagementAdmin(string Management, string PS002)
        {
            throw new NotImplementedException();
        }

        public bool UpdateEmployeeAdmin(string _WorkID, string _P1002, string _P1003, string PS002, string conn)
        {
            throw new NotImplementedException();
        }

        public bool CheckServerWorkID(string _WorkID)
        {
            throw new NotImplementedException();
        }

        public bool InsertFailedSql(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectFailedSql(NDBQuery_Model _NDBQuery_Model, string conn)
        {
            throw new NotImplementedException();
        }

        public bool DelFailedSql(int OnlyKey, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable RunSql_dt(string sql, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectModifyTime(string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectIDBinding(string CodeID, string WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public bool RemoveIDBindingByWorkID(string work_id, string conn)
        {
            throw new NotImplementedException();
        }

        public bool RemoveIDBindingByCardID(string card_id, string conn)
        {
            throw new NotImplementedException();
        }

        public bool InsertIDBinding(string CodeID, string WorkID, string Station, string conn)
        {
            throw new NotImplementedException();
        }

        public bool UpdateIDBinding(string CodeID, string WorkID, string conn)
        {
            throw new NotImplementedException();
        }

        public DataTable SelectNoBinding(string Station, string conn)
        {
            throw new NotImplementedException();
        }

        public string GetMySQLSetupPath(string conn)
        {
            throw new NotImplementedException();
        }
    }
}
