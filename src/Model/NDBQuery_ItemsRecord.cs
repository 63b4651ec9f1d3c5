/*
 * Holds one query record: key, server IP, terminal id, matched person id, query image, an integer
 * hit flag and query time. A copy constructor and Copy both copy the same seven properties, the
 * second onto an existing instance, so a new property must be added to both to be carried over.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 登机口记录所用的数据库模型
    /// </summary>
    public class NDBQuery_ItemsRecord : NDBQuery_Model
    {
        int RecordKey_;

        /// <summary>
        /// 记录唯一标识
        /// </summary>
        public int RecordKey { get { return RecordKey_; } set { RecordKey_ = value; } }

        string ServerIP_;

        /// <summary>
        /// 记录来源（服务端IP）
        /// </summary>
        public string ServerIP { get { return ServerIP_; } set { ServerIP_ = value; } }

        string SourceId_;

        /// <summary>
        /// 记录来源（终端ID）
        /// </summary>
        public string SourceId { get { return SourceId_; } set { SourceId_ = value; } }

        string EmployeeId_;

        /// <summary>
        /// 命中库中人员Id
        /// </summary>
        public string EmployeeId { get { return EmployeeId_; } set { EmployeeId_ = value; } }

        byte[] QueryImage_;

        /// <summary>
        /// 查询照片（存储原始图像）
        /// </summary>
        public byte[] QueryImage { get { return QueryImage_; } set { QueryImage_ = value; } }

        int TrueFlag_;

        /// <summary>
        /// 命中与否
        /// </summary>
        public int TrueFlag { get { return TrueFlag_; } set { TrueFlag_ = value; } }

        DateTime QueryTime_;

        /// <summary>
        /// 查询时间
        /// </summary>
        public DateTime QueryTime { get { return QueryTime_; } set { QueryTime_ = value; } }

        public NDBQuery_ItemsRecord()
        {
            // Every field gets a placeholder: the key and TrueFlag get -1, the strings are empty,
            // the image is null and QueryTime is DateTime.MinValue; TrueFlag is an int rather than
            // a bool.
            this.RecordKey = -1;
            this.ServerIP = "";
            this.SourceId = "";
            this.EmployeeId = "";
            this.QueryImage = null;
            this.QueryTime = DateTime.MinValue;
            this.TrueFlag = -1;
        }

        public NDBQuery_ItemsRecord(NDBQuery_ItemsRecord _Record)
        {
            // A null _Record throws NullReferenceException here, before any property is set.
            this.RecordKey = _Record.RecordKey;
            this.ServerIP = _Record.ServerIP;
            this.SourceId = _Record.SourceId;
            this.EmployeeId = _Record.EmployeeId;
            // The image array is shared, not cloned, so changing its bytes through either record
            // shows in both.
            this.QueryImage = _Record.QueryImage;
            this.QueryTime = _Record.QueryTime;
            this.TrueFlag = _Record.TrueFlag;
        }

        /// <summary>
        /// Copy writes the same seven properties onto this existing instance, sharing the
        /// QueryImage array in the same way and throwing the same exception on a null argument.
        /// </summary>
        public void Copy(NDBQuery_ItemsRecord _Record)
        {
            this.RecordKey = _Record.RecordKey;
            this.ServerIP = _Record.ServerIP;
            this.SourceId = _Record.SourceId;
            this.EmployeeId = _Record.EmployeeId;
            this.QueryImage = _Record.QueryImage;
            this.QueryTime = _Record.QueryTime;
            this.TrueFlag = _Record.TrueFlag;
        }
    }
}
