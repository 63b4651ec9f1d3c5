/*
 * Defines report rows that rank stations or teams by average score, rank individual employees by
 * average score, and summarize manual checks per employee for each month.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 站点或班组平均分排名
    /// </summary>
    public class NDBReport_Rank : NDBReport_Model
    {
        public int iRank { get; set; }
        public string strName { get; set; }
        /// <summary>
        /// When ModelHandler fills this property, Convert.ChangeType converts a numeric column to
        /// float, so a decimal 87.5 becomes 87.5f.
        /// </summary>
        public float fAVG_Score { get; set; }
    }

    /// <summary>
    /// 个人平均分排名
    /// </summary>
    public class NDBReport_Emp : NDBReport_Model
    {
        public int iRank { get; set; }
        public string strEmpID { get; set; }
        public string strEmpName { get; set; }
        public float fAVG_Score { get; set; }
    }

    /// <summary>
    /// 人工抽查月报
    /// </summary>
    public class NDBReport_ManualCheckMonth : NDBReport_Model
    {
        public string WorkID { get; set; }
        public string WorkName { get; set; }
        public string cYear { get; set; }
        public string cMonth { get; set; }
        /// <summary>
        /// Addscore and Mulscore are strings, so they must be parsed before any numeric sorting or
        /// arithmetic.
        /// </summary>
        public string Addscore { get; set; }
        public string Mulscore { get; set; }
    }
}
