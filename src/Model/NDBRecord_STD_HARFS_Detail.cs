/*
 * Holds one standard frame of an assessment standard for a WorkID: its capture path, frame index,
 * and angle, lip ratio and desired score as floats.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 考核标准明细（标准帧）
    /// </summary>
    public class NDBRecord_STD_HARFS_Detail : NDBRecord_Model
    {
        public string WorkID { get; set; }
        public string CapturePath { get; set; }
        public float BotAngle { get; set; }
        public float LipRatio { get; set; }
        public float DesiredScore { get; set; }
        public int FrameIndex { get; set; }
    }
}
