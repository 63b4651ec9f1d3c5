/*
 * Defines the manual check records. The main record holds one employee and code with its year,
 * month, count, checker, score and time span. Sample records hold an index, server IP, record path
 * and total score, and detail records hold per-item sub-scores. Task records track who handed out
 * a task and who checked it. Text fields start as empty strings rather than null, and every score
 * is held as a string.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 人工抽查主表记录
    /// </summary>
    public class NDBRecord_ManualCheckMain : NDBRecord_Model
    {
        /// <summary>
        /// OnlyKey starts at -1 rather than 0, matching the query filter's value for no filter.
        /// </summary>
        public int OnlyKey { get; set; } = -1;
        public string WorkID { get; set; } = "";
        public string WorkName { get; set; } = "";
        public string cCode { get; set; } = "";
        public string cYear { get; set; } = "";
        public string cMonth { get; set; } = "";
        /// <summary>
        /// cCount has no default, so a new record has 0.
        /// </summary>
        public int cCount { get; set; }
        public string cCheckman { get; set; } = "";
        public string cScore { get; set; } = "";
        public DateTime cStartTime { get; set; }
        public DateTime cEndTime { get; set; }
    }

    /// <summary>
    /// 人工抽查样本记录
    /// </summary>
    public class NDBRecord_ManualCheckSample : NDBRecord_Model
    {
        public int OnlyKey { get; set; } = -1;
        public string cCode { get; set; } = "";
        public int cIndex { get; set; }
        public string ServerIP { get; set; } = "";
        /// <summary>
        /// SmileOnlyKey starts at 0 here, while the matching query field uses -1 for no filter, so
        /// copying an unset record into a query would filter on 0.
        /// </summary>
        public int SmileOnlyKey { get; set; }
        public string RecordPath { get; set; } = "";
        public string TotalScore { get; set; } = "";
        public DateTime RecordTime { get; set; }
    }

    /// <summary>
    /// 人工抽查明细记录（21项分项得分）
    /// </summary>
    public class NDBRecord_ManualCheckDetail : NDBRecord_Model
    {
        public int cMainKey { get; set; }
        public int cSampleIndex { get; set; }
        public string cCheckman { get; set; } = "";
        public string cCheckmanWorkId { get; set; } = "";
        public string cNumber { get; set; } = "";
        /// <summary>
        /// Each detail starts with an array of 21 null entries, one per sub-score item at indexes 0
        /// to 20; nothing stops the property from being replaced with an array of another length.
        /// </summary>
        public string[] cSubScore { get; set; } = new string[21];
        public string cSubScoreTotal { get; set; } = "";
    }

    /// <summary>
    /// 人工抽查任务记录
    /// </summary>
    public class NDBRecord_ManualCheckTask : NDBRecord_Model
    {
        public int OnlyKey { get; set; } = -1;
        public string WorkID { get; set; } = "";
        public string WorkName { get; set; } = "";
        public string Station { get; set; } = "";
        public string cCode { get; set; } = "";
        public string cYear { get; set; } = "";
        public string cMonth { get; set; } = "";
        public string cTurn { get; set; } = "";
        public string CheckManID { get; set; } = "";
        public string CheckMan { get; set; } = "";
        public string HandoutManID { get; set; } = "";
        public string HandoutMan { get; set; } = "";
        public string Memo { get; set; } = "";
        public string Status { get; set; } = "";
        /// <summary>
        /// HandoutTime and CheckTime stay at DateTime.MinValue until they are set.
        /// </summary>
        public DateTime HandoutTime { get; set; }
        public DateTime CheckTime { get; set; }
    }
}
