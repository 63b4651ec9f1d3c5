/*
 * Holds an ID card record with its registration time, plus query filters for card records and
 * video backup records. The filters use public fields rather than properties, and an empty string
 * or a Flag of -1 means no filter.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 人员证件（身份证卡片）
    /// </summary>
    public class NDBRecord_CardDetail : NDBRecord_Model
    {
        public string CardID { get; set; }
        public string WorkID { get; set; }
        public string StationName { get; set; }
        /// <summary>
        /// Defaults to the local time when the object is constructed, not when it is saved.
        /// </summary>
        public DateTime RegisterTime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 人员证件查询类：空串不过滤
    /// </summary>
    public class NDBQuery_CardDetail : NDBQuery_Model
    {
        public string CardID = "";
        public string WorkID = "";
    }

    /// <summary>
    /// 视频备案查询类：空串、Flag为-1不过滤
    /// </summary>
    public class NDBQuery_STDVideoFileBackup : NDBQuery_Model
    {
        public string cCode = "";
        public string WorkID = "";
        public int Flag = -1;
    }
}
