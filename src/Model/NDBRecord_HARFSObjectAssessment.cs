/*
 * Holds one assessment record: who it concerns, the capture source (server, device, channel,
 * road), the recording and capture paths, a record time and the scoring results, which are totals,
 * lip angle and lip ratio min/max/avg, three phrase fields and five extra items. Two constructors
 * fill in default values and a third copies another record; CopyAssessData then overwrites only
 * the scoring results from a second record, leaving identity and source alone. Two query classes
 * carry filter values; the second one pairs each optional date or standard filter with a bool and
 * offers Copy and Reset to move or clear them.
 */
using System;
using System.Collections.Generic;

namespace BIMS_DBA.Model
{
    public class NDBRecord_HARFSObjectAssessment : NDBRecord_Model
    {
        //1.自带ID
        private int m_OnlyKey;
        public int OnlyKey
        {
            get { return m_OnlyKey; }
            set { m_OnlyKey = value; }
        }
 
        //2.用户ID 
        private string m_WorkID;
        public string WorkID
        {
            get { return m_WorkID; }
            set { m_WorkID = value; }
        }

        //3.用户姓名
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        //4.nvr ip
        private string m_ServerIP;
        public string ServerIP
        {
            get { return m_ServerIP; }
            set { m_ServerIP = value; }
        }

        //5.dvr ip
        private string m_DeviceIP;
        public string DeviceIP
        {
            get { return m_DeviceIP; }
            set { m_DeviceIP = value; }
        }

        //6.通道号
        private int m_ChannelID;
        public int ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }

        //7.车道号
        private int m_RoadID;
        public int RoadID
        {
            get { return m_RoadID; }
            set { m_RoadID = value; }
        }

        //8.录像路径
        private string m_RecordPath;
        public string RecordPath
        {
            get { return m_RecordPath; }
            set { m_RecordPath = value; }
        }

        //9.抓图路径
        private string m_CapturePath;
        public string CapturePath
        {
            get { return m_CapturePath; }
            set { m_CapturePath = value; }
        }

        //10.记录时间
        private DateTime m_RecordTime;
        public DateTime RecordTime
        {
            get { return m_RecordTime; }
            set { m_RecordTime = value; }
        }

        //11.微笑总分
        private int m_TotalScore;
        public int TotalScore
        {
            get { return m_TotalScore; }
            set { m_TotalScore = value; }
        }

        //12.微笑原始得分
        private int m_SmileScoreBefore;
        public int SmileScoreBefore
        {
            get { return m_SmileScoreBefore; }
            set { m_SmileScoreBefore = value; }
        }

        //13.是否符合标准  1:是;0:不是
        private int m_IsStandard;
        /// <summary>
        /// Starts at 0 in both default constructors, so a blank record reads as not meeting the
        /// standard until set.
        /// </summary>
        public int IsStandard
        {
            get { return m_IsStandard; }
            set { m_IsStandard = value; }
        }

        //14.标准得分
        private int m_StandardScore;
        public int StandardScore
        {
            get { return m_StandardScore; }
            set { m_StandardScore = value; }
        }

        //15.唇形平均角度
        private float m_avg_BottomLipAngle;
        public float avg_BottomLipAngle
        {
            get { return m_avg_BottomLipAngle; }
            set { m_avg_BottomLipAngle = value; }
        }

        //16.唇形最大角度
        private float m_max_BottomLipAngle;
        public float max_BottomLipAngle
        {
            get { return m_max_BottomLipAngle; }
            set { m_max_BottomLipAngle = value; }
        }

        //17.唇形最小角度
        private float m_min_BottomLipAngle;
        public float min_BottomLipAngle
        {
            get { return m_min_BottomLipAngle; }
            set { m_min_BottomLipAngle = value; }
        }

        //18.唇比平均值
        private float m_avg_LipRatio;
        public float avg_LipRatio
        {
            get { return m_avg_LipRatio; }
            set { m_avg_LipRatio = value; }
        }

        //19.唇比最大值
        private float m_max_LipRatio;
        public float max_LipRatio
        {
            get { return m_max_LipRatio; }
            set { m_max_LipRatio = value; }
        }

        //20.唇比最小值
        private float m_min_LipRatio;
        public float min_LipRatio
        {
            get { return m_min_LipRatio; }
            set { m_min_LipRatio = value; }
        }

        //21.你好
        private int m_say_NiHao;
        public int say_NiHao
        {
            get { return m_say_NiHao; }
            set { m_say_NiHao = value; }
        }

        //22.谢谢
        private int m_say_XieXie;
        public int say_XieXie
        {
            get { return m_say_XieXie; }
            set { m_say_XieXie = value; }
        }


        //23.再见
        private int m_say_ZaiJian;
        public int say_ZaiJian
        {
            get { return m_say_ZaiJian; }
            set { m_say_ZaiJian = value; }
        }

        //24. 最低参数
        private float m_minParam;
        public float minParam
        {
            get { return m_minParam; }
            set { m_minParam = value; }
        }

        //25. 最高参数
        private float m_maxParam;
        public float maxParam
        {
            get { return m_maxParam; }
            set { m_maxParam = value; }
        }

        //26. 平均参数
        private float m_avgParam;
        public float avgParam
        {
            get { return m_avgParam; }
            set { m_avgParam = value; }
        }

        //27.付加项目1
        private int m_ADDItem1;
        public int ADDItem1
        {
            get { return m_ADDItem1; }
            set { m_ADDItem1 = value; }
        }

        //28.付加项目2
        private int m_ADDItem2;
        public int ADDItem2
        {
            get { return m_ADDItem2; }
            set { m_ADDItem2 = value; }
        }


        //29.付加项目3
        private int m_ADDItem3;
        public int ADDItem3
        {
            get { return m_ADDItem3; }
            set { m_ADDItem3 = value; }
        }


        //30.付加项目4
        private int m_ADDItem4;
        public int ADDItem4
        {
            get { return m_ADDItem4; }
            set { m_ADDItem4 = value; }
        }

        //31.付加项目5
        private int m_ADDItem5;
        public int ADDItem5
        {
            get { return m_ADDItem5; }
            set { m_ADDItem5 = value; }
        }

        //32.文件已删除标志
        private int m_FileHasDelete;
        public int FileHasDelete
        {
            get { return m_FileHasDelete; }
            set { m_FileHasDelete = value; }
        }
        /// <summary>
        /// guId and hitWorkID start as empty strings, not null, in both default constructors,
        /// unlike WorkID and Name, which start null.
        /// </summary>
        private string m_guId;
        public string  guId
        {
            get { return m_guId; }
            set { m_guId = value;  }
        }




        private string m_hitWorkID;
        public string hitWorkID
        {
            get { return m_hitWorkID; }
            set { m_hitWorkID = value; }
        }
  



        /// <summary>
        /// Runs for new NDBRecord_HARFSObjectAssessment() with no argument: C# prefers an overload
        /// that needs no default arguments over one that fills flag from its default, so the int
        /// constructor only runs when an int is passed explicitly.
        /// </summary>
        public NDBRecord_HARFSObjectAssessment()
        {
            this.OnlyKey = -1;
            this.WorkID = null;
            this.Name = null;
            // Server, device, channel 0 and road 10 are fixed starting values, so a blank record
            // always names some source even before a real one is assigned.
            this.ServerIP = "127.0.0.1";
            this.DeviceIP = "192.168.1.64";
            this.ChannelID = 0;
            this.RoadID = 10;
            // Both path fields start as fixed text rather than a file path, so code that opens
            // them as files must first tell that text apart from a path.
            this.RecordPath = "未录像";
            this.CapturePath = "未抓图";
            this.RecordTime = System.DateTime.Now;

            // TotalScore and SmileScoreBefore start at -1 while IsStandard and StandardScore start
            // at 0, so a blank total can be told apart from a scored zero.
            this.TotalScore = -1;
            this.SmileScoreBefore =  -1;
            this.IsStandard = 0;
            this.StandardScore = 0;

            this.minParam = 0.0f;
            this.maxParam = 0.0f;
            this.avgParam = 0.0f;

            this.ADDItem1 = this.ADDItem2 = this.ADDItem3 =
            this.ADDItem4 = this.ADDItem5 = this.FileHasDelete = 0;
            
            this.avg_BottomLipAngle = this.min_BottomLipAngle = 
                this.max_BottomLipAngle = 0.0f;
            
            this.avg_LipRatio = this.min_LipRatio =
                this.max_LipRatio = 0.0f;

            // The three phrase fields start at -1, unlike the five extra items and FileHasDelete,
            // which start at 0.
            this.say_ZaiJian =  
                this.say_XieXie =
                this.say_NiHao = -1;

            this.guId = "";
            this.hitWorkID = "";
        }

        /// <summary>
        /// Gives the same defaults as the parameterless constructor except for RecordTime, which
        /// depends on flag.
        /// </summary>
        public NDBRecord_HARFSObjectAssessment(int flag=0)
        {
            this.OnlyKey = -1;
            this.WorkID = null;
            this.Name = null;
            this.ServerIP = "127.0.0.1";
            this.DeviceIP = "192.168.1.64";
            this.ChannelID = 0;
            this.RoadID = 10;
            this.RecordPath = "未录像";
            this.CapturePath = "未抓图";
            // With flag 0 RecordTime gets the current local time; with any other flag it keeps
            // default(DateTime), so new NDBRecord_HARFSObjectAssessment(1).RecordTime equals
            // DateTime.MinValue.
            if(flag == 0 )this.RecordTime = System.DateTime.Now;
            this.TotalScore = -1;
            this.SmileScoreBefore = -1;
            this.IsStandard = 0;
            this.StandardScore = 0;
            this.minParam = 0f;
            this.maxParam = 0f;
            this.avgParam = 0f;
            this.ADDItem1 = this.ADDItem2 = this.ADDItem3 =
            this.ADDItem4 = this.ADDItem5 = this.FileHasDelete = 0;
            this.avg_BottomLipAngle =
            this.min_BottomLipAngle =
            this.max_BottomLipAngle = 0f;
            this.avg_LipRatio =
            this.min_LipRatio =
            this.max_LipRatio = 0f;
            this.say_ZaiJian =
            this.say_XieXie =
            this.say_NiHao = -1;
            this.guId = "";
            this.hitWorkID = "";
        }

        /// <summary>
        /// Copies every property of _record, including OnlyKey, guId and hitWorkID, so the new
        /// record carries the same identity and key as the source; a null _record throws
        /// NullReferenceException.
        /// </summary>
        public NDBRecord_HARFSObjectAssessment(NDBRecord_HARFSObjectAssessment _Record)
        {
            this.OnlyKey  = _Record.OnlyKey ;
            this.WorkID   = _Record.WorkID  ;
            this.Name     = _Record.Name    ;
            this.ServerIP = _Record.ServerIP;
            this.DeviceIP = _Record.DeviceIP;
            this.ChannelID = _Record.ChannelID;
            this.RoadID = _Record.RoadID;
            this.RecordPath = _Record.RecordPath;
            this.CapturePath = _Record.CapturePath;
            this.RecordTime = _Record.RecordTime;
            this.TotalScore         = _Record.TotalScore       ;
            this.SmileScoreBefore   = _Record.SmileScoreBefore ;
            this.IsStandard         = _Record.IsStandard       ;
            this.StandardScore      = _Record.StandardScore    ;

            this.minParam = _Record.minParam;
            this.maxParam = _Record.maxParam;
            this.avgParam = _Record.avgParam;

            this.max_BottomLipAngle = _Record.max_BottomLipAngle;
            this.min_BottomLipAngle = _Record.min_BottomLipAngle;
            this.avg_BottomLipAngle = _Record.avg_BottomLipAngle;

            this.max_LipRatio = _Record.max_LipRatio;
            this.min_LipRatio = _Record.min_LipRatio;
            this.avg_LipRatio = _Record.avg_LipRatio;

            this.ADDItem1           = _Record.ADDItem1         ;
            this.ADDItem2           = _Record.ADDItem2         ;
            this.ADDItem3           = _Record.ADDItem3         ;
            this.ADDItem4           = _Record.ADDItem4         ;
            this.ADDItem5           = _Record.ADDItem5         ;

            this.FileHasDelete      = _Record.FileHasDelete;
            this.say_NiHao = _Record.say_NiHao;
            this.say_XieXie = _Record.say_XieXie;
            this.say_ZaiJian = _Record.say_ZaiJian;
            this.guId = _Record.guId;
            this.hitWorkID = _Record.hitWorkID;

        }
        
        //使用核心评分方法更新
        public void CopyAssessData(NDBRecord_HARFSObjectAssessment _Record)
        {
            // Overwrites only TotalScore, the min/max/avg parameters, the lip angle and lip ratio
            // statistics and the five extra items. OnlyKey, WorkID, Name, the source fields, both
            // paths, RecordTime, SmileScoreBefore, IsStandard, StandardScore, the phrase fields,
            // FileHasDelete, guId and hitWorkID keep this record's own values, so scores held in a
            // separate record can be merged into one that already has its identity and paths.
            this.TotalScore = _Record.TotalScore;

            this.minParam = _Record.minParam;
            this.maxParam = _Record.maxParam;
            this.avgParam = _Record.avgParam;

            this.max_BottomLipAngle = _Record.max_BottomLipAngle;
            this.min_BottomLipAngle = _Record.min_BottomLipAngle;
            this.avg_BottomLipAngle = _Record.avg_BottomLipAngle;

            this.max_LipRatio = _Record.max_LipRatio;
            this.min_LipRatio = _Record.min_LipRatio;
            this.avg_LipRatio = _Record.avg_LipRatio;

            this.ADDItem1 = _Record.ADDItem1;
            this.ADDItem2 = _Record.ADDItem2;
            this.ADDItem3 = _Record.ADDItem3;
            this.ADDItem4 = _Record.ADDItem4;
            this.ADDItem5 = _Record.ADDItem5;



        }   
       
    }

    /// <summary>
    /// Filter by WorkID, OnlyKey and a date span with no on/off flags: unless set, WorkID is null,
    /// OnlyKey is -1, both dates are DateTime.MinValue and SceneViewID is 0. SkipOnlyKeyList stays
    /// null until a caller creates a list, so code adding keys to skip must create it first.
    /// </summary>
    public class NDBQuery_HARFSObjectAssessment2 : NDBQuery_Model
    {
        public string WorkID;
        public int OnlyKey = -1;
        public DateTime StartDate;
        public DateTime EndDate;

        //需要跳过的记录编号
        public List<int> SkipOnlyKeyList = null;

        public int SceneViewID;

     /// <summary>
     /// Does nothing, so every field keeps its initializer or its type's default value.
     /// </summary>
     public  NDBQuery_HARFSObjectAssessment2()
        { 
               
        } 
    }


    /// <summary>
    /// Holds filter values where OnlyKey and ChannelID start at -1 and ServerIP, DeviceIP and guid
    /// start as empty strings; each date pair and the standard filter come with a bool field that
    /// starts false.
    /// </summary>
    public class NDBQuery_HARFSObjectAssessment : NDBQuery_Model
    {
        //1.自带ID
        public int OnlyKey = -1;

        //4.nvr ip
        public string ServerIP = "";

        //5.dvr ip
        public string DeviceIP = "";

        //6.通道号
        public int ChannelID = -1;

        //7.日期范围
        public DateTime recordTime1;
        /// <summary>
        /// recordTime1, recordTime2, validDateTime1 and validDateTime2 have no initializer, so they
        /// hold DateTime.MinValue until assigned, even while their bUse flag is true.
        /// </summary>
        public DateTime recordTime2;
        public bool bUseDateTime = false;


        //8.日期范围2 
        public DateTime validDateTime1;
        public DateTime validDateTime2;
        public bool bUseValidDateTime = false;

        //13.是否符合标准
        public int IsStandard = 0;
        /// <summary>
        /// IsStandard starts at 0 and both bWhiteStandard and bUseStandardFlag start false.
        /// </summary>
        public bool bWhiteStandard = false;
        public bool bUseStandardFlag = false;
        

        //24 除微笑时长外的任意一个项目是否满足趋势
        public bool bSmileParam = false;
        
        //32.文件已删除标志
        public int FileHasDelete = 0;

        public string guid = "";

        /// <summary>
        /// Copies all sixteen fields declared in this class, so afterwards this query matches
        /// queryConfig field for field; a null queryConfig throws NullReferenceException.
        /// </summary>
        public void Copy(NDBQuery_HARFSObjectAssessment queryConfig)
        {
            this.OnlyKey        = queryConfig.OnlyKey;
            this.ServerIP       = queryConfig.ServerIP;
            this.DeviceIP       = queryConfig.DeviceIP;
            this.ChannelID      = queryConfig.ChannelID;
            this.recordTime1    = queryConfig.recordTime1;
            this.recordTime2    = queryConfig.recordTime2;
            this.bUseDateTime   = queryConfig.bUseDateTime;
            this.validDateTime1 = queryConfig.validDateTime1;
            this.validDateTime2 = queryConfig.validDateTime2;
            this.bUseValidDateTime = queryConfig.bUseValidDateTime;
            this.IsStandard = queryConfig.IsStandard;
            this.bWhiteStandard      = queryConfig.bWhiteStandard     ;
            this.bUseStandardFlag = queryConfig.bUseStandardFlag;
            this.bSmileParam    = queryConfig.bSmileParam;
            this.FileHasDelete  = queryConfig.FileHasDelete;
            this.guid           = queryConfig.guid;
        }

        /// <summary>
        /// Returns OnlyKey, ChannelID, the bUse flags, bSmileParam, FileHasDelete and guid to their
        /// starting values. ServerIP and DeviceIP become null rather than the empty strings a new
        /// instance holds, and the four date fields, IsStandard and bWhiteStandard keep whatever
        /// they held, now with their bUse flags cleared.
        /// </summary>
        public void Reset()
        {
            this.OnlyKey = -1;

            this.ServerIP = null;

            this.DeviceIP = null;

            this.ChannelID = -1;

            this.bUseDateTime      = false;

            this.bUseValidDateTime = false;

            this.bUseStandardFlag = false;

            this.bSmileParam = false;

            this.FileHasDelete = 0;

            this.guid = "";
        }
    }
}
