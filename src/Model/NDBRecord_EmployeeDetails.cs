/*
 * Holds one employee's account and organisation details as a plain record, with each value in a
 * private field behind a get/set property that stores whatever it is given without checks. The
 * parameterless constructor produces a blank record, and the second constructor builds a new
 * record by reading each property of an existing one.
 */
using System;


namespace BIMS_DBA.Model
{
    public class NDBRecord_EmployeeDetails : NDBRecord_Model
    {
        //1.自带ID
        private int m_OnlyKey;
        /// <summary>
        /// Starts at -1 in a blank record rather than 0, so code that tests for an assigned key has
        /// -1 to look for.
        /// </summary>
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
        private string m_WorkName;
        public string WorkName
        {
            get { return m_WorkName; }
            set { m_WorkName = value; }
        }


        //4.性别
        private string m_Gender;
        public string Gender
        {
            get { return m_Gender; }
            set { m_Gender = value; }
        }


        //5.email
        private string m_Email;
        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }


        //6.创建日期
        private DateTime m_CreateTime;
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set { m_CreateTime = value; }
        }


        //7.创建人
        private string m_CreateMan;
        public string CreateMan
        {
            get { return m_CreateMan; }
            set { m_CreateMan = value; }
        }


        //8 密码
        private string m_Password;
        /// <summary>
        /// Stored and returned exactly as set; nothing in this class transforms or checks the
        /// value.
        /// </summary>
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }


        //9-1 审核标志
        private string m_IfCheck;
        public string IfCheck
        {
            get { return m_IfCheck; }
            set { m_IfCheck = value; }
        }
 

        //9-2.公司名称
        private string m_Company;

        public string Company
        {
            get { return m_Company; }
            set { m_Company = value; }
        }



        //10.部门
        private string m_Management;
        public string Management
        {
            get { return m_Management; }
            set { m_Management = value; }
        }
 

        //11岗位
        private string m_Station;
        public string Station
        {
            get { return m_Station; }
            set { m_Station = value; }
        }


        //12职务
        private string m_Duty;
        public string Duty
        {
            get { return m_Duty; }
            set { m_Duty = value; }
        }


        private string m_Class;
        public string Class
        {
            get { return m_Class; }
            set { m_Class = value; }
        }

        /// <summary>
        /// PermitRange and StarLevel are plain ints with no range check, and both start at 0 in a
        /// blank record.
        /// </summary>
        private int m_PermitRange;
        public int PermitRange
        {
            get { return m_PermitRange; }
            set { m_PermitRange = value; }
        }



        //13.员工星级
        private int m_StarLevel;
        public int StarLevel
        {
            get { return m_StarLevel; }
            set { m_StarLevel = value; }
        }
        
        
        /// <summary>
        /// Every string property starts as an empty string, never null, so a blank record can be
        /// read and concatenated without null checks; OnlyKey starts at -1 while PermitRange and
        /// StarLevel start at 0.
        /// </summary>
        public NDBRecord_EmployeeDetails()
        {
            this.OnlyKey = -1;
            this.WorkID = "";
            this.WorkName = "";
            this.Gender = "";
            this.Email = "";
            // DateTime.Now gives local time, not UTC, so a blank record carries the clock and time
            // zone of the machine that created it.
            this.CreateTime = System.DateTime.Now;
            this.CreateMan = "";
            this.Password = "";
            this.IfCheck = "";
            this.Company = "";
            this.Management = "";
            this.Station = "";
            this.Duty = "";
            this.Class = "";
            this.PermitRange = 0;
            this.StarLevel = 0; 
           
        }

        /// <summary>
        /// Builds a separate record with the same values: string fields point at the same string
        /// objects, which is harmless because .NET strings are immutable, and DateTime and int
        /// values are copied. A null _record throws NullReferenceException on its first property
        /// read.
        /// </summary>
        public NDBRecord_EmployeeDetails(NDBRecord_EmployeeDetails _record)
        {
            this.OnlyKey = _record.OnlyKey;
            this.WorkID = _record.WorkID;
            this.WorkName=_record.WorkName;
            this.Gender = _record.Gender;
            this.Email = _record.Email;
            this.Duty = _record.Duty;
            this.CreateTime = _record.CreateTime;
            this.CreateMan = _record.CreateMan;
            this.Password = _record.Password;
            this.Station = _record.Station;
            this.Company = _record.Company;
            this.Management = _record.Management;
            this.Class = _record.Class;
            this.IfCheck = _record.IfCheck;
            this.CreateTime = _record.CreateTime;
            this.PermitRange = _record.PermitRange;
            this.StarLevel = _record.StarLevel;
        }
    }
}
