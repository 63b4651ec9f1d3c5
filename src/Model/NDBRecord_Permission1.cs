using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 身份证读卡器读卡记录（打卡工号）
    /// </summary>
    public class NDBRecord_WorkNumberCardInfo : NDBRecord_Model
    {
        public string WorkID { get; set; }
        public string CardID { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 人员照片信息
    /// </summary>
    public class NDBRecord_EmployeePhotoInfo : NDBRecord_Model
    {
        public string WorkID { get; set; }
        public string WorkName { get; set; }
        public byte[] ImgDATA { get; set; }
        public int NeedUpdateFlag { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 用户行为记录
    /// </summary>
    public class NDBRecord_AccountBehavior : NDBRecord_Model
    {
        public string BehaviorClass { get; set; }
        public string BehaviorDetail { get; set; }
        public string WorkID { get; set; }
        public DateTime BehaviorTime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 待执行命令语句查询类（null 表示不过滤）
    /// </summary>
    public class NDBQuery_FAILEDSQL : NDBQuery_Model
    {
        public string Sql_IP = null;
        public string Sql_DBName = null;
    }
}
