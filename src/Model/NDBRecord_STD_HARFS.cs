/*
 * Holds one standard record for a person: key, WorkID, Name, five float values A0 to A4, two extra
 * strings and a list of detail records. Constructors build a blank or copied record, Copy
 * overwrites an existing one from another, and Reset returns it to the blank state while keeping a
 * usable list. Copies share the same DetailList object rather than getting a new list.
 */
using System.Collections.Generic;

namespace BIMS_DBA.Model
{
    public class NDBRecord_STD_HARFS : NDBRecord_Model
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

        /// <summary>
        /// A0 to A4 are set to 0 by the parameterless constructor and by Reset.
        /// </summary>
        private float m_A0;
        public float A0
        {
            get { return m_A0; }
            set { m_A0 = value; }
        }
        private float m_A1;
        public float A1
        {
            get { return m_A1; }
            set { m_A1 = value; }
        }
        private float m_A2;
        public float A2
        {
            get { return m_A2; }
            set { m_A2 = value; }
        }
        private float m_A3;
        public float A3
        {
            get { return m_A3; }
            set { m_A3 = value; }
        }
        private float m_A4;
        public float A4
        {
            get { return m_A4; }
            set { m_A4 = value; }
        }



        /// <summary>
        /// AddItem1 and AddItem2 are set by neither the parameterless constructor nor Reset, so
        /// they start null and Reset leaves whatever they held.
        /// </summary>
        private string m_AddItem1;
        public string AddItem1
        {
            get { return m_AddItem1; }
            set { m_AddItem1 = value; }
        }

        private string m_AddItem2;
        public string AddItem2
        {
            get { return m_AddItem2; }
            set { m_AddItem2 = value; }
        }


        List<NDBRecord_STD_HARFS_Detail> m_DetailList;
        public List<NDBRecord_STD_HARFS_Detail> DetailList
        {
            get { return m_DetailList; }
            set { m_DetailList = value; }
        }



       
        /// <summary>
        /// DetailList starts as an empty list, so a blank record never has a null list.
        /// </summary>
        public NDBRecord_STD_HARFS()
        {
            this.OnlyKey = -1;
            this.WorkID = null;
            this.Name = null;
            this.A0 = this.A1 = this.A2 = this.A3 = this.A4 = 0f;
            this.DetailList = new List<NDBRecord_STD_HARFS_Detail>();
        }

        /// <summary>
        /// DetailList is assigned by reference, so both records hold the same list object and
        /// adding to one shows in the other; a null _record throws NullReferenceException.
        /// </summary>
        public NDBRecord_STD_HARFS(NDBRecord_STD_HARFS _record)
        {
            this.OnlyKey    = _record.OnlyKey;
            this.WorkID     = _record.WorkID;
            this.Name       = _record.Name;
            this.A0         = _record.A0;
            this.A1         = _record.A1;
            this.A2         = _record.A2;
            this.A3         = _record.A3;
            this.A4         = _record.A4;
            this.AddItem1   = _record.AddItem1;
            this.AddItem2   = _record.AddItem2;
            this.DetailList = _record.DetailList;
        }

        /// <summary>
        /// Overwrites the same fields as the copy constructor on an existing instance, and shares
        /// the list by reference in the same way.
        /// </summary>
        public void Copy(NDBRecord_STD_HARFS _record)
        {
            this.OnlyKey    = _record.OnlyKey;
            this.WorkID     = _record.WorkID;
            this.Name       = _record.Name;
            this.A0         = _record.A0;
            this.A1         = _record.A1;
            this.A2         = _record.A2;
            this.A3         = _record.A3;
            this.A4         = _record.A4;
            this.AddItem1   = _record.AddItem1;
            this.AddItem2   = _record.AddItem2;
            this.DetailList = _record.DetailList;
        }

        /// <summary>
        /// Clears the existing list in place and creates a new one only when it is null, so
        /// afterwards DetailList is empty and never null; because copies share the list, the Clear
        /// also empties it for every record holding that same list.
        /// </summary>
        public void Reset()
        {
            this.OnlyKey = -1;
            this.WorkID = null;
            this.Name = null;
            this.A0 = this.A1 = this.A2 = this.A3 = this.A4 = 0f;

            //尝试使用List.Clear()清除内容

            if (null == this.DetailList)
                this.DetailList = new List<NDBRecord_STD_HARFS_Detail>();
            else
                this.DetailList.Clear();
        }
    }
}
