/*
 * Defines records for per-employee permission assignments, per-duty permission presets, notes,
 * failed SQL statements together with the database they target, ID card reads, employee photos and
 * account behavior logs. It also defines a query filter for the failed SQL records.
 */
using System;

namespace BIMS_DBA.Model
{
    /// <summary>
    /// 员工权限分配
    /// </summary>
    public class NDBRecord_PermissionDistribution : NDBRecord_Model
    {
        public string WorkID { get; set; }
        /// <summary>
        /// The permission codes are plain int properties whose meanings are not defined here. The
        /// same 28 names appear in NDBRecord_PermissionPreSet, so a preset's values can be copied
        /// property by property onto an employee's assignment. Because ModelHandler maps by column
        /// name, a table whose columns use these names fills these properties directly.
        /// </summary>
        public int P1001 { get; set; }
        public int P1002 { get; set; }
        public int P1003 { get; set; }
        public int P1004 { get; set; }
        public int P1005 { get; set; }
        public int P2001 { get; set; }
        public int P2002 { get; set; }
        public int P2003 { get; set; }
        public int P2004 { get; set; }
        public int P2005 { get; set; }
        public int P2006 { get; set; }
        public int P3001 { get; set; }
        public int P3002 { get; set; }
        public int P3003 { get; set; }
        public int P3004 { get; set; }
        public int P3005 { get; set; }
        public int P3006 { get; set; }
        public int P3007 { get; set; }
        public int PS001 { get; set; }
        public int PS002 { get; set; }
        public int PS003 { get; set; }
        public int PS004 { get; set; }
        public int PS005 { get; set; }
        public int PS006 { get; set; }
        public int PS007 { get; set; }
        public int PS008 { get; set; }
        public int PS009 { get; set; }
        public int PS010 { get; set; }
    }

    /// <summary>
    /// 职务权限预设
    /// </summary>
    public class NDBRecord_PermissionPreSet : NDBRecord_Model
    {
        /// <summary>
        /// A preset carries PermitRange and Duty in place of a WorkID, so one preset serves a range
        /// and a duty rather than a single employee.
        /// </summary>
        public string PermitRange { get; set; }
        public string Duty { get; set; }
        public int P1001 { get; set; }
        public int P1002 { get; set; }
        public int P1003 { get; set; }
        public int P1004 { get; set; }
        public int P1005 { get; set; }
        public int P2001 { get; set; }
        public int P2002 { get; set; }
        public int P2003 { get; set; }
        public int P2004 { get; set; }
        public int P2005 { get; set; }
        public int P2006 { get; set; }
        public int P3001 { get; set; }
        public int P3002 { get; set; }
        public int P3003 { get; set; }
        public int P3004 { get; set; }
        public int P3005 { get; set; }
        public int P3006 { get; set; }
        public int P3007 { get; set; }
        public int PS001 { get; set; }
        public int PS002 { get; set; }
        public int PS003 { get; set; }
        public int PS004 { get; set; }
        public int PS005 { get; set; }
        public int PS006 { get; set; }
        public int PS007 { get; set; }
        public int PS008 { get; set; }
        public int PS009 { get; set; }
        public int PS010 { get; set; }
    }

    /// <summary>
    /// 便签记录
    /// </summary>
    public class NDBRecord_NoteDetails : NDBRecord_Model
    {
        /// <summary>
        /// NoteKey has no -1 default, so a new note starts with 0.
        /// </summary>
        public int NoteKey { get; set; }
        public string NoteClass { get; set; }
        public string NoteDetail { get; set; }
        public string NoteWorkID { get; set; }
        public DateTime NoteTime { get; set; }
        /// <summary>
        /// The property name is lower case, and ModelHandler matches column names case-sensitively,
        /// so the column must be named state exactly.
        /// </summary>
        public string state { get; set; }
    }

    /// <summary>
    /// 执行失败的SQL记录
    /// </summary>
    public class NDBRecord_FAILEDSQL : NDBRecord_Model
    {
        public int OnlyKey { get; set; }
        public string Sql_IP { get; set; }
        public string Sql_DBName { get; set; }
        public string Sql_DBUser { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Sql_StrDetail holds the statement text; Sql_IP, Sql_DBName, Sql_DBUser and
        /// Sql_DBPassword name the server, database and account it was meant for.
        /// </summary>
        public string Sql_DBPassword { get; set; }
        public string Sql_StrDetail { get; set; }
    }

    /// <summary>
    /// 身份证读卡器读卡记录（打卡工号）
    /// </summary>
    public class NDBRecord_WorkNumberCardInfo : NDBRecord_Model
    {
        public string WorkID { get; set; }
        public string CardID { get; set; }
        /// <summary>
        /// CreatedTime defaults to the local time at construction.
        /// </summary>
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
        /// <summary>
        /// NeedUpdateFlag is an int flag starting at 0, and ImgDATA is null until set.
        /// </summary>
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
        /// <summary>
        /// Unlike the other query classes, these filters start at null rather than empty strings,
        /// and null is what means no filter here.
        /// </summary>
        public string Sql_IP = null;
        public string Sql_DBName = null;
    }
}
