/*
 * Exposes the employee assessment queries as static methods that forward to an IEmployee
 * data-access object resolved once from the abstract factory. Export, report and existence checks
 * return the DAL result unchanged. The three ranking methods turn each row into a rank model by
 * column position, and return null when the DAL gives no table. The day, weekday and hour score
 * methods fill a caller-supplied array with one slot per period and write 60 into any slot that
 * has no matching row. GetHourScore instead maps rows by column name and replaces the caller's
 * list.
 */
using BIMS_DBA.DAL.Factory;
using BIMS_DBA.Interface;
using System.Data;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using BIMS_DBA.Model;
using BIMS_DBA.Helper;

namespace BIMS_DBA.BLL {
    public class EmployeeBLL {
        /// <summary>
        /// Both fields are initialised once, before the class is first used, and are shared by
        /// every call, so all methods go through the same IEmployee instance.
        /// </summary>
        private static readonly AbstactFactory factory = AbstactFactory.CreateFactory();
        private static readonly IEmployee iEmployee = factory.CreateIEmployee();

        /// <summary>
        /// 取得所有员工得分,取得上个月的考核评分数据
        /// </summary>
        public static DataTable ExportSTD() {
            return iEmployee.ExportSTD();
        }

        /// <summary>
        /// 取得所有员工的所属班组
        /// </summary>
        /// <param name="time1">开始考核时间</param>
        /// <param name="time2">结束考核时间</param>
        /// <param name="validTime1">考核有效时间_开始</param>
        /// <param name="validTime2">考核有效时间_结束</param>
        /// <param name="station">岗位</param>
        public static DataTable GetAssessReport(DateTime time1, DateTime time2,DateTime validTime1, DateTime validTime2,string station) {
            return iEmployee.GetAssessReport(time1,time2, validTime1, validTime2,station);
        }

        /// <summary>
        /// 判断当月是否已经更新过单人考核数据
        /// </summary>
        public static bool GetStandardExist(string _WorkID,string conn) {
            return iEmployee.GetStandardExist(_WorkID,conn);
        }

        /// <summary>
        /// 根据时间选择执勤部排名
        /// </summary>
        public static List<NDBReport_Model> SelectStationReport(DateTime time1, DateTime time2) {
            // Columns are read by position: 0 is the rank, 1 the name and 2 the average score. The
            // score is parsed from its string form, so column 2 must hold text that float.Parse
            // accepts. A null table gives null, while an empty table gives an empty list.
            DataTable dt = iEmployee.SelectStationReport(time1,time2);
            if (null != dt) {
                List<NDBReport_Model> list = new List<NDBReport_Model>();
                for(int i = 0; i < dt.Rows.Count;i++) {
                    NDBReport_Rank _model = new NDBReport_Rank();
                    _model.iRank =Convert.ToInt32( dt.Rows[i][0]);
                    _model.strName = dt.Rows[i][1] +"";
                    _model.fAVG_Score=float.Parse(dt.Rows[i][2] + "");
                    list.Add(_model);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// 根据时间选择班级排名，前2名和后2名
        /// </summary>
        public static List<NDBReport_Model> ClassRankInStation(DateTime time1, DateTime time2,string _station) {
            // Uses the same positional mapping as SelectStationReport: rank, name, then average
            // score.
            DataTable dt = iEmployee.ClassRankInStation(time1,time2,_station);
            if (null != dt) {
                List<NDBReport_Model> list = new List<NDBReport_Model>();
                for (int i = 0; i < dt.Rows.Count; i++) {
                    NDBReport_Rank _model = new NDBReport_Rank();
                    _model.iRank = Convert.ToInt32(dt.Rows[i][0]);
                    _model.strName = dt.Rows[i][1] + "";
                    _model.fAVG_Score = float.Parse(dt.Rows[i][2] + "");
                    list.Add(_model);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// 根据时间选择个人排名，前2名和后2名
        /// </summary>
        public static List<NDBReport_Model> PersonalRank(DateTime time1, DateTime time2,string _station) {
            // Personal rows carry one more column than the other rankings: 0 is the rank, 1 the
            // employee ID, 2 the employee name and 3 the average score.
            DataTable dt = iEmployee.PersonalRank(time1,time2,_station);
            if (null != dt) {
                List<NDBReport_Model> list = new List<NDBReport_Model>();
                for (int i = 0; i < dt.Rows.Count; i++) {
                    NDBReport_Emp _model = new NDBReport_Emp();
                    _model.iRank = Convert.ToInt32(dt.Rows[i][0]);
                    _model.strEmpID = dt.Rows[i][1] + "";
                    _model.strEmpName = dt.Rows[i][2] + "";
                    _model.fAVG_Score = float.Parse(dt.Rows[i][3] + "");
                    list.Add(_model);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// 根据月份查询（某个月的）员工平均得分  统计到每天
        /// </summary>
        public static void GetMonthScore(DateTime _Time,string WorkID,ref float[] _Score) {
            // _Score must have at least 31 elements, and slot i holds day i+1. A row matches when
            // the text of its day column equals the slot number, so a row with day 5 fills
            // _Score[4]. If two rows share a day, the later row wins, because the inner loop does
            // not stop at a match.
            DataTable dt = iEmployee.GetMonthScore(_Time,WorkID);
            for(int i = 0; i < 31; i++) {
                bool bFind = false;
                for (int j =0;j< dt.Rows.Count; j++) {
                    if((i+1).ToString()==dt.Rows[j]["day"].ToString()) {
                        // Rounds to two decimals through text: a score of 87.456 formats as
                        // "87.46" and is parsed back as 87.46f.
                        _Score[i] = float.Parse(Convert.ToDouble(dt.Rows[j]["Score"].ToString()).ToString("0.00"));
                        bFind = true;
                    }
                }
                if(!bFind) {
                    // Any slot with no matching row is set to 60 rather than left with its
                    // previous value.
                    _Score[i] = 60;
                }
            }
        }

        /// <summary>
        /// 根据月份查询（某个月的）员工平均得分  统计到每周
        /// </summary>
        public static void GetWeekScore(DateTime _Time, string WorkID, ref float[] _Score) {
            DataTable dt = iEmployee.GetWeekScore(_Time, WorkID);
            // Needs at least 7 slots, and slot i holds weekday i+1. Rows whose weekday is outside
            // 1 to 7 never match and are ignored.
            for (int i = 0; i < 7; i++) {
                bool bFind = false;
                for (int j = 0; j < dt.Rows.Count; j++) {
                    if ((i + 1).ToString() == dt.Rows[j]["weekday"].ToString()) {
                        _Score[i] = float.Parse(Convert.ToDouble(dt.Rows[j]["Score"].ToString()).ToString("0.00"));
                        bFind = true;
                    }
                }
                if (!bFind) {
                    _Score[i] = 60;
                }
            }
        }

        /// <summary>
        /// 根据月份查询（某个月的）员工平均得分  统计24小时
        /// </summary>
        public static void GetDayScore(DateTime _Time, string WorkID, ref float[] _Score) {
            DataTable dt = iEmployee.GetDayScore(_Time, WorkID);
            // Hours are zero-based, unlike days and weekdays: hour 0 fills _Score[0] and hour 23
            // fills _Score[23], so the array needs 24 slots.
            for (int i = 0; i < 24; i++) {
                bool bFind = false;
                for (int j = 0; j < dt.Rows.Count; j++) {
                    if ((i + 0).ToString() == dt.Rows[j]["hour"].ToString()) {
                        _Score[i] = float.Parse(Convert.ToDouble(dt.Rows[j]["Score"].ToString()).ToString("0.00"));
                        bFind = true;
                    }
                }
                if (!bFind) {
                    _Score[i] = 60;
                }
            }
        }

        /// <summary>
        /// 根据月份查询（某个月的），每时刻平均得分   每一时刻理应只有一个人在执勤
        /// 获取某时刻执勤班次
        /// </summary>
        public static void GetHourScore(DateTime _Time, string WorkID, ref List<NDBRecord_Model> list) {
            // The ref list is reassigned to a new list rather than filled. Whatever the caller
            // passed in is dropped, and after the call the caller's variable points to the result.
            DataTable dt = iEmployee.GetHourScore(_Time, WorkID);
            // Each record of that hour, in time order, becomes one model; columns map by name.
            // The rows carry no work ID, so every model is stamped with the WorkID passed in.
            List<NDBRecord_HARFSObjectAssessment> rows = new ModelHandler<NDBRecord_HARFSObjectAssessment>().FillModel(dt);
            rows.ForEach(x => x.WorkID = WorkID);
            list = new List<NDBRecord_Model>(rows);
        }
    }
}
