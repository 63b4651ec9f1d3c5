/*
 * Reads employee records and assessment scores from SQL Server and shapes them into chart and
 * report tables. Table names come from ConnectionString and are spliced into the SQL text with
 * string.Format. Most caller values travel as SqlParameters, but the report dates are formatted
 * into the text as literals. Each query runs through SqlHelper.ExecuteDataset, and the first
 * result table is returned. Each employee's readings sit in a table named check_prefix plus the
 * WorkID. The chart methods resolve that table through GetCheckTable. The report batches locate it
 * with OBJECT_ID, take a key range from an index table by date_flag, and average with dynamic SQL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

using BIMS_DBA.Interface;
namespace BIMS_DBA.DAL.SqlServer
{
    /// <summary>
    /// Implements IEmployee with stateless methods; every query uses the shared connection string
    /// except GetStandardExist, which takes its own.
    /// </summary>
    public class EmployeeDAL:IEmployee
    {
        #region IEmployee 成员

        /// <summary>
        /// 导出员工基础表
        /// </summary>
        public DataTable ExportSTD()
        {
            StringBuilder strSql = new StringBuilder();
            // The join keeps only WorkIDs present in both the standard and details tables, so a
            // standard row without details is left out of the export. The temporary table is
            // dropped first if the session still holds one, and the final SELECT is the batch's
            // only result set, read as Tables[0].
            strSql.Append(string.Format(@"
IF Object_id('Tempdb..#TEMP_STD') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_STD
END
select 
    std.WorkID em_id, dtl.WorkName em_name, dtl.Station em_station,
    std.A0, std.A1, std.A2, std.A3, std.A4, std.AddItem1, std.AddItem2
into #TEMP_STD
from {0} std, {1} dtl
where std.WorkID = dtl.WorkID 
select * from #TEMP_STD
DROP TABLE #TEMP_STD
",
                ConnectionString.TABEmployeeStandard, 
                ConnectionString.TABEmployeeDetails
            ));

            return SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql.ToString(),
                null).Tables[0];
        }
        public DataTable GetMonthScore(DateTime _Time ,string WorkID)
        {
            // Year and month go in as separate parameters and are compared with year() and month()
            // of RecordTime, so the day and clock time of _Time do not affect the result.
            SqlParameter[] prams = new SqlParameter[]{
            	new SqlParameter("@Year",_Time.Year),
            	new SqlParameter("@Month",_Time.Month),
            	};
            StringBuilder strSql = new StringBuilder();
            // Grouping by calendar day gives one row per day of the month that has readings,
            // holding the mean TotalScore; days without readings produce no row. GetCheckTable
            // runs first, which costs one extra round trip per call.
            strSql.Append(string.Format(@"select avg(TotalScore) as 'Score', year(RecordTime) as 'year' ,
month(RecordTime) as 'month',day(RecordTime) as 'day'
from {0} where year(RecordTime)=@Year and month(RecordTime)=@Month
group by year(RecordTime),month(RecordTime),day(RecordTime)", GetCheckTable(WorkID)));
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql.ToString(),
                prams).Tables[0];
        }
        public DataTable GetDayScore(DateTime _Time ,string WorkID)
        {
            // Same pattern as GetMonthScore one level finer: the day narrows the filter and
            // datepart(hh) becomes the grouping key, so at most 24 rows return, one per hour with
            // readings.
            SqlParameter[] prams = new SqlParameter[]{
            	new SqlParameter("@Year",_Time.Year),
            	new SqlParameter("@Month",_Time.Month),
            	new SqlParameter("@Day",_Time.Day),
            	};
            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"select avg(TotalScore) as 'Score', year(RecordTime) as 'year' ,
month(RecordTime) as 'month',day(RecordTime) as 'day',datepart(hh,RecordTime) as 'hour'
from {0} where year(RecordTime)=@Year and month(RecordTime)=@Month and day(RecordTime)=@Day 
group by year(RecordTime),month(RecordTime),day(RecordTime),datepart(hh,RecordTime)", GetCheckTable(WorkID)));
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql.ToString(),
                prams).Tables[0];

        }
        public DataTable GetWeekScore(DateTime _Time, string WorkID)
        {

            // The whole DateTime is passed here, unlike the other chart queries, because the
            // server derives the week from @_Time through the same shifted datediff it applies to
            // RecordTime.
            SqlParameter[] prams = new SqlParameter[]{
            	new SqlParameter("@_Time",_Time),
            	
            	};
            StringBuilder strSql = new StringBuilder();
            // Shifting RecordTime back one day before datepart(week) moves each day into the
            // previous week's bucket. With SQL Server's default Sunday first day, this makes weeks
            // run Monday to Sunday. The filter counts Sunday-based weeks from day 0 with datediff,
            // so the same week number in other years is not matched.
            strSql.Append(string.Format(@"select avg(TotalScore) as 'Score', year(RecordTime) as 'year' ,
month(RecordTime) as 'month',day(RecordTime) as 'day',datepart(week,dateadd(d,-1, RecordTime)) as 'week',datepart(weekday,dateadd(d,-1, RecordTime)) as 'weekday'
from {0} where  datediff(week,0,dateadd(d,-1, RecordTime))=datediff(week,0,dateadd(d,-1, @_Time))
group by year(RecordTime),month(RecordTime),day(RecordTime),datepart(week,dateadd(d,-1, RecordTime)),datepart(weekday,dateadd(d,-1, RecordTime))", GetCheckTable(WorkID)));
            // Rows are grouped per calendar day, so at most seven come back, each labeled with the
            // shifted week and weekday numbers.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql.ToString(),
                prams).Tables[0];

        }
        public DataTable GetHourScore(DateTime _Time, string WorkID)
        {
            // Minutes and seconds of _Time are ignored, so any moment inside the same hour returns
            // the same rows.
            SqlParameter[] prams = new SqlParameter[]{
            	new SqlParameter("@Year",_Time.Year),
            	new SqlParameter("@Month",_Time.Month),
            	new SqlParameter("@Day",_Time.Day),
                new SqlParameter("@Hour",_Time.Hour),

            	};
            StringBuilder strSql = new StringBuilder();
            // Returns raw readings with all columns of the per-employee table, in time order,
            // rather than averages.
            strSql.Append(string.Format(@"select * from {0} where  year(RecordTime)=@Year and month(RecordTime)=@Month and day(RecordTime)=@Day  and datepart(hh,RecordTime)=@Hour 
            order by RecordTime", GetCheckTable(WorkID)));
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql.ToString(),
                prams).Tables[0];

        }         

        /// <summary>
        /// Resolves the per-employee table named check_prefix plus WorkID. When OBJECT_ID finds a
        /// user table, the result is its schema and name, each wrapped by QUOTENAME, such as
        /// [dbo].[name]; otherwise the bare name alone is quoted. Callers splice the bracketed text
        /// into a FROM clause, so a missing table raises no error here and surfaces only when the
        /// caller's query runs.
        /// </summary>
        private static string GetCheckTable(string WorkID)
        {
            SqlParameter[] prams = new SqlParameter[]{
                new SqlParameter("@TableName", ConnectionString.check_prefix + WorkID)
                };
            DataTable dt = SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                @"DECLARE @tab_id int
SET @tab_id = OBJECT_ID(@TableName, 'U')
SELECT ISNULL(QUOTENAME(OBJECT_SCHEMA_NAME(@tab_id)) + N'.' + QUOTENAME(OBJECT_NAME(@tab_id)), QUOTENAME(@TableName))",
                prams).Tables[0];
            // The batch returns exactly one row with one column, read back as a string.
            return Convert.ToString(dt.Rows[0][0]);
        }

        #region 业务考核查询相关操作

        public DataTable GetAssessReport(DateTime time1, DateTime time2, DateTime validTime1, DateTime validTime2, string station)
        {
            // A date_flag encodes a day as year*10000 + month*100 + day, so it sorts like the
            // date; month 3, day 7 adds 307 to the year's multiple of 10000. The batch matches
            // these values against date_flag in the assess index table to find each employee's key
            // range.
            int date_flag1 = time1.Year * 10000 + time1.Month * 100 + time1.Day;
            int date_flag2 = time2.Year * 10000 + time2.Month * 100 + time2.Day;

            // The bounds take the date from time1 and time2 but the clock time from validTime1 and
            // validTime2. The batch applies them twice: RecordTime must fall between the two full
            // moments, and its hh:mi:ss text must fall between the two clock times, so only
            // readings inside that daily window count. Because the clock test compares text, a
            // start clock later than the end clock matches nothing.
            DateTime start_time = new DateTime(time1.Year, time1.Month, time1.Day, validTime1.Hour, validTime1.Minute, validTime1.Second);
            DateTime end_time = new DateTime(time2.Year, time2.Month, time2.Day, validTime2.Hour, validTime2.Minute, validTime2.Second);
            // An empty station becomes the sentinel value the SQL treats as "no station filter". A
            // semicolon-separated list is also matched through charindex(';' + Station + ';',
            // ';' + @station), so each name in the list must be followed by ';', including the
            // last one.
            string dst_station = string.IsNullOrEmpty(station) ? "不限" : station;

            SqlParameter[] prams = new SqlParameter[]{
                new SqlParameter("@station", dst_station)
                };
            // The batch first reads the leader duty name from the duty row flagged
            // CaculateAVGFlag=1, falling back to a fixed name. A cursor then walks checked
            // employees of the chosen stations, excluding leaders, whose score table exists. MIN
            // and MAX over the index always return one row; when no index rows fall in the date
            // range, both keys become NULL, the IF test is not true, and the employee is skipped.
            // Otherwise dynamic SQL returns the average of positive scores, the count and the
            // latest time, and the rounded-up average is stored.
            StringBuilder strSql = new StringBuilder();
            #region 根据网点统计
            // Scored employees are then joined to their details in #TEMP_UNION, and every leader
            // of the chosen stations is added with a zero score. A name occurring more than once
            // is folded into one row: the kept WorkID has the most records, with the latest
            // FinalTime breaking ties, and it gets the total count and a record-weighted average
            // of rows with a positive score and the fixed duty value. For example, 90 over 10
            // records and 80 over 30 give (900+2400)/40 = 82.5, stored as 83 with 40 records under
            // the second ID.
            strSql.AppendFormat(@"
DECLARE @sql nvarchar(1024)
DECLARE @sqlp nvarchar(1024)
DECLARE @emp_id varchar(32)
DECLARE @ass_key1 int
DECLARE @ass_key2 int			
DECLARE @min_key int
DECLARE @max_key int

DECLARE @emp_name varchar(32)
DECLARE @avg_score float
DECLARE @num_record int  
DECLARE @time_final datetime
DECLARE @minPram float
DECLARE @maxPram float
DECLARE @mPram1 float
DECLARE @mPram2 float

DECLARE @banzhangName VARCHAR(100)
/* 查询出班长的名称 */
SELECT @banzhangName=DutyName FROM {9} WHERE CaculateAVGFlag=1
IF @banzhangName IS NULL 
BEGIN 
  SET @banzhangName = '班长'
END


--统计员工考核数据，并插入临时表#TEMP_ASSESS中
IF Object_id('Tempdb..#TEMP_ASSESS') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_ASSESS
END
CREATE TABLE #TEMP_ASSESS(
    EM_ID varchar(32),
    AVG_SCORE float default(0.0),
    NUM_RECORD int default(0),
    TIME_FINAL datetime default('1970-01-01')
)

DECLARE cursor_emp CURSOR FOR select WorkID from {4} where IfCheck='1' AND Duty<> @banzhangName and (Station = @station or @station = '不限' or charindex(';'+Station+';',';'+@station)>0)
OPEN cursor_emp
FETCH NEXT FROM cursor_emp INTO @emp_id
WHILE @@FETCH_STATUS = 0
BEGIN
    if object_id('{6}'+@emp_id,'u') is not null  
        begin
            set @ass_key1 = -1
            set @ass_key2 = -1

            --从考核记录索引表中查找符合日期限制的起始索引
            select @ass_key1 = MIN(assess_key1), @ass_key2=MAX(assess_key2)
            from {5}
            where emp_id = @emp_id and date_flag >= {0} and date_flag<={1}

            if @ass_key1 >= 0 and @ass_key2 >= @ass_key1
            begin

                set @sql = N'select @avg_score=AVG(TotalScore), @num_record=COUNT(OnlyKey), @time_final=MAX(RecordTime)'
                            + N' from {6}' + @emp_id  
						    + N' where OnlyKey>='+convert(varchar, @ass_key1) +N' and OnlyKey<='+convert(varchar, @ass_key2) 
						    + N' and TotalScore > 0 and RecordTime BETWEEN ''{2}'' and ''{3}'''
							+ N' and CONVERT(varchar(100), RecordTime, 24) BETWEEN ''{7}'' and ''{8}'''
		
                EXEC sp_executesql
				    @sql,
				    N'@avg_score as float OUTPUT, @num_record as int OUTPUT, @time_final as datetime OUTPUT',
				    @avg_score OUTPUT, @num_record OUTPUT, @time_final OUTPUT 
			    if @num_record=0 
			    begin
				    set @avg_score = 0
				    set @time_final = '1970-01-01'
			    end
			    insert #TEMP_ASSESS (EM_ID, AVG_SCORE, NUM_RECORD, TIME_FINAL) values (@emp_id, CEILING(@avg_score), @num_record, @time_final)
            end
        end
    FETCH NEXT FROM cursor_emp INTO  @emp_id
END
CLOSE cursor_emp
DEALLOCATE cursor_emp

--将临时的考核统计表与员工详细表合并到临时表#TEMP_UNION中
IF Object_id('Tempdb..#TEMP_UNION') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_UNION
END
select d.WorkID as WorkID, d.WorkName as WorkName,d.Management,  d.Duty as Duty, d.Station as Station, d.Class as Class, a.AVG_SCORE as AvgScore, a.NUM_RECORD as RecordNum, a.TIME_FINAL as FinalTime into #TEMP_UNION from {4} d, #TEMP_ASSESS a 
where d.WorkID = a.EM_ID
insert into #TEMP_UNION(WorkID,WorkName,d.Management,  Duty,Station,Class,AvgScore,RecordNum,FinalTime) select d.WorkID,d.WorkName,d.Management, d.Duty,d.Station,d.Class,0,0,'1970-01-01' from {4} d where d.Duty= @banzhangName and (d.Station = @station or @station = '不限' or charindex(';'+d.Station+';',';'+@station)>0)


--将重名员工信息保存到临时表#TEMP_RENAME中
IF Object_id('Tempdb..#TEMP_RENAME') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_RENAME
END
select WorkName em_name, Count(WorkName) rename_count into #TEMP_RENAME from #TEMP_UNION d group by d.WorkName having COUNT(d.WorkName)>1

--将重名员工的考核信息按照最近的考核记录时间和考核记录总数合并到某一ID下
DECLARE @rename_name varchar(32)
DECLARE @rename_count int
DECLARE cursor_name CURSOR FOR (select * from #TEMP_RENAME)
OPEN cursor_name
FETCH NEXT FROM cursor_name into  @rename_name, @rename_count
WHILE @@FETCH_STATUS = 0
BEGIN 
	--获取重名员工最近的考核记录时间和最多的考核数量
    DECLARE @rename_finalTime datetime
    DECLARE @rename_maxRecord int
    DECLARE @rename_totalRecord int
    select @rename_finalTime = MAX(FinalTime), @rename_maxRecord = MAX(RecordNum), @rename_totalRecord=SUM(RecordNum) from #TEMP_UNION where WorkName = @rename_name
    DECLARE @dst_id varchar(32)
    select Top 1 @dst_id=WorkID from #TEMP_UNION where WorkName = @rename_name and RecordNum = @rename_maxRecord order by FinalTime desc

    --计算重名员工的考核平均值(Sum(平均值*次数)/Sum(次数))
    DECLARE @rename_avgScore float
    IF @rename_maxRecord=0
    BEGIN
    set @rename_avgScore = 0
    END
    ELSE
    BEGIN
    select @rename_avgScore=Sum(AvgScore*RecordNum)/Sum(RecordNum) from #TEMP_UNION where WorkName=@rename_name and AvgScore > 0 and Duty = '收费员'
    END
    
    --更新满足条件的员工记录，删除不满足条件的员工记录
    UPDATE #TEMP_UNION SET AvgScore=CEILING(@rename_avgScore), RecordNum=@rename_totalRecord, FinalTime=@rename_finalTime WHERE WorkName = @rename_name and WorkID = @dst_id
    DELETE FROM #TEMP_UNION WHERE WorkName = @rename_name and WorkID != @dst_id

    FETCH NEXT FROM cursor_name into @rename_name, @rename_count
END
CLOSE cursor_name
DEALLOCATE cursor_name

--对整理后的考核表分组统计（具体到班）
IF Object_id('Tempdb..#TEMP_CLASS') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_CLASS
END
select Station as Station, Class as Class, CEILING(AVG(AvgScore)) as AvgScore_Class into #TEMP_CLASS from #TEMP_UNION where Duty = '收费员' and AvgScore > 0
group by Station, Class

DECLARE @station_name varchar(64)
DECLARE @class_name varchar(64)
DECLARE @class_avgScore float
DECLARE cursor_class CURSOR FOR (select * from #TEMP_CLASS)
OPEN cursor_class
FETCH NEXT FROM cursor_class into  @station_name, @class_name, @class_avgScore
WHILE @@FETCH_STATUS = 0
BEGIN
    UPDATE #TEMP_UNION set AvgScore = @class_avgScore where Station=@station_name and Class=@class_name and Duty= @banzhangName
    FETCH NEXT FROM cursor_class into  @station_name, @class_name, @class_avgScore
END
CLOSE cursor_class
DEALLOCATE cursor_class
 
select * from #TEMP_UNION WHERE AvgScore>0  order by Management, Station, Class desc, Duty, WorkID;
  
DROP TABLE #TEMP_CLASS
DROP TABLE #TEMP_RENAME
DROP TABLE #TEMP_UNION
DROP TABLE #TEMP_ASSESS
            ",
                date_flag1,//0
                date_flag2,
                start_time.ToString("yyyy-MM-dd HH:mm:ss"),
                end_time.ToString("yyyy-MM-dd HH:mm:ss"),
                ConnectionString.TABEmployeeDetails,//4
                ConnectionString.TABAssessIndex,
                ConnectionString.check_prefix,
                start_time.ToString("HH:mm:ss"),//7
                end_time.ToString("HH:mm:ss"),
                ConnectionString.TABDutyInfo   // 9，查询出班长数据表
            );
            #endregion
            // Leaders get no score of their own: for each station and class, the rounded-up mean
            // of positive scores on rows with the fixed duty value is copied onto that class's
            // leader rows. The final SELECT keeps only AvgScore above zero, so leaders of classes
            // without such scores drop out, as do folded names left with a zero or NULL average.
            // It is the batch's only result set, because the other SELECTs assign variables or
            // fill temporary tables, so Tables[0] holds it.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql.ToString(),
                prams).Tables[0];
        }
        #endregion

        #region 统计报表相关
        // 网点排名
        public DataTable SelectStationReport(DateTime time1, DateTime time2)
        {
            // Only the date parts of time1 and time2 matter: the batch turns them into date_flag
            // values and filters readings solely through the index key range, with no RecordTime
            // or clock-time test as in GetAssessReport.
            string start_time = time1.ToString("yyyy-MM-dd HH:mm:ss");
            string end_time = time2.ToString("yyyy-MM-dd HH:mm:ss");

            // Each checked employee with a score table and a valid key range contributes the
            // average of positive scores, inserted only when above zero; an empty range gives a
            // NULL AVG and no row. Stations are ranked by the mean of their employees' averages,
            // each employee weighted equally whatever the record count. dense_rank uses the
            // unrounded mean while the shown score is rounded up, so means of 85.2 and 85.7 both
            // show 86 yet rank 2 and 1.
            string strSql =
                string.Format(
            @"
DECLARE @sql nvarchar(1024)
DECLARE @sqlp nvarchar(1024)

DECLARE @dst_date1 datetime
DECLARE @dst_date2 datetime
set @dst_date1 ='{0}'
set @dst_date2 = '{1}'

DECLARE @emp_id varchar(16)
DECLARE @emp_station varchar(50)

DECLARE @ass_key1 int
DECLARE @ass_key2 int
DECLARE @date_flag1 int
DECLARE @date_flag2 int
DECLARE @minPram float
DECLARE @maxPram float
DECLARE @mPram1 float
DECLARE @mPram2 float

set @date_flag1 = YEAR(@dst_date1)*10000+MONTH(@dst_date1)*100+DAY(@dst_date1)
set @date_flag2 = YEAR(@dst_date2)*10000+MONTH(@dst_date2)*100+DAY(@dst_date2)

DECLARE @emp_name varchar(32)
DECLARE @avg_score numeric(10,2)

IF Object_id('Tempdb..#TEMP_ASSESS') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_ASSESS
END
CREATE TABLE #TEMP_ASSESS(
    EM_ID varchar(32),
    AVG_SCORE numeric(10,2) default(0.0),
    STATION varchar(50)
)
DECLARE cursor_emp CURSOR FOR select WorkID,Station from {2} WHERE IfCheck = '1'
OPEN cursor_emp
FETCH NEXT FROM cursor_emp INTO @emp_id, @emp_station
WHILE @@FETCH_STATUS = 0
BEGIN
	if object_id('{4}'+@emp_id,'u') is not null 
    BEGIN
		set @ass_key1 = -1
		set @ass_key2 = -1

		select @ass_key1 = MIN(assess_key1), @ass_key2=MAX(assess_key2) 
		from {3}
		where emp_id = @emp_id and date_flag >= @date_flag1 and date_flag<= @date_flag2

		if @ass_key1 >= 0 and @ass_key2 >= @ass_key1
		BEGIN
	        set @sql = N'select @avg_score=AVG(TotalScore)'
                     + N' from {4}' + @emp_id 
                     + N' where OnlyKey >= ' + convert(varchar, @ass_key1) + N' and OnlyKey<=' + convert(varchar, @ass_key2) + N' and TotalScore > 0'
		
            EXEC sp_executesql
				@sql,
				N'@avg_score as float OUTPUT',
				@avg_score OUTPUT
			if @avg_score > 0 
			begin
				insert #TEMP_ASSESS (EM_ID, AVG_SCORE, STATION) values (@emp_id, @avg_score, @emp_station)
			end
			
		END
    END
    FETCH NEXT FROM cursor_emp INTO  @emp_id, @emp_station
END
CLOSE cursor_emp
DEALLOCATE cursor_emp

select dense_rank() over(order by AVG(AVG_SCORE) desc) as ST_RANK, STATION as ST_NAME, CEILING(AVG(AVG_SCORE)) as AVG_SCORE from #TEMP_ASSESS group by STATION;
DROP TABLE #TEMP_ASSESS",
                    start_time, end_time,
                    ConnectionString.TABEmployeeDetails,
                    ConnectionString.TABAssessIndex,
                    ConnectionString.check_prefix
                    );
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql,
                null);
            // When the call yields no result table, null is returned instead of an empty table.
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }

            return null;
        }
        /// <summary>
        /// 网点内班组排名
        /// </summary>
        public DataTable ClassRankInStation(DateTime time1, DateTime time2, string _station)
        {
            // A null station is sent as an empty string. The batch matches Station by equality
            // only, with no list or unrestricted form as in GetAssessReport, so an empty value
            // finds only employees whose Station is empty.
            SqlParameter[] prams = new SqlParameter[]{
                new SqlParameter("@station", _station ?? string.Empty)
                };
            // Every employee of the station whose score table exists is considered, without the
            // IfCheck filter, and averages come from the index key range as in
            // SelectStationReport. Classes are ranked by the mean of their members' averages, with
            // the same split between the unrounded ranking value and the rounded-up CS_SCORE.
            string strSql =
                string.Format(
            @"
DECLARE @sql nvarchar(1024)
DECLARE @sqlp nvarchar(1024)

DECLARE @dst_date1 datetime
DECLARE @dst_date2 datetime
DECLARE @dst_station varchar(50)
set @dst_date1 = '{0}'
set @dst_date2 = '{1}'
set @dst_station = @station

DECLARE @emp_id varchar(16)
DECLARE @emp_class varchar(50)
DECLARE @emp_avg_score numeric(10,2)

DECLARE @ass_key1 int
DECLARE @ass_key2 int
DECLARE @date_flag1 int
DECLARE @date_flag2 int
DECLARE @minPram float
DECLARE @maxPram float
DECLARE @mPram1 float
DECLARE @mPram2 float

set @date_flag1 = YEAR(@dst_date1)*10000+MONTH(@dst_date1)*100+DAY(@dst_date1)
set @date_flag2 = YEAR(@dst_date2)*10000+MONTH(@dst_date2)*100+DAY(@dst_date2)

IF Object_id('Tempdb..#TEMP_ASSESS') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_ASSESS
END
CREATE TABLE #TEMP_ASSESS(
    EM_ID varchar(32),
    AVG_SCORE numeric(10,2) default(0.0),
    CLASS varchar(50)
)
DECLARE cursor_emp CURSOR FOR select WorkID,Class from {2} where Station=@dst_station
OPEN cursor_emp
FETCH NEXT FROM cursor_emp INTO @emp_id, @emp_class
WHILE @@FETCH_STATUS = 0
BEGIN
	if object_id('{4}'+@emp_id,'u') is not null 
    BEGIN
		set @ass_key1 = -1
		set @ass_key2 = -1

		select @ass_key1 = MIN(assess_key1), @ass_key2=MAX(assess_key2) 
		from {3}
		where emp_id = @emp_id and date_flag >= @date_flag1 and date_flag<=@date_flag2

		if @ass_key1 >= 0 and @ass_key2 >= @ass_key1
		BEGIN
	        set @sql = N'select @emp_avg_score=AVG(TotalScore)'
                     + N' from {4}' + @emp_id 
                     + N' where OnlyKey >= ' + convert(varchar, @ass_key1) + N' and OnlyKey<=' + convert(varchar, @ass_key2) + N' and TotalScore > 0'		
            EXEC sp_executesql
				@sql,
				N'@emp_avg_score as float OUTPUT',
				@emp_avg_score OUTPUT
			if @emp_avg_score > 0 
			begin
				insert #TEMP_ASSESS (EM_ID, AVG_SCORE, CLASS) values (@emp_id, @emp_avg_score, @emp_class)
			end
			
		END
    END
    FETCH NEXT FROM cursor_emp INTO  @emp_id, @emp_class
END
CLOSE cursor_emp
DEALLOCATE cursor_emp

select dense_rank() over(order by AVG(AVG_SCORE) desc) as CS_RANK, CLASS as CS_NAME, CEILING(AVG(AVG_SCORE)) as CS_SCORE from #TEMP_ASSESS group by CLASS
DROP TABLE #TEMP_ASSESS
            ",
                    time1.ToString("yyyy-MM-dd HH:mm:ss"), time2.ToString("yyyy-MM-dd HH:mm:ss"),
                    ConnectionString.TABEmployeeDetails,
                    ConnectionString.TABAssessIndex,
                    ConnectionString.check_prefix
                    );
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql,
                prams);
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }
        /// <summary>
        /// 个人排名
        /// </summary>
        public  DataTable PersonalRank(DateTime time1, DateTime time2, string _station)
        {
            // Station handling matches ClassRankInStation: null becomes empty and the match is
            // exact.
            SqlParameter[] prams = new SqlParameter[]{
                new SqlParameter("@station", _station ?? string.Empty)
                };
            // Each employee's average is rounded up before it is stored, and dense_rank orders the
            // stored values. Averages of 85.2 and 85.9 therefore both become 86 and share a rank,
            // and the next lower score takes the next rank without a gap. Employees without
            // positive readings in the range are absent from the result.
            string strSql =
                string.Format(@"
DECLARE @dst_date1 datetime
DECLARE @dst_date2 datetime
DECLARE @dst_station varchar(50)
DECLARE @sql nvarchar(1024)
DECLARE @sqlp nvarchar(1024)

set @dst_date1='{0}'
set @dst_date2='{1}' 
set @dst_station=@station

DECLARE @date_flag1 int
DECLARE @date_flag2 int
DECLARE @ass_key1 int
DECLARE @ass_key2 int
DECLARE @minPram float
DECLARE @maxPram float
DECLARE @mPram1 float
DECLARE @mPram2 float

set @date_flag1 = YEAR(@dst_date1)*10000+MONTH(@dst_date1)*100+DAY(@dst_date1)
set @date_flag2 = YEAR(@dst_date2)*10000+MONTH(@dst_date2)*100+DAY(@dst_date2)

DECLARE @emp_id varchar(16)
DECLARE @emp_name varchar(16)
DECLARE @avg_score numeric(10,2);

IF Object_id('Tempdb..#TEMP_ASSESS') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_ASSESS
END
CREATE TABLE #TEMP_ASSESS(
    EM_ID varchar(32),
	EM_NAME varchar(16),
    AVG_SCORE numeric(10,2) default(0.0),
)
DECLARE cursor_emp CURSOR FOR SELECT WorkID,WorkName FROM {2} WHERE Station=@dst_station
OPEN cursor_emp
FETCH NEXT FROM cursor_emp INTO @emp_id,@emp_name
WHILE @@FETCH_STATUS=0
BEGIN
	IF OBJECT_ID('{4}'+@emp_id,'u') IS NOT NULL
		BEGIN
			set @ass_key1 = -1
			set @ass_key2 = -1
			select @ass_key1 = MIN(assess_key1), @ass_key2=MAX(assess_key2) 
			from {3}
			where emp_id = @emp_id and date_flag >= @date_flag1 and date_flag<=@date_flag2
			if @ass_key1 >= 0 and @ass_key2 >= @ass_key1

			BEGIN
				 set @sql = N'select @avg_score=AVG(TotalScore)'
                     + N' from {4}' + @emp_id 
                     + N' where OnlyKey >= ' + convert(varchar, @ass_key1) + N' and OnlyKey<=' + convert(varchar, @ass_key2) + N' and TotalScore > 0'	
			 	 EXEC sp_executesql
					@sql,
					N'@avg_score as float OUTPUT',
					@avg_score OUTPUT
				 IF @avg_score>0
					BEGIN
						INSERT #TEMP_ASSESS(EM_ID,EM_NAME,AVG_SCORE) values
					(@emp_id,@emp_name,CEILING(@avg_score))
					END
			 END
		 END
	FETCH NEXT FROM cursor_emp INTO @emp_id,@emp_name
END
CLOSE cursor_emp
DEALLOCATE cursor_emp

select dense_rank() over(order by AVG_SCORE desc) as ST_RANK,EM_ID,EM_NAME, AVG_SCORE from #TEMP_ASSESS
DROP TABLE #TEMP_ASSESS", 
                    time1.ToString("yyyy-MM-dd HH:mm:ss"), 
                    time2.ToString("yyyy-MM-dd HH:mm:ss"), 
                    ConnectionString.TABEmployeeDetails,
                    ConnectionString.TABAssessIndex,
                    ConnectionString.check_prefix
                    );
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString.connectionString,
                CommandType.Text,
                strSql,
                prams);
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }
        #endregion


        /// <summary>
        /// 判断员工基础信息是否存在
        /// </summary>
        public bool GetStandardExist(string _WorkID,string conn)
        {

            // The lookup runs over the connection string passed in by the caller, which may differ
            // from the shared one used by every other method here.
            SqlParameter[] prams = new SqlParameter[]{
            	
            	new SqlParameter("@WorkID",_WorkID)
            	};
            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"select WorkID from {0} where WorkID=@WorkID", ConnectionString.TABEmployeeStandard));
            DataTable dt = SqlHelper.ExecuteDataset(conn,
                CommandType.Text,
                strSql.ToString(),
                prams).Tables[0];
            // Any matching row counts, so duplicate WorkIDs also report true.
            if (dt.Rows.Count>0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
