/*
 * Holds a hit as callers read it: person id and name, terminal source id, the query image, a list
 * of hit images, a float score, a write time and a reserve string. Unlike the detail and record
 * classes beside it, it carries no integer keys, and every property passes straight through to its
 * private field without checks.
 */
using System;
using System.Collections.Generic;

namespace BIMS_DBA.Model
{
    public class NDBQuery_HitRecordInfo : NDBQuery_Model
    {
        string EmployeeId_;
        string EmployeeName_;
        string SourceId_;
        byte[] QueryImage_;
        /// <summary>
        /// HitImage_ holds one byte array per hit image and starts null, so code must assign a list
        /// before adding to it or iterating it.
        /// </summary>
        List<byte[]> HitImage_;
        float Score_;
        DateTime QueryTime_;
        string ContextReserve_;

        /// <summary>
        /// 人员Id
        /// </summary>
        public string EmployeeId { get { return EmployeeId_; } set { EmployeeId_ = value; } }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string EmployeeName { get { return EmployeeName_; } set { EmployeeName_ = value; } }

        /// <summary>
        /// 记录来源（终端ID）
        /// </summary>
        public string SourceId { get { return SourceId_; } set { SourceId_ = value; } }

        /// <summary>
        /// 查询照片（存储原始图像）
        /// </summary>
        public byte[] QueryImage { get { return QueryImage_; } set { QueryImage_ = value; } }
        
        /// <summary>
        /// 命中照片（存储命中图像）
        /// </summary>
        public List<byte[]> HitImage { get { return HitImage_; } set { HitImage_ = value; } }

        /// <summary>
        /// 命中得分
        /// </summary>
        public float Score { get { return Score_; } set { Score_ = value; } }

        /// <summary>
        /// 记录写入时间
        /// </summary>
        public DateTime QueryTime { get { return QueryTime_; } set { QueryTime_ = value; } }

        /// <summary>
        /// 保留字
        /// </summary>
        public string ContextReserve { get { return ContextReserve_; } set { ContextReserve_ = value; } }
        
        /// <summary>
        /// 构造
        /// </summary>
        public NDBQuery_HitRecordInfo()
        {
            // Strings start empty rather than null, while both image members start null and
            // QueryTime stays DateTime.MinValue.
            EmployeeId          = "";
            EmployeeName        = "";
            SourceId            = "";
            QueryImage          = null;
            HitImage            = null;
            Score               = 0.0f;
            ContextReserve      = "";
        }
    }//class NDBQuery_HitRecordInfo<<<

    
}
