/*
 * Data-server record model with the same fields as its query counterpart, plus a description and
 * two timestamps.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 插入的model集合
    /// </summary>
    public abstract class NDBRecord_Model
    { }
    /// <summary>
    /// 数据服务器信息
    /// </summary>
    public class NDBRecord_DATAServerBaseInfo : NDBRecord_Model
    {
        public Int32 OnlyKey = -1; 
        public string StationCode = "";
        public string StationName = "";
        public string StationIP = "127.0.0.1";
        public string Description = "";
        /// <summary>
        /// Both timestamps take the local time at construction, each read separately.
        /// </summary>
        public DateTime RegisterTime = DateTime.Now;
        public DateTime ModifyTime = DateTime.Now;
    }
}
