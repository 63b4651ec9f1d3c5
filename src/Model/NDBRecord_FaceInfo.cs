/*
 * Holds one person's face entry: local and central integer keys, id and name, a feature byte
 * array, a thumbnail and a full image, create and update times and a reserve string. Each property
 * passes straight through to its private field. The constructor fills placeholders, so a new entry
 * has keys of -1, empty strings and null arrays.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 人脸特征数据的数据结构
    /// </summary>
    public class NDBRecord_FaceInfo : NDBRecord_Model
    {
        int OnlyKey_;

        /// <summary>
        /// 本地库中的唯一标识
        /// </summary>
        public int OnlyKey { get { return OnlyKey_; } set { OnlyKey_ = value; } }

        /// <summary>
        /// OnlyKey and CenterOnlyKey are separate fields that both start at -1, so one can be set
        /// while the other still holds -1.
        /// </summary>
        int CenterOnlyKey_;

        /// <summary>
        /// 服务器中的唯一标识
        /// </summary>
        public int CenterOnlyKey { get { return CenterOnlyKey_; } set { CenterOnlyKey_ = value; } }

        string EmployeeId_;

        /// <summary>
        /// 人员Id
        /// </summary>
        public string EmployeeId { get { return EmployeeId_; } set { EmployeeId_ = value; } }

        string EmployeeName_;

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string EmployeeName { get { return EmployeeName_; } set { EmployeeName_ = value; } }

        byte[] FeatureData_;

        /// <summary>
        /// FeatureData is stored as given: the setter neither checks the length nor copies the
        /// array.
        /// </summary>
        public byte[] FeatureData { get { return FeatureData_; } set { FeatureData_ = value; } }

        /// <summary>
        /// 人脸缩略图二进制数据（优先级高，用于UI显示）
        /// </summary>
        byte[] ThumbnailImage_;

        public byte[] ThumbnailImage { get { return ThumbnailImage_; } set { ThumbnailImage_ = value; } }

        /// <summary>
        /// 原始人脸图数据（可以为null）
        /// </summary>
        byte[] FullImage_;

        public byte[] FullImage { get { return FullImage_; } set { FullImage_ = value; } }

        /// <summary>
        /// Neither time is set by the constructor, so both read DateTime.MinValue until assigned,
        /// and nothing here keeps UpdateTime at or after CreateTime.
        /// </summary>
        DateTime CreateTime_;

        /// <summary>
        /// 人员创建时间
        /// </summary>
        public DateTime CreateTime { get { return CreateTime_; } set { CreateTime_ = value; } }

        DateTime UpdateTime_;

        /// <summary>
        /// 人员更新时间
        /// </summary>
        public DateTime UpdateTime { get { return UpdateTime_; } set { UpdateTime_ = value; } }

        string ContextReserve_;

        /// <summary>
        /// 保留字
        /// </summary>
        public string ContextReserve { get { return ContextReserve_; } set { ContextReserve_ = value; } }

        /// <summary>
        /// 构造
        /// </summary>
        public NDBRecord_FaceInfo()
        {
            OnlyKey = -1;
            CenterOnlyKey = -1;
            EmployeeId = "";
            EmployeeName = "";
            FeatureData = null;
            ThumbnailImage = null;
            FullImage = null;
            ContextReserve = "";

        }
    }//class NDBRecord_FaceInfo<<<
}//namespace BIMS_DBA.Model<<<
