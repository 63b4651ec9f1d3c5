/*
 * Business-layer facade in which each public static method either forwards its arguments to one
 * shared IPermission data-access object or turns the DataTable that object returns into model
 * objects or lists. Single-record lookups read only the first row. When nothing matches they fall
 * back to a default-constructed model, an empty string or the text "0", so those methods do not
 * return null. List builders copy every row in table order and return an empty list when no rows
 * come back. The inspection-record methods and UpdateEmployeeAssess catch every exception and
 * report it as 0, null or false. The other methods let errors from the data layer, or from
 * converting column values, propagate to the caller. Most methods also take a connection string
 * and pass it straight through, while the rest leave the choice of connection to the data layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BIMS_DBA.DAL.Factory;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;
using BIMS_DBA.Model;
using BIMS_DBA.Interface;
using BIMS_DBA.Helper;

namespace BIMS_DBA.BLL
{
    /// <summary>
    /// Holds no instance state and every member is static. All callers, on every thread, therefore
    /// share the two static fields below, and the class adds no locking of its own around them.
    /// </summary>
    public class PermissionBLL
    {
        /// <summary>
        /// Runs in the type initializer the first time any member is used. Static field
        /// initializers run in textual order, so this factory exists before the next line asks it
        /// for the data-access object. If creation throws, the class fails to initialize and every
        /// later call raises TypeInitializationException.
        /// </summary>
        static readonly AbstactFactory factory = AbstactFactory.CreateFactory(); 
        /// <summary>
        /// The single IPermission implementation behind every method in this class. Whether
        /// concurrent calls are safe depends entirely on that implementation, because nothing here
        /// serializes them.
        /// </summary>
        static readonly IPermission iPermission = factory.CreateIPermission();

        #region 身份证读卡器插入读卡记录
        /// <summary>
        /// 身份证读卡器插入读卡记录
        /// 此表记录管理机与身份证读卡器的匹配关系
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool InsertWorkNumberCardInfo(NDBRecord_Model model, string conn)
        {
            // Direct forward. The boolean is whatever success rule the data layer applies; nothing
            // is validated or changed here.
            return iPermission.InsertWorkNumberCardInfo(model, conn);
        }
        /// <summary>
        /// 身份证读卡器插入读卡记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static NDBRecord_Model SelectWorkNumberCardInfo(string conn)
        {
            // Returns the data layer's model object as is, with no mapping or default
            // substitution. Whatever that call returns for an empty table reaches the caller
            // unchanged.
            return iPermission.SelectWorkNumberCardInfo(conn);
        }
        #endregion

        #region 人员照片信息
        /// <summary>
        /// 保存访问照片的人员信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool InsertEmployeePhotoInfo(NDBRecord_Model model, string conn)
        {
            // Direct forward of the model and the connection string; the result is the data
            // layer's boolean.
            return iPermission.InsertEmployeePhotoInfo(model, conn);
        }
        /// <summary>
        /// 保存访问照片的人员信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static NDBRecord_Model SelectEmployeePhotoInfo(string _WorkID, string conn)
        {
            // Lookup keyed by _WorkID; the returned model comes straight from the data layer
            // without any first-row mapping here.
            return iPermission.SelectEmployeePhotoInfo(_WorkID, conn);
        }
        #endregion

        #region  记录过滤或告警的图像
        /// <summary>
        ///记录过滤或告警的图像
        /// </summary>
        /// <param name="_imgID">图像编号</param>
        /// <param name="_stream">图像数据流</param>
        /// <param name="conn">连接数据库</param>
        /// <returns></returns>
        public static bool DownloadImage(string _imgID, ref MemoryStream _stream,string conn)
        {
            // _stream is passed by ref, so if the data layer assigns a new MemoryStream the
            // caller's variable ends up pointing at it. Callers should read the stream from their
            // variable after the call, not from a reference saved before it.
            return iPermission.DownloadImage(_imgID, ref _stream, conn);
        }

        /// <summary>
        /// 记录过滤或告警的图像
        /// </summary>
        /// <param name="_imgID"></param>
        /// <param name="_imgData"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool UploadImage(string _imgID, byte[] _imgData, string conn)
        {

            // The byte array is handed over unchanged under the given _imgID. That is the same
            // kind of string key DownloadImage and DeleteImage take.
            return iPermission.UploadImage(_imgID, _imgData,conn);
        }

        /// <summary>
        /// 记录过滤或告警的图像
        /// </summary>
        /// <param name="_imgID">图像编号</param>
        /// <returns></returns>
        public static bool DeleteImage(string _imgID,string conn)
        {
            // Direct forward; returns the data layer's boolean for the given image key.
            return iPermission.DeleteImage(_imgID,conn);
        }
        #endregion

        #region 语音权限相关
        /// <summary>
        /// 语音权限插入操作表
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static bool InsertPermission(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Like the other write methods in this region, a pure pass-through whose boolean comes
            // unaltered from the data layer.
            return iPermission.InsertPermission(_NDBRecord_Model, conn);
        }
      
        /// <summary>
        /// 语音权限预设表插入
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static bool InsertPermissionPreSet(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Direct forward of the preset model; no fields are checked or filled in here.
            return iPermission.InsertPermissionPreSet(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 新增分配单位人员
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static bool InsertEmployeeDetails(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Direct forward; any uniqueness check on the WorkID in the model is left to the data
            // layer.
            return iPermission.InsertEmployeeDetails(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 删除分配单位人员
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static bool DelEmployeeDetails(string _WorkID,string conn)
        {
            // Removal is keyed only by _WorkID and forwarded as is.
            return iPermission.DelEmployeeDetails(_WorkID,conn);
        }

        /// <summary>
        /// 修改单位人员信息
        /// </summary>
        /// <param name="_updateModel"></param>
        /// <returns></returns>
        public static bool UpdateEmployeeDetails(NDBRecord_Model _updateModel, string conn)
        {
            // Passes the whole model through; which columns get updated is decided by the data
            // layer.
            return iPermission.UpdateEmployeeDetails(_updateModel, conn);
        }

        /// <summary>
        /// 插入考核个人信息管理记录
        /// </summary>
        /// <param name="_NDBRecord_Model">考核记录对象</param>
        /// <returns></returns>
        public static bool InsertNote(NDBRecord_Model _NDBRecord_Model,string conn)
        {
            // Direct forward of the model to the data layer's insert.
            return iPermission.InsertNote(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 插入异常行为记录
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static bool InsertBehavior(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Direct forward of the model to the data layer's insert.
            return iPermission.InsertBehavior(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 判断员工WorkID是否存在EmployeeDetails表中
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static bool SelectEmployeeWorkID(string _WorkID, string conn = "")
        {
            // conn is optional and defaults to an empty string. A caller that omits it forwards
            // that default unchanged, and the data layer decides what it means.
            return iPermission.SelectEmployeeWorkID(_WorkID,conn);
        }

        /// <summary>
        /// 更新人事考核记录状态
        /// </summary>
        /// <param name="_NoteKey"></param>
        /// <returns></returns>
        public static bool UpdateNote(string _NoteKey, string conn)
        {
            // The key arrives as a string here, although SelectNote maps NoteKey to an int.
            return iPermission.UpdateNote(_NoteKey,conn);
        }

        /// <summary>
        /// 更新语音权限人员区域
        /// </summary>
        /// <param name="_WorkID">RFID</param>
        /// <param name="_range">区域</param>
        /// <returns></returns>
        public static bool UpdateRange(string _WorkID, string _range, string conn)
        {
            // Both the WorkID and the new range are passed as strings; no conversion or range
            // check happens here.
            return iPermission.UpdateRange(_WorkID, _range,conn);
        }

        /// <summary>
        /// 判断服务器是否已经有WORKID了
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns>返回true 表示已经存在 false 不存在</returns>
        public static bool CheckServerWorkID(string _WorkID)
        {
            // Unlike most methods here it takes no connection string, so the database checked is
            // chosen inside the data layer.
            return iPermission.CheckServerWorkID(_WorkID);
        }

        /// <summary>
        /// 查询权限分配信息
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static NDBRecord_Model SelectPermission(string _WorkID)
        {
            // Queries the same table that SelectPermissiondt returns raw. This method maps only
            // its first row.
            DataTable _dt = iPermission.SelectPermission(_WorkID);
            NDBRecord_PermissionDistribution Model = null;
            // Only row 0 is read, so any further rows for the same WorkID are ignored. The table
            // is assumed to be non-null.
            if (_dt.Rows.Count > 0)
            {
                // Each permission column is turned into text and parsed back with Convert.ToInt32,
                // so every column must hold an integer. A DBNull becomes an empty string, which
                // makes Convert.ToInt32 throw FormatException. Nothing in this method catches it.
                Model = new NDBRecord_PermissionDistribution()
                {
                    WorkID = _dt.Rows[0]["WorkID"].ToString(),
                    P1001 = Convert.ToInt32 (_dt.Rows[0]["P1001"].ToString()),
                    P1002 = Convert.ToInt32 (_dt.Rows[0]["P1002"].ToString()),
                    P1003 = Convert.ToInt32 (_dt.Rows[0]["P1003"].ToString()),
                    P1004 = Convert.ToInt32 (_dt.Rows[0]["P1004"].ToString()),
                    P1005 = Convert.ToInt32 (_dt.Rows[0]["P1005"].ToString()),
                    P2001 = Convert.ToInt32 (_dt.Rows[0]["P2001"].ToString()),
                    P2002 = Convert.ToInt32 (_dt.Rows[0]["P2002"].ToString()),
                    P2003 = Convert.ToInt32 (_dt.Rows[0]["P2003"].ToString()),
                    P2004 = Convert.ToInt32 (_dt.Rows[0]["P2004"].ToString()),
                    P2005 = Convert.ToInt32 (_dt.Rows[0]["P2005"].ToString()),
                    P2006 = Convert.ToInt32 (_dt.Rows[0]["P2006"].ToString()),
                    P3001 = Convert.ToInt32 (_dt.Rows[0]["P3001"].ToString()),
                    P3002 = Convert.ToInt32 (_dt.Rows[0]["P3002"].ToString()),
                    P3003 = Convert.ToInt32 (_dt.Rows[0]["P3003"].ToString()),
                    P3004 = Convert.ToInt32 (_dt.Rows[0]["P3004"].ToString()),
                    P3005 = Convert.ToInt32 (_dt.Rows[0]["P3005"].ToString()),
                    P3006 = Convert.ToInt32 (_dt.Rows[0]["P3006"].ToString()),
                    P3007 = Convert.ToInt32 (_dt.Rows[0]["P3007"].ToString()),
                    PS001 = Convert.ToInt32 (_dt.Rows[0]["PS001"].ToString()),
                    PS002 = Convert.ToInt32 (_dt.Rows[0]["PS002"].ToString()),
                    PS003 = Convert.ToInt32 (_dt.Rows[0]["PS003"].ToString()),
                    PS004 = Convert.ToInt32 (_dt.Rows[0]["PS004"].ToString()),
                    PS005 = Convert.ToInt32 (_dt.Rows[0]["PS005"].ToString()),
                    PS006 = Convert.ToInt32 (_dt.Rows[0]["PS006"].ToString()),
                    PS007 = Convert.ToInt32 (_dt.Rows[0]["PS007"].ToString()),
                    PS008 = Convert.ToInt32 (_dt.Rows[0]["PS008"].ToString()),
                    PS009 = Convert.ToInt32 (_dt.Rows[0]["PS009"].ToString()),
                    PS010 = Convert.ToInt32 (_dt.Rows[0]["PS010"].ToString())
                };
            }
            else
            {
                // No match yields a default-constructed object instead of null. Callers can read
                // properties without a null check, but must recognise "not found" from the default
                // property values.
                Model = new NDBRecord_PermissionDistribution();
            }
            // The declared return type is the base NDBRecord_Model. Callers cast to
            // NDBRecord_PermissionDistribution to reach the P and PS fields.
            return Model;
        }

        /// <summary>
        /// 根据权限返回WorkID 列表
        /// </summary>
        /// <param name="_perm"></param>
        /// <returns></returns>
        public static List<string> SelectWorkIDByPermisssion(string _perm)
        {
            // The list is created before the query, so a table with no rows gives an empty list
            // rather than null.
            List<string> list = new List<string>();
            // The permission filter is applied by the data layer; this method only collects
            // values.
            DataTable _dt = iPermission.SelectWorkIDByPermisssion(_perm);
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // Reads column 0 of each row whatever that column is called. Order and duplicates
                // follow the query result; for example, three rows with WorkIDs A, B, A give the
                // list A, B, A.
                list.Add(_dt.Rows[i][0].ToString());

            }
            return list;
        }

        /// <summary>
        /// 查询预设权限
        /// </summary>
        /// <returns></returns>
        public static NDBRecord_Model SelectPermissionPreSet(string _Duty)
        {
            // The preset is chosen by _Duty, and as in SelectPermission only the first returned
            // row is used.
            DataTable _dt = iPermission.SelectPermissionPreSet(_Duty);
            NDBRecord_PermissionPreSet _Model = null;
            if (_dt.Rows.Count > 0)
            {
                // PermitRange and Duty are copied as text here, whereas NDBRecord_EmployeeDetails
                // parses PermitRange to an int. The integer permission columns follow the same
                // rule as in SelectPermission: any non-integer or null value throws
                // FormatException.
                _Model = new NDBRecord_PermissionPreSet()
                {
                    PermitRange = _dt.Rows[0]["PermitRange"].ToString(),
                    Duty = _dt.Rows[0]["Duty"].ToString(),
                    P1001 = Convert.ToInt32 (_dt.Rows[0]["P1001"].ToString()),
                    P1002 = Convert.ToInt32 (_dt.Rows[0]["P1002"].ToString()),
                    P1003 = Convert.ToInt32 (_dt.Rows[0]["P1003"].ToString()),
                    P1004 = Convert.ToInt32 (_dt.Rows[0]["P1004"].ToString()),
                    P1005 = Convert.ToInt32 (_dt.Rows[0]["P1005"].ToString()),
                    P2001 = Convert.ToInt32 (_dt.Rows[0]["P2001"].ToString()),
                    P2002 = Convert.ToInt32 (_dt.Rows[0]["P2002"].ToString()),
                    P2003 = Convert.ToInt32 (_dt.Rows[0]["P2003"].ToString()),
                    P2004 = Convert.ToInt32 (_dt.Rows[0]["P2004"].ToString()),
                    P2005 = Convert.ToInt32 (_dt.Rows[0]["P2005"].ToString()),
                    P2006 = Convert.ToInt32 (_dt.Rows[0]["P2006"].ToString()),
                    P3001 = Convert.ToInt32 (_dt.Rows[0]["P3001"].ToString()),
                    P3002 = Convert.ToInt32 (_dt.Rows[0]["P3002"].ToString()),
                    P3003 = Convert.ToInt32 (_dt.Rows[0]["P3003"].ToString()),
                    P3004 = Convert.ToInt32 (_dt.Rows[0]["P3004"].ToString()),
                    P3005 = Convert.ToInt32 (_dt.Rows[0]["P3005"].ToString()),
                    P3006 = Convert.ToInt32 (_dt.Rows[0]["P3006"].ToString()),
                    P3007 = Convert.ToInt32 (_dt.Rows[0]["P3007"].ToString()),
                    PS001 = Convert.ToInt32 (_dt.Rows[0]["PS001"].ToString()),
                    PS002 = Convert.ToInt32 (_dt.Rows[0]["PS002"].ToString()),
                    PS003 = Convert.ToInt32 (_dt.Rows[0]["PS003"].ToString()),
                    PS004 = Convert.ToInt32 (_dt.Rows[0]["PS004"].ToString()),
                    PS005 = Convert.ToInt32 (_dt.Rows[0]["PS005"].ToString()),
                    PS006 = Convert.ToInt32 (_dt.Rows[0]["PS006"].ToString()),
                    PS007 = Convert.ToInt32 (_dt.Rows[0]["PS007"].ToString()),
                    PS008 = Convert.ToInt32 (_dt.Rows[0]["PS008"].ToString()),
                    PS009 = Convert.ToInt32 (_dt.Rows[0]["PS009"].ToString()),
                    PS010 = Convert.ToInt32 (_dt.Rows[0]["PS010"].ToString())
                };
            }
            else
            {
                // Missing preset gives a default-constructed object, never null, so callers must
                // recognise "none" from its default values.
                _Model = new NDBRecord_PermissionPreSet();
            }
            // Returned through the base type; cast to NDBRecord_PermissionPreSet to read the
            // preset fields.
            return _Model;
        }
       
        /// <summary>
        /// 查询人员权限
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static DataTable SelectPermissiondt(string _WorkID)
        {
            // Exposes the raw table from the same query SelectPermission uses. Callers get every
            // row and column instead of the first-row mapping.
            return iPermission.SelectPermission(_WorkID);
        }

        /// <summary>
        /// 按电站查询选中的用户
        /// </summary>
        /// <param name="Station"></param>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectEmployeeDetailsChecked(string _Station)
        {
            // The station filter is applied in the data layer; the loop below only converts rows.
            DataTable dt = iPermission.SelectEmployeeDetailsChecked(_Station);
            // Starts empty, so no matching rows gives an empty list rather than null.
            List <NDBRecord_Model> list = new List<NDBRecord_Model>();
            NDBRecord_EmployeeDetails Model = null;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // CreateTime is rendered to text and parsed back with Convert.ToDateTime, which
                // uses the current culture in both directions. PermitRange must parse as an
                // integer. If either conversion fails on any row, the exception leaves the method
                // and no partial list is returned.
                Model = new NDBRecord_EmployeeDetails()
                {
                    WorkID = dt.Rows[i]["WorkID"].ToString(),
                    WorkName = dt.Rows[i]["WorkName"].ToString(),
                    Gender = dt.Rows[i]["Gender"].ToString(),
                    Email = dt.Rows[i]["Email"].ToString(),
                    CreateTime = Convert.ToDateTime(dt.Rows[i]["CreateTime"].ToString()),
                    CreateMan = dt.Rows[i]["CreateMan"].ToString(),
                    Password = dt.Rows[i]["Password"].ToString(),
                    IfCheck = dt.Rows[i]["IfCheck"].ToString(),
                    Company = dt.Rows[i]["Company"].ToString(),
                    Management = dt.Rows[i]["Management"].ToString(),
                    Station = dt.Rows[i]["Station"].ToString(),
                    Duty = dt.Rows[i]["Duty"].ToString(),
                    Class = dt.Rows[i]["Class"].ToString(),
                    PermitRange = Convert.ToInt32(dt.Rows[i]["PermitRange"].ToString())
                };
                // A fresh object per row, so entries never share state; order follows the table.
                list.Add(Model);
            }
            return list;
        }

        /// <summary>
        /// 查询单位人员信息
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static NDBRecord_Model SelectEmployeeDetails(string _WorkID)
        {
            // Same query that SelectEmployeeDetailsStation, SelectEmployeeDetailsManagement,
            // SelectEmployeeDetailsClass and SelectEmployeeIfCheck each run again to read a single
            // column.
            DataTable _dt = iPermission.SelectEmployeeDetails(_WorkID);
            NDBRecord_EmployeeDetails Model = null;
            if (_dt.Rows.Count > 0)
            {
                // Same field mapping and conversion rules as SelectEmployeeDetailsChecked, applied
                // to row 0 only.
                Model = new NDBRecord_EmployeeDetails()
                {
                    WorkID = _dt.Rows[0]["WorkID"].ToString(),
                    WorkName = _dt.Rows[0]["WorkName"].ToString(),
                    Gender = _dt.Rows[0]["Gender"].ToString(),
                    Email = _dt.Rows[0]["Email"].ToString(),
                    CreateTime = Convert.ToDateTime(_dt.Rows[0]["CreateTime"].ToString()),
                    CreateMan = _dt.Rows[0]["CreateMan"].ToString(),
                    Password = _dt.Rows[0]["Password"].ToString(),
                    IfCheck = _dt.Rows[0]["IfCheck"].ToString(),
                    Company = _dt.Rows[0]["Company"].ToString(),
                    Management = _dt.Rows[0]["Management"].ToString(),
                    Station = _dt.Rows[0]["Station"].ToString(),
                    Duty = _dt.Rows[0]["Duty"].ToString(),
                    Class = _dt.Rows[0]["Class"].ToString(),
                    PermitRange = Convert.ToInt32(_dt.Rows[0]["PermitRange"].ToString())
                };

            }
            else
            {
                // Unknown WorkID returns a default-constructed object instead of null, so property
                // reads do not fail but may hold default values.
                Model = new NDBRecord_EmployeeDetails();
            }
            return Model;
        }

        /// <summary>
        /// 查询单位人员电站
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static string SelectEmployeeDetailsStation(string _WorkID)
        {
            // Runs the full details query and keeps only Station.
            DataTable _dt = iPermission.SelectEmployeeDetails(_WorkID);
            if (_dt.Rows.Count > 0)
            {
                return _dt.Rows[0]["Station"].ToString();
            }
            else
            {
                // An unknown WorkID gives an empty string, the same result as a stored blank or
                // null Station, so callers cannot tell the two apart from this value.
                return "";
            }

        }

        /// <summary>
        /// 查询单位人员单位
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static string SelectEmployeeDetailsManagement(string _WorkID)
        {
            // Same pattern as SelectEmployeeDetailsStation, reading the Management column of the
            // first row.
            DataTable _dt = iPermission.SelectEmployeeDetails(_WorkID);
            if (_dt.Rows.Count > 0)
            {
                return _dt.Rows[0]["Management"].ToString();
            }
            else
            {
                // Empty string for an unknown WorkID, indistinguishable from a blank stored value.
                return "";
            }
        }

        /// <summary>
        /// 查询单位人员班组
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static string SelectEmployeeDetailsClass(string _WorkID)
        {
            // Same pattern again, reading the Class column of the first row.
            DataTable _dt = iPermission.SelectEmployeeDetails(_WorkID);
            if (_dt.Rows.Count > 0)
            {
                return _dt.Rows[0]["Class"].ToString();
            }
            else
            {
                // Empty string for an unknown WorkID, matching the sibling lookups.
                return "";
            }
        }

        /// <summary>
        /// 查询员工当前状态信息
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static string SelectEmployeeIfCheck(string _WorkID)
        {
            // Runs the full details query to read one status column.
            DataTable _dt = iPermission.SelectEmployeeDetails(_WorkID);

            if (_dt.Rows.Count > 0)
            {
                return _dt.Rows[0]["IfCheck"].ToString();
            }
            else
            {
                // Unlike the sibling lookups, a missing employee yields "0" rather than an empty
                // string. A caller comparing against "0" treats an unknown WorkID the same as a
                // stored "0".
                return "0";
            }
        }

        /// <summary>
        /// 查询单位人员信息 排除离职
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectEmployeeDetailsCheck(string Station)
        {
            // The station filter, and whatever the data layer excludes, are applied in the query.
            // Rows are mapped field for field as in SelectEmployeeDetailsChecked, including the
            // culture-dependent CreateTime parse.
            DataTable _dt = iPermission.SelectEmployeeDetailsCheck(Station);
            List<NDBRecord_Model> list = new List<NDBRecord_Model>();
            NDBRecord_EmployeeDetails Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // Any conversion failure on a single row throws out of the method and discards the
                // rows mapped so far.
                Model = new NDBRecord_EmployeeDetails()
                {
                    WorkID = _dt.Rows[i]["WorkID"].ToString(),
                    WorkName = _dt.Rows[i]["WorkName"].ToString(),
                    Gender = _dt.Rows[i]["Gender"].ToString(),
                    Email = _dt.Rows[i]["Email"].ToString(),
                    CreateTime = Convert.ToDateTime(_dt.Rows[i]["CreateTime"].ToString()),
                    CreateMan = _dt.Rows[i]["CreateMan"].ToString(),
                    Password = _dt.Rows[i]["Password"].ToString(),
                    IfCheck = _dt.Rows[i]["IfCheck"].ToString(),
                    Company = _dt.Rows[i]["Company"].ToString(),
                    Management = _dt.Rows[i]["Management"].ToString(),
                    Station = _dt.Rows[i]["Station"].ToString(),
                    Duty = _dt.Rows[i]["Duty"].ToString(),
                    Class = _dt.Rows[i]["Class"].ToString(),
                    PermitRange = Convert.ToInt32(_dt.Rows[i]["PermitRange"].ToString())
                };
                list.Add(Model);
            }
            return list;
        }

        /// <summary>
        /// 查询人事考核记录
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectNote(string _WorkID)
        {
            // Every returned row is mapped, in table order; no rows gives an empty list.
            DataTable _dt = iPermission.SelectNote(_WorkID);
            List<NDBRecord_Model> list = new List<NDBRecord_Model>();
            NDBRecord_NoteDetails Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // NoteKey must parse as an integer and NoteTime as a date under the current
                // culture. state is kept as text, so a DBNull there becomes an empty string rather
                // than an error.
                Model = new NDBRecord_NoteDetails()
                {
                    NoteKey = Convert.ToInt32(_dt.Rows[i]["NoteKey"].ToString()),
                    NoteClass = _dt.Rows[i]["NoteClass"].ToString(),
                    NoteDetail = _dt.Rows[i]["NoteDetail"].ToString(),
                    NoteWorkID = _dt.Rows[i]["NoteWorkID"].ToString(),
                    NoteTime = Convert.ToDateTime(_dt.Rows[i]["NoteTime"].ToString()),
                    state = _dt.Rows[i]["state"].ToString()
                };
                list.Add(Model);
            }
            return list;
        }

        /// <summary>
        /// 查询人事考核记录返回datatable
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static DataTable SelectNotedt(string _WorkID)
        {
            // Raw table from the same query SelectNote maps, useful when callers bind directly to
            // the data instead of to models.
            return iPermission.SelectNote(_WorkID);
        }
     
        /// <summary>
        /// 查询人事考核记录返回datatable
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static DataTable SelectNoteByKey(string _NoteKey)
        {
            // Forwards the string key unchanged; no integer parse happens here even though
            // SelectNote maps NoteKey to an int.
            return iPermission.SelectNoteByKey(_NoteKey);
        }

        /// <summary>
        /// 人事考核查询人员权限区域
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static DataTable SelectEmployeeDetailsRange(string _WorkID)
        {
            // Raw table from the data layer; no mapping or defaults are applied.
            return iPermission.SelectEmployeeDetailsRange(_WorkID);
        }

        /// <summary>
        /// 查询人员权限区域
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        public static string SelectEmployeePermitRange(string _WorkID)
        {
            // Reads the first cell of the first row whatever its column name, so the query's first
            // column must be the range value.
            DataTable _dt = iPermission.SelectEmployeePermitRange(_WorkID);
            if (_dt.Rows.Count > 0)
            {
                return _dt.Rows[0][0].ToString();
            }
            else 
            {
                // Falls back to the text "0" when the WorkID has no row, the same fallback
                // SelectEmployeeIfCheck uses.
                return "0";
            }
        }

        /// <summary>
        /// 查询人事考核的单位
        /// </summary>
        /// <returns></returns>
        public static DataTable SelectEmployeeStation()
        {
            // Takes no connection string; the data layer picks the database and the query.
            return iPermission.SelectEmployeeStation();
        }

        /// <summary>
        /// 登陆选择查询登陆成功人员信息
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <param name="_PassWord"></param>
        /// <returns></returns>
        public static DataTable CheckLogin(string _WorkID, string _PassWord)
        {
            // WorkID and password are forwarded unchanged. The caller decides whether the login
            // succeeded by inspecting the returned table.
            return iPermission.CheckLogin(_WorkID, _PassWord);
        }

        /// <summary>
        /// 检验电站是否存在管理员
        /// </summary>
        /// <param name="Station"></param>
        /// <returns>存在返回管理员 workid 不存在返回""</returns>
        public static DataTable CheckEmployeeAdmin(string Station, string P1002, string P1003)
        {

            // The station name and the two permission values are passed as strings and combined
            // into a match inside the data layer. The caller receives the raw table.
            return iPermission.CheckEmployeeAdmin(Station, P1002,P1003);
        }

        /// <summary>
        /// 检验单位是否存在管理员
        /// </summary>
        /// <param name="Station"></param>
        /// <returns>存在返回管理员 workid 不存在返回""</returns>
        public static DataTable CheckManagementAdmin(string Management, string PS002)
        {
            // Counterpart of CheckEmployeeAdmin keyed by management unit and a single permission
            // value; the result is the data layer's table as is.
            return iPermission.CheckManagementAdmin(Management, PS002);
        }

        /// <summary>
        /// 指定员工为电站管理员
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <param name="_PermitRange"></param>
        /// <param name="_IfCheck"></param>
        /// <returns></returns>
        public static bool UpdateEmployeeAdmin(string _WorkID, string P1002, string P1003, string conn,string PS002 ="0")
        {
            // Argument order differs from the data layer call: PS002 moves ahead of conn. When
            // PS002 is omitted it is forwarded as the text "0".
            return iPermission.UpdateEmployeeAdmin(_WorkID, P1002, P1003, PS002, conn);
        }

        /// <summary>
        /// 上传数据失败记录保存
        /// </summary>
        /// <param name="dicKeyValue"></param>
        /// <returns></returns>
        public static bool InsertFailedSql(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Stores the failed-upload model through the data layer and returns its boolean.
            return iPermission.InsertFailedSql(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 上传数据失败记录保存
        /// </summary>
        /// <param name="dicKeyValue"></param>
        /// <returns></returns>
        public static bool DelFailedSql(int OnlyKey, string conn)
        {
            // OnlyKey is the integer key that SelectFailedSql maps into each NDBRecord_FAILEDSQL,
            // so a record read there can be deleted here.
            return iPermission.DelFailedSql(OnlyKey, conn);
        }

        /// <summary>
        /// 读取上传数据失败记录
        /// </summary>
        /// <param name="dicKeyValue"></param>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectFailedSql(NDBQuery_Model _NDBQuery_Model,string conn)
        {
            // The query model carries whatever filters the data layer reads; this method only maps
            // the resulting rows.
            DataTable _dt = iPermission.SelectFailedSql(_NDBQuery_Model,conn);

            List<NDBRecord_Model> list = new List<NDBRecord_Model>();
            NDBRecord_FAILEDSQL Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // Each row becomes an object holding the stored connection details and SQL text.
                // OnlyKey must parse as an integer and CreateDate as a culture-dependent date, or
                // the method throws.
                Model = new NDBRecord_FAILEDSQL()
                {
                    OnlyKey = Convert.ToInt32(_dt.Rows[i]["OnlyKey"].ToString()),
                    Sql_IP = _dt.Rows[i]["Sql_IP"].ToString(),
                    Sql_DBName = _dt.Rows[i]["Sql_DBName"].ToString(),
                    Sql_DBUser = _dt.Rows[i]["Sql_DBUser"].ToString(),
                    CreateDate = Convert.ToDateTime(_dt.Rows[i]["CreateDate"].ToString()),
                    Sql_DBPassword = _dt.Rows[i]["Sql_DBPassword"].ToString(),
                    Sql_StrDetail = _dt.Rows[i]["Sql_StrDetail"].ToString()
                };

                // One object per row in table order; an empty table gives an empty list.
                list.Add(Model);
            }

            return list;
        }
     
        /// <summary>
        /// 执行SQL 语句 并提交数据库修改
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool RunSql(string sql, string conn)
        {
            // The SQL string is forwarded unchanged and executed by the data layer. Nothing is
            // built or altered here.
            return iPermission.RunSql(sql, conn);
        }

        /// <summary>
        /// 执行SQL 语句 并返回数据库
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static NDBRecord_Model RunSql_dt(string sql, string conn)
        {
            // Runs arbitrary SQL but interprets the result as a face-info row. The query must
            // return the columns OnlyKey, EmployeeId, EmployeeName, FeatureData, FullImage,
            // ThumbnailImage, CreateTime, UpdateTime and ContextReserve.
            DataTable _dt = iPermission.RunSql_dt(sql, conn);
            // A null table and an empty table both fall through to the null return below.
            if (_dt != null && _dt.Rows.Count > 0)
            {
                // Only row 0 is mapped. The byte arrays and the two times use direct casts, so a
                // DBNull in any of those columns throws InvalidCastException. OnlyKey goes through
                // Convert.ToInt32 and is stored as CenterOnlyKey.
                return new NDBRecord_FaceInfo()
                {
                    CenterOnlyKey = Convert.ToInt32(_dt.Rows[0]["OnlyKey"]),
                    EmployeeId = _dt.Rows[0]["EmployeeId"].ToString(),
                    EmployeeName = _dt.Rows[0]["EmployeeName"].ToString(),                
                    FeatureData = (byte[])_dt.Rows[0]["FeatureData"],
                    FullImage = (byte[])_dt.Rows[0]["FullImage"],
                    ThumbnailImage = (byte[])_dt.Rows[0]["ThumbnailImage"],
                    CreateTime = (DateTime)_dt.Rows[0]["CreateTime"],
                    UpdateTime = (DateTime)_dt.Rows[0]["UpdateTime"],
                    ContextReserve = _dt.Rows[0]["ContextReserve"].ToString()
                };
            }
            else
                return null;

        }

        /// <summary>
        /// 查询修改时间
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectModifyTime(string conn)
        {
            // Raw table from the data layer; any interpretation of the times is left to the
            // caller.
            return iPermission.SelectModifyTime(conn);
        }
       
        #endregion 

        #region 身份证附加信息
        /// <summary>
        /// 查询未绑定姓名的单位人员列表
        /// </summary>
        /// <param name="Station">为空时查询全部</param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectNoBinding(string Station, string conn)
        {
            // Both arguments are forwarded unchanged, and the table comes back without mapping.
            return iPermission.SelectNoBinding(Station, conn);
        }

        /// <summary>
        /// 校验卡片是否已经登记
        /// </summary>
        /// <param name="CodeID"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectIDBinding(string CodeID, string WorkID, string conn)
        {
            // Returns the raw match table, so callers check its row count to see whether the card
            // or WorkID is already registered.
            return iPermission.SelectIDBinding(CodeID, WorkID, conn);
        }

        /// <summary>
        /// 解除绑定（按 WORKID）
        /// </summary>
        /// <param name="work_id"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool RemoveIDBindingByWorkID(string work_id, string conn)
        {
            // Removal keyed by WorkID, forwarded as is.
            return iPermission.RemoveIDBindingByWorkID(work_id, conn);
        }

        /// <summary>
        /// 解除绑定（按身份证号）
        /// </summary>
        /// <param name="card_id"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool RemoveIDBindingByCardID(string card_id, string conn)
        {
            // Removal keyed by card number. It complements RemoveIDBindingByWorkID, so either side
            // of a binding can be used to remove it.
            return iPermission.RemoveIDBindingByCardID(card_id, conn);
        }


        /// <summary>
        /// 插入身份证附加信息
        /// </summary>
        /// <param name="CodeID"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool InsertIDBinding(string CodeID, string WorkID, string Station, string conn)
        {
            // Unlike UpdateIDBinding, this call also takes a Station, which is forwarded alongside
            // the card and WorkID.
            return iPermission.InsertIDBinding(CodeID, WorkID, Station, conn);
        }

        /// <summary>
        /// 插入身份证附加信息
        /// </summary>
        /// <param name="CodeID"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool UpdateIDBinding(string CodeID, string WorkID, string conn)
        {
            // Changes an existing binding from the card and WorkID only; no Station is passed.
            return iPermission.UpdateIDBinding(CodeID, WorkID, conn);
        }
        #endregion

        #region 人员定级
        /// <summary>
        /// 生成员工定级表（全员多次定级，每次定级可更新）
        /// </summary>
        /// <param name="newWorkID">人员编号</param>
        /// <param name="conn">连接字符串</param>
        /// <returns></returns>
        public static bool AddEmployeeAssessTable(string newWorkID, string conn)
        {
            // Direct forward; creating the per-employee structures is done entirely in the data
            // layer.
            return iPermission.AddEmployeeAssessTable(newWorkID, conn);
        }

        /// <summary>、
        /// 全员删除员工定级表（删除人员后需跟新）
        /// </summary>
        /// <param name="WorkID">人员编号</param>
        /// <param name="conn">连接字符串</param>
        /// <returns></returns>
        public static bool DelEmployeeAssessTable(string WorkID, string conn)
        {
            // Direct forward keyed by WorkID; returns the data layer's boolean.
            return iPermission.DelEmployeeAssessTable(WorkID, conn);
        }

        /// <summary>
        /// 查询员工定级表
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectEmployeeAssess(NDBQuery_Model _NDBRecord_Model, string WorkID, string conn)
        {
            // Non-paged overload: returns whatever the data layer selects for the model and
            // WorkID, with no total count.
            return iPermission.SelectEmployeeAssess(_NDBRecord_Model, WorkID, conn);
        }

        /// <summary>
        /// 分页查询员工定级表,返回总条数
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectEmployeeAssess(NDBQuery_Model _NDBRecord_Model, string WorkID, string conn,ref int totalCount,int pageIndex=0)
        {
            // totalCount is passed by ref so the data layer can report the full match count
            // alongside one page of rows. pageIndex defaults to 0 when omitted.
            return iPermission.SelectEmployeeAssess(_NDBRecord_Model, WorkID, conn, ref totalCount, pageIndex);
        }

        /// <summary>
        /// 随机查询员工定级表
        /// </summary>
        /// <param name="_Model"></param>
        /// <returns></returns>
        public static DataTable SelectRandomNumEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, int TopNum, string conn)
        {
            // TopNum is forwarded as the number of rows wanted. How rows are chosen at random is
            // decided in the data layer.
            return iPermission.SelectRandomNumEmployeeAssess(_QueryModel, WorkID, TopNum, conn);
        }

        /// <summary>
        /// 统计员工定级表的平均分 expValue:期望值，仅计算数据中高于期望值的平均水平
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static int AvgValueOfEmployeeAssess(string fieldName, NDBQuery_Model _NDBRecord_Model, string WorkID, string conn)
        {
            // fieldName picks the column to average. The int result comes straight from the data
            // layer, so any rounding of the average happens there.
            return iPermission.AvgValueOfEmployeeAssess(fieldName, _NDBRecord_Model, WorkID, conn);
        }

        /// <summary>
        /// 插入员工定级表
        /// </summary>
        /// <param name="_NDBRecord_Model">NDBRecord_EmployeeAssess</param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool InsertEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn)
        {
            // Direct forward of the model and WorkID; returns the data layer's boolean.
            return iPermission.InsertEmployeeAssess(_NDBRecord_Model, WorkID, conn);
        }
        
        /// <summary>
        /// 修改员工定级表数据
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="WorkID">员工ID</param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool UpdateEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID,NDBQuery_Model _QueryModel, string conn)
        {
            // The only pass-through in this region wrapped in a try block.
            try
            {
                return iPermission.UpdateEmployeeAssess(_NDBRecord_Model, WorkID,_QueryModel ,conn);
            }
            catch 
            {               
                // Any exception type is swallowed and reported as false, the same value as an
                // ordinary unsuccessful update, so callers cannot tell the two apart.
                return false;
            }
        }
       
        /// <summary>
        /// 删除员工定级表数据
        /// </summary>
        /// <param name="_QueryModel">WorkID:（空返回所有数据）</param>
        public static bool DelEmployeeAssess(NDBQuery_Model _QueryModel,string WorkID, string conn)
        {
           // Deletion is driven by the query model plus WorkID, both forwarded unchanged.
           return iPermission.DelEmployeeAssess(_QueryModel,WorkID, conn);
        }
        #endregion

        #region 定级管理与考证
        
        /// <summary>
        /// 查询EmployeeDetails基本信息
        /// </summary>
        /// <param name="_Model">主要匹配属性<see cref="NDBQuery_Model.WorkID"/>和<see cref="NDBQuery_Model.StationName"/></param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static DataTable SelectEmployeeBaseInfo(NDBQuery_Model _Model, string conn)
        {
           // Non-paged overload; matching on the model's properties happens in the data layer.
           return iPermission.SelectEmployeeBaseInfo(_Model, conn);
        }

        /// <summary>
        /// 查询EmployeeDetails基本信息，返回总数量
        /// </summary>
        /// <param name="_Model">主要匹配属性<see cref="NDBQuery_Model.WorkID"/>和<see cref="NDBQuery_Model.StationName"/></param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static DataTable SelectEmployeeBaseInfo(NDBQuery_Model _Model, string conn,ref int totalCount, int pageIndex=0)
        {
            // Paged overload: the ref totalCount receives the full match count, and pageIndex
            // defaults to 0.
            return iPermission.SelectEmployeeBaseInfo(_Model, conn,ref totalCount,pageIndex);
        }

        /// <summary>
        /// 选择HARFS标准
        /// </summary>
        /// <param name="_Model">默认值，全部均为0</param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static List<NDBRecord_STD_HARFS> SelectHarfsStandard(NDBQuery_Model _Model, string conn)
        {
            // Starts empty, so a null or empty header table yields an empty list rather than null.
            List<NDBRecord_STD_HARFS> list = new List<NDBRecord_STD_HARFS>();
            // Header rows, one per WorkID, that the loop below turns into models and fills with
            // details.
            DataTable dt = iPermission.SelectHarfsStandard(_Model, conn);
            // The detail table is fetched once, with null as its query model, and then matched to
            // headers in memory instead of being queried per header.
            DataTable dtDetails = iPermission.SelectHarfsStandardDetail(null, conn);
            if (dt != null && dt.Rows.Count > 0)
            {
                // ModelHandler converts each header row into an NDBRecord_STD_HARFS using its own
                // column-to-property rules.
                ModelHandler<NDBRecord_STD_HARFS> modelHandler = new ModelHandler<NDBRecord_STD_HARFS>();

                List<NDBRecord_STD_HARFS> headers = modelHandler.FillModel(dt);

                foreach (var item in headers)
                {
                    // DataTable.Select evaluates a filter expression over the in-memory detail
                    // table and returns the rows whose WorkID equals the header's. For example, a
                    // header with WorkID A1 and three matching detail rows ends with three entries
                    // in DetailList, in table order.
                    List<DataRow> detailRows = dtDetails.Select("WorkID = '" + item.WorkID + "'").ToList<DataRow>();

                    // float.Parse and int.Parse use the current culture, so stored decimals must
                    // use that culture's separator. An empty or non-numeric value in any detail
                    // column throws out of the method.
                    detailRows.ForEach(x => item.DetailList.Add(new NDBRecord_STD_HARFS_Detail() { WorkID = item.WorkID, CapturePath = x["CapturePath"].ToString(), BotAngle = float.Parse(x["BotAngle"].ToString()), LipRatio = float.Parse(x["LipRatio"].ToString()), DesiredScore = float.Parse(x["DesiredScore"].ToString()), FrameIndex = int.Parse(x["FrameIndex"].ToString()) }));

                    // Headers with no matching detail rows are still added, with nothing appended
                    // to their DetailList.
                    list.Add(item);
                }
                // Clearing headers only empties that list. The objects already added to list stay
                // referenced and are returned.
                headers.Clear();
            }
           
            // Removes the rows from both tables once their data has been copied into the models.
            dt.Clear();
            dtDetails.Clear();            
            return list;
        }

        /// <summary>
        /// 修改员工抓拍标准
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool UpdateEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn)
        {
            // Direct forward of the model and WorkID; returns the data layer's boolean.
            return iPermission.UpdateEmployeeStandard(_NDBRecord_Model, WorkID, conn);
        }
       
        /// <summary>
        /// Insert counterpart of UpdateEmployeeStandard. It takes no separate WorkID, so the model
        /// alone identifies the employee to the data layer.
        /// </summary>
        public static bool InsertEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            return iPermission.InsertEmployeeStandard(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 根据表名判断数据表HARFS是否存在
        /// </summary>
        /// <param name="_tableName">表名</param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static bool TableIsExistByTableName(string _tableName, string conn)
        {
           // Returns the data layer's existence check for the given table name unchanged.
           return  iPermission.TableIsExistByTableName(_tableName, conn);
        }
        #endregion

        #region 身份证卡片信息
        /// <summary>
        /// C# SQL 查询身份卡片信息
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        public static DataTable SelectEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn)
        {
            // Raw table for the query model; no mapping is done here.
            return iPermission.SelectEmployeeCardInfo(_QueryModel, conn);
        }

        /// <summary>
        /// C# SQL 为人员办理证件
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="conn"></param>
        public static bool UpdateEmployeeCardInfo(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Passes the model through for the data layer to write; returns its boolean.
            return iPermission.UpdateEmployeeCardInfo(_NDBRecord_Model, conn);
        }
        /// <summary>
        /// C# SQL 为人员销证
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool DelEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn)
        {
           // Removal driven by the query model, forwarded as is.
           return  iPermission.DelEmployeeCardInfo(_QueryModel, conn);
        }
        #endregion


        #region 生成考核报表数据统计
        /// <summary>
        /// 考核定级报表报表
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable CreateAssessReport(NDBQuery_Model _QueryModel, string station, string con)
        {
            // The connection argument is named con here but is forwarded in the same position as
            // conn elsewhere.
            return iPermission.CreateAssessReport(_QueryModel,station,con);
        }

        #endregion

        #region 单位管理 
        /// <summary>
        /// 查詢單位表信息
        /// </summary>
        /// <param name="ManageName"></param>
        /// <returns></returns>
        public static DataTable SelectManagement(string ManageName)
        {            
            // Takes no connection string; the unit name filter is applied by the data layer.
            return iPermission.SelectManagement(ManageName);
        }

        /// <summary>
        /// 更新單位信息
        /// </summary>
        /// <param name="ManageName"></param>
        /// <param name="StationList"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool UpdateManagement(string ManageName, string StationList, string conn)
        {
            // StationList is forwarded as a single string; any splitting into stations happens in
            // the data layer.
            return iPermission.UpdateManagement(ManageName, StationList, conn);
        }

        /// <summary>
        /// 刪除單位表信息
        /// </summary>
        /// <param name="ManageName"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool DelManagement(string ManageName, string conn)
        {
            // Deletion keyed by unit name, forwarded unchanged.
            return iPermission.DelManagement(ManageName, conn);
        }

        /// <summary>
        /// 根据条件查询，返回查询结果因子
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <param name="totalCount"></param>
        /// <param name="filter_condition"></param>
        /// <returns></returns>
        public static DataTable ReSelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string add_condition_filter, int count, string conn) 
        {
            // add_condition_filter and count are passed through unchanged; the data layer decides
            // how they narrow the assessment query.
            return iPermission.ReSelectEmployeeAssess(_QueryModel, WorkID, add_condition_filter, count,conn);
        }
        #endregion

        #region 基本信息维护表 
        /// <summary>
        /// 获取职位表信息
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<string> SelectDuty(string conn)
        {
            // Starts empty, so no rows gives an empty list.
            List<string> list = new List<string>();
            // The table is consumed directly in the foreach and reading the DutyName column from
            // each row.
            foreach (DataRow dr in iPermission.SelectDuty(conn).Rows)
            {
                list.Add(dr["DutyName"].ToString());
            }
            return list;
        }
        /// <summary>
        /// 获取班组信息
        /// </summary>
        /// <returns></returns>
        public static List<string> SelectClassGroup(string conn)
        {
            // Same pattern as SelectDuty, reading the ClassGroupName column of every row.
            List<string> list = new List<string>();
            foreach (DataRow dr in iPermission.SelectClassGroup(conn).Rows)
            {
                list.Add(dr["ClassGroupName"].ToString());
            }
            return list;
        }
        /// <summary>
        /// 获取站点名称列表
        /// </summary>
        /// <returns></returns>
        public static List<string> SelectStation(string conn)
        {
            // Same pattern, reading StationName from every row in table order.
            List<string> list = new List<string>();
            foreach (DataRow dr in iPermission.SelectStation(conn).Rows)
            {
                list.Add(dr["StationName"].ToString());
            }
            return list;
        }
        /// <summary>
        /// 通过电站名称查询ip值
        /// </summary>
        /// <param name="stationName"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static string SelectStationIPByName(string stationName, string conn)
        {
            // Starts as string.Empty, which is also the result when the station is unknown.
            string outStr = string.Empty;
            DataTable dt = iPermission.SelectStationIPByName(stationName, conn);
            if (dt.Rows.Count > 0)
                outStr = dt.Rows[0][0].ToString();
            return outStr;
        }
        #endregion

        #region 视频备案表
        /// <summary>
        /// 查询视频备案表
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectSTDVideoFileBackup(NDBQuery_Model _QueryModel, string conn)
        {
            // Raw table for the query model; no mapping.
            return iPermission.SelectSTDVideoFileBackup(_QueryModel, conn);
        }
        #endregion

        #region RT 数据库远程IP表
        /// <summary>
        /// 查询可添加的监控站点IP
        /// </summary>
        /// <param name="WorkID"></param>
        /// <returns></returns>
        public static List<string> SelectEmployeeStationRT(string WorkID, string conn)
        {
            List<string> list = new List<string>();
            // Collects the StationIP column from every returned row, in table order.
            foreach (DataRow dr in iPermission.SelectEmployeeStationRT(WorkID, conn).Rows)
            {
                if (null != dr["StationIP"])
                    list.Add(dr["StationIP"].ToString());
            }
            return list;
        }
        #endregion

        #region 采集存储 采集查询
        /// <summary>
        /// 创建采集回采表i
        /// </summary>
        /// <param name="conn"></param>
        public static void CreateTR2EmcheckTB(string conn)
        {
            // Returns nothing, so a failure is visible to the caller only as an exception from the
            // data layer.
            iPermission.CreateTR2EmcheckTB(conn);
        }

        /// <summary>
        /// 查询考核表(TR2_EMCHECKDETAILS)采集的数据
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectNeedCaptureAssessRecord(NDBQuery_Model _QueryModel, string conn,int count = -1)
        {
            // count defaults to -1 when omitted and is forwarded unchanged; the data layer decides
            // what that value means.
            return iPermission.SelectNeedCaptureAssessRecord(_QueryModel, conn, count);
        }

        /// <summary>
        /// 查询采集服务监控
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public static DataTable SelectServerMonitorData_StationSoft(NDBQuery_Model _QueryModel, string conn, ref int total)
        {
            // total is passed by ref so the data layer can report the full match count with the
            // returned rows.
            return iPermission.SelectServerMonitorData_StationSoft(_QueryModel, conn, ref total);
        }

        /// <summary>
        /// 查询门禁采集服务监控日志
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public static DataTable SelectServerMonitorData_Station_Scene(NDBQuery_Model _QueryModel, string conn, ref int total)
        {
            // Same ref-total pattern as SelectServerMonitorData_StationSoft, for a different
            // monitoring log.
            return iPermission.SelectServerMonitorData_Station_Scene(_QueryModel, conn, ref total);
        }


        /// <summary>
        /// 查询（unique_id,receive_time,src,success_time, successed,analysis_txt）
        /// 匹配条件 src
        /// </summary>
        /// <param name="_QueryModel">unique_id,receive_time 为空</param>        
        /// <param name="conn"></param>
        /// <returns></returns>
        public static DataTable SelectServerMonitorData_Station_SceneViewCaptureJPG(NDBQuery_Model _QueryModel, string conn)
        {
            // Raw table for the query model; the matching rules are applied in the data layer.
            return iPermission.SelectServerMonitorData_Station_SceneViewCaptureJPG(_QueryModel, conn);
        }

        /// <summary>
        /// 插入采集服务监控日志
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool InsertServerMonitorData_StationSoft(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Direct forward of the log model; returns the data layer's boolean.
            return iPermission.InsertServerMonitorData_StationSoft(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 插入门禁采集服务监控日志
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool InsertServerMonitorData_Station_Scene(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Direct forward of the log model; returns the data layer's boolean.
            return iPermission.InsertServerMonitorData_Station_Scene(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 插入抓拍触发视图
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool InsertServerMonitorData_Station_SceneViewCaptureJPG(NDBRecord_Model _NDBRecord_Model, string conn)
        {
            // Direct forward of the capture-trigger model; returns the data layer's boolean.
            return iPermission.InsertServerMonitorData_Station_SceneViewCaptureJPG(_NDBRecord_Model, conn);
        }

        /// <summary>
        /// 根据主键值更新串口状态
        /// </summary>
        /// <param name="_uniqueID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool UpdateServerMonitorData_Station_Scene_SerialPort_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn)
        {
            // The key, status code and both texts are forwarded in the same order the data layer
            // takes them.
            return iPermission.UpdateServerMonitorData_Station_Scene_SerialPort_Status(_uniqueID,_status, descb,analysisTxt, conn);
        }

        /// <summary>
        /// 根据主键值更新读卡器状态
        /// </summary>
        /// <param name="_uniqueID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static bool UpdateServerMonitorData_Station_Scene_PipadCardReader_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn)
        {
            // Same shape as the serial-port status update, with arguments forwarded in order.
            return iPermission.UpdateServerMonitorData_Station_Scene_PipadCardReader_Status(_uniqueID, _status, descb,analysisTxt, conn);
        }
        #endregion
        #region 稽查记录
        /// <summary>
        /// 插入稽查记录
        /// </summary>
        /// <param name="_model">主要使用属性:<br/><see cref="NDBRecord_Model.WorkID"/>-人员编号<br/><see cref="NDBRecord_Model.CaptureImg"/>-稽查人员的面部图像</param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static int InsertItemsRecord(NDBRecord_Model _model, string conn)
        {
            try
            {
                // Requires the concrete NDBRecord_ItemsRecord type. Any other NDBRecord_Model
                // throws InvalidCastException, which the catch below turns into 0.
                NDBRecord_ItemsRecord itemRecModel = (NDBRecord_ItemsRecord)_model;

                // An unset QueryTime still holds DateTime.MinValue, the default for a DateTime,
                // and is replaced with the local DateTime.Now. A time set by the caller is kept.
                if (itemRecModel.QueryTime == DateTime.MinValue)
                    itemRecModel.QueryTime = DateTime.Now;

                // The data layer returns a table rather than a boolean; its first cell carries the
                // value read below.
                DataTable dt = iPermission.InsertItemsRecord(itemRecModel, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The first cell is parsed from text as the new record's key, so it must be an
                    // integer.
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
                // No row gives 0, the same value as any failure, so 0 is the only "not inserted"
                // signal callers get.
                return 0;
            }
            catch (Exception ex)
            {
                // Every exception, including a failed cast or parse, ends here and yields 0.
                return 0;
            }
            
        }

        /// <summary>
        /// 插入稽查处理记录
        /// </summary>
        /// <param name="_model">主要使用属性:<br/><see cref="NDBRecord_ItemsRecordDetail.ItemsRecordkey"/>-稽查记录索引<br/><see cref="NDBRecord_ItemsRecordDetail.F_ItemsType"/>稽查记录类型<br/><see cref="NDBRecord_ItemsRecordDetail.ExMsg"/>-稽查异常信息</param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static int InsertItemsRecordDetail(NDBRecord_Model _model, string conn)
        {
            try
            {
                // Takes the model without a cast, so any NDBRecord_Model reaches the data layer.
                // The result follows the same first-cell and 0-on-failure rules as
                // InsertItemsRecord.
                DataTable dt = iPermission.InsertItemsRecordDetail(_model, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // First cell of the returned table, parsed as an integer key.
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Any exception becomes 0, matching the empty-result case above.
                return 0;
            }
        }

        /// <summary>
        /// 查询数据库稽查记录总页数
        /// </summary>
        /// <param name="begintime">起始时间</param>
        /// <param name="endtime">结束时间</param>
        /// <param name="_model">主要使用属性:<br/><see cref="NDBQuery_Model.WorkID"/>-人员编号<br/><see cref="NDBQuery_Model.StationName"/>-稽查人员电站</param>
        /// <param name="pagesize">每页显示稽查记录个数</param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static int GetItemsRecordPageCount(DateTime begintime, DateTime endtime, NDBQuery_Model _model, int pagesize, string conn)
        {
            try
            {
                // The first cell of the returned table is taken as the number of records matching
                // the time range and the model's filters.
                DataTable dt = iPermission.GetItemsRecordCount(begintime, endtime, _model, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    int pages = 0;
                    // This is a ceiling division. For example, count = 45 and pagesize = 20 gives 45 /
                    // 20 = 2 with remainder 5, so pages becomes 3. count = 40 gives exactly 2, and count = 0
                    // gives 0.
                    int count = Convert.ToInt32(dt.Rows[0][0]);
                    // A pagesize of 0 throws DivideByZeroException here, which the catch turns
                    // into 0 pages. A negative pagesize gives a negative result: count 45 with
                    // pagesize -20 gives -2, then -1 after the remainder check.
                    pages = count / pagesize;
                    if (count % pagesize > 0)
                        pages++;
                    return pages;
                }

                // No row from the count query is treated as zero pages.
                return 0;
            }
            catch (Exception ex)
            {
                // Any failure, including a non-integer count, reports 0 pages, the same as an
                // empty result.
                return 0;
            }
        }

        /// <summary>
        /// 查询指定页数的所有稽查记录信息
        /// </summary>
        /// <param name="begintime">起始时间</param>
        /// <param name="endtime">结束时间</param>
        /// <param name="_model">主要使用属性:<br/><see cref="NDBQuery_Model.WorkID"/>-人员编号<br/><see cref="NDBQuery_Model.StationName"/>-稽查人员电站</param>
        /// <param name="pagesize">每页显示稽查记录个数</param>
        /// <param name="pagenumber">当前请求第几页</param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static List<NDBRecord_Model> GetItemsRecord(DateTime begintime, DateTime endtime, NDBQuery_Model _model, int pagesize, int pagenumber, string conn)
        {
            try
            {
                // Paging is done by the data layer from pagesize and pagenumber; this method only
                // maps the page it gets back.
                DataTable dt = iPermission.SelectItemsRecord(begintime, endtime, _model, pagesize, pagenumber, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_Model> lstitem = new List<NDBRecord_Model>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_ItemsRecord itemrecord = new NDBRecord_ItemsRecord();
                        // RecordKey and TrueFlag use Convert.ToInt32 on the raw value, so numeric
                        // column types convert without a string round trip.
                        itemrecord.RecordKey = Convert.ToInt32(dt.Rows[i]["RecordKey"]);
                        itemrecord.SourceId = dt.Rows[i]["SourceId"].ToString();
                        itemrecord.EmployeeId = dt.Rows[i]["EmployeeId"].ToString();
                        // QueryImage and QueryTime use direct casts, so a DBNull in either throws
                        // InvalidCastException. The catch below then discards the whole page, not
                        // just the bad row.
                        itemrecord.QueryImage = (byte[])dt.Rows[i]["QueryImage"];
                        itemrecord.TrueFlag = Convert.ToInt32(dt.Rows[i]["TrueFlag"]);
                        itemrecord.QueryTime = (DateTime)dt.Rows[i]["QueryTime"];
                        lstitem.Add(itemrecord);
                    }
                    return lstitem;
                }
                // An empty page returns null rather than an empty list, so callers must check for
                // null before iterating.
                return null;
            }
            catch (Exception ex)
            {
                // Any failure also yields null, the same as an empty page.
                return null;
            }
        }

        /// <summary>
        /// 查询指定RecordKey的稽查处理记录
        /// </summary>
        /// <param name="_model">主要使用属性:<br/><see cref="NDBRecord_ItemsRecordDetail.ItemsRecordkey"/>-稽查记录Key</param>
        /// <param name="conn">数据库连接字符串</param>
        /// <returns></returns>
        public static List<NDBRecord_Model> GetItemsRecordDetail(NDBQuery_Model _model, string conn)
        {
            try
            {
                // Detail rows for the key carried in the query model; the filtering is done by the
                // data layer.
                DataTable dt = iPermission.SelectItemsRecordDetail(_model, conn);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<NDBRecord_Model> lstitem = new List<NDBRecord_Model>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        NDBRecord_ItemsRecordDetail itemDetail = new NDBRecord_ItemsRecordDetail();
                        // The integer columns go through Convert.ToInt32 on the raw value, while
                        // the two text columns use ToString, so a DBNull in a text column becomes
                        // an empty string.
                        itemDetail.RecordKey = Convert.ToInt32(dt.Rows[i]["RecordKey"]);
                        itemDetail.ItemsRecordkey = Convert.ToInt32(dt.Rows[i]["ItemsRecordkey"]);
                        itemDetail.ExMsg = dt.Rows[i]["ExMsg"].ToString();
                        itemDetail.F_ItemsType = Convert.ToInt32(dt.Rows[i]["F_ItemsType"]);
                        itemDetail.ItemsPolygon = dt.Rows[i]["ItemsPolygon"].ToString();
                        itemDetail.SerialNum = Convert.ToInt32(dt.Rows[i]["SerialNum"]);
                        lstitem.Add(itemDetail);
                    }
                    return lstitem;
                }
                // No detail rows returns null, not an empty list.
                return null;
            }
            catch (Exception ex)
            {
                // Any exception, for example a non-numeric SerialNum, also yields null.
                return null;
            }
        }
        #endregion


        /// <summary>
        /// Returns the data layer's string unchanged; conn is forwarded as is.
        /// </summary>
        public static string GetMySQLSetupPath(string conn)
        {
            return iPermission.GetMySQLSetupPath(conn);
        }
    }
}
