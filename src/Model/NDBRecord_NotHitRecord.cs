/*
 * Holds a not-hit record with a key, terminal source id, raw query image and write time. It
 * matches NDBQuery_NotHitRecord member for member but derives from NDBRecord_Model.
 */
using System;

namespace BIMS_DBA.Model
{
    public class NDBRecord_NotHitRecord : NDBRecord_Model
    {
        #region <成员变量>
        int RecordKey_;

        /// <summary>
        /// 记录唯一标识
        /// </summary>
        public int RecordKey { get { return RecordKey_; } set { RecordKey_ = value; } }

        string SourceId_;

        /// <summary>
        /// 记录来源（终端ID）
        /// </summary>
        public string SourceId { get { return SourceId_; } set { SourceId_ = value; } }

        byte[] QueryImage_;

        /// <summary>
        /// 查询照片（存储原始图像）
        /// </summary>
        public byte[] QueryImage { get { return QueryImage_; } set { QueryImage_ = value; } }

        DateTime QueryTime_;

        /// <summary>
        /// 记录写入时间
        /// </summary>
        public DateTime QueryTime { get { return QueryTime_; } set { QueryTime_ = value; } }
        #endregion</成员变量>
       
        /// <summary>
        /// 构造
        /// </summary>
        public NDBRecord_NotHitRecord()
        {
            // RecordKey starts at -1, SourceId empty and QueryImage null; QueryTime is not
            // assigned and reads DateTime.MinValue.
            RecordKey = -1;
            SourceId = "";
            QueryImage = null;
        }
    }//class NDBRecord_NotHitRecord<<<
}
