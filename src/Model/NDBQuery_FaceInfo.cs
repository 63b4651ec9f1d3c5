/*
 * Carries face feature query criteria along with feature data and images; both keys start at -1,
 * text fields at empty strings and the byte arrays at null.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 人脸特征查询
    /// </summary>
    public class NDBQuery_FaceInfo : NDBQuery_Model
    {
        public int OnlyKey { get; set; } = -1;
        public int CenterOnlyKey { get; set; } = -1;
        public string EmployeeId { get; set; } = "";
        public string EmployeeName { get; set; } = "";
        public byte[] FeatureData { get; set; }
        public byte[] ThumbnailImage { get; set; }
        public byte[] FullImage { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime UpdateTime { get; set; }
        public string ContextReserve { get; set; } = "";
    }
}
