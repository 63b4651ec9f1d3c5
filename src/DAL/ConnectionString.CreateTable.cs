/*
 * Creates the application's database tables on whichever server type the runtime configuration
 * selects, then reads back one duty name. CreateTable builds one script by filling a long SQL
 * Server or MySQL template with the database name and the table-name members of ConnectionString.
 * It runs that script as a single text command through the matching SqlHelper. It then queries the
 * duty table for rows whose CaculateAVGFlag is 1 and stores the first DutyName in the shared
 * BANZHANGName member. Each CREATE is guarded by an existence check, so repeated calls against one
 * database only add missing tables, apart from the SQL Server branch dropping four named triggers.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using BIMS_DBA.DAL.SqlServer;
using BIMS_DBA.DAL.MySql;
using System.Diagnostics;

namespace BIMS_DBA.DAL
{
    public partial class ConnectionString
    {

        /// <summary>
        /// 创建SQL SERVCER 数据库表
        /// </summary>
        public static bool CreateTable(string dbname, string _connectString = "")
        {
            // Holds the whole script before anything is sent, so each branch sends the schema to
            // the server as one command. The SQL Server branch appends twice: first the main
            // template, then the separate work-number card table. The MySQL branch appends once,
            // because that table is already inside its template. The builder is local, so each
            // call starts empty. If a template uses a placeholder index at or above the number of
            // arguments, string.Format throws FormatException before any SQL runs, and the catch
            // below handles it.
            StringBuilder sb = new StringBuilder();
            // Built before the switch but run only after the create script, so the duty table
            // exists by the time it is queried; it is {19} in both templates. The table name goes
            // in as plain text with no brackets or backquotes, which works in both dialects only
            // while the name is a plain identifier. Both templates declare CaculateAVGFlag as INT
            // NOT NULL DEFAULT 0, so rows inserted without setting the flag never match this
            // filter.
            string sql = string.Format("SELECT DutyName FROM {0} WHERE CaculateAVGFlag = 1;", TABDutyInfo);
            // This stays false unless a create script runs without error (DDL affects no rows).
            // A DBSqlType with no matching case also leaves it false, and so does an
            // exception thrown before the assignment.
            bool Success = false;
            // One try block covers formatting, both database calls and the duty lookup for either
            // server type. Success is written between the create call and the lookup, so where an
            // exception lands decides the result. A throw while formatting or creating returns
            // false. A throw from ExecuteDataset, Tables[0] or the row read comes after Success is
            // already true, so the method still returns true.
            try
            {
                // Each variable belongs to one branch, and only one of them is assigned in any
                // call. Neither is read after the switch. In C#, all case sections of a switch
                // share one declaration space, so two sections could not each declare their own
                // variable with the same name. Here the two branches use two distinct names
                // declared once above them.
                DataTable dt, mysql_dt;
                // The configured type decides the SQL dialect, the template, the SqlHelper class
                // (from the SqlServer or the MySql namespace) and the numeric test used for
                // Success. The connection string in use must reach a server of the same kind,
                // because each script is written in one dialect only: bracketed names and
                // object_id guards for SQL Server, backquoted names and IF NOT EXISTS for MySQL.
                switch (BIMS_RuntimeObject.ConfigManager.DBSqlType)
                {
                    // SQL Server path. Each table is guarded by object_id(name, 'U'), which is
                    // null only when no user table of that name exists in the database chosen by
                    // USE. An existing table is left exactly as it is, so a column added to one of
                    // the CREATE statements below never reaches a database that already has that
                    // table. The template places {26} between {12} and {13}, so tables are created
                    // in text order, not in placeholder order.
                    case BIMS_RuntimeObject.DBSqlType.SQLSERVER:
                        // Verbatim template sent as one batch with no GO separators. It first
                        // drops four triggers by name when object_id finds them as type 'TR', and
                        // nothing in this method recreates them. Constraint names such as
                        // DF_TAB_PERMISSION_PRESET_P1001 and uq_duty_Name are fixed text, and SQL
                        // Server requires constraint names to be unique within a schema. Because
                        // string.Format parses the text, any literal brace added here must be
                        // written doubled. Where a UNIQUE CLUSTERED constraint is declared, the
                        // plain PRIMARY KEY next to it becomes nonclustered.
                        string sqlserver_sql = @"
USE [{0}]

if (object_id('TRI_Check_Modify_Employee', 'TR') is not null)
    drop trigger TRI_Check_Modify_Employee;

if (object_id('TRI_Check_Modify_Standard', 'TR') is not null)
    drop trigger TRI_Check_Modify_Standard;

if (object_id('TRI_Check_Modify_IDBinding', 'TR') is not null)
    drop trigger TRI_Check_Modify_IDBinding;

if (object_id('TRI_Check_Modify_FaceInfo', 'TR') is not null)
    drop trigger TRI_Check_Modify_FaceInfo;

if object_id(N'{1}',N'U') is  null
CREATE TABLE [dbo].[{1}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[WorkID] [varchar](128)  NULL,
	[WorkName] [varchar](50)  NULL,
	[cCode] [varchar](128)  NULL,
	[cYear] [varchar](50)  NULL,
	[cMonth] [varchar](50)  NULL,
	[cCount] [int] NULL,
	[cStartTime] [datetime] NULL,
	[cEndTime] [datetime] NULL,
	[dDate] [datetime] NULL,
	[cCheckman] [varchar](50)  NULL,
	[cScore] [varchar](50)  NULL,
    PRIMARY KEY(OnlyKey)
) 

if object_id(N'{2}',N'U') is  null
CREATE TABLE [dbo].[{2}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[cCheckman] [varchar](50)  NULL,
	[cCheckmanWorkId] [varchar](128)  NULL,
	[cMainKey] [int] NULL,
	[cSampleIndex] [int] NULL,
	[cNumber] [varchar](50)  NULL,
	[cSubScore1] [varchar](50)  NULL,
	[cSubScore2] [varchar](50)  NULL,
	[cSubScore3] [varchar](50)  NULL,
	[cSubScore4] [varchar](50)  NULL,
	[cSubScore5] [varchar](50)  NULL,
	[cSubScore6] [varchar](50)  NULL,
	[cSubScore7] [varchar](50)  NULL,
	[cSubScore8] [varchar](50)  NULL,
	[cSubScore9] [varchar](50)  NULL,
	[cSubScore10] [varchar](50)  NULL,
	[cSubScore11] [varchar](50)  NULL,
	[cSubScore12] [varchar](50)  NULL,
	[cSubScore13] [varchar](50)  NULL,
	[cSubScore14] [varchar](50)  NULL,
	[cSubScore15] [varchar](50)  NULL,
	[cSubScore16] [varchar](50)  NULL,
	[cSubScore17] [varchar](50)  NULL,
	[cSubScore18] [varchar](50)  NULL,
	[cSubScore19] [varchar](50)  NULL,
	[cSubScore20] [varchar](50)  NULL,
	[cSubScore21] [varchar](50)  NULL,
    [cSubScoreTotal] [varchar](50)  NULL,
    PRIMARY KEY(OnlyKey)
) 


if object_id(N'{3}',N'U') is  null
CREATE TABLE [dbo].[{3}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[cIndex] [int] NULL,
	[cCode] [varchar](128)  NULL,
	[SmileOnlyKey] [int] NULL,
	[RecordPath] [varchar](255)  NULL,
	[RecordTime] [datetime] NULL,
	[TotalScore] [int] NULL,
	[ServerIP] [varchar](50)  NULL,
    PRIMARY KEY(OnlyKey)
) 

if object_id(N'{4}',N'U') is  null
CREATE TABLE [dbo].[{4}](
	[BehaviorKey] [int] IDENTITY(1,1) NOT NULL,
	[BehaviorClass] [varchar](50)  NULL,
	[BehaviorDetail] [varchar](256)  NULL,
	[WorkID] [varchar](50)  NULL,
	[BehaviorTime] [datetime] NULL,
    PRIMARY KEY(BehaviorKey)
) 

if object_id(N'{5}',N'U') is  null
CREATE TABLE [dbo].[{5}](
	[NoteKey] [int] IDENTITY(1,1) NOT NULL,
	[NoteClass] [varchar](50)  NULL,
	[NoteDetail] [varchar](512)  NULL,
	[NoteWorkID] [varchar](50)  NULL,
	[NoteTime] [datetime] NULL,
	[state] [varchar](50)  NULL,
    PRIMARY KEY(NoteKey)
)

if object_id(N'{6}',N'U') is  null
CREATE TABLE [dbo].[{6}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[WorkID] [varchar](128)  NULL,
	[P1001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P1001]  DEFAULT ((0)),
	[P1002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P1002]  DEFAULT ((0)),
	[P1003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P1003]  DEFAULT ((0)),
	[P1004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P1004]  DEFAULT ((0)),
	[P1005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P1005]  DEFAULT ((0)),
	[P2001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P2001]  DEFAULT ((0)),
	[P2002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P2002]  DEFAULT ((0)),
	[P2003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P2003]  DEFAULT ((0)),
	[P2004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P2004]  DEFAULT ((0)),
	[P2005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P2005]  DEFAULT ((0)),
	[P2006] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P2006]  DEFAULT ((0)),
	[P3001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P3001]  DEFAULT ((0)),
	[P3002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P3002]  DEFAULT ((0)),
	[P3003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P3003]  DEFAULT ((0)),
	[P3004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P3004]  DEFAULT ((0)),
	[P3005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P3005]  DEFAULT ((0)),
	[P3006] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P3006]  DEFAULT ((0)),
	[P3007] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_P3007]  DEFAULT ((0)),
	[PS001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS001]  DEFAULT ((0)),
	[PS002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS002]  DEFAULT ((0)),
	[PS003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS003]  DEFAULT ((0)),
	[PS004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS004]  DEFAULT ((0)),
	[PS005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS005]  DEFAULT ((0)),
	[PS006] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS006]  DEFAULT ((0)),
	[PS007] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS007]  DEFAULT ((0)),
	[PS008] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS008]  DEFAULT ((0)),
	[PS009] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS009]  DEFAULT ((0)),
	[PS010] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_DISTRIBUTION_PS010]  DEFAULT ((0)),
    PRIMARY KEY(OnlyKey)
) 

if object_id(N'{7}',N'U') is  null
CREATE TABLE [dbo].[{7}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[PermitRange] [varchar](128)  NULL,
	[Duty] [varchar](50)  NULL,
	[P1001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P1001]  DEFAULT ((0)),
	[P1002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P1002]  DEFAULT ((0)),
	[P1003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P1003]  DEFAULT ((0)),
	[P1004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P1004]  DEFAULT ((0)),
	[P1005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P1005]  DEFAULT ((0)),
	[P2001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P2001]  DEFAULT ((0)),
	[P2002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P2002]  DEFAULT ((0)),
	[P2003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P2003]  DEFAULT ((0)),
	[P2004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P2004]  DEFAULT ((0)),
	[P2005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P2005]  DEFAULT ((0)),
	[P2006] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P2006]  DEFAULT ((0)),
	[P3001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P3001]  DEFAULT ((0)),
	[P3002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P3002]  DEFAULT ((0)),
	[P3003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P3003]  DEFAULT ((0)),
	[P3004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P3004]  DEFAULT ((0)),
	[P3005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P3005]  DEFAULT ((0)),
	[P3006] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P3006]  DEFAULT ((0)),
	[P3007] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_P3007]  DEFAULT ((0)),
	[PS001] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS001]  DEFAULT ((0)),
	[PS002] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS002]  DEFAULT ((0)),
	[PS003] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS003]  DEFAULT ((0)),
	[PS004] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS004]  DEFAULT ((0)),
	[PS005] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS005]  DEFAULT ((0)),
	[PS006] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS006]  DEFAULT ((0)),
	[PS007] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS007]  DEFAULT ((0)),
	[PS008] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS008]  DEFAULT ((0)),
	[PS009] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS009]  DEFAULT ((0)),
	[PS010] [varchar](50)  NULL CONSTRAINT [DF_TAB_PERMISSION_PRESET_PS010]  DEFAULT ((0)),
    PRIMARY KEY(OnlyKey)
) 

if object_id(N'{8}',N'U') is  null
CREATE TABLE [dbo].[{8}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[WorkID] [varchar](50)  NULL,
	[WorkName] [varchar](50)  NULL,
	[Gender] [varchar](50)  NULL,
	[Email] [varchar](128)  NULL,
	[Duty] [varchar](50)  NULL,
	[CreateTime] [datetime] NULL,
	[Password] [varchar](128)  NULL,
	[IfCheck] [varchar](50)  NULL,
	[Company] [varchar](128)  NULL,
	[Management] [varchar](50)  NULL,
	[Station] [varchar](50)  NULL,
    [Class] [varchar](50)  NULL,
	[state] [varchar](50)  NULL,
	[PermitRange] [varchar](50)  NULL,
	[CreateMan] [varchar](50)  NULL,
	[StarLevel] [int] NOT NULL DEFAULT 0,
    PRIMARY KEY(OnlyKey)
)

if object_id(N'{9}',N'U') is  null
CREATE TABLE [dbo].[{9}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[Sql_IP] [varchar](50)  NULL,
	[Sql_DBName] [varchar](50)  NULL,
	[Sql_DBUser] [varchar](50)  NULL,
	[Sql_DBPassword] [varchar](50)  NULL,
	[Sql_StrDetail] [varchar](1024)  NULL,
	[CreateDate] [datetime] NULL,
    PRIMARY KEY(OnlyKey)
) 

if object_id(N'{10}',N'U') is  null
CREATE TABLE [dbo].[{10}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[TabName] [varchar](50)  NULL,
	[ModifyTime] [datetime] NULL,
    PRIMARY KEY(OnlyKey)
) 

if object_id(N'{11}',N'U') is  null
CREATE TABLE [dbo].[{11}](
	[CodeID] [varchar](50)  NOT NULL,
	[WorkID] [varchar](50)  NULL,
	[Station] [varchar](50)  NULL,
    PRIMARY KEY(CodeID)
);

if object_id(N'{12}',N'U') is  null
CREATE TABLE [dbo].[{12}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[WorkID] [varchar](128)  NOT NULL,
	[Name] [varchar](100)  NULL,
	[A0] [float]  NULL DEFAULT 0,
	[A1] [float]  NULL DEFAULT 0,
	[A2] [float]  NULL DEFAULT 0,
	[A3] [float]  NULL DEFAULT 0,
	[A4] [float]  NULL DEFAULT 0,
    [AddItem1] [varchar](128) NULL,
    [AddItem2] [varchar](128) NULL,
    PRIMARY KEY(OnlyKey)
);


if object_id(N'{26}',N'U') is  null
CREATE TABLE [dbo].[{26}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[WorkID] [varchar](128)  NOT NULL,
	[CapturePath] [varchar](500)  NULL,
	[BotAngle] [float]  NULL DEFAULT 0,
	[LipRatio] [float]  NULL DEFAULT 0,
	[DesiredScore] [float]  NULL DEFAULT 0,
	[FrameIndex] [int]  NULL DEFAULT 0,
    PRIMARY KEY(OnlyKey)
);

if object_id(N'{13}',N'U') is null
CREATE TABLE [dbo].[{13}](
    emp_id varchar(16) not null,
    date_flag int not null,
    assess_key1 int not null,
    assess_key2 int not null,
    PRIMARY KEY(emp_id, date_flag)
)

if object_id(N'{14}',N'U') is null
CREATE TABLE [dbo].[{14}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[ManageName] [varchar](50)  NOT NULL,
	[StationList] [varchar](1024)  NULL,
    PRIMARY KEY(OnlyKey)
)

if object_id(N'{15}',N'U') is null
CREATE TABLE [dbo].[{15}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[WorkID] [varchar](50)  NULL,
	[WorkName] [varchar](50)  NULL,
	[cCode] [varchar](50)  NULL,
	[cYear] [varchar](50)  NULL,
	[cMonth] [varchar](50)  NULL,
	[cTurn] [varchar](50)  NULL,
	[CheckManID] [varchar](50)  NULL,
	[CheckMan] [varchar](50)  NULL,
	[HandoutManID] [varchar](50)  NULL,
	[HandoutMan] [varchar](50)  NULL,
	[Memo] [varchar](250)  NULL,
	[Status] [varchar](50)  NULL,
	[HandoutTime] [datetime] NULL,
	[CheckTime] [datetime] NULL,
	[Station] [varchar](50)  NULL,
    PRIMARY KEY(OnlyKey)
)


if object_id(N'{16}',N'U') is null
CREATE TABLE [dbo].[{16}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[CardID] [varchar](32)  NULL,
	[WorkID] [varchar](50)  NULL,
	[RegisterTime] [datetime] NULL,
    PRIMARY KEY(OnlyKey)
)

if object_id(N'{17}',N'U') is null
CREATE TABLE [dbo].[{17}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[IMG_ID] [varchar](128) NULL,
	[IMG_DATA] [image] NULL,
    PRIMARY KEY(OnlyKey)
)

if object_id(N'{18}',N'U') is null
CREATE TABLE [dbo].[{18}](
    [OnlyKey] int NOT NULL IDENTITY(1,1),
    [StationName] varchar(200) NOT NULL,
    [StationIP] varchar(100) NOT NULL,
    [Desc] varchar(200) NULL ,
    PRIMARY KEY ([OnlyKey])
)
 
if object_id(N'{19}',N'U') is null
CREATE TABLE [dbo].[{19}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [DutyName] varchar(100) NOT NULL ,
    [CaculateAVGFlag] int NOT NULL DEFAULT 0,  /*标记是否需要计算平均分-一般是班长，只能有一个人参与*/
    [Desc] varchar(200) NULL ,
    PRIMARY KEY ([OnlyKey]),
    CONSTRAINT [uq_duty_Name] UNIQUE CLUSTERED ([DutyName] ASC)
)
 
if object_id(N'{20}',N'U') is null
CREATE TABLE [dbo].[{20}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [ClassGroupName] varchar(100) NOT NULL ,
    [Desc] varchar(200) NULL ,
    PRIMARY KEY ([OnlyKey]),
    CONSTRAINT [uq_class_Name] UNIQUE CLUSTERED ([ClassGroupName] ASC)
)

if object_id(N'{21}',N'U') is null
CREATE TABLE [dbo].[{21}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [ManagementName] varchar(100) NOT NULL ,
    [StationList] varchar(200) NULL ,
    PRIMARY KEY ([OnlyKey]),
    CONSTRAINT [uq_station_Name] UNIQUE CLUSTERED ([ManagementName] ASC)
)

if object_id(N'{22}',N'U') is null
CREATE TABLE [dbo].[{22}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [cCode] varchar(100) NOT NULL ,
    [WorkID] varchar(100) NOT NULL ,
    [WorkName] varchar(100) NOT NULL ,
    [OldPath] varchar(300) NULL ,
    [BackupPath] varchar(300) NULL ,
    [Flag] int NOT NULL DEFAULT 0 ,
    [CreatedTime] datetime NULL,
    PRIMARY KEY ([OnlyKey])
)


if object_id(N'{23}',N'U') is null
CREATE TABLE [dbo].[{23}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [WorkID] varchar(100) NOT NULL ,
    [WorkName] varchar(100) NOT NULL ,
    [ImgDATA] image NULL ,
    [NeedUpdateFlag] int NOT NULL DEFAULT 0 ,
    [CreatedTime] datetime NULL,
    PRIMARY KEY ([OnlyKey])
)

if object_id(N'{24}',N'U') is null
CREATE TABLE [dbo].[{24}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [MonitorHotline] varchar(100) NULL ,
    [CompanyName] varchar(200) NULL ,
    [BackgroundImageDATA] image NULL ,
    [ADVideoDATA] image NULL ,
    [ShowTypeFlag] int NOT NULL DEFAULT 0 ,
    [ADVideoEndTime] datetime NULL,
    [ADContentText] varchar(2000) NULL ,
    [ADTextEndTime] datetime NULL,
    [NeedUpdateFlag] int NOT NULL DEFAULT 0 ,
    [CreatedTime] datetime NULL,
    PRIMARY KEY ([OnlyKey])
)

if object_id(N'{25}',N'U') is null
CREATE TABLE [dbo].[{25}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [WorkID] varchar(100) NOT NULL ,
    [StationName] varchar(100) NOT NULL ,
    [Field1] varchar(200) NULL ,
    [Field2] int NOT NULL DEFAULT 0 ,
    [CreatedTime] datetime NULL,
    PRIMARY KEY ([OnlyKey])
)

if object_id(N'{27}',N'U') is  null
CREATE TABLE [dbo].[{27}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
    [CenterOnlyKey] [int] NULL,
	[EmployeeId] [varchar](128) NULL,
	[EmployeeName] [varchar](50) NULL,
	[FeatureData] [varbinary](5000) NOT NULL,
	[ThumbnailImage] [image] NULL,
	[FullImage] [image] NULL,
    [CreateTime] [datetime] NULL,
	[UpdateTime] [datetime] NULL,
	[ContextReserve] [varchar](2000) NULL,
	PRIMARY KEY(OnlyKey)
)

if object_id(N'{28}',N'U') is  null
CREATE TABLE [dbo].[{28}](
	[RecordKey] [int] IDENTITY(1,1) NOT NULL,
	[SourceId] [varchar](200) NULL,
    [QueryImage] [image] NULL,
	[QueryTime] [datetime] NULL,
    PRIMARY KEY(RecordKey)
) 


if object_id(N'{29}',N'U') is  null
CREATE TABLE [dbo].[{29}](
	[RecordKey] [int] IDENTITY(1,1) NOT NULL,
	[EmployeeOnlykey] [int] NULL,
	[HitRecordkey] [int] NULL,
	[Score] [float] NULL,
	[SerialNum] [int] NULL,
    PRIMARY KEY(RecordKey)
)

if object_id(N'{30}',N'U') is  null
CREATE TABLE [dbo].[{30}](
	[RecordKey] [int] IDENTITY(1,1) NOT NULL,
	[SourceId] [varchar](200) NULL,
    [QueryImage] [image] NULL,
	[QueryTime] [datetime] NULL,
    PRIMARY KEY(RecordKey)
)

if object_id(N'{31}',N'U') is null
CREATE TABLE [dbo].[{31}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [StationIP] varchar(100) NOT NULL ,
    [StationName] varchar(100) NOT NULL ,
    [ServerHostClientStatus] int NOT NULL DEFAULT 0 ,
    [FTServerHostClientStatus] int NOT NULL DEFAULT 0 ,
    [Descb] varchar(200) NOT NULL ,
    [CreatedTime] datetime NULL,
    PRIMARY KEY ([OnlyKey]),
    CONSTRAINT [uq_monitor_StationIP] UNIQUE CLUSTERED ([StationIP] ASC)
)

if object_id(N'{32}',N'U') is null
CREATE TABLE [dbo].[{32}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [StationIP] varchar(100) NOT NULL ,
    [StationName] varchar(100) NOT NULL ,
    [UniqueID] varchar(100) NOT NULL ,
    [SceneID] int NOT NULL DEFAULT 0 ,
    [SceneName] varchar(100) NOT NULL ,
    [SceneViewCount] int NOT NULL DEFAULT 0 ,
    [SerialPortStatus] int NOT NULL DEFAULT 0 ,
    [SerialPortStatusDescb] varchar(100) NOT NULL ,
    [SerialPortCreatedTime] datetime NULL,
    [PipadCardReaderStatus] int NOT NULL DEFAULT 0 ,
    [PipadCardReaderStatusDescb] varchar(100) NOT NULL ,
    [PipadCardReaderStatusCreatedTime] datetime NULL,
    [Descb] varchar(200) NOT NULL ,
    [CreatedTime] datetime NULL,
    PRIMARY KEY ([OnlyKey]),
    CONSTRAINT [uq_monitor_scene_UniqueID] UNIQUE CLUSTERED ([UniqueID] ASC)
)

if object_id(N'{33}',N'U') is null
CREATE TABLE [dbo].[{33}](
    [OnlyKey] int NOT NULL IDENTITY(1,1) ,
    [UniqueID] varchar(200) NOT NULL ,
    [StationSceneID] varchar(200) NOT NULL ,
    [SceneViewID] int NOT NULL DEFAULT 0 ,
    [SceneViewName] varchar(100) NOT NULL ,
    [LatestCaptureJPG] image NULL ,
    [CreatedTime] datetime NULL,
    PRIMARY KEY ([OnlyKey]),
    CONSTRAINT [uq_monitor_sceneview_UniqueID] UNIQUE CLUSTERED ([UniqueID] ASC)
)

if object_id(N'{34}',N'U') is  null
CREATE TABLE [dbo].[{34}](
	[RecordKey] [int] IDENTITY(1,1) NOT NULL,
	[SourceId] [varchar](200) NOT NULL,
	[EmployeeId] [varchar](128) NOT NULL,
    [QueryImage] [image] NULL,
	[TrueFlag] [int] NOT NULL,
	[QueryTime] [datetime] NULL,
    PRIMARY KEY(RecordKey)
)

if object_id(N'{35}',N'U') is  null
CREATE TABLE [dbo].[{35}](
	[RecordKey] [int] IDENTITY(1,1) NOT NULL,
	[ItemsRecordkey] [int] NOT NULL,
	[ExMsg] [varchar](2000) NOT NULL,
	[F_ItemsType] [int] NULL,
	[ItemsPolygon] [varchar](1000) NULL,
	[SerialNum] [int] NULL,
    PRIMARY KEY(RecordKey)
)
";
                        // The arguments fill {0}..{35} by position: {0} is the database name for
                        // USE, then table names from {1} onward. Inserting or removing a name
                        // shifts every later placeholder, so the column lists in the template and
                        // this argument list must be edited together. TABManagement appears twice,
                        // at {14} and {21}, so both of those placeholders resolve to the same
                        // table name. The first CREATE for that name wins, and the second is
                        // skipped by its object_id guard. Names are spliced in as raw text inside
                        // brackets, not as parameters, so they must be valid identifiers.
                        sb.Append(string.Format(sqlserver_sql,(dbname), TABManualCheckMain
                            ,TABManualCheckDetail
                            ,TABManualCheckSample
                            , TABAccountBehavior
                            , TABNoteDeatils
                            , TABPermissionDistribution
                            , TABPermissionPreset
                            , TABEmployeeDetails
                            , TABFailedSql
                            , TABTableModify
                            , TABIDBinding
                            , TABEmployeeStandard
                            , TABAssessIndex
                            , TABManagement
                              , TABManualCheckTask
                            , TABCardDetail
                            , TABCardImage
                            , TABStationInfo
                            , TABDutyInfo
                            , TABClassGroupInfo
                            , TABManagement
                            , TABSTDVideoFileBackup
                            , TABEmployeePhotoInfo
                            , TABOutsideScreenShowInfo
                            , TABEmployeeStationRT
                            , TABEmployeeStandardDetail
                            , TABEmployeeFaceInfo
                            , TABEmployeeHitRecord
                            , TABEmployeeHitRecordDetail
                            , TABEmployeeNotHitRecord
                            , TABServerMonitorStation
                            , TABServerMonitorStationScene
                            , TABServerMonitorStationSceneView
                            , TABEmployeeItemsRecord
                            , TABEmployeeItemsRecordDetail
                            ));

                        // 身份证读卡器读卡记录（管理机与读卡器的匹配），与 MySQL 脚本中的同名表相同
                        sb.Append(string.Format(@"
if object_id(N'{0}',N'U') is null
CREATE TABLE [dbo].[{0}](
	[OnlyKey] [int] IDENTITY(1,1) NOT NULL,
	[WorkID] [varchar](128)  NULL,
	[CardID] [varchar](32)  NULL,
	[CreatedTime] [datetime] NULL,
    PRIMARY KEY(OnlyKey)
)
", TABWorkNumberCardInfo));

                        // Uses the caller's connection string when it holds any non-whitespace
                        // text, and otherwise this class's connectionString member; the lookup
                        // below makes the same choice. The comparison accepts -1 as well as every
                        // row count of zero or more. -1 is the value SqlCommand.ExecuteNonQuery
                        // reports when no rows are affected, which is normal for a batch of DROP
                        // TRIGGER and CREATE TABLE. So Success stays false here only if the
                        // returned value is below -1 or the call throws.
                        Success = SqlServer.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sb.ToString()) >= -1;

                        // Runs the duty query as its own command after the create batch has
                        // finished. Tables[0] expects the returned DataSet to hold at least one
                        // result table; if it holds none, indexing throws and the catch below
                        // records it. Success has already been set by the line above by then. The
                        // null test that follows checks only the table reference; the row-count
                        // test is what handles an empty result.
                        dt = SqlServer.SqlHelper.ExecuteDataset(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sql).Tables[0];

                        // When no duty has the flag set, the query returns zero rows and
                        // BANZHANGName keeps the value it held before this call. That value may
                        // have come from an earlier call made with another connection string. When
                        // several duties are flagged, only the first returned row is used. The
                        // query has no ORDER BY, so the server's output order decides which row
                        // comes first.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Column 0 is DutyName, the only column the query selects.
                            // BANZHANGName is assigned inside a static method, so it is a static
                            // member shared by all users of this class, and the latest call to
                            // reach this line sets its value. For example, if the duty table holds
                            // duty A with flag 0 and duty B with flag 1, only B is returned and
                            // BANZHANGName becomes B's DutyName.
                            BANZHANGName = dt.Rows[0][0].ToString();
                        }

                        // Ends the SQL Server case, so control goes to the return after the try
                        // block and the MySQL section never runs. C# forbids falling through from
                        // a case section that contains statements, so this break, or another jump,
                        // must stay at the end of the section.
                        break;
                    // The MySQL script numbers its tables in its own order, so its placeholders
                    // run from {0} to {35}.
                    case BIMS_RuntimeObject.DBSqlType.MYSQL:
                        string mysql_sql = @"
USE `{0}`;

-- ----------------------------
-- Table structure for table_em_check_main
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{1}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`WorkID` VARCHAR (128) NOT NULL,
	`WorkName` VARCHAR (50) DEFAULT NULL,
	`cCode` VARCHAR (128) DEFAULT NULL,
	`cYear` VARCHAR (50) DEFAULT NULL,
	`cMonth` VARCHAR (50) DEFAULT NULL,
	`cCount` INT DEFAULT 0,
	`cStartTime` datetime NULL,
	`cEndTime` datetime NULL,
	`dDate` datetime NULL,
	`cCheckman` VARCHAR (50) DEFAULT NULL,
	`cScore` VARCHAR (50) DEFAULT NULL,
	PRIMARY KEY (`OnlyKey`),
    INDEX `IX_WorkID` (`WorkID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_em_check_detail
-- ----------------------------

CREATE TABLE IF NOT EXISTS  `{2}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`cCheckman` VARCHAR (50) NULL,
	`cCheckmanWorkId` VARCHAR (128) DEFAULT NULL,
	`cMainKey` INT DEFAULT 0,
	`cSampleIndex` INT DEFAULT 0,
	`cNumber` VARCHAR (50) DEFAULT NULL,
	`cSubScore1` VARCHAR (50) DEFAULT NULL,
	`cSubScore2` VARCHAR (50) DEFAULT NULL,
	`cSubScore3` VARCHAR (50) DEFAULT NULL,
	`cSubScore4` VARCHAR (50) DEFAULT NULL,
	`cSubScore5` VARCHAR (50) DEFAULT NULL,
	`cSubScore6` VARCHAR (50) DEFAULT NULL,
	`cSubScore7` VARCHAR (50) DEFAULT NULL,
	`cSubScore8` VARCHAR (50) DEFAULT NULL,
	`cSubScore9` VARCHAR (50) DEFAULT NULL,
	`cSubScore10` VARCHAR (50) DEFAULT NULL,
	`cSubScore11` VARCHAR (50) DEFAULT NULL,
	`cSubScore12` VARCHAR (50) DEFAULT NULL,
	`cSubScore13` VARCHAR (50) DEFAULT NULL,
	`cSubScore14` VARCHAR (50) DEFAULT NULL,
	`cSubScore15` VARCHAR (50) DEFAULT NULL,
	`cSubScore16` VARCHAR (50) DEFAULT NULL,
	`cSubScore17` VARCHAR (50) DEFAULT NULL,
	`cSubScore18` VARCHAR (50) DEFAULT NULL,
	`cSubScore19` VARCHAR (50) DEFAULT NULL,
	`cSubScore20` VARCHAR (50) DEFAULT NULL,
	`cSubScore21` VARCHAR (50) DEFAULT NULL,
	`cSubScoreTotal` VARCHAR (50) DEFAULT NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;


-- ----------------------------
-- Table structure for table_em_check_sample
-- ----------------------------
CREATE TABLE IF NOT EXISTS `{3}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`cIndex` INT DEFAULT 0,
	`cCode` VARCHAR (128) NOT NULL,
	`SmileOnlyKey` INT DEFAULT 0,
	`RecordPath` VARCHAR (255) DEFAULT NULL,
	`RecordTime` datetime NULL,
	`TotalScore` INT DEFAULT NULL,
	`ServerIP` VARCHAR (50) DEFAULT NULL,
	PRIMARY KEY (`OnlyKey`),
    INDEX `IX_cCode` (`cCode`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_account_behavior
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{4}` (
	`BehaviorKey` INT NOT NULL AUTO_INCREMENT,
	`BehaviorClass` VARCHAR (50) DEFAULT NULL,
	`BehaviorDetail` VARCHAR (255) DEFAULT NULL,
	`WorkID` VARCHAR (128) NOT NULL,
	`BehaviorTime` TIMESTAMP NOT NULL DEFAULT NOW(),
	PRIMARY KEY (`BehaviorKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_note_details
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{5}` (
	`NoteKey` INT NOT NULL AUTO_INCREMENT,
	`NoteClass` VARCHAR (50) DEFAULT NULL,
	`NoteDetail` VARCHAR (255) DEFAULT NULL,
	`NoteWorkID` VARCHAR (50) DEFAULT NULL,
	`NoteTime` datetime NULL,
	`state` VARCHAR (50) DEFAULT NULL,
	PRIMARY KEY (`NoteKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_permission_distribution
-- ----------------------------
-- DROP TABLE IF EXISTS `table_permission_distribution`;

CREATE TABLE IF NOT EXISTS `{6}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`WorkID` VARCHAR (128) NOT NULL,
	`P1001` VARCHAR (50) DEFAULT NULL,
	`P1002` VARCHAR (50) DEFAULT NULL,
	`P1003` VARCHAR (50) DEFAULT NULL,
	`P1004` VARCHAR (50) DEFAULT NULL,
	`P1005` VARCHAR (50) DEFAULT NULL,
	`P2001` VARCHAR (50) DEFAULT NULL,
	`P2002` VARCHAR (50) DEFAULT NULL,
	`P2003` VARCHAR (50) DEFAULT NULL,
	`P2004` VARCHAR (50) DEFAULT NULL,
	`P2005` VARCHAR (50) DEFAULT NULL,
	`P2006` VARCHAR (50) DEFAULT NULL,
	`P3001` VARCHAR (50) DEFAULT NULL,
	`P3002` VARCHAR (50) DEFAULT NULL,
	`P3003` VARCHAR (50) DEFAULT NULL,
	`P3004` VARCHAR (50) DEFAULT NULL,
	`P3005` VARCHAR (50) DEFAULT NULL,
	`P3006` VARCHAR (50) DEFAULT NULL,
	`P3007` VARCHAR (50) DEFAULT NULL,
	`PS001` VARCHAR (50) DEFAULT NULL,
	`PS002` VARCHAR (50) DEFAULT NULL,
	`PS003` VARCHAR (50) DEFAULT NULL,
	`PS004` VARCHAR (50) DEFAULT NULL,
	`PS005` VARCHAR (50) DEFAULT NULL,
	`PS006` VARCHAR (50) DEFAULT NULL,
	`PS007` VARCHAR (50) DEFAULT NULL,
	`PS008` VARCHAR (50) DEFAULT NULL,
	`PS009` VARCHAR (50) DEFAULT NULL,
	`PS010` VARCHAR (50) DEFAULT NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_WorkID` (`WorkID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_permission_preset
-- ----------------------------
-- DROP TABLE IF EXISTS `table_permission_preset`;

CREATE TABLE IF NOT EXISTS `{7}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`PermitRange` VARCHAR (128) NULL,
	`Duty` VARCHAR (128) NOT NULL,
	`P1001` VARCHAR (50) DEFAULT NULL,
	`P1002` VARCHAR (50) DEFAULT NULL,
	`P1003` VARCHAR (50) DEFAULT NULL,
	`P1004` VARCHAR (50) DEFAULT NULL,
	`P1005` VARCHAR (50) DEFAULT NULL,
	`P2001` VARCHAR (50) DEFAULT NULL,
	`P2002` VARCHAR (50) DEFAULT NULL,
	`P2003` VARCHAR (50) DEFAULT NULL,
	`P2004` VARCHAR (50) DEFAULT NULL,
	`P2005` VARCHAR (50) DEFAULT NULL,
	`P2006` VARCHAR (50) DEFAULT NULL,
	`P3001` VARCHAR (50) DEFAULT NULL,
	`P3002` VARCHAR (50) DEFAULT NULL,
	`P3003` VARCHAR (50) DEFAULT NULL,
	`P3004` VARCHAR (50) DEFAULT NULL,
	`P3005` VARCHAR (50) DEFAULT NULL,
	`P3006` VARCHAR (50) DEFAULT NULL,
	`P3007` VARCHAR (50) DEFAULT NULL,
	`PS001` VARCHAR (50) DEFAULT NULL,
	`PS002` VARCHAR (50) DEFAULT NULL,
	`PS003` VARCHAR (50) DEFAULT NULL,
	`PS004` VARCHAR (50) DEFAULT NULL,
	`PS005` VARCHAR (50) DEFAULT NULL,
	`PS006` VARCHAR (50) DEFAULT NULL,
	`PS007` VARCHAR (50) DEFAULT NULL,
	`PS008` VARCHAR (50) DEFAULT NULL,
	`PS009` VARCHAR (50) DEFAULT NULL, 
	`PS010` VARCHAR (50) DEFAULT NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_Duty` (`Duty`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_employee_details
-- ----------------------------
-- DROP TABLE IF EXISTS `table_employee_details`;

CREATE TABLE IF NOT EXISTS `{8}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`WorkID` VARCHAR (128) NOT NULL,
	`WorkName` VARCHAR (50) DEFAULT NULL,
	`Gender` VARCHAR (50) DEFAULT NULL,
	`Email` VARCHAR (128) DEFAULT NULL,
	`Duty` VARCHAR (50) DEFAULT NULL,
	`CreateTime` datetime NULL,
	`Password` VARCHAR (128) DEFAULT NULL,
	`IfCheck` VARCHAR (50) DEFAULT NULL,
	`Company` VARCHAR (128) DEFAULT NULL,
	`Management` VARCHAR (50) DEFAULT NULL,
	`Station` VARCHAR (50) DEFAULT NULL,
	`Class` VARCHAR (50) DEFAULT NULL,
	`state` VARCHAR (50) DEFAULT NULL,
	`PermitRange` VARCHAR (50) DEFAULT NULL,
	`CreateMan` VARCHAR (50) DEFAULT NULL,
    `StarLevel` INT NOT NULL DEFAULT 0,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_WorkID` (`WorkID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_failed_sql
-- ----------------------------
-- DROP TABLE IF EXISTS `table_failed_sql`;

CREATE TABLE IF NOT EXISTS `{9}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`Sql_IP` VARCHAR (50) NULL,
	`Sql_DBName` VARCHAR (50) DEFAULT NULL,
	`Sql_DBUser` VARCHAR (50) DEFAULT NULL,
	`Sql_DBPassword` VARCHAR (50) DEFAULT NULL,
	`Sql_StrDetail` VARCHAR (8000) DEFAULT NULL,
	`CreateDate` datetime NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;


-- ----------------------------
-- Table structure for table_tablemodify
-- ----------------------------
-- DROP TABLE IF EXISTS `table_tableModify`;

CREATE TABLE IF NOT EXISTS `{10}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`TabName` VARCHAR (50) NOT NULL,
	`ModifyTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_TabName` (`TabName`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_id_binding
-- ----------------------------
-- DROP TABLE IF EXISTS `table_id_binding`;

CREATE TABLE IF NOT EXISTS `{11}` (
	`CodeID` VARCHAR (50) NOT NULL,
	`WorkID` VARCHAR (128) NOT NULL,
	`Station` VARCHAR (50) DEFAULT NULL,
	PRIMARY KEY (`CodeID`),
    UNIQUE INDEX `IX_CodeID` (`CodeID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_std_harfs_line
-- ----------------------------
-- DROP TABLE IF EXISTS `table_std_harfs_line`;

CREATE TABLE IF NOT EXISTS `{12}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`WorkID` VARCHAR (128) NULL,
	`Name` VARCHAR (100) DEFAULT NULL,
	`A0` FLOAT NULL DEFAULT 0,
	`A1` FLOAT NULL DEFAULT 0,
	`A2` FLOAT NULL DEFAULT 0,
	`A3` FLOAT NULL DEFAULT 0,
	`A4` FLOAT NULL DEFAULT 0,
    `AddItem1` VARCHAR(128) NULL,
    `AddItem2` VARCHAR(128) NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_WorkID` (`WorkID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_assess_index
-- ----------------------------
-- DROP TABLE IF EXISTS `table_assess_index`;

CREATE TABLE IF NOT EXISTS `{13}` (
	`emp_id` VARCHAR (128) NOT NULL,
	`date_flag` INT NOT NULL,
	`assess_key1` INT DEFAULT 0,
	`assess_key2` INT DEFAULT 0,
	PRIMARY KEY (`emp_id`, `date_flag`),
	INDEX `IX_date_flag` (`date_flag`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for tab_management
-- ----------------------------
-- DROP TABLE IF EXISTS `tab_management`;

CREATE TABLE IF NOT EXISTS `{14}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`ManageName` VARCHAR (150) NOT NULL,
	`StationList` VARCHAR (1024) NOT NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_ManageName` (`ManageName`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_em_check_task
-- ----------------------------
-- DROP TABLE IF EXISTS `table_em_check_task`;

CREATE TABLE IF NOT EXISTS `{15}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`WorkID` VARCHAR (128) NOT NULL,
	`WorkName` VARCHAR (50) NULL,
	`cCode` VARCHAR (50) NULL,
	`cYear` VARCHAR (50) NULL,
	`cMonth` VARCHAR (50) NULL,
	`cTurn` VARCHAR (50) NULL,
	`CheckManID` VARCHAR (50) NULL,
	`CheckMan` VARCHAR (50) NULL,
	`HandoutManID` VARCHAR (50) NULL,
	`HandoutMan` VARCHAR (50) NULL,
	`Memo` VARCHAR (250) NULL,
	`Status` VARCHAR (50) NULL,
	`Station` VARCHAR (50) NULL,
	`CheckTime` datetime NULL,
	`HandoutTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_card_detail
-- ----------------------------
-- DROP TABLE IF EXISTS `table_card_detail`;

CREATE TABLE IF NOT EXISTS `{16}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`CardID` VARCHAR (32) NULL,
	`WorkID` VARCHAR (128) NULL,
	`StationName` VARCHAR (200) NULL,
	`RegisterTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_CardID` (`CardID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_card_image
-- ----------------------------
-- DROP TABLE IF EXISTS `table_card_image`;

CREATE TABLE IF NOT EXISTS `{17}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`IMG_ID` VARCHAR (128) NULL,
	`IMG_DATA` LONGBLOB NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_station_info
-- ----------------------------
-- DROP TABLE IF EXISTS `table_station_info`;

CREATE TABLE IF NOT EXISTS `{18}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`StationName` VARCHAR (200) NOT NULL,
	`StationIP` VARCHAR (100) NOT NULL,
    `Desc` VARCHAR (200) NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_Station_Name` (`StationName`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_duty_info
-- ----------------------------
-- DROP TABLE IF EXISTS `table_duty_info`;

CREATE TABLE IF NOT EXISTS `{19}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`DutyName` VARCHAR (100) NOT NULL,
    `CaculateAVGFlag` INT NOT NULL DEFAULT 0,  /*标记是否需要计算平均分-一般是班长，只能有一个人参与*/
    `Desc` VARCHAR (200) NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_Duty_Name` (`DutyName`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_classgroup_info
-- ----------------------------
-- DROP TABLE IF EXISTS `table_classgroup_info`;

CREATE TABLE IF NOT EXISTS `{20}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`ClassGroupName` VARCHAR (100) NOT NULL,
    `Desc` VARCHAR (200) NULL,
	PRIMARY KEY (`OnlyKey`),
	UNIQUE INDEX `IX_Class_Name` (`ClassGroupName`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;


CREATE TABLE IF NOT EXISTS `{21}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`cCode` VARCHAR (100) NOT NULL,
	`WorkID` VARCHAR (100) NOT NULL,
	`WorkName` VARCHAR (100) NOT NULL,
    `OldPath` VARCHAR (300) NULL,
    `BackupPath` VARCHAR (300) NULL,
    `Flag` INT DEFAULT 0,
    `CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

CREATE TABLE IF NOT EXISTS `{22}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`WorkID` VARCHAR (100) NOT NULL,
	`WorkName` VARCHAR (100) NOT NULL,
    `ImgDATA` longblob NULL,
    `NeedUpdateFlag` INT DEFAULT 0,
    `CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`),
    UNIQUE INDEX `IX_workid`(`WorkID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;


CREATE TABLE IF NOT EXISTS `{23}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`MonitorHotline` VARCHAR (100) NULL,
	`CompanyName` VARCHAR (200) NULL,
    `BackgroundImageDATA` longblob NULL,
    `ADVideoDATA` longblob NULL,
    `ShowTypeFlag` INT DEFAULT 0,
    `ADVideoEndTime` datetime NULL,
    `ADContentText` VARCHAR(2000) NULL,
    `ADTextEndTime` datetime NULL,
    `NeedUpdateFlag` INT DEFAULT 0,
    `CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

CREATE TABLE IF NOT EXISTS `{24}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
    `WorkID` VARCHAR(100) NOT NULL ,
    `StationName` VARCHAR(100) NOT NULL ,
    `Field1` VARCHAR(200) NULL ,
    `Field2` int NOT NULL DEFAULT 0 ,
    `CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;


-- ----------------------------
-- Table structure for table_std_harfs_detail
-- ----------------------------
-- DROP TABLE IF EXISTS `table_std_harfs_detail`;

CREATE TABLE IF NOT EXISTS `{25}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
    `WorkID` VARCHAR(100) NOT NULL ,
	`CapturePath` VARCHAR(500) NULL ,
	`BotAngle` FLOAT NULL DEFAULT 0,
	`LipRatio` FLOAT NULL DEFAULT 0,
	`DesiredScore` FLOAT NULL DEFAULT 0,
	`FrameIndex` INT  NOT NULL DEFAULT 0,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_server_monitor_station
-- ----------------------------
-- DROP TABLE IF EXISTS `table_server_monitor_station`;

CREATE TABLE IF NOT EXISTS `{26}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
    `StationIP` VARCHAR(100) NOT NULL ,
    `StationName` VARCHAR(100) NOT NULL ,
    `ServerHostClientStatus` int NOT NULL DEFAULT 0 ,
    `FTServerHostClientStatus` int NOT NULL DEFAULT 0 ,
    `Descb` VARCHAR(200) NOT NULL ,
    `CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`),
    UNIQUE INDEX `IX_StationIP` (`StationIP`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_server_monitor_station_scene
-- ----------------------------
-- DROP TABLE IF EXISTS `table_server_monitor_station_scene`;

CREATE TABLE IF NOT EXISTS `{27}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
    `StationIP` VARCHAR(100) NOT NULL ,
    `StationName` VARCHAR(100) NOT NULL ,
    `UniqueID` VARCHAR(100) NOT NULL ,
    `SceneID` int NOT NULL DEFAULT 0 ,
    `SceneName` VARCHAR(100) NOT NULL ,
    `SceneViewCount` int NOT NULL DEFAULT 0 ,
    `SerialPortStatus` int NOT NULL DEFAULT 0 ,
    `SerialPortStatusDescb` VARCHAR(100) NOT NULL ,
    `SerialPortCreatedTime` datetime NULL,
    `PipadCardReaderStatus` int NOT NULL DEFAULT 0 ,
    `PipadCardReaderStatusDescb` VARCHAR(100) NOT NULL ,
    `PipadCardReaderStatusCreatedTime` datetime NULL,
    `Descb` VARCHAR(200) NOT NULL ,
    `CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`),
    UNIQUE INDEX `IX_UniqueID` (`UniqueID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_server_monitor_station_sceneview
-- ----------------------------
-- DROP TABLE IF EXISTS `table_server_monitor_station_sceneview`;

CREATE TABLE IF NOT EXISTS `{28}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
    `UniqueID` VARCHAR(200) NOT NULL ,
    `StationSceneID` VARCHAR(200) NOT NULL ,
    `SceneViewID` int NOT NULL DEFAULT 0 ,
    `SceneViewName` VARCHAR(100) NOT NULL ,
    `LatestCaptureJPG` longblob NULL,
    `CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`),
    UNIQUE INDEX `IX_UniqueID` (`UniqueID`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_employee_face_info
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{29}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
    `CenterOnlyKey` INT NULL,
	`EmployeeId` VARCHAR (128) NOT NULL,
	`EmployeeName` VARCHAR (50) DEFAULT NULL,
	`FeatureData` Blob NOT NULL,
	`ThumbnailImage` LongBlob DEFAULT NULL,
	`FullImage` LongBlob DEFAULT NULL,
	`CreateTime` datetime NULL,
	`UpdateTime` datetime NULL,
	`ContextReserve` VARCHAR (2000) NULL,
	PRIMARY KEY (`OnlyKey`),
    INDEX `IX_EmployeeId` (`EmployeeId`) USING BTREE
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_employee_hit_record
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{30}` (
	`RecordKey` INT NOT NULL AUTO_INCREMENT,
	`SourceId` VARCHAR (200) NULL,
	`employee_name` VARCHAR (50) NULL,
	`QueryImage` LongBlob DEFAULT NULL,
	`QueryTime` datetime NULL,
	PRIMARY KEY (`RecordKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_employee_hit_record_detail
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{31}` (
	`RecordKey` INT NOT NULL AUTO_INCREMENT,
	`EmployeeOnlykey` INT NOT NULL,
	`HitRecordkey` INT NOT NULL,
	`Score` FLOAT NOT NULL,
	`SerialNum` INT NULL,
	PRIMARY KEY (`RecordKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_employee_nothit_record
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{32}` (
	`RecordKey` INT NOT NULL AUTO_INCREMENT,
	`SourceId` VARCHAR (200) NOT NULL,
	`QueryImage` LongBlob DEFAULT NULL,
	`QueryTime` datetime NULL,
	PRIMARY KEY (`RecordKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_em_items_record
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{33}` (
	`RecordKey` INT NOT NULL AUTO_INCREMENT,
	`SourceId` VARCHAR (200) NOT NULL,
    `EmployeeId` VARCHAR (128) NOT NULL,
	`QueryImage` LongBlob DEFAULT NULL,
    `TrueFlag` INT NOT NULL,
	`QueryTime` datetime NULL,
	PRIMARY KEY (`RecordKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- ----------------------------
-- Table structure for table_em_items_record_detail
-- ----------------------------

CREATE TABLE IF NOT EXISTS `{34}` (
	`RecordKey` INT NOT NULL AUTO_INCREMENT,
	`ItemsRecordkey` INT NOT NULL,
	`ExMsg` VARCHAR (2000) NOT NULL,
    `F_ItemsType` INT NULL,
    `ItemsPolygon` VARCHAR (1000) NULL,
    `SerialNum` INT NULL,
	PRIMARY KEY (`RecordKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

-- 身份证读卡器读卡记录（管理机与读卡器的匹配）
CREATE TABLE IF NOT EXISTS `{35}` (
	`OnlyKey` INT NOT NULL AUTO_INCREMENT,
	`WorkID` VARCHAR (128) NULL,
	`CardID` VARCHAR (32) NULL,
	`CreatedTime` datetime NULL,
	PRIMARY KEY (`OnlyKey`)
) ENGINE = INNODB DEFAULT CHARACTER
SET = utf8 COLLATE = utf8_general_ci;

";


                        // From {21} on, placeholder numbers differ from the SQL Server list.
                        // TABManagement appears only once here, so {21} is TABSTDVideoFileBackup
                        // and the monitor tables take {26} to {28]. The face and hit-record tables
                        // take {29} to {32}, the items records take {33} and {34}, and
                        // TABWorkNumberCardInfo is {35}, inside the template. Some tables also
                        // differ between dialects. MySQL adds unique indexes on WorkID in {6},
                        // {8}, {12} and {22}, a StationName column in {16} and an employee_name
                        // column in {30}.
                        sb.Append(string.Format(mysql_sql, (dbname), TABManualCheckMain
                           , TABManualCheckDetail
                           , TABManualCheckSample
                           , TABAccountBehavior
                           , TABNoteDeatils
                           , TABPermissionDistribution
                           , TABPermissionPreset
                           , TABEmployeeDetails
                           , TABFailedSql
                           , TABTableModify
                           , TABIDBinding
                           , TABEmployeeStandard
                           , TABAssessIndex
                           , TABManagement
                             , TABManualCheckTask
                           , TABCardDetail
                           , TABCardImage
                           , TABStationInfo
                           , TABDutyInfo
                           , TABClassGroupInfo
                           , TABSTDVideoFileBackup
                           , TABEmployeePhotoInfo
                           , TABOutsideScreenShowInfo
                           , TABEmployeeStationRT
                           , TABEmployeeStandardDetail
                           , TABServerMonitorStation
                           , TABServerMonitorStationScene
                           , TABServerMonitorStationSceneView
                                    , TABEmployeeFaceInfo
                                    , TABEmployeeHitRecord
                                    , TABEmployeeHitRecordDetail
                                    , TABEmployeeNotHitRecord
                                    , TABEmployeeItemsRecord
                                    , TABEmployeeItemsRecordDetail
                                    , TABWorkNumberCardInfo
                                ));

                        // Uses the same connection choice as the SQL Server branch, but the test
                        // here is >= 0. A returned -1 therefore leaves Success false even when
                        // nothing was thrown, while any value of zero or more counts as success.
                        // How the counts from the many statements in this script combine into one
                        // returned value is decided inside the MySql SqlHelper and its provider,
                        // not in this method.
                        Success = MySql.SqlHelper.ExecuteNonQuery(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sb.ToString()) >= 0;

                        // Runs the same unquoted duty query text as the SQL Server branch; MySQL
                        // accepts it as long as the table name is a plain identifier. Because the
                        // create script runs first, the duty table exists even on a fresh
                        // database. A freshly created table has no rows, though, so on first setup
                        // this lookup finds nothing.
                        mysql_dt = MySql.SqlHelper.ExecuteDataset(string.IsNullOrWhiteSpace(_connectString) ? connectionString : _connectString, CommandType.Text, sql).Tables[0];

                        // Same rule as the SQL Server branch: an empty result leaves BANZHANGName
                        // unchanged, and with several flagged duties the first row the server
                        // returns is the one used. In both templates DutyName carries a unique
                        // constraint, so two flagged rows always have different names, but only
                        // one of them is taken.
                        if (mysql_dt != null && mysql_dt.Rows.Count > 0)
                        {
                            // Writes the same shared member the SQL Server branch writes, so code
                            // reading BANZHANGName gets the value the same way whichever server
                            // type is configured.
                            BANZHANGName = mysql_dt.Rows[0][0].ToString();
                        }

                        // Ends the MySQL case. A DBSqlType value with no case here matches
                        // nothing, so the switch ends without sending any script to a server and
                        // without touching BANZHANGName.
                        break;
                }
            }
            catch (Exception ex)
            {
                // Catches every exception type, including FormatException from string.Format and
                // anything thrown inside either SqlHelper. It writes the full exception text, with
                // stack trace, to the trace listeners configured for the process. The exception is
                // not rethrown, so the caller sees only the returned bool, and the reason is
                // available only in trace output. This method opens no transaction, so statements
                // the server ran before an error are not undone here.
                Trace.TraceError(ex.ToString());
            }
            // A true result means the create batch ran without error. It does
            // not confirm that the duty lookup succeeded or that BANZHANGName was set.
            return Success;
        }
    }
}
