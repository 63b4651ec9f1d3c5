/*
 * Query models that derive from an empty abstract base. OnlyKey defaults to -1 in both classes,
 * and the data-server station strings start empty with a loopback IP.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 查询model集合
    /// </summary>
    public abstract class NDBQuery_Model
    { }

    /// <summary>
    /// 数据服务器查询类
    /// </summary>
    public class NDBQuery_DATAServerBaseInfo : NDBQuery_Model
    {
        public Int32 OnlyKey = -1;
        public string StationCode = "";
        public string StationName = "";
        public string StationIP = "127.0.0.1";
    }

    /// <summary>
    /// HARFS实体查询类
    /// </summary>
    public class NDBQuery_HARFSObjectBaseInfo : NDBQuery_Model
    {
        public Int32 OnlyKey = -1;
        /// <summary>
        /// These HARFS fields start as null rather than empty, so code reading them must handle
        /// null.
        /// </summary>
        public string WorkID = null;
        public string Name = null;
        public string Station = null;
        public string ManageMent = null;
        public string IfCheck = null;
    }
}
