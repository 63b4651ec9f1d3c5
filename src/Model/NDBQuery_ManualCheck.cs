/*
 * Defines the query filters for the manual check main table, samples, details and tasks, each
 * deriving from NDBQuery_Model. Every filter field starts at -1 or an empty string, which the
 * class summaries define as not filtering on that field. A freshly created instance therefore
 * describes an unfiltered query, and each field that is set narrows it.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 人工抽查主表查询（-1 或空串表示不按该项过滤）
    /// </summary>
    public class NDBQuery_ManualCheckMain : NDBQuery_Model
    {
        public int OnlyKey { get; set; } = -1;
        public string WorkID { get; set; } = "";
        public string WorkName { get; set; } = "";
        public string cCode { get; set; } = "";
        public string cYear { get; set; } = "";
        public string cMonth { get; set; } = "";
        public string cCheckman { get; set; } = "";
    }

    /// <summary>
    /// 人工抽查样本查询（-1 或空串表示不按该项过滤）
    /// </summary>
    public class NDBQuery_ManualCheckSample : NDBQuery_Model
    {
        public int OnlyKey { get; set; } = -1;
        public string cCode { get; set; } = "";
        /// <summary>
        /// An index of 0 is a real filter value; only -1 turns this filter off.
        /// </summary>
        public int cIndex { get; set; } = -1;
        public int SmileOnlyKey { get; set; } = -1;
    }

    /// <summary>
    /// 人工抽查明细查询（-1 表示不按该项过滤）
    /// </summary>
    public class NDBQuery_ManualCheckDetail : NDBQuery_Model
    {
        /// <summary>
        /// Both fields start at -1, so a default detail query filters on neither of them.
        /// </summary>
        public int cMainKey { get; set; } = -1;
        public int cSampleIndex { get; set; } = -1;
    }

    /// <summary>
    /// 人工抽查任务查询（-1 或空串表示不按该项过滤）
    /// </summary>
    public class NDBQuery_ManualCheckTask : NDBQuery_Model
    {
        public int OnlyKey { get; set; } = -1;
        public string WorkID { get; set; } = "";
        public string WorkName { get; set; } = "";
        public string Station { get; set; } = "";
        public string cCode { get; set; } = "";
        public string cYear { get; set; } = "";
        public string cMonth { get; set; } = "";
        /// <summary>
        /// cTurn and Status are strings, so an empty string rather than -1 turns off their filters.
        /// </summary>
        public string cTurn { get; set; } = "";
        public string CheckManID { get; set; } = "";
        public string HandoutManID { get; set; } = "";
        public string Status { get; set; } = "";
    }
}
