/*
 * Declares data access for manual check records kept in main, sample and detail tables, plus
 * reports, checker task assignment and assessment details. Most write methods take a
 * DbTransaction, so a caller can group inserts and updates across the tables into one unit. Most
 * select methods take only a query model, and no method takes a connection string.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using BIMS_DBA.Model;

namespace BIMS_DBA.Interface
{
    public interface IManualCheck
    {
        #region 01 主表Main ----------------------------------
        DataTable SelectMain(NDBQuery_Model _ManualMain);
        string InsertMain(NDBRecord_Model _ManualMain, DbTransaction tran);
        /// <summary>
        /// 更新核查数据主表
        /// </summary>
        /// <param name="_ManualMain"></param>
        /// <param name="tran"></param>
        /// <returns>返回[检查人1,检查人2]</returns>
        List<string> UpdateMain(NDBRecord_Model _ManualMain, DbTransaction tran);
        /// <summary>
        /// 查询指定记录的检查人
        /// </summary>
        /// <param name="_code">在线抓拍编码</param>
        /// <returns></returns>
        List<string> SelectCheckersInMain(string _code, DbTransaction tran);
        /// <summary>
        /// 查询没有检查记录的key
        /// </summary>
        /// <param name="_code"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        List<int> SelectOnlyKeysInMain(string _code, DbTransaction tran);
        #endregion

        #region 02 副表Sample ----------------------------
        DataTable SelectSample(NDBQuery_Model _ManualSample);
        string InsertSample(NDBRecord_Model _ManualSample, DbTransaction tran);
        #endregion

        #region 03 明细表Detail
        DataTable SelectDetail(NDBQuery_Model _ManualDetail);
        /// <summary>
        /// Takes the transaction so the lookup can run inside the same unit as a following
        /// InsertDetail or UpdateDetail.
        /// </summary>
        bool bExistInDetail(int _key, DbTransaction tran);
        string InsertDetail(NDBRecord_Model _ManualDetail, DbTransaction tran);
        #endregion

        #region 04 日报表
        /// <summary>
        /// 查询月报
        /// 字段：routeName, workID, workType, name, veneerTotal, veneerHit, veneerNumHit, veneerShouldCheck, veneerShouldNotCheck, veneerLongtimeCheck, veneerIdleLongtimeCheck
        /// </summary>
        /// <param name="_ManualReport"></param>
        /// <returns></returns>
        DataTable SelectMonthReport(NDBQuery_Model _ManualReport);

        /// <summary>
        /// Returns an int rather than the bool or string the other write methods use.
        /// </summary>
        int UpdateDetail(NDBRecord_Model _NDBRecord_Model, DbTransaction tran);

        DataTable SelectManualReport(NDBQuery_Model _NDBQuery_Model);
        #endregion

        #region 05 分配检查人
        DataTable SelectCheckTask(NDBQuery_Model _ManualTask);
        bool InsertCheckTask(NDBRecord_Model _ManualTask, DbTransaction tran);
        bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model, DbTransaction tran);
        #endregion

        #region 06 人工核查考核细目
        /// <summary>
        /// Takes a work ID and integer key directly instead of a query model.
        /// </summary>
        DataTable SelectAssessDetail(string workID, int key);
        bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model);
        #endregion
    }
}
