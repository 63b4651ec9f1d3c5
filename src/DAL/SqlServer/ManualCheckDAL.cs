/*
 * Builds and runs the SQL Server statements behind a manual-check assessment. The tables involved
 * are task rows that assign a checker to a code, main score rows per code and checker, sample rows
 * per code and index, and scored detail rows tied to a main row through cMainKey = OnlyKey, as the
 * month report's join shows. Most query methods start from "where 1=1" and append one
 * parameterized filter for each model field that is set; an empty string or -1 means no filter.
 * Write methods take the caller's DbTransaction, so their statements join that transaction. Two
 * report queries aggregate across the tables, one per employee and month and one per employee and
 * check level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using BIMS_DBA.Interface;
using BIMS_DBA.DAL;
using System.Data.SqlClient;
using BIMS_DBA.Model;
using System.Data.Common;

namespace BIMS_DBA.DAL.SqlServer
{
    /// <summary>
    /// Implements IManualCheck and has no fields, so each call builds its own parameters and SQL
    /// text and keeps no state between calls. Table names come from ConnectionString constants and
    /// are formatted into the SQL text. Methods without a transaction argument pass
    /// ConnectionString.connectionString to SqlHelper instead, so they run on their own connection,
    /// outside any caller's transaction.
    /// </summary>
    public class ManualCheckDAL: IManualCheck
    {
        /// <summary>
        /// 查询考核任务主体
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectMain(NDBQuery_Model _NDBQuery_Model)
        {
            // The cast throws InvalidCastException if the caller passes any other NDBQuery_Model
            // subtype; the same holds for the model casts in every method below.
            NDBQuery_ManualCheckMain _param = (NDBQuery_ManualCheckMain)_NDBQuery_Model;
            // Every parameter is created even when its filter is not appended. SQL Server accepts
            // unused parameters, so only the appended clauses decide which rows match.
            SqlParameter[] parameters = {
                                     new SqlParameter("@OnlyKey",_param.OnlyKey),
                                     new SqlParameter("@WorkID",_param.WorkID),
                                     new SqlParameter("@WorkName",_param.WorkName),
                                     new SqlParameter("@cCode", _param.cCode),
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",_param.cMonth),
                                     new SqlParameter("@cCheckman",_param.cCheckman)
                                    };

            StringBuilder sb = new StringBuilder();
            // "where 1=1" is always true, so every optional filter below can begin with " and "
            // whichever ones are present. With no filter set, all rows of the main table come
            // back.
            sb.Append(string.Format("select * from {0} where 1=1 ", ConnectionString.TABManualCheckMain));
            if (!string.IsNullOrEmpty(_param.WorkID))
            {
                sb.Append(" and WorkID = @WorkID");
            }
            if (!string.IsNullOrEmpty(_param.WorkName))
            {
                sb.Append(" and WorkName = @WorkName");
            }
            if (!string.IsNullOrEmpty(_param.cCode))
            {
                sb.Append(" and cCode = @cCode");
            }
            if (!string.IsNullOrEmpty(_param.cYear))
            {
                sb.Append(" and cYear = @cYear");
            }
            if (!string.IsNullOrEmpty(_param.cMonth))
            {
                sb.Append(" and cMonth = @cMonth");
            }
            if (!string.IsNullOrEmpty(_param.cCheckman))
            {
                sb.Append(" and cCheckman = @cCheckman");
            }            
            // OnlyKey uses -1 instead of an empty string as its no-filter value. For example,
            // WorkID "1001" with OnlyKey -1 yields "... where 1=1  and WorkID = @WorkID".
            if (_param.OnlyKey != -1)
            {
                sb.Append(" and OnlyKey = @OnlyKey");
            }            

            // Only the first table of the returned data set is used. Because the query is select
            // *, it carries every column of the main table.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, sb.ToString(), parameters).Tables[0];
        }
        /// <summary>
        /// 插入人工审单的考核信息
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public string InsertMain(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            NDBRecord_ManualCheckMain _param = (NDBRecord_ManualCheckMain)_NDBRecord_Model;          
            // cMonth goes through Convert.ToInt32 before it is stored, so a text month "03" is
            // written as "3". A month text that is not a number makes the conversion throw before
            // any SQL runs.
            SqlParameter[] parameters = {                
                                     new SqlParameter("@WorkID",_param.WorkID),
                                     new SqlParameter("@WorkName",_param.WorkName),
                                     new SqlParameter("@cCode",_param.cCode),
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",Convert.ToInt32(_param.cMonth).ToString()), 
                                     new SqlParameter("@cCheckman",_param.cCheckman), 
                                     new SqlParameter("@cCount",_param.cCount),
                                     new SqlParameter("@cScore",_param.cScore),
                                     new SqlParameter("@cStartTime",_param.cStartTime),
                                     new SqlParameter("@cEndTime",_param.cEndTime)                                  
                                 };

            StringBuilder sb = new StringBuilder();
            // Acts as an upsert keyed on cCode and cCheckman. A row for the same code and checker
            // is deleted first, then a fresh row is inserted, with dDate taken from the server's
            // getdate(). Because the row is re-created, the identity value it gets is new and
            // differs from the deleted row's.
            sb.Append(string.Format(@"if exists (select cCode from {0} where cCode=@cCode and cCheckman=@cCheckman)
                                begin
                                delete from {0} where cCode=@cCode and cCheckman=@cCheckman
                                end
                                Insert into {0} (WorkID,WorkName,cCode,cYear,cMonth,cCheckman,cCount,cScore,cStartTime,cEndTime,dDate)
                                values(@WorkID,@WorkName,@cCode,@cYear,@cMonth,@cCheckman,@cCount,@cScore,@cStartTime,@cEndTime,getdate());
                                select @@identity ", ConnectionString.TABManualCheckMain));

            // tran is cast to SqlTransaction, so it must belong to a SqlConnection; a transaction
            // from another provider makes the cast throw. The other transactional methods below
            // share this requirement.
            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sb.ToString(), parameters).Tables[0];
            // select @@identity yields one row with one column holding the identity value the
            // insert produced. ToString turns it into its digits, for example "125".
            return dt.Rows[0][0].ToString();
        }
        /// <summary>
        /// 更新人工审单的考核信息
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        public List<string> UpdateMain(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {            
            NDBRecord_ManualCheckMain _param = (NDBRecord_ManualCheckMain)_NDBRecord_Model;
            SqlParameter[] parameters = {     
                                     new SqlParameter("@cCheckman",_param.cCheckman), 
                                     new SqlParameter("@cScore",_param.cScore),
                                     new SqlParameter("@cStartTime",_param.cStartTime),
                                     new SqlParameter("@cEndTime",_param.cEndTime),
                                     new SqlParameter("@cCode",_param.cCode ?? string.Empty)
                                 };
            StringBuilder sb = new StringBuilder();

            // The update is matched by cCode and cCheckman, so only this checker's row for that
            // code gets the score and times. The select afterwards returns the OnlyKeys of those
            // rows.
            sb.AppendFormat(@"begin
                                update {0} set cCheckman=@cCheckman,cScore=@cScore,cStartTime=@cStartTime,cEndTime=@cEndTime where cCode=@cCode and cCheckman=@cCheckman;
                                 end
                                select OnlyKey,cCount from {0} where cCode=@cCode and cCheckman=@cCheckman", ConnectionString.TABManualCheckMain);

            // Both the update and the select run in one batch inside the caller's transaction. The
            // update comes first, so the select reads the rows after they were changed.
            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sb.ToString(), parameters).Tables[0];
            if (dt == null)
            {
                return null;
            }
            else
            {
                List<string> ls = new List<string>();
                // CreateDataReader walks the table's rows in order. Both selected columns must be
                // non-null integers, because GetInt32 throws on DBNull or on a value of another
                // type.
                using (IDataReader dr = dt.CreateDataReader())
                {
                    while (dr.Read())
                    {
                        ls.Add(dr.GetInt32(0).ToString());
                        // This writes back into the caller's model. After the loop, _param.cCount
                        // holds the cCount of the last row read. When no row matched, the returned
                        // list is empty and cCount keeps its old value.
                        _param.cCount = dr.GetInt32(1);

                    }
                }
                return ls;
            }
        }       

        /// <summary>
        /// 查询该考核单下所有明细OnlyKey
        /// </summary>
        /// <param name="_code"></param>
        /// <returns></returns>
        public List<int> SelectOnlyKeysInMain(string _code, DbTransaction tran)
        {
            // Returns the OnlyKey of each main row for the code. That is one key per checker as
            // long as rows are only ever written through InsertMain's delete-then-insert. A null
            // _code is sent as an empty string, so it matches only rows whose cCode is empty,
            // never all rows.
            string sql = string.Format(@"select OnlyKey from {0} where cCode=@cCode", ConnectionString.TABManualCheckMain);
            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sql.ToString(), new SqlParameter("@cCode", _code ?? string.Empty)).Tables[0];
            if (null == dt)
            {
                return null;
            }
            else
            {
                // An empty list, not null, is returned when the code has no main rows.
                List<int> keys = new List<int>();
                using (IDataReader reader = dt.CreateDataReader())
                {
                    while (reader.Read())
                    {
                        keys.Add(reader.GetInt32(0));
                    }
                }
                return keys;
            }
        }
        /// <summary>
        /// 查询该考核单下所有考核人员
        /// </summary>
        /// <returns></returns>
        public List<string> SelectCheckersInMain(string _code, DbTransaction tran)
        {
            string sql = string.Format(@"select cCheckman from {0} where cCode=@cCode", ConnectionString.TABManualCheckMain);
            // Same lookup as SelectOnlyKeysInMain, but it returns cCheckman. Neither query has an
            // order by, so this list and that one need not line up index by index.
            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sql.ToString(), new SqlParameter("@cCode", _code ?? string.Empty)).Tables[0];
            if (null == dt)
            {
                return null;
            }
            else
            {
                List<string> checkers = new List<string>();
                using (IDataReader reader = dt.CreateDataReader())
                {
                    while (reader.Read())
                    {
                        // GetString throws on a null cCheckman, so every main row for the code
                        // must carry a checker name.
                        checkers.Add(reader.GetString(0));
                    }
                }
                return checkers;
            }
        }



        /// <summary>
        /// 查询人工审单的考核样本
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectSample(NDBQuery_Model _NDBQuery_Model)
        {
            NDBQuery_ManualCheckSample _param = (NDBQuery_ManualCheckSample)_NDBQuery_Model;
            SqlParameter[] parameters = {
                                     new SqlParameter("@OnlyKey",_param.OnlyKey),                                 
                                     new SqlParameter("@cCode", _param.cCode),
                                     new SqlParameter("@cIndex",_param.cIndex),                                    
                                     new SqlParameter("@SmileOnlyKey",_param.SmileOnlyKey)                                     
                                    };

            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("select * from {0} where 1=1 ", ConnectionString.TABManualCheckSample));
            if (!string.IsNullOrEmpty(_param.cCode))
            {
                sb.Append(" and cCode = @cCode");
            }
            // cIndex, SmileOnlyKey and OnlyKey use -1 as no filter, while cCode uses empty. For
            // example, cCode "A1" with cIndex 3 selects the single sample that InsertSample keeps
            // for that pair.
            if (_param.cIndex != -1)
            {
                sb.Append(" and cIndex = @cIndex");
            }
            if (_param.SmileOnlyKey != -1)
            {
                sb.Append(" and SmileOnlyKey = @SmileOnlyKey");
            }            
            if (_param.OnlyKey != -1)
            {
                sb.Append(" and OnlyKey = @OnlyKey");
            }

            // Runs on its own connection, so it does not see samples inserted inside a caller's
            // transaction that has not yet committed.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, sb.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 插入人工审单的考核样本
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public string InsertSample(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            NDBRecord_ManualCheckSample _param = (NDBRecord_ManualCheckSample)_NDBRecord_Model;
            SqlParameter[] parameters = {                
                                     new SqlParameter("@cCode",_param.cCode),
                                     new SqlParameter("@cIndex",_param.cIndex),
                                     new SqlParameter("@SmileOnlyKey",_param.SmileOnlyKey),
                                     new SqlParameter("@RecordPath",_param.RecordPath), 
                                     new SqlParameter("@RecordTime",_param.RecordTime), 
                                     new SqlParameter("@TotalScore",_param.TotalScore),
                                     new SqlParameter("@ServerIP",_param.ServerIP)                                 
                                 };

            StringBuilder sb = new StringBuilder();
            // The insert runs only when no sample exists for this cCode and cIndex. The final
            // select returns the key of the new or the existing sample.
            sb.Append(string.Format(@"if not exists (select cCode from {0} where cCode=@cCode and cIndex=@cIndex)
                                Insert into {0} (cCode,cIndex,SmileOnlyKey,RecordPath,RecordTime,TotalScore,ServerIP)
                                values(@cCode,@cIndex,@SmileOnlyKey,@RecordPath,@RecordTime,@TotalScore,@ServerIP);
                                select OnlyKey from {0} where cCode=@cCode and cIndex=@cIndex", ConnectionString.TABManualCheckSample));

            // The final select always finds the row for the pair, whether new or existing, so
            // Rows[0] exists. When a sample already existed, the SmileOnlyKey, RecordPath,
            // RecordTime, TotalScore and ServerIP passed in are not written, and the old values
            // stay.
            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sb.ToString(), parameters).Tables[0];
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 查询人工审单的考核细节
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectDetail(NDBQuery_Model _NDBQuery_Model)
        {
            NDBQuery_ManualCheckDetail _param = (NDBQuery_ManualCheckDetail)_NDBQuery_Model;
            SqlParameter[] parameters = {
                                     new SqlParameter("@cMainKey",_param.cMainKey),                                 
                                     new SqlParameter("@cSampleIndex",_param.cSampleIndex)                                                                          
                                    };

            StringBuilder sb = new StringBuilder();
            // cMainKey and cSampleIndex follow the -1 no-filter rule. Passing both selects the row
            // UpdateDetail targets; passing only cMainKey lists every sample scored under one main
            // row.
            sb.Append(string.Format("select * from {0} where 1=1 ", ConnectionString.TABManualCheckDetail));
            if (_param.cMainKey != -1)
            {
                sb.Append(" and cMainKey = @cMainKey");
            }
            if (_param.cSampleIndex != -1)
            {
                sb.Append(" and cSampleIndex = @cSampleIndex ");
            }
            // The order by is appended after all filters, so any new filter clause must be added
            // above this line or the SQL becomes invalid.
            sb.Append(" order by  cSampleIndex");

            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, sb.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 插入人工审单的考核细节
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public string InsertDetail(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            NDBRecord_ManualCheckDetail _param = (NDBRecord_ManualCheckDetail)_NDBRecord_Model;
            // cSubScore is read at indexes 0 through 20, so it must hold at least 21 entries, or
            // building the array throws before any SQL runs. Entry i goes to column
            // cSubScore(i+1). The last one, cSubScore21, is the column SelectMonthReport sums as
            // Addscore.
            SqlParameter[] parameters = {                
                                     new SqlParameter("@cMainKey",_param.cMainKey),
                                     new SqlParameter("@cSampleIndex",_param.cSampleIndex),
                                     new SqlParameter("@cCheckman",_param.cCheckman),
                                     new SqlParameter("@cCheckmanWorkId",_param.cCheckmanWorkId),
                                     new SqlParameter("@cNumber",_param.cNumber), 
                                     new SqlParameter("@cSubScore1",_param.cSubScore[0]), 
                                     new SqlParameter("@cSubScore2",_param.cSubScore[1]),
                                     new SqlParameter("@cSubScore3",_param.cSubScore[2]),
                                     new SqlParameter("@cSubScore4",_param.cSubScore[3]), 
                                     new SqlParameter("@cSubScore5",_param.cSubScore[4]), 
                                     new SqlParameter("@cSubScore6",_param.cSubScore[5]),
                                     new SqlParameter("@cSubScore7",_param.cSubScore[6]),
                                     new SqlParameter("@cSubScore8",_param.cSubScore[7]), 
                                     new SqlParameter("@cSubScore9",_param.cSubScore[8]), 
                                     new SqlParameter("@cSubScore10",_param.cSubScore[9]),
                                     new SqlParameter("@cSubScore11",_param.cSubScore[10]),
                                     new SqlParameter("@cSubScore12",_param.cSubScore[11]), 
                                     new SqlParameter("@cSubScore13",_param.cSubScore[12]), 
                                     new SqlParameter("@cSubScore14",_param.cSubScore[13]),
                                     new SqlParameter("@cSubScore15",_param.cSubScore[14]),
                                     new SqlParameter("@cSubScore16",_param.cSubScore[15]), 
                                     new SqlParameter("@cSubScore17",_param.cSubScore[16]), 
                                     new SqlParameter("@cSubScore18",_param.cSubScore[17]),
                                     new SqlParameter("@cSubScore19",_param.cSubScore[18]),
                                     new SqlParameter("@cSubScore20",_param.cSubScore[19]), 
                                     new SqlParameter("@cSubScore21",_param.cSubScore[20]), 
                                     new SqlParameter("@cSubScoreTotal",_param.cSubScoreTotal)
                                 };

            StringBuilder sb = new StringBuilder();
            // A plain insert with no duplicate check, so two calls for the same cMainKey and
            // cSampleIndex store two rows. bExistInDetail tests by main key, and UpdateDetail's
            // returned count tests by main key and sample.
            sb.Append(string.Format(@"Insert into {0} (cMainKey,cSampleIndex,cCheckman,cCheckmanWorkId,cNumber,cSubScore1,cSubScore2,cSubScore3,cSubScore4,cSubScore5,cSubScore6,cSubScore7,cSubScore8,cSubScore9,cSubScore10
                                                                                                                       ,cSubScore11,cSubScore12,cSubScore13,cSubScore14,cSubScore15,cSubScore16,cSubScore17,cSubScore18,cSubScore19,cSubScore20,cSubScore21,cSubScoreTotal)
                                values(@cMainKey,@cSampleIndex,@cCheckman,@cCheckmanWorkId,@cNumber,@cSubScore1,@cSubScore2,@cSubScore3,@cSubScore4,@cSubScore5,@cSubScore6,@cSubScore7,@cSubScore8,@cSubScore9,@cSubScore10
                                                                                                                       ,@cSubScore11,@cSubScore12,@cSubScore13,@cSubScore14,@cSubScore15,@cSubScore16,@cSubScore17,@cSubScore18,@cSubScore19,@cSubScore20,@cSubScore21,@cSubScoreTotal);
                                select @@identity ", ConnectionString.TABManualCheckDetail));

            // Returns the new identity as text, in the same way as InsertMain.
            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sb.ToString(), parameters).Tables[0];
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 更新人工审单考核细节
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int UpdateDetail(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            NDBRecord_ManualCheckDetail _param = (NDBRecord_ManualCheckDetail)_NDBRecord_Model;
            // Builds the same 27 parameters as InsertDetail, so the 21-entry requirement on
            // cSubScore applies here too.
            SqlParameter[] parameters = {                
                                     new SqlParameter("@cMainKey",_param.cMainKey),
                                     new SqlParameter("@cSampleIndex",_param.cSampleIndex),
                                     new SqlParameter("@cCheckman",_param.cCheckman),
                                     new SqlParameter("@cCheckmanWorkId",_param.cCheckmanWorkId),
                                     new SqlParameter("@cNumber",_param.cNumber), 
                                     new SqlParameter("@cSubScore1",_param.cSubScore[0]), 
                                     new SqlParameter("@cSubScore2",_param.cSubScore[1]),
                                     new SqlParameter("@cSubScore3",_param.cSubScore[2]),
                                     new SqlParameter("@cSubScore4",_param.cSubScore[3]), 
                                     new SqlParameter("@cSubScore5",_param.cSubScore[4]), 
                                     new SqlParameter("@cSubScore6",_param.cSubScore[5]),
                                     new SqlParameter("@cSubScore7",_param.cSubScore[6]),
                                     new SqlParameter("@cSubScore8",_param.cSubScore[7]), 
                                     new SqlParameter("@cSubScore9",_param.cSubScore[8]), 
                                     new SqlParameter("@cSubScore10",_param.cSubScore[9]),
                                     new SqlParameter("@cSubScore11",_param.cSubScore[10]),
                                     new SqlParameter("@cSubScore12",_param.cSubScore[11]), 
                                     new SqlParameter("@cSubScore13",_param.cSubScore[12]), 
                                     new SqlParameter("@cSubScore14",_param.cSubScore[13]),
                                     new SqlParameter("@cSubScore15",_param.cSubScore[14]),
                                     new SqlParameter("@cSubScore16",_param.cSubScore[15]), 
                                     new SqlParameter("@cSubScore17",_param.cSubScore[16]), 
                                     new SqlParameter("@cSubScore18",_param.cSubScore[17]),
                                     new SqlParameter("@cSubScore19",_param.cSubScore[18]),
                                     new SqlParameter("@cSubScore20",_param.cSubScore[19]), 
                                     new SqlParameter("@cSubScore21",_param.cSubScore[20]), 
                                     new SqlParameter("@cSubScoreTotal",_param.cSubScoreTotal)
                                 };

            StringBuilder sb = new StringBuilder();
            // Rows are matched on cMainKey and cSampleIndex, and those two columns are not
            // changed. Every other column, including the checker fields, is overwritten with the
            // model's values.
            sb.Append(string.Format(@"update {0} set cCheckman=@cCheckman,cCheckmanWorkId=@cCheckmanWorkId,
            cNumber=@cNumber,cSubScore1=@cSubScore1,cSubScore2=@cSubScore2,cSubScore3=@cSubScore3,cSubScore4=@cSubScore4,cSubScore5=@cSubScore5,
            cSubScore6=@cSubScore6,cSubScore7=@cSubScore7,cSubScore8=@cSubScore8,cSubScore9=@cSubScore9,cSubScore10=@cSubScore10,cSubScore11=@cSubScore11,
            cSubScore12=@cSubScore12,cSubScore13=@cSubScore13,cSubScore14=@cSubScore14,cSubScore15=@cSubScore15,cSubScore16=@cSubScore16,cSubScore17=@cSubScore17,
            cSubScore18=@cSubScore18,cSubScore19=@cSubScore19,cSubScore20=@cSubScore20,cSubScore21=@cSubScore21,cSubScoreTotal=@cSubScoreTotal where cMainKey=@cMainKey and cSampleIndex=@cSampleIndex;
            select @@rowcount", ConnectionString.TABManualCheckDetail));

            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sb.ToString(), parameters).Tables[0];
            // @@rowcount is an int, so the unboxing cast to Int32 holds. 0 means no detail row had
            // this main key and sample index. A value above 1 means several rows shared that pair
            // and all were updated.
            return (Int32)dt.Rows[0][0];
        }

        /// <summary>
        /// 判断人工审单考核明细是否已经存在
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool bExistInDetail(int _key, DbTransaction tran)
        {
            // _key is an int, so it is formatted straight into the SQL text and no parameter is
            // passed. The count covers every sample index under that main key.
            string sql = string.Format(@"select count(*) from {0} where cMainKey={1}", ConnectionString.TABManualCheckDetail, _key);
            DataTable dt = SqlHelper.ExecuteDataset((SqlTransaction)tran, CommandType.Text, sql.ToString()).Tables[0];
            // count(*) returns an int, so the cast holds. Any count above zero, for example 3
            // detail rows, gives true.
            if (null == dt || 0 == (Int32)dt.Rows[0][0])
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// 查询人工审单月报表
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectMonthReport(NDBQuery_Model _NDBQuery_Model)
        {            
            // Reuses the main-table query model but reads only WorkID, cYear and cMonth. Other
            // fields set on the model are ignored here.
            NDBQuery_ManualCheckMain _param = (NDBQuery_ManualCheckMain)_NDBQuery_Model;
            SqlParameter[] parameters = {                                    
                                     new SqlParameter("@WorkID",_param.WorkID),                        
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",_param.cMonth)
                                    };

            StringBuilder sb = new StringBuilder();
            // The inner query makes one row per group of employee, year, month, score and checker.
            // Addscore sums cSubScore21 over that group's details, and Mulscore is 100 minus
            // cScore plus Addscore; for cScore "92" with details summing to 3, Addscore is 3 and
            // Mulscore 11. Main rows whose cScore is null or empty are skipped. The outer query
            // averages per employee and month, the cast rounds to one decimal, and CEILING rounds
            // up, so Mulscore 11 and 14 give 12.5, reported as 13. Groups without details get null
            // sums, which AVG ignores.
            sb.Append(string.Format(@"SELECT WorkID,WorkName,cYear, cMonth,CEILING(CAST(AVG(Addscore) AS DECIMAL(18,1))) AS Addscore,CEILING(CAST(AVG(Mulscore) AS DECIMAL(18,1))) AS Mulscore from (select m.WorkID,m.WorkName,m.cYear,m.cMonth,SUM(CAST(d.cSubScore21 AS DECIMAL(18,1))) AS Addscore,
(100- CAST(m.cScore AS DECIMAL(18,1))+SUM(CAST(d.cSubScore21 AS DECIMAL(18,1)))) AS Mulscore from {0} m
LEFT JOIN {1} d ON m.OnlyKey=d.cMainKey WHERE m.cScore IS NOT NULL AND m.cScore <> '' GROUP BY m.WorkID,m.WorkName,m.cYear,m.cMonth,m.cScore,m.cCheckman) T WHERE 1=1       ",ConnectionString.TABManualCheckMain	,ConnectionString.TABManualCheckDetail));
            if (!string.IsNullOrEmpty(_param.WorkID))
            {
                sb.Append(" and WorkID = @WorkID");
            }                   
            if (!string.IsNullOrEmpty(_param.cYear))
            {
                sb.Append(" and cYear = @cYear");
            }
            if (!string.IsNullOrEmpty(_param.cMonth))
            {
                // cMonth is compared as an integer, so stored "03" and "3" both match. The @cMonth
                // text is converted by the server, so an empty month (no filter) is never parsed.
                sb.Append(" and CAST(cMonth AS INT) = @cMonth");
            }            
            // Filters go into the outer WHERE on the derived table T. They therefore act on the
            // per-checker rows before this final GROUP BY averages them.
            sb.Append(" GROUP BY WorkID,WorkName,cYear,cMonth ");

            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, sb.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 查询人工审单报表
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectManualReport(NDBQuery_Model _NDBQuery_Model)
        {
            
            // Reads the task query model. Only cTurn, cYear, cMonth, Station, CheckManID and
            // HandoutManID feed this report.
            NDBQuery_ManualCheckTask _param = (NDBQuery_ManualCheckTask)_NDBQuery_Model;
            SqlParameter[] parameters = {                                    
                                     
                                     new SqlParameter("@cTurn",_param.cTurn),
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",_param.cMonth),
                                     new SqlParameter("@Station",_param.Station),
                                     new SqlParameter("@CheckManID",_param.CheckManID),
                                     new SqlParameter("@HandoutManID",_param.HandoutManID)
                                    };

            StringBuilder sb = new StringBuilder();
            // Each temp table is dropped first if it already exists in the session, so CREATE
            // TABLE does not fail on the name. #TEMP_MANUALCHECK gets one row per task with status
            // '已考核', the value UpdateCheckTaskStatus with a transaction writes. Each row holds the
            // checker's PermitRange and the main-table score for the same code and checker,
            // rounded up, so 87.3 becomes 88. A task with no matching main row gets cscore 0, and
            // a checker missing from the employee table gets a null PermitRange. The ID test
            // passes a row when either ID matches or either parameter is empty.
            sb.Append(string.Format(@"IF Object_id('Tempdb..#TEMP_MANUALCHECK') IS NOT NULL   
BEGIN
DROP TABLE #TEMP_MANUALCHECK
END
if object_id('tempdb..#TEMP_MANUALCHECK1') is not null
begin
DROP TABLE #TEMP_MANUALCHECK1
end

CREATE TABLE #TEMP_MANUALCHECK(
    WorkID varchar(32),
    WorkName varchar(32),
    cscore float default(0.0),
    PermitRange int default(0),
);
CREATE TABLE #TEMP_MANUALCHECK1(
		WorkID varchar(50),
		WorkName varchar(100),
		companyscore INT,
		managescore INT,
		stationscore INT,
		avgscore INT,
);

insert into #TEMP_MANUALCHECK select a.WorkID,a.WorkName,CEILING(cast(isnull(c.cScore,0) as numeric(18,1))) as cscore,b.PermitRange  from {0} a 
left join {1} b on a.CheckManID=b.WorkID
left join {2} c on c.cCode=a.cCode and c.cCheckman=a.CheckManID
where a.status='已考核' and ((CheckManID=@CheckManID or @CheckManID='')  or (HandoutManID=@HandoutManID or @HandoutManID=''))  ", ConnectionString.TABManualCheckTask, ConnectionString.TABEmployeeDetails, ConnectionString.TABManualCheckMain));
            // @Station may be a single station or a list of stations, each followed by ';'. For
            // example "A;B;" matches stations A and B, each whole, through charindex. An empty
            // @Station matches every station.
            sb.Append(" and (a.Station = @Station or @Station='' or charindex(';'+a.Station+';',';'+@Station)>0 )");   
            // cTurn, cYear and cMonth are appended after the Station clause and still belong to
            // the insert's WHERE. This works only because the cursor script is appended after
            // them; moving a filter below that append would break the batch.
            if (!string.IsNullOrEmpty(_param.cTurn))
            {
                sb.Append(" and a.cTurn = @cTurn");
            }                                
            if (!string.IsNullOrEmpty(_param.cYear))
            {
                sb.Append(" and a.cYear = @cYear");
            }
            if (!string.IsNullOrEmpty(_param.cMonth))
            {
                sb.Append(" and a.cMonth = @cMonth  ");
            }
            // For each employee checked at any of these levels, scores are averaged separately by
            // the checker's PermitRange: 2 is company, 11 is manager and 1 is station. The cursor
            // then averages only the non-zero averages, as floats rounded up at the end. For
            // example 90, 0 and 80 give (90+80)/2 = 85; 0 means missing, not a score of zero.
            sb.Append(@" 

DECLARE @WorkID nvarchar(100)
DECLARE @WorkName nvarchar(100)
DECLARE @CompanyScore float
DECLARE @ManageScore float
DECLARE @StationScore float
DECLARE @AVGScore float
DECLARE @n INT

DECLARE cr1 CURSOR FOR select W.WorkID,W.WorkName,isnull(A.avgscore,0) as companyscore,isnull(B.avgscore,0) as managescore,isnull(C.avgscore,0) as stationscore FROM 
(select WorkID,WorkName from #TEMP_MANUALCHECK 
where PermitRange in (2,11,1)
group by WorkID,WorkName) W
left join 
(select WorkID,WorkName,avg(cScore) as avgscore from #TEMP_MANUALCHECK 
where PermitRange=2
group by WorkID,WorkName) A on W.WorkID=A.WorkID
left join 
(select WorkID,WorkName,avg(cScore) as avgscore from #TEMP_MANUALCHECK 
where PermitRange=11
group by WorkID,WorkName) B on W.WorkID=B.WorkID
left join
(select WorkID,WorkName,avg(cScore) as avgscore from #TEMP_MANUALCHECK 
where PermitRange=1
group by WorkID,WorkName) C on W.WorkID=C.WorkID


OPEN cr1
	FETCH NEXT FROM cr1 INTO @WorkID,@WorkName,@CompanyScore,@ManageScore,@StationScore
	WHILE @@FETCH_STATUS=0
	BEGIN
		SET @AVGScore=0
		SET @n=0
		IF @CompanyScore>0   
				BEGIN
					SET @AVGScore = @CompanyScore+@AVGScore;
					SET @n=@n+1;     
				END 
		IF @ManageScore>0    
				BEGIN
					SET @AVGScore =@ManageScore+@AVGScore;
					SET @n=@n+1;
				END
		IF @StationScore>0     
				BEGIN
					SET @AVGScore =@StationScore+@AVGScore;
					SET @n=@n+1;
				END

		IF @n>0 
			BEGIN
			 SET @AVGScore = @AVGScore/@n;
			END

		INSERT INTO #TEMP_MANUALCHECK1(WorkID,WorkName,companyscore,managescore,stationscore,avgscore)
            VALUES(@WorkID,@WorkName,CEILING(@CompanyScore),CEILING(@ManageScore),CEILING(@StationScore),CEILING(@AVGScore))

		FETCH NEXT FROM cr1 INTO @WorkID,@WorkName,@CompanyScore,@ManageScore,@StationScore
	END
CLOSE cr1
DEALLOCATE cr1

SELECT * FROM #TEMP_MANUALCHECK1;

DROP TABLE #TEMP_MANUALCHECK 
DROP TABLE #TEMP_MANUALCHECK1 
");
            // Only the final SELECT in the batch returns rows, so Tables[0] holds one row per
            // WorkID and WorkName pair, with the company, manager, station and overall averages
            // each rounded up to an integer. An employee whose checkers have none of the ranges 2,
            // 11 or 1 is not in the result.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, sb.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 查询人工抽检任务（考核人员表）
        /// </summary>
        /// <param name="_ManualTask"></param>
        /// <returns></returns>
        public DataTable SelectCheckTask(NDBQuery_Model _ManualTask)
        {
            // Uses the same query model as SelectManualReport, but here each field, including
            // WorkID, WorkName, cCode and Status, is an optional equality filter on the task
            // table.
            NDBQuery_ManualCheckTask _param = (NDBQuery_ManualCheckTask)_ManualTask;
            SqlParameter[] parameters = {
                                     new SqlParameter("@OnlyKey",_param.OnlyKey),
                                     new SqlParameter("@WorkID",_param.WorkID),
                                     new SqlParameter("@WorkName",_param.WorkName),
                                     new SqlParameter("@Station",_param.Station),
                                     new SqlParameter("@cCode", _param.cCode),
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",_param.cMonth),
                                     new SqlParameter("@cTurn",_param.cTurn),
                                     new SqlParameter("@CheckManID",_param.CheckManID),
                                     new SqlParameter("@HandoutManID",_param.HandoutManID),
                                     new SqlParameter("@Status",_param.Status)
                                    };

            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("select * from {0} where 1=1 ", ConnectionString.TABManualCheckTask));
            if (!string.IsNullOrEmpty(_param.WorkID))
            {
                sb.Append(" and WorkID = @WorkID");
            }
            if (!string.IsNullOrEmpty(_param.WorkName))
            {
                sb.Append(" and WorkName = @WorkName");
            }
            if (!string.IsNullOrEmpty(_param.Station))
            {
                sb.Append(" and Station = @Station");
            }
            if (!string.IsNullOrEmpty(_param.cCode))
            {
                sb.Append(" and cCode = @cCode");
            }
            if (!string.IsNullOrEmpty(_param.cYear))
            {
                sb.Append(" and cYear = @cYear");
            }
            if (!string.IsNullOrEmpty(_param.cMonth))
            {
                sb.Append(" and cMonth = @cMonth");
            }
            if (!string.IsNullOrEmpty(_param.cTurn))
            {
                sb.Append(" and cTurn = @cTurn");
            }
            // This clause is always appended. A task passes when its CheckManID or its
            // HandoutManID equals the given value, or when either parameter is empty, so one empty
            // ID lets every task through this test. For example, CheckManID "E1" with HandoutManID
            // "E2" returns tasks checked by E1 or handed out by E2.
            sb.Append(" and ((CheckManID=@CheckManID or @CheckManID='')  or (HandoutManID=@HandoutManID or @HandoutManID=''))");
            if (!string.IsNullOrEmpty(_param.Status))
            {
                sb.Append(" and Status = @Status");
            }
            if (_param.OnlyKey != -1)
            {
                sb.Append(" and OnlyKey = @OnlyKey");
            }

            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, sb.ToString(), parameters).Tables[0];
        }
        
        /// <summary>
        /// 插入人工抽检任务
        /// </summary>
        /// <param name="_ManualTask"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool InsertCheckTask(NDBRecord_Model _ManualTask, DbTransaction tran)
        {
            NDBRecord_ManualCheckTask _param = (NDBRecord_ManualCheckTask)_ManualTask;
            SqlParameter[] parameters = {
                                     new SqlParameter("@WorkID",_param.WorkID),
                                     new SqlParameter("@WorkName",_param.WorkName),
                                     new SqlParameter("@cTurn",_param.cTurn),
                                     new SqlParameter("@Station",_param.Station),
                                     new SqlParameter("@cCode",_param.cCode),
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",_param.cMonth),
                                     new SqlParameter("@CheckManID",_param.CheckManID),
                                     new SqlParameter("@CheckMan",_param.CheckMan), 
                                     new SqlParameter("@HandoutManID",_param.HandoutManID),                                     
                                     new SqlParameter("@HandoutMan",_param.HandoutMan), 
                                     new SqlParameter("@HandoutTime",_param.HandoutTime),
                                     new SqlParameter("@CheckTime",_param.CheckTime),
                                     new SqlParameter("@Memo",_param.Memo),
                                     new SqlParameter("@Status",_param.Status)   
                                 };

            StringBuilder sb = new StringBuilder();
            // Same delete-then-insert pattern as InsertMain, keyed on cCode and CheckManID. Giving
            // a code to the same checker again replaces the earlier task row instead of adding a
            // second one. No key is selected back.
            sb.Append(string.Format(@"if exists (select cCode from {0} where cCode=@cCode and CheckManID=@CheckManID)
                                begin
                                delete from {0} where cCode=@cCode and CheckManID=@CheckManID
                                end
                                Insert into {0} (WorkID,WorkName,Station,cCode,cYear,cMonth,cTurn,CheckManID,CheckMan,HandoutManID,HandoutMan,HandoutTime,CheckTime,Memo,Status)
                                values(@WorkID,@WorkName,@Station,@cCode,@cYear,@cMonth,@cTurn,@CheckManID,@CheckMan,@HandoutManID,@HandoutMan,@HandoutTime,@CheckTime,@Memo,@Status);
                                ", ConnectionString.TABManualCheckTask));            
            // ExecuteNonQuery adds up the rows touched by the delete and the insert. The insert
            // alone touches one row, so a batch that completes returns true.
            return SqlHelper.ExecuteNonQuery((SqlTransaction)tran, CommandType.Text, sb.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 批量更新抽检单状态已考核(无时间戳比对)
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model,DbTransaction tran)
        {
            // The filters mirror SelectCheckTask, with two differences: CheckManID and
            // HandoutManID are ordinary optional filters here, and @Status is bound but unused,
            // because the new status is fixed.
            NDBQuery_ManualCheckTask _param = (NDBQuery_ManualCheckTask)_NDBQuery_Model;
            SqlParameter[] parameters = {
                                     new SqlParameter("@OnlyKey",_param.OnlyKey),
                                     new SqlParameter("@WorkID",_param.WorkID),
                                     new SqlParameter("@WorkName",_param.WorkName),
                                     new SqlParameter("@Station",_param.Station),
                                     new SqlParameter("@cCode", _param.cCode),
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",_param.cMonth),
                                     new SqlParameter("@cTurn",_param.cTurn),
                                     new SqlParameter("@CheckManID",_param.CheckManID),
                                     new SqlParameter("@HandoutManID",_param.HandoutManID),
                                     new SqlParameter("@Status",_param.Status)
                                    };
            StringBuilder sb = new StringBuilder();
            // Sets the fixed assessed status and stamps CheckTime with the server clock. If every
            // filter is empty and OnlyKey is -1, only "where 1=1" applies and every task row is
            // updated.
            sb.Append(string.Format("update {0} set Status='已考核' ,CheckTime=getdate() where 1=1 ", ConnectionString.TABManualCheckTask));
            if (!string.IsNullOrEmpty(_param.WorkID))
            {
                sb.Append(" and WorkID = @WorkID");
            }
            if (!string.IsNullOrEmpty(_param.WorkName))
            {
                sb.Append(" and WorkName = @WorkName");
            }
            if (!string.IsNullOrEmpty(_param.Station))
            {
                sb.Append(" and Station = @Station");
            }
            if (!string.IsNullOrEmpty(_param.cCode))
            {
                sb.Append(" and cCode = @cCode");
            }
            if (!string.IsNullOrEmpty(_param.cYear))
            {
                sb.Append(" and cYear = @cYear");
            }
            if (!string.IsNullOrEmpty(_param.cMonth))
            {
                sb.Append(" and cMonth = @cMonth");
            }
            if (!string.IsNullOrEmpty(_param.cTurn))
            {
                sb.Append(" and cTurn = @cTurn");
            }
            if (!string.IsNullOrEmpty(_param.CheckManID))
            {
                sb.Append(" and CheckManID = @CheckManID");
            }
            if (!string.IsNullOrEmpty(_param.HandoutManID))
            {
                sb.Append(" and HandoutManID = @HandoutManID");
            }
            if (_param.OnlyKey != -1)
            {
                sb.Append(" and OnlyKey = @OnlyKey");
            }          
            // True when at least one task row was updated, false when no row matched the filters.
            return SqlHelper.ExecuteNonQuery((SqlTransaction)tran, CommandType.Text, sb.ToString(),parameters) > 0;
        }

        /// <summary>
        /// 查询人工抽检考核小计
        /// </summary>
        /// <param name="workID"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public DataTable SelectAssessDetail(string workID,int key)
        {
                       
            // The table name is the check_prefix constant followed by workID. It travels as the
            // @TableName parameter and is never formatted into the outer SQL text.
            SqlParameter[] parameters = {
                                     new SqlParameter("@TableName", ConnectionString.check_prefix + workID),
                                     new SqlParameter("@OnlyKey", key)
                                    };
            // object_id resolves the name. When the table is found, its schema name and object
            // name are each bracketed with quotename and joined, so a table in dbo becomes
            // [dbo].[name]. When it is not found, @t falls back to the whole name in one pair of
            // brackets, and the dynamic select then fails with an invalid object error. OnlyKey
            // stays a typed int parameter of sp_executesql.
            string sql = @"declare @t nvarchar(300)
set @t = quotename(object_schema_name(object_id(@TableName))) + N'.' + quotename(object_name(object_id(@TableName)))
if @t is null set @t = quotename(@TableName)
declare @sql nvarchar(max)
set @sql = N'select * from ' + @t + N' where OnlyKey=@OnlyKey'
exec sp_executesql @sql, N'@OnlyKey int', @OnlyKey=@OnlyKey";
            // Runs on its own connection, so the row returned is the committed state of the
            // per-employee table.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, sql, parameters).Tables[0];
        }
        

        /// <summary>
        /// 更新任务状态
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model)
        {
            // An overload without a transaction. It writes @Status from the model instead of a
            // fixed value, leaves CheckTime unchanged, and runs on its own connection.
            NDBQuery_ManualCheckTask _param = (NDBQuery_ManualCheckTask)_NDBQuery_Model;
            SqlParameter[] parameters = {
                                     new SqlParameter("@OnlyKey",_param.OnlyKey),
                                     new SqlParameter("@WorkID",_param.WorkID),
                                     new SqlParameter("@WorkName",_param.WorkName),
                                     new SqlParameter("@Station",_param.Station),
                                     new SqlParameter("@cCode", _param.cCode),
                                     new SqlParameter("@cYear",_param.cYear),
                                     new SqlParameter("@cMonth",_param.cMonth),
                                     new SqlParameter("@cTurn",_param.cTurn),
                                     new SqlParameter("@CheckManID",_param.CheckManID),
                                     new SqlParameter("@HandoutManID",_param.HandoutManID),
                                     new SqlParameter("@Status",_param.Status)
                                    };

            string strSql = string.Empty;
            // Conditions are collected in a list and joined with " AND ", so the WHERE keyword is
            // added only when at least one condition exists.
            strSql = string.Format("update {0} set Status=@Status",ConnectionString.TABManualCheckTask);
            List<string> ls = new List<string>();
            if (_param.OnlyKey != -1) ls.Add("OnlyKey = @OnlyKey");
            if (!string.IsNullOrEmpty(_param.WorkID)) ls.Add("WorkID = @WorkID");
            if (!string.IsNullOrEmpty(_param.WorkName)) ls.Add("WorkName = @WorkName");
            if (!string.IsNullOrEmpty(_param.Station)) ls.Add("Station = @Station");
            if (!string.IsNullOrEmpty(_param.cCode)) ls.Add("cCode = @cCode");
            if (!string.IsNullOrEmpty(_param.cYear))ls.Add("cYear = @cYear");
            if (!string.IsNullOrEmpty(_param.cMonth)) ls.Add("cMonth = @cMonth");
            if (!string.IsNullOrEmpty(_param.cTurn)) ls.Add("cTurn = @cTurn");
            if (!string.IsNullOrEmpty(_param.CheckManID)) ls.Add("CheckManID = @CheckManID");
            if (!string.IsNullOrEmpty(_param.HandoutManID)) ls.Add("HandoutManID = @HandoutManID");            
            string str = "";
            if (ls.Count>0)
            {
                // The single-item branch produces the same string the loop would. For example,
                // OnlyKey 5 with cCode "A1" builds "OnlyKey = @OnlyKey AND cCode = @cCode".
                if (ls.Count == 1) str = ls.First();
                else for (int i = 0; i < ls.Count; i++)
                    {
                        if (i == 0) str += ls[i];
                        else str = str + " AND " + ls[i];
                    }
            }
            // With no condition set, no WHERE is added and the statement sets Status on every task
            // row.
            if (!string.IsNullOrEmpty(str)) strSql = strSql + " WHERE " + str;
            ls.Clear();

            // True when at least one row changed. Unlike the transactional overload, this update
            // commits on its own as soon as it runs.
            return (SqlHelper.ExecuteNonQuery(ConnectionString.connectionString, CommandType.Text, strSql, parameters)>0);
        }

    }
}
