/*
 * Defines monitoring records at three levels: a station with its two service status codes, scenes
 * under a station, and scene views that carry the latest capture as JPEG bytes. One shared query
 * filter covers all three. Creation times default to the time of construction and descriptions to
 * empty strings.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 采集服务监控（站点软件状态）
    /// </summary>
    public class NDBRecord_ServerMonitorStation : NDBRecord_Model
    {
        public string StationIP { get; set; }
        public string StationName { get; set; }
        public int ServerHostClientStatus { get; set; }
        public int FTServerHostClientStatus { get; set; }
        public string Descb { get; set; } = "";
        public DateTime CreatedTime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 门禁采集服务监控（站点场景）
    /// </summary>
    public class NDBRecord_ServerMonitorStationScene : NDBRecord_Model
    {
        public string StationIP { get; set; }
        public string StationName { get; set; }
        /// <summary>
        /// UniqueID appears on both scenes and scene views, and it is also a string filter in
        /// NDBQuery_ServerMonitor.
        /// </summary>
        public string UniqueID { get; set; }
        public int SceneID { get; set; }
        public string SceneName { get; set; }
        public int SceneViewCount { get; set; }
        public string Descb { get; set; } = "";
        public DateTime CreatedTime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 抓拍触发视图（场景视图最新抓图）
    /// </summary>
    public class NDBRecord_ServerMonitorStationSceneView : NDBRecord_Model
    {
        public string UniqueID { get; set; }
        /// <summary>
        /// StationSceneID is a string, the same type as the filter of the same name in
        /// NDBQuery_ServerMonitor.
        /// </summary>
        public string StationSceneID { get; set; }
        public int SceneViewID { get; set; }
        public string SceneViewName { get; set; }
        /// <summary>
        /// Stays null until a capture is assigned.
        /// </summary>
        public byte[] LatestCaptureJPG { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 监控表查询类：空串不过滤；PageSize 为0时不分页，PageIndex 从0开始
    /// </summary>
    public class NDBQuery_ServerMonitor : NDBQuery_Model
    {
        public string StationIP = "";
        public string StationName = "";
        public string UniqueID = "";
        public string StationSceneID = "";
        /// <summary>
        /// With PageSize 20 and PageIndex 2 the query asks for the third page, rows 41 to 60; with
        /// PageSize 0 there is no paging, so PageIndex has no effect.
        /// </summary>
        public int PageSize = 0;
        public int PageIndex = 0;
    }
}
