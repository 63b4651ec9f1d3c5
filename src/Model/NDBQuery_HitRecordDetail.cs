/*
 * Holds one scored detail row of a hit as plain get/set properties: an integer record key, an
 * employee key, a HitRecordkey, a float score and an integer rank. No setter checks the range of
 * the score or the rank.
 */
namespace BIMS_DBA.Model
{
    public class NDBQuery_HitRecordDetail : NDBQuery_Model
    {
        int RecordKey_;
        
        /// <summary>
        /// 记录Key
        /// </summary>
        public int RecordKey{get{return RecordKey_;}set{RecordKey_ = value;}}

        int EmployeeOnlykey_;
        
        /// <summary>
        /// 员工唯一码
        /// </summary>
        public int EmployeeOnlykey{get{return EmployeeOnlykey_;}set{EmployeeOnlykey_ = value;}}

        int HitRecordkey_;
        
        /// <summary>
        /// 命中记录码
        /// </summary>
        public int HitRecordkey { get { return HitRecordkey_; } set { HitRecordkey_ = value; } }

        float Score_;
        
        /// <summary>
        /// 人脸命中得分
        /// </summary>
        public float Score { get { return Score_; } set { Score_ = value; } }

        int SerialNum_;

        /// <summary>
        /// 当前得分名次
        /// </summary>
        public int SerialNum { get { return SerialNum_; } set { SerialNum_ = value; } }

        /// <summary>
        /// 构造
        /// </summary>
        public NDBQuery_HitRecordDetail()
        {
            // The three integer keys and SerialNum start at -1 instead of the int default 0, while
            // Score starts at 0.0f, the same as its float default.
            RecordKey = -1;
            EmployeeOnlykey = -1;
            HitRecordkey = -1;
            Score = 0.0f;
            SerialNum = -1;
        }
    }//class NDBQuery_HitRecordDetail<<<
}
