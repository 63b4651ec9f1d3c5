/*
 * Declares the employee assessment data layer: score queries for one WorkID at month, week, day
 * and hour granularity, assessment, station and ranking reports over date ranges, and a check that
 * a standard exists for a WorkID.
 */
using System;
using System.Data;

namespace BIMS_DBA.Interface
{
    /// <summary>
    /// 员工考核数据层接口
    /// </summary>
    public interface IEmployee
    {
        DataTable ExportSTD();
        DataTable GetMonthScore(DateTime _Time, string WorkID);
        DataTable GetDayScore(DateTime _Time, string WorkID);
        DataTable GetWeekScore(DateTime _Time, string WorkID);
        DataTable GetHourScore(DateTime _Time, string WorkID);
        DataTable GetAssessReport(DateTime time1, DateTime time2, DateTime validTime1, DateTime validTime2, string station);
        DataTable SelectStationReport(DateTime time1, DateTime time2);
        DataTable ClassRankInStation(DateTime time1, DateTime time2, string _station);
        DataTable PersonalRank(DateTime time1, DateTime time2, string _station);
        bool GetStandardExist(string _WorkID, string conn);
    }
}
