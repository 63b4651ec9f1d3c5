using System;
using System.Data;
using System.IO;
using BIMS_DBA.Model;

namespace BIMS_DBA.Interface
{
    /// <summary>
    /// Contract for staff permissions, logins, photos, card binding, skill assessments, pending
    /// commands, station monitoring and inspection items; members taking conn target that
    /// connection, the rest do not take one from the caller.
    /// </summary>
    public interface IPermission
    {
        //打卡工号
        bool InsertWorkNumberCardInfo(NDBRecord_Model model, string conn);
        NDBRecord_Model SelectWorkNumberCardInfo(string conn);

        //人员照片
        bool InsertEmployeePhotoInfo(NDBRecord_Model model, string conn);
        NDBRecord_Model SelectEmployeePhotoInfo(string _WorkID, string conn);

        //人员照片存储在MySql数据库的Blob字段中
        bool DownloadImage(string _imgID, ref MemoryStream _stream, string conn);
        bool UploadImage(string _imgID, byte[] _imgData, string conn);
        bool DeleteImage(string _imgID, string conn);

        //权限操作
        /// <summary>
        /// 添加控制权限
        /// </summary>
        /// <param name="_permission">权限模块</param>
        /// <returns>添加控制权限成功返回true,否则返回false</returns>
        bool InsertPermission(NDBRecord_Model _permission, string conn);

        /// <summary>
        /// 查询员工的控制权限
        /// </summary>
        /// <param name="_WorkID">员工工号</param>
        /// <returns>返回权限数据</returns>
        DataTable SelectPermission(string _WorkID);
        /// <summary>
        /// Reverse lookup of SelectPermission: from a permission value to the work IDs holding it.
        /// </summary>
        DataTable SelectWorkIDByPermisssion(string _perm);

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="conn">数据库连接</param>
        /// <returns> 返回参数</returns>
        bool RunSql(string sql, string conn);

        /// <summary>
        /// 初始化默认权限值
        /// </summary>
        /// <param name="_permission">权限模块</param>
        /// <returns>添加控制权限成功返回true,否则返回false</returns>
        bool InsertPermissionPreSet(NDBRecord_Model _permission, string conn);

        /// <summary>
        /// 查询权限预设值
        /// </summary>
        /// <param name="_Duty">职务</param>
        /// <returns>返回权限预设值</returns>
        DataTable SelectPermissionPreSet(string _Duty);

        //人员细目表
        /// <summary>
        /// 添加人员细目
        /// </summary>
        /// <param name="_permission">人员细目</param>
        /// <returns>添加人员细目成功返回true,否则返回false</returns>
        bool InsertEmployeeDetails(NDBRecord_Model _permission, string conn);

        /// <summary>
        /// 删除人员细目
        /// </summary>
        /// <param name="_WorkID">工号</param>
        /// <returns>删除人员细目成功返回true,否则返回false</returns>
        bool DelEmployeeDetails(string _WorkID, string conn);

        /// <summary>
        /// 修改表
        /// </summary>
        /// <param name="_updateModel">人员细目</param>
        /// <returns></returns>
        bool UpdateEmployeeDetails(NDBRecord_Model _updateModel, string conn);

        /// <summary>
        /// 查询人员细目
        /// </summary>
        /// <param name="_WorkID">工号 </param>
        /// <returns>返回人员细目</returns>
        DataTable SelectEmployeeDetails(string _WorkID);


        DataTable SelectEmployeeDetailsChecked(string _station);
        DataTable SelectEmployeeDetailsCheck(string Station);
        DataTable SelectEmployeeStation();

        /// <summary>
        /// 添加管理记录
        /// </summary>
        /// <param name="_note">管理记录</param>
        /// <returns>添加管理记录成功返回true,否则返回false</returns>
        bool InsertNote(NDBRecord_Model _note, string conn);

        /// <summary>
        /// 查询个人管理记录
        /// </summary>
        /// <param name="_WorkID">工号</param>
        /// <returns>返回管理记录</returns>
        DataTable SelectNote(string _WorkID);


        DataTable SelectNoteByKey(string NoteKey);

        /// <summary>
        /// 查询人员管理范围
        /// </summary>
        /// <param name="_WorkID">工号</param>
        /// <returns>返回管理记录</returns>
        DataTable SelectEmployeeDetailsRange(string _WorkID);

        DataTable SelectEmployeePermitRange(string _WorkID);
        /// <summary>
        /// 查询人员登陆
        /// </summary>
        /// <param name="_WorkID">WorkID</param>
        /// <param name="_PassWord">PassWord</param>
        /// <returns>登陆成功返回查询数据,否则返回null</returns>
        DataTable CheckLogin(string _WorkID, string _PassWord);

        /// <summary>
        /// 创建行为记录
        /// </summary>
        /// <param name="_Behavior">用户行为</param>
        /// <param name="conn">数据库连接</param>
        /// <returns>创建行为记录成功返回true,否则返回false</returns>
        bool InsertBehavior(NDBRecord_Model _Behavior, string conn);


        /// <summary>
        /// 查询该工号是否存在
        /// </summary>
        /// <param name="_WorkID">工号</param>
        /// <returns>成功返回true,否则返回false</returns>
        bool SelectEmployeeWorkID(string _WorkID, string conn);

        /// <summary>
        /// 更新备忘录
        /// </summary>
        bool UpdateNote(string NoteKey, string conn);

        /// <summary>
        /// 更新允许登陆范围
        /// </summary>
        bool UpdateRange(string _WorkID, string _range, string conn);

        /// <summary>
        /// 查询管理权限
        /// </summary>
        /// <returns></returns>
        DataTable CheckEmployeeAdmin(string Station, string P1002, string P1003);
        /// <summary>
        /// Management-level counterpart of CheckEmployeeAdmin, keyed by management name and the
        /// PS002 value.
        /// </summary>
        DataTable CheckManagementAdmin(string Management, string PS002);

        /// <summary>
        /// 更新管理权限
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <param name="_P1002"></param>
        /// <param name="_P1003"></param>
        /// <returns></returns>
        bool UpdateEmployeeAdmin(string _WorkID, string _P1002, string _P1003, string PS002, string conn);

        /// <summary>
        /// 工号查重
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <returns></returns>
        bool CheckServerWorkID(string _WorkID);

        /// <summary>
        /// 插入网络失败待执行命令语句
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        bool InsertFailedSql(NDBRecord_Model _NDBRecord_Model, string conn);

        /// <summary>
        /// 查询待执行命令语句
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        DataTable SelectFailedSql(NDBQuery_Model _NDBQuery_Model, string conn);

        /// <summary>
        /// 删除待执行命令语句
        /// </summary>
        /// <param name="OnlyKey"></param>
        /// <returns></returns>
        bool DelFailedSql(int OnlyKey, string conn);

        /// <summary>
        /// 直接执行SQL，返回数据集
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        DataTable RunSql_dt(string sql, string conn);

        /// <summary>
        /// 查询t_modify_time
        /// </summary>
        /// <returns></returns>
        DataTable SelectModifyTime(string conn);


        //员工号与NFCID绑定的接口

        /// <summary>
        /// 根据 WorkID，CodeID 查询绑定关系，返回数据集
        /// </summary>
        /// <param name="CodeID"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        DataTable SelectIDBinding(string CodeID, string WorkID, string conn);

        /// <summary>
        /// 根据 WorkID 解绑
        /// </summary>
        /// <param name="work_id"></param>
        /// <returns></returns>
        bool RemoveIDBindingByWorkID(string work_id, string conn);

        /// <summary>
        /// 根据 CardID 解绑
        /// </summary>
        /// <param name="card_id"></param>
        /// <returns></returns>
        bool RemoveIDBindingByCardID(string card_id, string conn);

        /// <summary>
        /// 创建 CodeID 和 WorkID 绑定关系
        /// </summary>
        /// <param name="CodeID"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        bool InsertIDBinding(string CodeID, string WorkID, string Station, string conn);

        /// <summary>
        /// 更新绑定
        /// </summary>
        /// <param name="CodeID"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        bool UpdateIDBinding(string CodeID, string WorkID, string conn);

        /// <summary>
        /// 查询所有未绑定的工号
        /// </summary>
        /// <param name="Station"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        DataTable SelectNoBinding(string Station, string conn);

        //人员考核项目

        /// <summary>
        /// 给新员工增加员工关卡考核项目表
        /// </summary>
        /// <param name="newWorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        bool AddEmployeeAssessTable(string newWorkID, string conn);

        bool DelEmployeeAssessTable(string newWorkID, string conn);

        DataTable SelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn);

        /// <summary>
        /// totalCount is passed by ref and receives the full match count while only the page at
        /// pageIndex comes back; pageIndex defaults to 0.
        /// </summary>
        DataTable SelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn, ref int totalCount, int pageIndex = 0);

        /// <summary>
        /// 搜索出限定条件的员工技能考核项目，并最多列出指定数量的记录，且要随机，如为0则列出全部记录
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="WorkID"></param>
        /// <param name="RandomNum"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        DataTable SelectRandomNumEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, int RandomNum, string conn);

        /// <summary>
        /// add_condition_filter is an extra condition added to the query, and count limits the rows
        /// returned.
        /// </summary>
        DataTable ReSelectEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string add_condition_filter, int count, string conn);

        bool InsertEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn);

        bool UpdateEmployeeAssess(NDBRecord_Model _NDBRecord_Model, string WorkID, NDBQuery_Model _QueryModel, string conn);

        bool DelEmployeeAssess(NDBQuery_Model _QueryModel, string WorkID, string conn);

        /// <summary>
        /// Returns an int average of fieldName over the matching assessment rows.
        /// </summary>
        int AvgValueOfEmployeeAssess(string fieldName, NDBQuery_Model _QueryModel, string WorkID, string conn);

        DataTable SelectEmployeeBaseInfo(NDBQuery_Model _QueryModel, string conn);

        /// <summary>
        /// Paged overload: totalCount receives the full count and pageIndex picks the page,
        /// defaulting to 0.
        /// </summary>
        DataTable SelectEmployeeBaseInfo(NDBQuery_Model _QueryModel, string conn, ref int totalCount, int pageIndex = 0);

        //考核标准列表

        DataTable SelectHarfsStandard(NDBQuery_Model _QueryModel, string conn);

        /// <summary>
        /// 查询该员工考核细目中的考核标准配置情况
        /// </summary>
        /// <param name="work_id"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        DataTable SelectHarfsStandardDetail(string work_id, string conn);

        /// <summary>
        /// 修改人员的考核标准，用于设备操作类型的考核
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        bool UpdateEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string WorkID, string conn);

        /// <summary>
        /// 添加人员考核标准
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        bool InsertEmployeeStandard(NDBRecord_Model _NDBRecord_Model, string conn);

        /// <summary>
        /// 删除人员考核标准
        /// </summary>
        /// <param name="work_id"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        bool DeleteEmployeeStandard(string work_id, string conn);

        /// <summary>
        /// 通过表名来检查表是否存在
        /// </summary>
        /// <param name="_tableName"></param>
        /// <returns></returns>
        bool TableIsExistByTableName(String _tableName, string conn);

        DataTable SelectEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn);

        bool UpdateEmployeeCardInfo(NDBRecord_Model _NDBRecord_Model, string conn);

        bool DelEmployeeCardInfo(NDBQuery_Model _QueryModel, string conn);

        //考核报表

        /// <summary>
        /// 生成考核报表
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <returns></returns>
        DataTable CreateAssessReport(NDBQuery_Model _QueryModel, string station, string con);

        DataTable SelectManagement(string ManageName);

        bool UpdateManagement(string ManageName, string StationList, string conn);

        bool DelManagement(string ManageName, string conn);

        //选项表
        /// <summary>
        /// 职务选项
        /// </summary>
        /// <returns></returns>
        DataTable SelectDuty(string conn);

        /// <summary>
        /// 班组选项
        /// </summary>
        /// <returns></returns>
        DataTable SelectClassGroup(string conn);

        /// <summary>
        /// 关卡名称选项
        /// </summary>
        /// <returns></returns>
        DataTable SelectStation(string conn);

        DataTable SelectStationIPByName(string stationName, string conn);

        DataTable SelectSTDVideoFileBackup(NDBQuery_Model _QueryModel, string conn);

        DataTable SelectEmployeeStationRT(string WorkID, string conn);

        void CreateTR2EmcheckTB(string conn);

        /// <summary>
        /// 抓取要截图的数据
        /// </summary>
        /// <param name="_QueryModel"></param>
        /// <param name="conn"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        DataTable SelectNeedCaptureAssessRecord(NDBQuery_Model _QueryModel, string conn, int count = -1);


        /// <summary>
        /// total is passed by ref and receives the total row count for the query.
        /// </summary>
        DataTable SelectServerMonitorData_StationSoft(NDBQuery_Model _QueryModel, string conn, ref int total);

        DataTable SelectServerMonitorData_Station_Scene(NDBQuery_Model _QueryModel, string conn, ref int total);

        DataTable SelectServerMonitorData_Station_SceneViewCaptureJPG(NDBQuery_Model _QueryModel, string conn);

        bool InsertServerMonitorData_StationSoft(NDBRecord_Model _NDBRecord_Model, string conn);
        bool InsertServerMonitorData_Station_Scene(NDBRecord_Model _NDBRecord_Model, string conn);
        /// <summary>
        /// Both status updates find the scene row by _uniqueID and record a status code with a
        /// description and analysis text.
        /// </summary>
        bool UpdateServerMonitorData_Station_Scene_SerialPort_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn);
        bool UpdateServerMonitorData_Station_Scene_PipadCardReader_Status(string _uniqueID, int _status, string descb, string analysisTxt, string conn);
        bool InsertServerMonitorData_Station_SceneViewCaptureJPG(NDBRecord_Model _NDBRecord_Model, string conn);

        //stechnique_items
        DataTable InsertItemsRecord(NDBRecord_Model _model, string conn);
        DataTable InsertItemsRecordDetail(NDBRecord_Model _model, string conn);
        DataTable GetItemsRecordCount(DateTime begintime, DateTime endtime, NDBQuery_Model _model, string conn);
        DataTable SelectItemsRecord(DateTime begintime, DateTime endtime, NDBQuery_Model _model, int pagesize, int pagenumber, string conn);
        DataTable SelectItemsRecordDetail(NDBQuery_Model _model, string conn);

        string GetMySQLSetupPath(string conn);
    }
}
