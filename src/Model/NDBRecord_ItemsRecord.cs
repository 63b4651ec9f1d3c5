/*
 * Describes an inspection item record with its query image and time, and its detail rows. Each
 * detail row points back to a record through ItemsRecordkey and carries an item type, a polygon
 * string and a serial number.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 巡检项目记录
    /// </summary>
    public class NDBRecord_ItemsRecord : NDBRecord_Model
    {
        public int RecordKey { get; set; } = -1;
        public string SourceId { get; set; } = "";
        public string EmployeeId { get; set; } = "";
        public byte[] QueryImage { get; set; }
        /// <summary>
        /// TrueFlag is an int rather than a bool and starts at 0.
        /// </summary>
        public int TrueFlag { get; set; }
        public DateTime QueryTime { get; set; }
    }

    /// <summary>
    /// 巡检项目明细记录
    /// </summary>
    public class NDBRecord_ItemsRecordDetail : NDBRecord_Model
    {
        public int RecordKey { get; set; } = -1;
        public int ItemsRecordkey { get; set; }
        public string ExMsg { get; set; }
        public int F_ItemsType { get; set; }
        public string ItemsPolygon { get; set; }
        public int SerialNum { get; set; }
    }
}
