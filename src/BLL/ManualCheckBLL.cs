/*
 * Business layer for manual spot-check records. Every method is static and hands its work to one
 * IManualCheck data-access object built from the factory. Most select methods walk the returned
 * DataTable row by row and copy its columns into new model objects, returned as lists of the base
 * NDBRecord_Model. Write methods only pass through a DbTransaction from the caller, so that caller
 * owns commit and rollback across main, sample, detail and task writes. SelectCheckersInMain also
 * calls PermissionBLL to turn stored work IDs into employee records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using BIMS_DBA.Model;
using BIMS_DBA.Interface;
using BIMS_DBA.DAL.Factory;

namespace BIMS_DBA.BLL
{
    public class ManualCheckBLL
    {
        /// <summary>
        /// Static initializers run in textual order, so this field is set before the next one uses
        /// it; swapping the two lines would call CreateIManualCheck on null and fail the type
        /// initializer.
        /// </summary>
        private static readonly AbstactFactory factory = AbstactFactory.CreateFactory();
        private static readonly IManualCheck iManualCheck = factory.CreateIManualCheck();

        #region 手工推送抽查

        /// <summary>
        /// 得到项目ID和项目名称以及相关时间
        /// </summary>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectMain(NDBQuery_Model _NDBQuery_Model)
        {
            // Convert.ToInt32 throws on DBNull, and DBNull.ToString() gives "", which
            // Convert.ToDateTime rejects. So a null OnlyKey, cCount, cStartTime or cEndTime in any
            // row makes the whole call throw instead of returning a partial list.
            DataTable _dt = iManualCheck.SelectMain(_NDBQuery_Model);
            List<NDBRecord_Model> _list = new List<NDBRecord_Model>();
            // Declared once, but each pass assigns a new instance, so every list entry is a
            // separate object.
            NDBRecord_ManualCheckMain _Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // Dates pass through ToString and back, so parsing depends on the current
                // culture's date format; text columns become "" when null.
                _Model = new NDBRecord_ManualCheckMain
                {
                    OnlyKey = Convert.ToInt32(_dt.Rows[i]["OnlyKey"]),
                    WorkID = _dt.Rows[i]["WorkID"].ToString(),
                    WorkName = _dt.Rows[i]["WorkName"].ToString(),
                    cCode = _dt.Rows[i]["cCode"].ToString(),
                    cYear = _dt.Rows[i]["cYear"].ToString(),
                    cMonth = _dt.Rows[i]["cMonth"].ToString(),
                    cCount = Convert.ToInt32(_dt.Rows[i]["cCount"]),
                    cCheckman = _dt.Rows[i]["cCheckman"].ToString(),
                    cScore = _dt.Rows[i]["cScore"].ToString(),
                    cStartTime = Convert.ToDateTime(_dt.Rows[i]["cStartTime"].ToString()),
                    cEndTime = Convert.ToDateTime(_dt.Rows[i]["cEndTime"].ToString()),
                };
                _list.Add(_Model);
            }
            return _list;
        }

        /// <summary>
        /// 得到样本数据
        /// </summary>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectSample(NDBQuery_Model _NDBQuery_Model)
        {
            // Same mapping pattern as SelectMain. TotalScore stays a string here, while
            // SelectAssessDetail parses its TotalScore to int.
            DataTable _dt = iManualCheck.SelectSample(_NDBQuery_Model);
            List<NDBRecord_Model> _list = new List<NDBRecord_Model>();
            NDBRecord_ManualCheckSample _Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                _Model = new NDBRecord_ManualCheckSample
                {
                    OnlyKey = Convert.ToInt32(_dt.Rows[i]["OnlyKey"]),
                    cCode = _dt.Rows[i]["cCode"].ToString(),
                    cIndex = Convert.ToInt32(_dt.Rows[i]["cIndex"]),
                    ServerIP = _dt.Rows[i]["ServerIP"].ToString(),
                    SmileOnlyKey = Convert.ToInt32(_dt.Rows[i]["SmileOnlyKey"]),
                    RecordPath = _dt.Rows[i]["RecordPath"].ToString(),
                    TotalScore = _dt.Rows[i]["TotalScore"].ToString(),
                    RecordTime = Convert.ToDateTime(_dt.Rows[i]["RecordTime"].ToString()),
                };
                _list.Add(_Model);
            }
            return _list;
        }

        /// <summary>
        /// 得到细则数据
        /// </summary>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectDetail(NDBQuery_Model _NDBQuery_Model)
        {
            DataTable _dt = iManualCheck.SelectDetail(_NDBQuery_Model);
            List<NDBRecord_Model> _list = new List<NDBRecord_Model>();
            NDBRecord_ManualCheckDetail _Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // The cSubScore array is not created here, so it must already hold at least 21
                // slots; indexes 0 to 20 are written below and a shorter array would throw
                // IndexOutOfRangeException.
                _Model = new NDBRecord_ManualCheckDetail();
                _Model.cMainKey = Convert.ToInt32(_dt.Rows[i]["cMainKey"]);
                _Model.cSampleIndex = Convert.ToInt32(_dt.Rows[i]["cSampleIndex"]);
                _Model.cCheckman = _dt.Rows[i]["cCheckman"].ToString();
                _Model.cCheckmanWorkId = _dt.Rows[i]["cCheckmanWorkId"].ToString();
                _Model.cNumber = _dt.Rows[i]["cNumber"].ToString();
                // Column cSubScoreN goes to index N-1: cSubScore1 lands in [0] and cSubScore21 in
                // [20]. Null columns become "" rather than throwing.
                _Model.cSubScore[0] = _dt.Rows[i]["cSubScore1"].ToString();
                _Model.cSubScore[1] = _dt.Rows[i]["cSubScore2"].ToString();
                _Model.cSubScore[2] = _dt.Rows[i]["cSubScore3"].ToString();
                _Model.cSubScore[3] = _dt.Rows[i]["cSubScore4"].ToString();
                _Model.cSubScore[4] = _dt.Rows[i]["cSubScore5"].ToString();
                _Model.cSubScore[5] = _dt.Rows[i]["cSubScore6"].ToString();
                _Model.cSubScore[6] = _dt.Rows[i]["cSubScore7"].ToString();
                _Model.cSubScore[7] = _dt.Rows[i]["cSubScore8"].ToString();
                _Model.cSubScore[8] = _dt.Rows[i]["cSubScore9"].ToString();
                _Model.cSubScore[9] = _dt.Rows[i]["cSubScore10"].ToString();
                _Model.cSubScore[10] = _dt.Rows[i]["cSubScore11"].ToString();
                _Model.cSubScore[11] = _dt.Rows[i]["cSubScore12"].ToString();
                _Model.cSubScore[12] = _dt.Rows[i]["cSubScore13"].ToString();
                _Model.cSubScore[13] = _dt.Rows[i]["cSubScore14"].ToString();
                _Model.cSubScore[14] = _dt.Rows[i]["cSubScore15"].ToString();
                _Model.cSubScore[15] = _dt.Rows[i]["cSubScore16"].ToString();
                _Model.cSubScore[16] = _dt.Rows[i]["cSubScore17"].ToString();
                _Model.cSubScore[17] = _dt.Rows[i]["cSubScore18"].ToString();
                _Model.cSubScore[18] = _dt.Rows[i]["cSubScore19"].ToString();
                _Model.cSubScore[19] = _dt.Rows[i]["cSubScore20"].ToString();
                _Model.cSubScore[20] = _dt.Rows[i]["cSubScore21"].ToString();
                // The total is read from its own column, not added up from the 21 sub-scores.
                _Model.cSubScoreTotal = _dt.Rows[i]["cSubScoreTotal"].ToString();

                _list.Add(_Model);
            }
            return _list;
        }

        #endregion

        #region 检查任务

        /// <summary>
        /// 查询检查任务
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectCheckTask(NDBQuery_Model _NDBQuery_Model)
        {
            // This overload parses CheckTime without a guard, so a task row with a null CheckTime
            // throws FormatException. The overload below substitutes the current time instead.
            DataTable _dt = iManualCheck.SelectCheckTask(_NDBQuery_Model);

            List<NDBRecord_Model> _list = new List<NDBRecord_Model>();
            NDBRecord_ManualCheckTask _Model = null;

            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                _Model = new NDBRecord_ManualCheckTask
                {
                    OnlyKey = Convert.ToInt32(_dt.Rows[i]["OnlyKey"]),
                    WorkID = _dt.Rows[i]["WorkID"].ToString(),
                    WorkName = _dt.Rows[i]["WorkName"].ToString(),
                    Station = _dt.Rows[i]["Station"].ToString(),
                    cCode = _dt.Rows[i]["cCode"].ToString(),
                    cYear = _dt.Rows[i]["cYear"].ToString(),
                    cMonth = _dt.Rows[i]["cMonth"].ToString(),
                    cTurn = _dt.Rows[i]["cTurn"].ToString(),
                    CheckManID = _dt.Rows[i]["CheckManID"].ToString(),
                    CheckMan = _dt.Rows[i]["CheckMan"].ToString(),
                    HandoutManID = _dt.Rows[i]["HandoutManID"].ToString(),
                    HandoutMan = _dt.Rows[i]["HandoutMan"].ToString(),
                    Memo = _dt.Rows[i]["Memo"].ToString(),
                    Status = _dt.Rows[i]["Status"].ToString(),
                    HandoutTime = Convert.ToDateTime(_dt.Rows[i]["HandoutTime"].ToString()),
                    CheckTime = Convert.ToDateTime(_dt.Rows[i]["CheckTime"].ToString())
                };

                _list.Add(_Model);
            }
            return _list;
        }

        /// <summary>
        /// Appends to the caller's list rather than returning a new one. A null list returns before
        /// any query runs. Existing entries are kept, so two calls with the same query add each
        /// task twice.
        /// </summary>
        public static void SelectCheckTask(List<NDBRecord_ManualCheckTask> _RecordList , NDBQuery_Model _NDBQuery_Model)
        {
            if (null == _RecordList)
            {
                return;
            }

            DataTable _dt = iManualCheck.SelectCheckTask(_NDBQuery_Model);

            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // Unlike the list-returning overload, an empty CheckTime becomes DateTime.Now at
                // mapping time, so such rows show the moment they were read. HandoutTime still has
                // to parse.
                NDBRecord_ManualCheckTask _Model = new NDBRecord_ManualCheckTask
                {
                    OnlyKey = Convert.ToInt32(_dt.Rows[i]["OnlyKey"]),
                    WorkID = _dt.Rows[i]["WorkID"].ToString(),
                    WorkName = _dt.Rows[i]["WorkName"].ToString(),
                    Station = _dt.Rows[i]["Station"].ToString(),
                    cCode = _dt.Rows[i]["cCode"].ToString(),
                    cYear = _dt.Rows[i]["cYear"].ToString(),
                    cMonth = _dt.Rows[i]["cMonth"].ToString(),
                    cTurn = _dt.Rows[i]["cTurn"].ToString(),
                    CheckManID = _dt.Rows[i]["CheckManID"].ToString(),
                    CheckMan = _dt.Rows[i]["CheckMan"].ToString(),
                    HandoutManID = _dt.Rows[i]["HandoutManID"].ToString(),
                    HandoutMan = _dt.Rows[i]["HandoutMan"].ToString(),
                    Memo = _dt.Rows[i]["Memo"].ToString(),
                    Status = _dt.Rows[i]["Status"].ToString(),
                    HandoutTime = Convert.ToDateTime(_dt.Rows[i]["HandoutTime"].ToString()),
                    CheckTime = _dt.Rows[i]["CheckTime"].ToString() == "" ? DateTime.Now : Convert.ToDateTime(_dt.Rows[i]["CheckTime"].ToString())
                };
                _RecordList.Add(_Model);
            }
        }


        /// <summary>
        /// Returns the raw table with no conversion, so null columns reach the caller as DBNull
        /// rather than exceptions.
        /// </summary>
        public static DataTable SelectCheckTaskdt(NDBQuery_Model _NDBQuery_Model)
        {
            return iManualCheck.SelectCheckTask(_NDBQuery_Model);
        }
        #endregion

        #region 统一插入主记录表

        /// <summary>
        /// 统一插入抽查记录项目表
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static string InsertMain(NDBRecord_Model _NDBRecord_Model ,DbTransaction tran)
        {       
            // The transaction is passed through untouched; the meaning of the returned string is
            // set by the data layer.
            return iManualCheck.InsertMain(_NDBRecord_Model, tran);
        }

        /// <summary>
        /// 根据编码获得抽查记录本月被抽查人名单
        /// </summary>
        /// <param name="_code"></param>
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectCheckersInMain(string _code, DbTransaction tran)
        {
            List<NDBRecord_Model> _list = new List<NDBRecord_Model>();
            // Makes one PermissionBLL lookup per work ID, in the order returned, so duplicate IDs
            // give duplicate entries. That lookup is not given the transaction.
            List<string> _workIDs = iManualCheck.SelectCheckersInMain(_code, tran);
            foreach (string _workID in _workIDs)
            { 
                //根据workid遍历插入list
               _list.Add(PermissionBLL.SelectEmployeeDetails(_workID));
            }
            return _list;
        }

        /// <summary>
        /// 根据编码获得抽查记录本月实际考核信号机OnlyKeys
        /// </summary>
        /// <param name="_code"></param>
        /// <returns></returns>
        public static List<int> SelectOnlyKeysInMain(string _code, DbTransaction tran)
        { 
            // Thin wrapper; the key list comes straight from the data layer under the caller's
            // transaction.
            return iManualCheck.SelectOnlyKeysInMain(_code,tran);
        }

        /// <summary>
        /// 统一更新抽查记录项目表
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static List<string> UpdateMain(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            // Returns the data layer's list of strings unchanged.
            return iManualCheck.UpdateMain(_NDBRecord_Model, tran);
        }

        #endregion

        #region 统一插入抽查记录样本信息表

        /// <summary>
        /// 统一插入抽查记录样本信息表
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static string InsertSample(NDBRecord_Model _NDBRecord_Model ,DbTransaction tran)
        {
            // Same pass-through pattern as InsertMain, for the sample table.
            return iManualCheck.InsertSample(_NDBRecord_Model, tran);
        }

        #endregion

        #region 统一插入抽查记录明细表

        /// <summary>
        /// 统一插入抽查记录明细表
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static string InsertDetail(NDBRecord_Model _NDBRecord_Model,DbTransaction tran)
        {
            // Pass-through for the detail table, under the same caller-owned transaction as the
            // main and sample inserts.
            return iManualCheck.InsertDetail(_NDBRecord_Model , tran);
        }

        #region 手工推送抽查任务信息表，1为插入，2为更新
        /// <summary>
        /// 插入检查任务
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public static bool InsertCheckTask(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            // The bool result comes unchanged from the data layer; nothing here checks it or rolls
            // back.
            return iManualCheck.InsertCheckTask(_NDBRecord_Model, tran);
        }

        /// <summary>
        /// Overload that runs under the caller's transaction.
        /// </summary>
        public static bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model, DbTransaction tran)
        {
            return iManualCheck.UpdateCheckTaskStatus(_NDBQuery_Model, tran);
        }
        /// <summary>
        /// Overload with no transaction parameter, so the data layer call is made without one.
        /// </summary>
        public static bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model)
        {
            return iManualCheck.UpdateCheckTaskStatus(_NDBQuery_Model);
        }

        /// <summary>
        /// Pass-through existence check by integer key under the caller's transaction.
        /// </summary>
        public static bool bExistInDetail(int _key, DbTransaction tran)
        {
            return iManualCheck.bExistInDetail(_key, tran);
        }
        /// <summary>
        /// The int result comes unchanged from the data layer.
        /// </summary>
        public static int UpdateDetail(NDBRecord_Model _NDBRecord_Model ,DbTransaction tran)
        {
            return iManualCheck.UpdateDetail(_NDBRecord_Model, tran);
        }
        #endregion
        #endregion


        #region 考核统计

            /// <summary>
            /// Every field is copied with ToString, so null columns become "" and no conversion
            /// here can throw. Score columns stay strings for the caller to format or parse.
            /// </summary>
            public static List<NDBReport_Model> SelectMonthReport(NDBQuery_Model _NDBQuery_Model)
        {
            DataTable _dt = iManualCheck.SelectMonthReport(_NDBQuery_Model);
            List<NDBReport_Model> _list = new List<NDBReport_Model>();
            NDBReport_ManualCheckMonth _Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                _Model = new NDBReport_ManualCheckMonth
                {
                    WorkID = _dt.Rows[i]["WorkID"].ToString(),
                    WorkName = _dt.Rows[i]["WorkName"].ToString(),
                    cYear = _dt.Rows[i]["cYear"].ToString(),
                    cMonth = _dt.Rows[i]["cMonth"].ToString(),
                    Addscore = _dt.Rows[i]["Addscore"].ToString(),
                    Mulscore = _dt.Rows[i]["Mulscore"].ToString(),
                };
                _list.Add(_Model);
            }
            return _list;
        }

        /// <summary>
        /// 获取指定单位指定设施
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public static DataTable SelectManualReport(NDBQuery_Model _NDBQuery_Model)
        {
            // Returns the data layer's table as is, without mapping.
            return iManualCheck.SelectManualReport(_NDBQuery_Model);
        }
        #endregion

        #region 详情考核
        /// <summary>
        /// 获取数据
        /// </summary>       
        /// <returns></returns>
        public static List<NDBRecord_Model> SelectAssessDetail(string workID, int key)
        {
            // WorkID is copied from the argument into every model rather than read from the row,
            // so all results carry the requested ID.
            List<NDBRecord_Model> _list = new List<NDBRecord_Model>();
            DataTable _dt = iManualCheck.SelectAssessDetail(workID, key);
            NDBRecord_HARFSObjectAssessment _Model = null;
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                _Model = new NDBRecord_HARFSObjectAssessment();
                _Model.WorkID = workID;
                _Model.Name = _dt.Rows[i]["Name"].ToString();
                _Model.ServerIP = _dt.Rows[i]["ServerIP"].ToString();
                _Model.DeviceIP = _dt.Rows[i]["DeviceIP"].ToString();
                // These three go through ToString and then Convert.ToInt32(string). So "85"
                // becomes 85, but "" from a null or a decimal text such as "85.5" throws
                // FormatException.
                _Model.ChannelID = Convert.ToInt32(_dt.Rows[i]["ChannelID"].ToString());
                _Model.RoadID = Convert.ToInt32(_dt.Rows[i]["RoadID"].ToString());
                _Model.TotalScore = Convert.ToInt32(_dt.Rows[i]["TotalScore"].ToString());
                _list.Add(_Model);
            }

            return _list;
        }
        #endregion
    }
}
