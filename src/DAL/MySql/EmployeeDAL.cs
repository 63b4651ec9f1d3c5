/*
 * Data access for employee assessment scores stored in MySQL, covering export, per-period score
 * series and ranking reports. Each employee's score records sit in a table named
 * ConnectionString.check_prefix plus the WorkID. The ranking reports first read an assess-index
 * table to find each employee's OnlyKey range for a span of date flags, then average TotalScore
 * inside that range. Every query goes through SqlHelper.ExecuteDataset, and the class keeps no
 * fields, so calls share no state and may run in any order. Report methods send one batch that
 * creates, calls and drops a procedure whose name ends in a fresh GUID.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using BIMS_RuntimeObject;
using BIMS_DBA.Interface;
using MySql.Data.MySqlClient;

namespace BIMS_DBA.DAL.MySql
{
    /// <summary>
    /// 员工管理数据层,处理和数据库相关操作
    /// </summary>
    public class EmployeeDAL : IEmployee
    {
        #region 处理打包数据接口
        /// <summary>
        /// Joins the standard table to the details table on WorkID and renames the key columns to
        /// em_id, em_name and em_station for the packing step; because it is an inner join, a
        /// standard row with no matching details row is left out.
        /// </summary>
        public DataTable ExportSTD()
        {
            // The table names come from ConnectionString and are pasted into the text inside
            // backticks; no parameters are needed because the query has no filter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"
                                            SELECT
	                                            std.WorkID em_id,
	                                            std.A0, std.A1, std.A2, std.A3, std.A4, std.AddItem1, std.AddItem2,
	                                            dtl.WorkName em_name,
	                                            dtl.Station em_station
                                            FROM
	                                            `{0}` AS std
                                            JOIN `{1}` AS dtl ON std.WorkID = dtl.WorkID;", ConnectionString.TABEmployeeStandard, ConnectionString.TABEmployeeDetails));

            // Tables[0] is the single SELECT's result; an empty join still yields a table with
            // zero rows.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString()).Tables[0];
        }
        #endregion

        #region 查询分析报告

        /// <summary>
        /// 查询月份考核信息表
        /// </summary>
        /// <param name="_Time"></param>
        /// <param name="WorkID"></param>
        /// <returns></returns>
        public DataTable GetMonthScore(DateTime _Time, string WorkID)
        {
            // Only the year and month of _Time are used, so its day and clock time make no
            // difference to the result.
            MySqlParameter[] parameters = new MySqlParameter[]
            {
                #region 组织参数
                new MySqlParameter("@Year",_Time.Year),
                new MySqlParameter("@Month",_Time.Month)
                #endregion
            };
            // The table name cannot be a parameter, so it is built by QuoteIdentifier, while the
            // date parts stay bound parameters.
            StringBuilder strSql = new StringBuilder();
            #region 拼接SQL
            // Returns one row per calendar day that has records in the month, with the day's
            // average TotalScore; days without records are absent rather than 0, so a month with
            // data on three days gives three rows.
            strSql.Append(string.Format(@"select avg(TotalScore) as 'Score', year(RecordTime) as 'year' ,
                                        month(RecordTime) as 'month',day(RecordTime) as 'day'
                                        from {0} where year(RecordTime)=@Year and month(RecordTime)=@Month
                                        group by year(RecordTime),month(RecordTime),day(RecordTime)", QuoteIdentifier(ConnectionString.check_prefix + WorkID)));
            #endregion

            // The parameters are passed with the text so @Year and @Month bind to the values built
            // above.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 取得日考核信息
        /// </summary>
        /// <param name="_Time"></param>
        /// <param name="WorkID"></param>
        /// <returns></returns>
        public DataTable GetDayScore(DateTime _Time, string WorkID)
        {
            // Year, month and day are bound separately and matched against the matching parts of
            // RecordTime, which selects one calendar day.
            MySqlParameter[] parameters = new MySqlParameter[]
            {
                #region 组织参数
                new MySqlParameter("@Year",_Time.Year),
                new MySqlParameter("@Month",_Time.Month),
                new MySqlParameter("@Day",_Time.Day)
                #endregion
            };
            // Same per-employee table as the month query, reached through QuoteIdentifier.
            StringBuilder strSql = new StringBuilder();
            #region 拼接SQL
            // Groups the day's records by hour, giving at most 24 rows; hours with no records
            // produce no row, so callers must not assume a fixed row count.
            strSql.Append(string.Format(@"select avg(TotalScore) as 'Score', year(RecordTime) as 'year' ,
month(RecordTime) as 'month',day(RecordTime) as 'day',HOUR(RecordTime) as 'hour'
from {0} where year(RecordTime)=@Year and month(RecordTime)=@Month and day(RecordTime)=@Day 
group by year(RecordTime),month(RecordTime),day(RecordTime),HOUR(RecordTime)", QuoteIdentifier(ConnectionString.check_prefix + WorkID)));
            #endregion

            // Each row holds the hourly average plus year, month, day and hour columns for
            // labelling.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 取得周考核分析
        /// </summary>
        /// <param name="_Time"></param>
        /// <param name="WorkID"></param>
        /// <returns></returns>
        public DataTable GetWeekScore(DateTime _Time, string WorkID)
        {
            // The whole _Time is bound because the week match is computed in SQL from the datetime
            // itself.
            MySqlParameter[] parameters = new MySqlParameter[]
            {
                #region 组织参数
                new MySqlParameter("@_Time",_Time)
                #endregion
            };
            // The weekday column is DAYOFWEEK of the shifted date: a Monday record shifts to
            // Sunday and gives 1, and a Sunday record shifts to Saturday and gives 7, so 1 to 7
            // runs Monday to Sunday.
            StringBuilder strSql = new StringBuilder();
            #region 拼接SQL
            // Each date is shifted back one day before %U and YEARWEEK, which have weeks starting
            // on Sunday, so a week runs Monday through Sunday. The filter compares the year with
            // the week, so the same week number from other years does not match.
            strSql.Append(string.Format(@"select avg(TotalScore) as 'Score', year(RecordTime) as 'year' ,
month(RecordTime) as 'month',day(RecordTime) as 'day',DATE_FORMAT(DATE_ADD(RecordTime,INTERVAL -1 DAY),'%U') as 'week',DAYOFWEEK(DATE_ADD(RecordTime,INTERVAL -1 DAY)) as 'weekday'
from {0} where  YEARWEEK(DATE_ADD(RecordTime,INTERVAL -1 DAY))=YEARWEEK(DATE_ADD(@_Time,INTERVAL -1 DAY))
group by year(RecordTime),month(RecordTime),day(RecordTime),DATE_FORMAT(DATE_ADD(RecordTime,INTERVAL -1 DAY),'%U'),DAYOFWEEK(DATE_ADD(RecordTime,INTERVAL -1 DAY))", QuoteIdentifier(ConnectionString.check_prefix + WorkID)));
            #endregion

            // One row per day of the matched week that has records, each with that day's average
            // score and its week number.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }
        /// <summary>
        /// 查询小时考核度量
        /// </summary>
        /// <param name="_Time"></param>
        /// <param name="WorkID"></param>
        /// <returns></returns>
        public DataTable GetHourScore(DateTime _Time, string WorkID)
        {
            // All four parts of _Time down to the hour are bound; minutes and seconds are ignored.
            MySqlParameter[] parameters = new MySqlParameter[]
            {
                #region 组织参数
                new MySqlParameter("@Year",_Time.Year),
                new MySqlParameter("@Month",_Time.Month),
                new MySqlParameter("@Day",_Time.Day),
                new MySqlParameter("@Hour",_Time.Hour)
                #endregion
            };
            StringBuilder strSql = new StringBuilder();
            #region 拼接SQL
            // DATE_FORMAT with %H yields two-digit text such as '09', which MySQL compares with
            // the integer @Hour as a number, so '09' matches 9; raw rows are returned in time
            // order, not averages.
            strSql.Append(string.Format(@"select * from {0} where  year(RecordTime)=@Year and month(RecordTime)=@Month and day(RecordTime)=@Day  
                and DATE_FORMAT(RecordTime,'%H')=@Hour  order by RecordTime", QuoteIdentifier(ConnectionString.check_prefix + WorkID)));
            #endregion

            // Every column of the per-employee table is returned, so the schema of that table
            // decides the shape of the result.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 查询考核排名报表
        /// </summary>
        /// <param name="time1">被考核视频起始时间</param>
        /// <param name="time2">被考核视频结束时间</param>
        /// <param name="validTime1">考核有效起始时间</param>
        /// <param name="validTime2">考核有效结束时间</param>
        /// <param name="station">站点名字</param>
        /// <returns></returns>
        public DataTable GetAssessReport(DateTime time1, DateTime time2, DateTime validTime1, DateTime validTime2, string station)
        {
            // Packs the date into a YYYYMMDD integer so numeric order follows calendar order; day
            // 7 of month 5 adds 500 + 7 = 507 to Year * 10000.
            int date_flag1 = time1.Year * 10000 + time1.Month * 100 + time1.Day;
            // Same packing for the end date; the index lookup takes date_flag values between the
            // two numbers, both ends included.
            int date_flag2 = time2.Year * 10000 + time2.Month * 100 + time2.Day;
            // Takes the calendar date from time1 and the clock time from validTime1, so the first
            // record allowed is at validTime1's time on time1's day.
            DateTime dtAssess1 = new DateTime(time1.Year, time1.Month, time1.Day, validTime1.Hour, validTime1.Minute, validTime1.Second);
            // The end bound likewise takes time2's date with validTime2's clock time; records are
            // also filtered by %T between the two clock times, so the start clock time must not be
            // later than the end clock time or no row can match.
            DateTime dtAssess2 = new DateTime(time2.Year, time2.Month, time2.Day, validTime2.Hour, validTime2.Minute, validTime2.Second);

            // A null or empty station is replaced by the same catch-all value that the SQL
            // compares against. That makes the filter pass every station. INSTR also matches a
            // stored Station that stands whole between ';' in the given text, so one argument
            // can hold several station names, such as "A;B;".
            string dst_station = String.IsNullOrEmpty(station) ? "不限" : station;
            // Escaped once for {0}, which stands directly inside single-quoted literals in the
            // procedure body.
            string station_literal = MySqlHelper.EscapeString(dst_station);
            // Escaped twice for {11}, which sits inside a literal that CONCAT builds into @sql1
            // and that PREPARE parses again, so it passes through two rounds of unescaping.
            string station_nested = MySqlHelper.EscapeString(station_literal);

            // Format slots: {1}/{2} are the date flags, {3}/{4} the full datetime bounds, {5}, {6}
            // and {10} the details, assess-index and duty tables, {7} the table prefix, {8}/{9}
            // the clock times, and {12} a GUID in "N" form, 32 hex digits with no hyphens, so it
            // can join an identifier.
            StringBuilder strSql = new StringBuilder();
            // The whole batch runs on one connection. It creates a procedure, calls it, and drops
            // it; the procedure and the view tmp_view carry a name of their own per call, so
            // concurrent callers on the same schema do not share them. The temporary tables are
            // per session. Records from shift leaders (the duty returned by the flagged duty row,
            // or the default name) are not scored individually. Each leader is inserted with
            // score 0 and later given the rounded-up average of the toll-collector rows in the
            // same station and class. Rows still at 0 are removed by the final AvgScore>0 filter.
            // Employees sharing a WorkName are merged into one WorkID: the one with the most
            // records, and the latest FinalTime among ties. The merged row gets the summed record
            // count, the latest FinalTime and a count-weighted average. Scores are rounded up
            // with CEILING.
            strSql.Append(string.Format(@"
SET SESSION tmp_table_size=64*1024*1024; 
SET SESSION max_heap_table_size=64*1024*1024; 


DROP PROCEDURE IF EXISTS proc_{12};
CREATE PROCEDURE proc_{12}()
BEGIN
DECLARE work_id varchar(32);
DECLARE rename_name varchar(32);
DECLARE rename_count int;
DECLARE station_name varchar(64);
DECLARE class_name varchar(64);
DECLARE class_avgScore float;
DECLARE done INT DEFAULT FALSE;
DECLARE cursor_emp CURSOR FOR SELECT WorkID FROM `tmp_view_{12}`;
DECLARE cursor_name CURSOR FOR (select * from `#TEMP_RENAME`);
DECLARE cursor_class CURSOR FOR(select * from `#TEMP_CLASS`);
DECLARE CONTINUE HANDLER FOR NOT FOUND SET done = TRUE;

-- 查询出班长的名称
SET @banzhangName = NULL;
SET @banzhangName = IFNULL((SELECT DutyName FROM `{10}` WHERE CaculateAVGFlag=1),'班长');

DROP VIEW IF EXISTS tmp_view_{12};
SET @sql1 = CONCAT('CREATE VIEW `tmp_view_{12}` AS SELECT WorkID FROM `{5}` WHERE IfCheck=\'1\' AND Duty<>\'',@banzhangName,
'\' and (Station = \'{11}\' OR \'{11}\' = \'不限\' OR INSTR(\';{11};\',CONCAT(\';\',Station,\';\'))>0);');
PREPARE stmt FROM @sql1;
EXECUTE stmt;
DEALLOCATE PREPARE stmt;


DROP TEMPORARY TABLE IF EXISTS `#TEMP_ASSESS`;
CREATE TEMPORARY TABLE `#TEMP_ASSESS`(
	EM_ID VARCHAR(50),
	AVG_SCORE DECIMAL DEFAULT 0,
	NUM_RECORD int default 0,
	TIME_FINAL datetime
	)ENGINE=MEMORY;

OPEN cursor_emp;
		myLoop: LOOP
		FETCH cursor_emp INTO work_id;
				IF done THEN LEAVE myLoop; END IF;
			 /* 先判断表是否存在，不存在则继续循环 */
				set @dbname = DATABASE();
                IF EXISTS(SELECT 1 FROM information_schema.`TABLES` WHERE TABLE_SCHEMA = @dbname and table_name=CONCAT('{7}',work_id)) 
                THEN 
					SET @ass_key1 = -1;
					SET @ass_key2 = -1;
					SET @avg_score = 0;
				    select MIN(assess_key1),MAX(assess_key2) INTO @ass_key1,@ass_key2 from `{6}`  where emp_id = work_id and date_flag BETWEEN {1} and {2};

				    IF @ass_key1 >= 0 and @ass_key2 >= @ass_key1 THEN

						    set @sql1 = CONCAT('select AVG(TotalScore), COUNT(OnlyKey), MAX(RecordTime) INTO @avg_score,@num_record,@time_final',
							    ' from {7}', work_id,
							    ' where  OnlyKey between ',@ass_key1,' and ',@ass_key2,
                                ' and TotalScore > 0 and RecordTime BETWEEN ', '\'{3}\'', ' and ', '\'{4}\'',
                                ' and DATE_FORMAT(RecordTime,\'%T\') BETWEEN ','\'{8}\'', ' and ', '\'{9}\'');
						    PREPARE stmt FROM @sql1;
						    EXECUTE stmt;
						    DEALLOCATE PREPARE stmt;
						    insert `#TEMP_ASSESS` (EM_ID, AVG_SCORE, NUM_RECORD, TIME_FINAL) values 
								(work_id, IF(@num_record = 0,0,CEILING(@avg_score)), @num_record, IF(@num_record = 0,'1970-01-01',@time_final));

				    END IF;
                END IF;
		END LOOP    myLoop;
CLOSE cursor_emp;

DROP VIEW IF EXISTS tmp_view_{12};

/* 将临时的考核统计表与员工详细表合并到临时表#TEMP_UNION中 */
DROP TEMPORARY TABLE IF EXISTS `#TEMP_UNION`;
CREATE TEMPORARY TABLE `#TEMP_UNION` ENGINE=MEMORY AS (select d.WorkID as WorkID, d.WorkName as WorkName,d.Management, d.Duty as Duty, d.Station as Station, 
		d.Class as Class, a.AVG_SCORE as AvgScore, a.NUM_RECORD as RecordNum, a.TIME_FINAL as FinalTime FROM `{5}` d JOIN `#TEMP_ASSESS` a ON d.WorkID = a.EM_ID);

 insert into `#TEMP_UNION`(WorkID,WorkName,Management, Duty,Station,Class,AvgScore,RecordNum,FinalTime) 
        select d.WorkID,d.WorkName,d.Management,d.Duty,d.Station,d.Class,0,0,'1970-01-01' from `{5}` d where d.Duty= @banzhangName and (d.Station = '{0}' or '{0}' = '不限' or INSTR(';{0};',CONCAT(';',Station,';'))>0);

/* 将重名员工信息保存到临时表#TEMP_RENAME中 */
DROP TEMPORARY TABLE IF EXISTS `#TEMP_RENAME`;
CREATE TEMPORARY TABLE `#TEMP_RENAME` ENGINE=MEMORY AS (select WorkName AS em_name, Count(WorkName) AS rename_count FROM `#TEMP_UNION` GROUP BY WorkName HAVING COUNT(WorkName)>1);

/* 将重名员工的考核信息按照最近的考核记录时间和考核记录总数合并到某一ID下 */
SET done = FALSE;
OPEN cursor_name;
	 myLoop: LOOP
			FETCH cursor_name INTO rename_name, rename_count;
			IF done THEN LEAVE myLoop; END IF;
			/*获取重名员工最近的考核记录时间和最多的考核数量*/

			select MAX(FinalTime), MAX(RecordNum), SUM(RecordNum) INTO @rename_finalTime,@rename_maxRecord,@rename_totalRecord from `#TEMP_UNION` where WorkName = rename_name;
			select WorkID INTO @dst_id from `#TEMP_UNION` where WorkName = rename_name and RecordNum = @rename_maxRecord order by FinalTime DESC LIMIT 1;
			/*计算重名员工的考核平均值(Sum(平均值 * 次数) / Sum(次数))*/

			SET @rename_avgScore = 0;
			IF @rename_maxRecord = 0 THEN set @rename_avgScore = 0;
			ELSE select Sum(AvgScore * RecordNum) / Sum(RecordNum) INTO @rename_avgScore from `#TEMP_UNION` where WorkName=rename_name and AvgScore > 0 and Duty = '收费员';
			END IF;

			/* 更新满足条件的员工记录，删除不满足条件的员工记录*/
			UPDATE `#TEMP_UNION` SET AvgScore=CEILING(@rename_avgScore), RecordNum=@rename_totalRecord, FinalTime=@rename_finalTime WHERE WorkName = rename_name and WorkID = @dst_id;
		  DELETE FROM `#TEMP_UNION` WHERE WorkName = rename_name and WorkID != @dst_id;
		
		END LOOP    myLoop;
CLOSE cursor_name;

/* 对整理后的考核表分组统计（具体到班）*/
DROP TEMPORARY TABLE IF EXISTS `#TEMP_CLASS`;
CREATE TEMPORARY TABLE `#TEMP_CLASS` ENGINE=MEMORY AS 
(select Station, Class, AVG(AvgScore) as AvgScore_Class FROM `#TEMP_UNION` where Duty = '收费员' and AvgScore > 0 group by Station, Class);
SET done = FALSE;
OPEN cursor_class;
  myLoop: LOOP
		FETCH cursor_class INTO station_name, class_name, class_avgScore;
		IF done THEN LEAVE myLoop; END IF;
		UPDATE `#TEMP_UNION` set AvgScore = CEILING(class_avgScore) where Station=station_name and Class=class_name and Duty=@banzhangName;
		
	END LOOP    myLoop;
CLOSE cursor_class;

SELECT * from `#TEMP_UNION` WHERE AvgScore>0  order by Management, Station, Class desc, Duty, WorkID;

END;
CALL proc_{12}();
DROP PROCEDURE IF EXISTS proc_{12};
            
            ", station_literal, date_flag1, date_flag2, dtAssess1.ToString("yyyy-MM-dd HH:mm:ss"), dtAssess2.ToString("yyyy-MM-dd HH:mm:ss")
            , ConnectionString.TABEmployeeDetails, ConnectionString.TABAssessIndex, ConnectionString.check_prefix, dtAssess1.ToString("HH:mm:ss"), dtAssess2.ToString("HH:mm:ss"), ConnectionString.TABDutyInfo, station_nested, Guid.NewGuid().ToString("N")));


            // The SET, DROP, CREATE and SELECT ... INTO statements return no rows, so the first
            // table is the procedure's final SELECT; unlike the ranking methods below, a batch
            // that yields no table throws here instead of returning null.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 站点平均排名
        /// </summary>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <returns></returns>
        public DataTable SelectStationReport(DateTime time1, DateTime time2)
        {
            // Station ranking uses only the date part of time1 and time2, through date_flag, with
            // no time-of-day window. Only employees whose average is above 0 are included. Each
            // station's score is the plain mean of its employees' averages, cast to DECIMAL with
            // scale 0. ST_RANK is numbered in descending score order by ROW_NUMBER.
            string strSql = string.Format(@"
DROP PROCEDURE IF EXISTS proc_{5};
CREATE PROCEDURE proc_{5}()
BEGIN
    DECLARE work_id VARCHAR(50);
    DECLARE emp_station VARCHAR(100);
    DECLARE	done INT DEFAULT FALSE;
    DECLARE cursor_emp CURSOR FOR SELECT WorkID,Station from `{2}` WHERE IfCheck = '1';
    DECLARE	CONTINUE HANDLER FOR NOT FOUND SET done = TRUE;

    set @dst_date1 ='{0}';
    set @dst_date2 = '{1}';

    SET @ass_key1 =0;
    SET @ass_key2 =0;
    SET @date_flag1 = YEAR(@dst_date1)*10000+MONTH(@dst_date1)*100+DAY(@dst_date1);
    SET @date_flag2 = YEAR(@dst_date2)*10000+MONTH(@dst_date2)*100+DAY(@dst_date2);

    SET @emp_name='';
    SET @avg_score=0;

    DROP TEMPORARY TABLE IF EXISTS `#TEMP_ASSESS`;
    CREATE TEMPORARY TABLE `#TEMP_ASSESS`(
        EM_ID VARCHAR(50),
        AVG_SCORE DECIMAL DEFAULT 0,
        STATION VARCHAR(50)
    )ENGINE=MEMORY;
    OPEN cursor_emp;
	    myLoop :LOOP
	        FETCH cursor_emp INTO work_id, emp_station;
	        IF done THEN	LEAVE myLoop; END IF;
	        -- 先判断表是否存在，不存在则继续循环
            IF EXISTS(SELECT 1 FROM information_schema.`TABLES` WHERE  table_name=CONCAT('{4}',work_id)) 
	        THEN
	            SET @ass_key1 =-1;
	            SET @ass_key2 =-1;
                SELECT MIN(assess_key1), MAX(assess_key2) INTO @ass_key1,@ass_key2	from `{3}` 	where emp_id =work_id and  date_flag between @date_flag1 and @date_flag2;

	            IF @ass_key1 >= 0 and @ass_key2 >= @ass_key1 THEN
		            set @sql_txt = CONCAT('select AVG(TotalScore) into @avg_score from {4}',work_id,' where OnlyKey BETWEEN ',@ass_key1,' AND ',@ass_key2,
                                ' and TotalScore > 0');
		            PREPARE stmt FROM @sql_txt; 
		            EXECUTE stmt; 
		            DEALLOCATE PREPARE stmt;		
		            IF @avg_score > 0  THEN
			            insert `#TEMP_ASSESS` (EM_ID, AVG_SCORE, STATION) values (work_id, @avg_score, emp_station);
		            END IF;
	            END IF;
	        END IF;				

	    END LOOP	myLoop;
    CLOSE cursor_emp;

    SELECT ROW_NUMBER() OVER(ORDER BY AVG(AVG_SCORE) DESC) AS ST_RANK, STATION as ST_NAME, CAST(AVG(AVG_SCORE) AS DECIMAL) as AVG_SCORE from `#TEMP_ASSESS` r
        group by STATION ORDER BY AVG(AVG_SCORE) DESC;

END;

CALL proc_{5}();
DROP PROCEDURE IF EXISTS proc_{5};", time1.ToString("yyyy-MM-dd HH:mm:ss"), time2.ToString("yyyy-MM-dd HH:mm:ss"), ConnectionString.TABEmployeeDetails, ConnectionString.TABAssessIndex, ConnectionString.check_prefix, Guid.NewGuid().ToString("N"));

            // The station procedure's final SELECT is the batch's only statement that returns
            // rows, so it becomes the first table.
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql);
            // Returns null instead of throwing when no table comes back, so callers must check for
            // null.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Columns are ST_RANK, ST_NAME and AVG_SCORE. Each employee average is stored in a
                // DECIMAL column with no scale, so 87.6 is kept as 88 before the station mean is
                // taken.
                return ds.Tables[0];
            }
            // Reached only when ExecuteDataset returns null or a DataSet with no tables.
            return null;
        }

        /// <summary>
        /// 班级平均排名
        /// </summary>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <returns></returns>
        public DataTable ClassRankInStation(DateTime time1, DateTime time2, string _station)
        {
            // Class ranking is limited to one station, matched exactly; a null station becomes
            // empty text. The employee list is read from the {3} table argument. CS_RANK follows
            // the descending average per class.
            string strSql = string.Format(@"
DROP PROCEDURE IF EXISTS proc_{6};
CREATE PROCEDURE proc_{6}()
BEGIN

DECLARE work_id VARCHAR(50);
DECLARE dst_station VARCHAR(100);
DECLARE emp_class VARCHAR(100);
DECLARE	done INT DEFAULT FALSE;
DECLARE cursor_emp CURSOR FOR SELECT * from `#TEMP_EMP`;
DECLARE	CONTINUE HANDLER FOR NOT FOUND SET done = TRUE;

set @dst_date1 = '{0}';
set @dst_date2 = '{1}';
set @dst_station = '{2}';

SET @ass_key1 =0;
SET @ass_key2 =0;
SET @date_flag1 = YEAR(@dst_date1)*10000+MONTH(@dst_date1)*100+DAY(@dst_date1);
SET @date_flag2 = YEAR(@dst_date2)*10000+MONTH(@dst_date2)*100+DAY(@dst_date2);

DROP TEMPORARY TABLE IF EXISTS `#TEMP_EMP`;
CREATE TEMPORARY TABLE `#TEMP_EMP` ENGINE=MEMORY AS (SELECT WorkID,Class FROM `{3}` WHERE Station = @dst_station);

DROP TEMPORARY TABLE IF EXISTS `#TEMP_ASSESS`;
CREATE  TEMPORARY TABLE `#TEMP_ASSESS`(
EM_ID VARCHAR(50),
AVG_SCORE DECIMAL DEFAULT 0,
CLASS VARCHAR(50)
)ENGINE=MEMORY;
OPEN cursor_emp;
	myLoop :LOOP
	FETCH cursor_emp INTO work_id, emp_class;
	IF done THEN	LEAVE myLoop; END IF;
		-- 先判断表是否存在，不存在则继续循环
        IF EXISTS(SELECT 1 FROM information_schema.`TABLES` WHERE  table_name=CONCAT('{5}',work_id)) 
	    THEN
		    SET @ass_key1 =-1;
		    SET @ass_key2 =-1;
		    select MIN(assess_key1), MAX(assess_key2) INTO @ass_key1,@ass_key2
		    from `{4}` 	where emp_id = work_id and  date_flag BETWEEN @date_flag1 AND @date_flag2; 

		    IF @ass_key1 >= 0 and @ass_key2 >= @ass_key1 THEN
			    set @sql_txt = CONCAT('select AVG(TotalScore) into @avg_score from {5}',work_id,' where OnlyKey BETWEEN ',@ass_key1,' AND ',@ass_key2, ' and TotalScore > 0 ');
			    PREPARE stmt FROM @sql_txt; 
			    EXECUTE stmt; 
			    DEALLOCATE PREPARE stmt;	
			    if @avg_score > 0  THEN
				    insert `#TEMP_ASSESS` (EM_ID, AVG_SCORE, CLASS) values (work_id, @avg_score, emp_class);
			    END IF;
		    END IF;	
		END IF;		

	END LOOP	myLoop;
CLOSE cursor_emp;

SELECT ROW_NUMBER() OVER(ORDER BY AVG(AVG_SCORE) DESC) AS CS_RANK, CLASS as CS_NAME, CAST(AVG(AVG_SCORE) AS DECIMAL) as CS_SCORE from `#TEMP_ASSESS` r
    group by CLASS ORDER BY AVG(AVG_SCORE) DESC;

END;

CALL proc_{6}();
DROP PROCEDURE IF EXISTS proc_{6};", time1.ToString("yyyy-MM-dd HH:mm:ss"), time2.ToString("yyyy-MM-dd HH:mm:ss"), MySqlHelper.EscapeString(_station ?? string.Empty), ConnectionString.TABEmployeeDetails, ConnectionString.TABAssessIndex, ConnectionString.check_prefix, Guid.NewGuid().ToString("N"));

            // The date flags are derived inside the procedure from the formatted strings, so only
            // the date parts of time1 and time2 count, and no clock-time window applies.
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql);
            // Same null convention as the station report: callers must check for null.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Columns are CS_RANK, CS_NAME and CS_SCORE; a class with no employee averaging
                // above 0 does not appear.
                return ds.Tables[0];
            }
            // Reached only when no result table is returned.
            return null;
        }

        /// <summary>
        /// 个人排名
        /// </summary>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <returns></returns>
        public DataTable PersonalRank(DateTime time1, DateTime time2, string _station)
        {
            // Ranks the employees of one exactly matched station by their own average over the
            // date-flag span. ST_RANK counts up from a user variable reset to 0 in the joined
            // derived table, so tied scores still get distinct consecutive ranks. AVG_SCORE is a
            // DECIMAL column with no scale, so 91.4 is stored and ranked as 91. A null _station
            // becomes empty text and matches only a station stored as empty.
            string strSql = string.Format(@"
DROP PROCEDURE IF EXISTS proc_{6};
CREATE PROCEDURE proc_{6}()
BEGIN

DECLARE work_id VARCHAR(50);
DECLARE emp_name VARCHAR(50);
DECLARE	done INT DEFAULT FALSE;
DECLARE cursor_emp CURSOR FOR SELECT WorkID,WorkName from `#TEMP_EMP`;
DECLARE	CONTINUE HANDLER FOR NOT FOUND SET done = TRUE;

set @dst_date1 = '{0}';
set @dst_date2 = '{1}';
set @dst_station = '{2}';

SET @ass_key1 =0;
SET @ass_key2 =0;
SET @date_flag1 = YEAR(@dst_date1)*10000+MONTH(@dst_date1)*100+DAY(@dst_date1);
SET @date_flag2 = YEAR(@dst_date2)*10000+MONTH(@dst_date2)*100+DAY(@dst_date2);
SET @avg_score=0;

DROP TEMPORARY TABLE IF EXISTS `#TEMP_EMP`;
CREATE TEMPORARY TABLE `#TEMP_EMP` ENGINE=MEMORY AS (SELECT WorkID,WorkName FROM `{3}` WHERE Station = @dst_station);

DROP TEMPORARY TABLE IF EXISTS `#TEMP_ASSESS`;
CREATE TEMPORARY TABLE `#TEMP_ASSESS`(
    EM_ID VARCHAR(50),
    AVG_SCORE DECIMAL DEFAULT 0,
    EM_NAME VARCHAR(50)
) ENGINE=MEMORY;
OPEN cursor_emp;
	myLoop :LOOP
	FETCH cursor_emp INTO work_id, emp_name;
	IF done THEN	LEAVE myLoop; END IF;
		-- 先判断表是否存在，不存在则继续循环
        IF EXISTS(SELECT 1 FROM information_schema.`TABLES` WHERE  table_name=CONCAT('{5}',work_id)) 
	    THEN
		    SET @ass_key1 =-1;
		    SET @ass_key2 =-1;
		    select MIN(assess_key1), MAX(assess_key2) INTO @ass_key1,@ass_key2 	from `{4}` 	where emp_id = work_id and date_flag BETWEEN @date_flag1 AND @date_flag2; 

            IF @ass_key1 >= 0 and @ass_key2 >= @ass_key1 THEN
			    set @sql_txt = CONCAT('select AVG(TotalScore) into @avg_score from {5}',work_id,' where OnlyKey BETWEEN ',@ass_key1,' AND ',@ass_key2,' and TotalScore > 0');
			    PREPARE stmt FROM @sql_txt; 
			    EXECUTE stmt; 
			    DEALLOCATE PREPARE stmt;	
			    if @avg_score > 0  THEN
				    insert `#TEMP_ASSESS` (EM_ID, AVG_SCORE, EM_NAME) values (work_id, @avg_score, emp_name);
			    END IF;
		    END IF;	
		END IF;		
	END LOOP	myLoop;
CLOSE cursor_emp;

SELECT @rank :=@rank + 1 AS ST_RANK, EM_ID,EM_NAME,AVG_SCORE from `#TEMP_ASSESS` r,
(SELECT @rank := 0) t ORDER BY AVG_SCORE DESC;

END;

CALL proc_{6}();
DROP PROCEDURE IF EXISTS proc_{6};", time1.ToString("yyyy-MM-dd HH:mm:ss"), time2.ToString("yyyy-MM-dd HH:mm:ss"), MySqlHelper.EscapeString(_station ?? string.Empty), ConnectionString.TABEmployeeDetails, ConnectionString.TABAssessIndex, ConnectionString.check_prefix, Guid.NewGuid().ToString("N"));

            // Runs the create, call and drop as one batch, so the procedure named by the GUID
            // exists only for this call.
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql);
            // Same null convention as the other ranking methods.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Columns are ST_RANK, EM_ID, EM_NAME and AVG_SCORE, in descending score order.
                return ds.Tables[0];
            }
            // Reached only when no result table is returned.
            return null;
        }
        #endregion

        #region 导入导出
        /// <summary>
        /// 查看员工标准是否存在
        /// </summary>
        /// <param name="_WorkID"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public bool GetStandardExist(string _WorkID, string conn)
        {
            // WorkID is bound as a parameter; only the table name is pasted into the text.
            MySqlParameter[] parameters = new MySqlParameter[]
            {
                new MySqlParameter("@WorkID", _WorkID)
            };
            // The table name is inserted without QuoteIdentifier, so it must already be a valid
            // unquoted identifier.
            StringBuilder strSql = new StringBuilder();
            // Only the WorkID column is selected, since the method needs to know only whether a
            // row exists.
            strSql.Append(string.Format(@"select WorkID from {0} where WorkID=@WorkID;", ConnectionString.TABEmployeeStandard));

            // Uses the conn argument instead of ConnectionString.connectionString, so the check
            // can run against a database other than the default one.
            DataTable dt = SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString(), parameters).Tables[0];
            // True when one or more rows match, so duplicate standard rows for one WorkID still
            // give true.
            if (dt.Rows.Count > 0) return true;
            else return false;
        }

        /// <summary>
        /// Builds a MySQL backtick-quoted identifier so a WorkID pasted into a table name cannot
        /// end the quoting early.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            // Doubles each inner backtick and wraps the whole in backticks, so a`b becomes `a``b`;
            // a null name becomes an empty pair of backticks.
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        #endregion
    }
}
