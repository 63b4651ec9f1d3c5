/*
 * Reads and writes the manual-check tables in MySQL: task rows, one header row per code and
 * checker, sample rows, and per-sample detail scores, plus two reports built from them. The
 * filter-model queries turn each non-empty string field, or each int field that is not -1, into an
 * equality joined with AND and bound to a named parameter, and they run on a connection of their
 * own. Most write methods, and the small key and checker lookups, run on the caller's
 * DbTransaction cast to MySqlTransaction, so a caller can group several steps and see its own
 * uncommitted rows. Header and task inserts first delete the row with the same code and checker,
 * so each such pair keeps one row. Header keys from InsertMain are the cMainKey of detail rows,
 * which SelectDetail, UpdateDetail, bExistInDetail and the month report match on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BIMS_DBA.Model;
using MySql.Data.MySqlClient;
using BIMS_DBA.Interface;
using System.Data;
using System.Data.Common;

namespace BIMS_DBA.DAL.MySql
{
    /// <summary>
    /// Implements IManualCheck for MySQL with no instance fields, so an instance keeps no state
    /// between calls. Each method builds its SQL text afresh and hands it to SqlHelper. It returns
    /// the first result table, a value read from that table's first row, or whether ExecuteNonQuery
    /// reported any affected rows.
    /// </summary>
    public class ManualCheckDAL : IManualCheck
    {
        /// <summary>
        /// Makes text for a single-quoted SQL literal. Null becomes an empty string, so a null
        /// field is stored as '' and not as NULL. Any other value is converted with ToString and
        /// passed through MySqlHelper.EscapeString to escape quote characters. The caller still
        /// writes the surrounding quotes, as InsertSample does.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return value == null ? string.Empty : MySqlHelper.EscapeString(value.ToString());
        }

        /// <summary>
        /// Wraps a name in backticks for use as a MySQL identifier and doubles any backtick inside
        /// it, so the name cannot close the quote early: a`b becomes `a``b`. A null name is treated
        /// as empty.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        #region ManualCheckMain
        /// <summary>
        /// 查询App_ManualCheckMain
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectMain(NDBQuery_Model _NDBQuery_Model)
        {
            // The cast throws InvalidCastException if the caller passes a different query model;
            // each model-taking method here casts the same way.
            NDBQuery_ManualCheckMain _hmodel = (NDBQuery_ManualCheckMain)_NDBQuery_Model;

            // All seven parameters are sent on every call, even when their filter is skipped
            // below; only the names that appear in the built text take part in the query.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@OnlyKey", _hmodel.OnlyKey),
                    new MySqlParameter("@WorkID", _hmodel.WorkID),
                    new MySqlParameter("@WorkName", _hmodel.WorkName),
                    new MySqlParameter("@cCode", _hmodel.cCode),
                    new MySqlParameter("@cYear", _hmodel.cYear),
                    new MySqlParameter("@cMonth", _hmodel.cMonth),
                    new MySqlParameter("@cCheckman", _hmodel.cCheckman)
                    };

            StringBuilder strSql = new StringBuilder();
            // The table name comes from ConnectionString and is formatted straight into the text,
            // because identifiers cannot be bound as parameters.
            strSql.Append(string.Format("select * from {0} ", ConnectionString.TABManualCheckMain));

            // Each non-empty string field adds one equality. Only the first condition added goes
            // in without a leading AND, so WorkID "E1" with cMonth "5" gives " WorkID = @WorkID
            // AND  cMonth = @cMonth". The order of the checks sets only the text order, not the
            // result.
            string strWhere = string.Empty;
            if (!string.IsNullOrEmpty(_hmodel.WorkID))
            {
                strWhere += " WorkID = @WorkID";
            }
            if (!string.IsNullOrEmpty(_hmodel.WorkName))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " WorkName = @WorkName";
            }
            if (!string.IsNullOrEmpty(_hmodel.cCode))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cCode = @cCode";
            }
            if (!string.IsNullOrEmpty(_hmodel.cYear))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cYear = @cYear";
            }
            if (!string.IsNullOrEmpty(_hmodel.cMonth))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cMonth = @cMonth";
            }
            if (!string.IsNullOrEmpty(_hmodel.cCheckman))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cCheckman = @cCheckman";
            }
            // OnlyKey uses -1, not an empty value, to mean no filter; 0 or any other number is
            // matched exactly.
            if (_hmodel.OnlyKey != -1)
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " OnlyKey = @OnlyKey";
            }
            // With every filter empty and OnlyKey -1, the WHERE is left out and every header row
            // is returned.
            if (strWhere.Length > 0)
                strSql.Append(" WHERE ").Append(strWhere);

            // Runs on a connection of its own, outside any caller transaction; Tables[0] is the
            // result of the single select.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public string InsertMain(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            // The model must be an NDBRecord_ManualCheckMain, or the cast throws before anything
            // is written.
            NDBRecord_ManualCheckMain _model = (NDBRecord_ManualCheckMain)_NDBRecord_Model;

            // cMonth is parsed to an int and written back as text, so a month given as "03" is
            // stored as "3", the form the month report's cMonth+0 comparison also accepts. A value
            // that is not a whole number makes Convert.ToInt32 throw before any SQL runs.
            MySqlParameter[] parameters = {
                                              new MySqlParameter("@WorkID", _model.WorkID),
                                              new MySqlParameter("@WorkName", _model.WorkName),
                                              new MySqlParameter("@cCode", _model.cCode),
                                              new MySqlParameter("@cYear", _model.cYear),
                                              new MySqlParameter("@cMonth", Convert.ToInt32(_model.cMonth).ToString()),
                                              new MySqlParameter("@cCheckman", _model.cCheckman),
                                              new MySqlParameter("@cCount", _model.cCount),
                                              new MySqlParameter("@cScore", _model.cScore),
                                              new MySqlParameter("@cStartTime", _model.cStartTime),
                                              new MySqlParameter("@cEndTime", _model.cEndTime)                                             
                                          };
            StringBuilder strSql = new StringBuilder();
            // The delete removes any header with the same cCode and cCheckman before the insert,
            // so saving the same check again leaves one header row, with a newly generated
            // OnlyKey. dDate is stamped by the server's clock with NOW(). The closing select
            // @@identity reads the key generated on this transaction's connection.
            strSql.Append(string.Format(@"
                                delete from {0} where cCode=@cCode and cCheckman=@cCheckman ;
                                Insert into {0} (WorkID,WorkName,cCode,cYear,cMonth,cCheckman,cCount,cScore,cStartTime,cEndTime,dDate)
                                values(@WorkID,@WorkName,@cCode,@cYear,@cMonth,@cCheckman,@cCount,@cScore,@cStartTime,@cEndTime,NOW());
                                select @@identity ", ConnectionString.TABManualCheckMain));
            // The delete and insert return no rows, so Tables[0] holds the single value produced
            // by the final select.
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters).Tables[0];
            // The new OnlyKey comes back as text, for example "42".
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public List<string> UpdateMain(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            NDBRecord_ManualCheckMain _model = (NDBRecord_ManualCheckMain)_NDBRecord_Model;

            // cCheckman is both assigned and matched in the update, so a header never moves to
            // another checker here. A null cCode is sent as an empty string, which matches only
            // headers whose cCode is empty.
            MySqlParameter[] parameters = {
                                              new MySqlParameter("@cCheckman", _model.cCheckman),
                                              new MySqlParameter("@cScore", _model.cScore),
                                              new MySqlParameter("@cStartTime", _model.cStartTime),
                                              new MySqlParameter("@cEndTime", _model.cEndTime),
                                              new MySqlParameter("@cCode", _model.cCode ?? string.Empty)
                                          };

            StringBuilder strSql = new StringBuilder();
            // The update matches on cCode and cCheckman, so only this checker's header for that
            // code gets the score and times. The select then returns the keys of those rows.
            // cCount is selected, but only column 0 (OnlyKey) is read below.
            strSql.AppendFormat(@"update {0} set cCheckman=@cCheckman,cScore=@cScore,cStartTime=@cStartTime,cEndTime=@cEndTime where cCode=@cCode and cCheckman=@cCheckman;
                                select OnlyKey,cCount from {0} where cCode=@cCode and cCheckman=@cCheckman;", ConnectionString.TABManualCheckMain);
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters).Tables[0];
            // A null table gives null, which a caller must tell apart from the empty list returned
            // when no header matched.
            if (dt == null)
            {
                return null;
            }
            // The list holds one OnlyKey per header row with this code and checker. It is empty
            // when no row matched.
            List<string> keys = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                keys.Add(dt.Rows[i][0].ToString());
            }
            return keys;
        }
        #endregion

        #region ManualCheckMainForUpdate
        /// <summary>
        /// Returns the OnlyKey of every header with this code, one entry for each checker's row. It
        /// runs on the caller's transaction, so headers inserted earlier in it are included. A null
        /// code is sent as an empty string. Each key is read as text and parsed with
        /// Convert.ToInt32.
        /// </summary>
        public List<int> SelectOnlyKeysInMain(string _code, DbTransaction tran)
        {
            string strSql = string.Format(@"select OnlyKey from {0} where cCode=@cCode;", ConnectionString.TABManualCheckMain);
            MySqlParameter[] parameters = { new MySqlParameter("@cCode", _code ?? string.Empty) };
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters).Tables[0];
            // A null table gives null rather than an empty list.
            if (null == dt) return null;
            List<int> keys = new List<int>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                keys.Add(Convert.ToInt32(dt.Rows[i][0].ToString()));
            }
            return keys;
        }
        /// <summary>
        /// Lists the cCheckman of every header with this code, on the caller's transaction, in
        /// whatever order the server returns; no ORDER BY fixes it. A null code is sent as an empty
        /// string.
        /// </summary>
        public List<string> SelectCheckersInMain(string _code, DbTransaction tran)
        {
            string strSql = string.Format(@"select cCheckman from {0} where cCode=@cCode;", ConnectionString.TABManualCheckMain);
            MySqlParameter[] parameters = { new MySqlParameter("@cCode", _code ?? string.Empty) };
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters).Tables[0];
            if (null == dt) return null;
            List<string> checkers = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                checkers.Add(dt.Rows[i][0].ToString());
            }
            return checkers;
        }
        #endregion

        #region ManualCheckSample
        /// <summary>
        /// 查询App_ManualCheckSample
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectSample(NDBQuery_Model _NDBQuery_Model)
        {
            // The model must be an NDBQuery_ManualCheckSample, or the cast throws.
            NDBQuery_ManualCheckSample _hmodel = (NDBQuery_ManualCheckSample)_NDBQuery_Model;

            MySqlParameter[] parameters = {
                    new MySqlParameter("@OnlyKey", _hmodel.OnlyKey),
                    new MySqlParameter("@cCode", _hmodel.cCode),
                    new MySqlParameter("@cIndex", _hmodel.cIndex),
                    new MySqlParameter("@SmileOnlyKey", _hmodel.SmileOnlyKey)
                    };

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format("select * from {0} ", ConnectionString.TABManualCheckSample));

            // cCode uses an empty value to mean no filter, while cIndex, SmileOnlyKey and OnlyKey
            // use -1, so an index of 0 is a real filter.
            string strWhere = string.Empty;
            if (!string.IsNullOrEmpty(_hmodel.cCode))
            {
                strWhere += " cCode = @cCode";
            }
            if (_hmodel.cIndex != -1)
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cIndex = @cIndex";
            }
            if (_hmodel.SmileOnlyKey != -1)
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " SmileOnlyKey = @SmileOnlyKey";
            }
            if (_hmodel.OnlyKey != -1)
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " OnlyKey = @OnlyKey";
            }
            // With no filter given, every sample row is returned.
            if (strWhere.Length > 0)
                strSql.Append(" WHERE ").Append(strWhere);

            // Runs on its own connection, outside any caller transaction.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public string InsertSample(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            // The model must be an NDBRecord_ManualCheckSample, or the cast throws.
            NDBRecord_ManualCheckSample _model = (NDBRecord_ManualCheckSample)_NDBRecord_Model;

            StringBuilder strSql = new StringBuilder();
            // The batch holds no DDL, so it stays inside the caller's transaction. It inserts only
            // when no row exists for the same cCode and cIndex, so calling this again for a sample
            // does not duplicate it. The final select returns the key of the new or the existing
            // row. RecordTime is written in a culture-free format.
            strSql.Append(string.Format
                    (@"SELECT  COUNT(*) INTO @num  FROM  {0} WHERE cCode='{1}' AND cIndex={2} ;

	                                                INSERT INTO `{0}` (
		                                                cCode,
		                                                cIndex,
		                                                SmileOnlyKey,
		                                                RecordPath,
		                                                RecordTime,
		                                                TotalScore,
		                                                ServerIP
	                                                )
                                                SELECT
		                                                '{1}' ,{2} ,{3} ,'{4}' ,'{5}' ,'{6}' ,'{7}'
	                                                FROM DUAL WHERE @num = 0;
                                                SELECT OnlyKey FROM {0} WHERE cCode='{1}' AND cIndex={2};"
                                                , ConnectionString.TABManualCheckSample, EscapeValue(_model.cCode), _model.cIndex, _model.SmileOnlyKey, EscapeValue(_model.RecordPath), _model.RecordTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeValue(_model.TotalScore), EscapeValue(_model.ServerIP)));

            // No parameter array is passed, because every value is already in the text: string
            // fields escaped by EscapeValue inside quotes, and cIndex and SmileOnlyKey formatted
            // in unquoted. SELECT ... INTO sets the session variable @num and returns no rows, and
            // an insert returns none either, so Tables[0] is the final select.
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), null).Tables[0];
            // The key is read even when the insert was skipped, so a repeated call returns the
            // existing sample's OnlyKey. If several rows share this cCode and cIndex, the first
            // row the server returns is used.
            return dt.Rows[0][0].ToString();
        }
        #endregion

        #region ManualCheckDetail
        /// <summary>
        /// 查询App_ManualCheckDetail
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectDetail(NDBQuery_Model _NDBQuery_Model)
        {
            // The model must be an NDBQuery_ManualCheckDetail, or the cast throws.
            NDBQuery_ManualCheckDetail _hmodel = (NDBQuery_ManualCheckDetail)_NDBQuery_Model;

            MySqlParameter[] parameters = {
                    new MySqlParameter("@cMainKey", _hmodel.cMainKey),
                    new MySqlParameter("@cSampleIndex", _hmodel.cSampleIndex)
                    };

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format("select * from {0} ", ConnectionString.TABManualCheckDetail));

            string strWhere = string.Empty;
            // Both filters use -1 to mean none, so sample index 0 is a real filter.
            if (_hmodel.cMainKey != -1)
            {
                strWhere += " cMainKey = @cMainKey";
            }
            if (_hmodel.cSampleIndex != -1)
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cSampleIndex = @cSampleIndex ";
            }

            if (strWhere.Length > 0)
                strSql.Append(" WHERE ").Append(strWhere);

            // The ORDER BY is appended whether or not a WHERE was, so detail rows always come back
            // sorted by sample index. Rows with an equal index have no fixed order among
            // themselves.
            strSql.Append(" order by  cSampleIndex");
            // Runs on its own connection, outside any caller transaction.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// Adds one detail row for a header key and sample index on the caller's transaction and
        /// returns its new key as text.
        /// </summary>
        public string InsertDetail(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            NDBRecord_ManualCheckDetail _model = (NDBRecord_ManualCheckDetail)_NDBRecord_Model;
            // cSubScore must hold at least 21 items: item 0 goes to cSubScore1 and item 20 to
            // cSubScore21, which SelectMonthReport sums as the added score. A shorter array or
            // list throws an out-of-range exception while these parameters are built, before any
            // SQL runs.
            MySqlParameter[] parameters = {
                                              new MySqlParameter("@cMainKey", _model.cMainKey),
                                              new MySqlParameter("@cSampleIndex", _model.cSampleIndex),
                                              new MySqlParameter("@cCheckman", _model.cCheckman),
                                              new MySqlParameter("@cCheckmanWorkId", _model.cCheckmanWorkId),
                                              new MySqlParameter("@cNumber", _model.cNumber),
                                              new MySqlParameter("@cSubScore1", _model.cSubScore[0]),
                                              new MySqlParameter("@cSubScore2", _model.cSubScore[1]),
                                              new MySqlParameter("@cSubScore3", _model.cSubScore[2]),
                                              new MySqlParameter("@cSubScore4", _model.cSubScore[3]),
                                              new MySqlParameter("@cSubScore5", _model.cSubScore[4]),
                                              new MySqlParameter("@cSubScore6", _model.cSubScore[5]),
                                              new MySqlParameter("@cSubScore7", _model.cSubScore[6]),
                                              new MySqlParameter("@cSubScore8", _model.cSubScore[7]),
                                              new MySqlParameter("@cSubScore9", _model.cSubScore[8]),
                                              new MySqlParameter("@cSubScore10", _model.cSubScore[9]),
                                              new MySqlParameter("@cSubScore11", _model.cSubScore[10]),
                                              new MySqlParameter("@cSubScore12", _model.cSubScore[11]),
                                              new MySqlParameter("@cSubScore13", _model.cSubScore[12]),
                                              new MySqlParameter("@cSubScore14", _model.cSubScore[13]),
                                              new MySqlParameter("@cSubScore15", _model.cSubScore[14]),
                                              new MySqlParameter("@cSubScore16", _model.cSubScore[15]),
                                              new MySqlParameter("@cSubScore17", _model.cSubScore[16]),
                                              new MySqlParameter("@cSubScore18", _model.cSubScore[17]),
                                              new MySqlParameter("@cSubScore19", _model.cSubScore[18]),
                                              new MySqlParameter("@cSubScore20", _model.cSubScore[19]),
                                              new MySqlParameter("@cSubScore21", _model.cSubScore[20]),
                                              new MySqlParameter("@cSubScoreTotal", _model.cSubScoreTotal)
                                          };
            StringBuilder strSql = new StringBuilder();
            // Unlike InsertMain, no delete runs first, so a second call with the same cMainKey and
            // cSampleIndex adds a second row; UpdateDetail is the method that rewrites an existing
            // one.
            strSql.Append(string.Format(@"Insert into {0} (cMainKey,cSampleIndex,cCheckman,cCheckmanWorkId,cNumber,cSubScore1,cSubScore2,cSubScore3,cSubScore4,cSubScore5,cSubScore6,cSubScore7,cSubScore8,cSubScore9,cSubScore10
                                                                                                                       ,cSubScore11,cSubScore12,cSubScore13,cSubScore14,cSubScore15,cSubScore16,cSubScore17,cSubScore18,cSubScore19,cSubScore20,cSubScore21,cSubScoreTotal)
                                values(@cMainKey,@cSampleIndex,@cCheckman,@cCheckmanWorkId,@cNumber,@cSubScore1,@cSubScore2,@cSubScore3,@cSubScore4,@cSubScore5,@cSubScore6,@cSubScore7,@cSubScore8,@cSubScore9,@cSubScore10
                                                                                                                       ,@cSubScore11,@cSubScore12,@cSubScore13,@cSubScore14,@cSubScore15,@cSubScore16,@cSubScore17,@cSubScore18,@cSubScore19,@cSubScore20,@cSubScore21,@cSubScoreTotal);
                                select @@identity;", ConnectionString.TABManualCheckDetail));
            // The insert returns no rows, so Tables[0] holds the value of select @@identity, the
            // key just generated on this connection.
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters).Tables[0];
            return dt.Rows[0][0].ToString();
        }
        /// <summary>
        /// 更新记录，无记录返回0
        /// </summary>
        /// <param name="_NDBRecord_Model"></param>
        /// <returns></returns>
        public int UpdateDetail(NDBRecord_Model _NDBRecord_Model, DbTransaction tran)
        {
            // Same model and the same 21-item rule for cSubScore as InsertDetail.
            NDBRecord_ManualCheckDetail _model = (NDBRecord_ManualCheckDetail)_NDBRecord_Model;

            MySqlParameter[] parameters = {
                                              new MySqlParameter("@cMainKey", _model.cMainKey),
                                              new MySqlParameter("@cSampleIndex", _model.cSampleIndex),
                                              new MySqlParameter("@cCheckman", _model.cCheckman),
                                              new MySqlParameter("@cCheckmanWorkId", _model.cCheckmanWorkId),
                                              new MySqlParameter("@cNumber", _model.cNumber),
                                              new MySqlParameter("@cSubScore1", _model.cSubScore[0]),
                                              new MySqlParameter("@cSubScore2", _model.cSubScore[1]),
                                              new MySqlParameter("@cSubScore3", _model.cSubScore[2]),
                                              new MySqlParameter("@cSubScore4", _model.cSubScore[3]),
                                              new MySqlParameter("@cSubScore5", _model.cSubScore[4]),
                                              new MySqlParameter("@cSubScore6", _model.cSubScore[5]),
                                              new MySqlParameter("@cSubScore7", _model.cSubScore[6]),
                                              new MySqlParameter("@cSubScore8", _model.cSubScore[7]),
                                              new MySqlParameter("@cSubScore9", _model.cSubScore[8]),
                                              new MySqlParameter("@cSubScore10", _model.cSubScore[9]),
                                              new MySqlParameter("@cSubScore11", _model.cSubScore[10]),
                                              new MySqlParameter("@cSubScore12", _model.cSubScore[11]),
                                              new MySqlParameter("@cSubScore13", _model.cSubScore[12]),
                                              new MySqlParameter("@cSubScore14", _model.cSubScore[13]),
                                              new MySqlParameter("@cSubScore15", _model.cSubScore[14]),
                                              new MySqlParameter("@cSubScore16", _model.cSubScore[15]),
                                              new MySqlParameter("@cSubScore17", _model.cSubScore[16]),
                                              new MySqlParameter("@cSubScore18", _model.cSubScore[17]),
                                              new MySqlParameter("@cSubScore19", _model.cSubScore[18]),
                                              new MySqlParameter("@cSubScore20", _model.cSubScore[19]),
                                              new MySqlParameter("@cSubScore21", _model.cSubScore[20]),
                                              new MySqlParameter("@cSubScoreTotal", _model.cSubScoreTotal)
                                          };

            StringBuilder strSql = new StringBuilder();
            // cMainKey and cSampleIndex only locate the row and are never changed; every other
            // column, cCheckman included, is overwritten with the model's values.
            strSql.Append(string.Format(@"update {0} set cCheckman=@cCheckman,cCheckmanWorkId=@cCheckmanWorkId,
            cNumber=@cNumber,cSubScore1=@cSubScore1,cSubScore2=@cSubScore2,cSubScore3=@cSubScore3,cSubScore4=@cSubScore4,cSubScore5=@cSubScore5,
            cSubScore6=@cSubScore6,cSubScore7=@cSubScore7,cSubScore8=@cSubScore8,cSubScore9=@cSubScore9,cSubScore10=@cSubScore10,cSubScore11=@cSubScore11,
            cSubScore12=@cSubScore12,cSubScore13=@cSubScore13,cSubScore14=@cSubScore14,cSubScore15=@cSubScore15,cSubScore16=@cSubScore16,cSubScore17=@cSubScore17,
            cSubScore18=@cSubScore18,cSubScore19=@cSubScore19,cSubScore20=@cSubScore20,cSubScore21=@cSubScore21,cSubScoreTotal=@cSubScoreTotal where cMainKey=@cMainKey and cSampleIndex=@cSampleIndex;
            select ROW_COUNT()", ConnectionString.TABManualCheckDetail));
            // The update returns no rows, so Tables[0] holds the single value of ROW_COUNT() for
            // the update in the same batch.
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters).Tables[0];
            // The count is 0 when no row has this cMainKey and cSampleIndex.
            return Convert.ToInt32(dt.Rows[0][0]);
        }
        /// <summary>
        /// True when at least one detail row has cMainKey equal to _key. The int is formatted
        /// straight into the text, so no parameters are sent.
        /// </summary>
        public bool bExistInDetail(int _key, DbTransaction tran)
        {
            string strSql = string.Format(@"select count(*) from {0} where cMainKey={1}", ConnectionString.TABManualCheckDetail, _key);
            DataTable dt = SqlHelper.ExecuteDataset((MySqlTransaction)tran, CommandType.Text, strSql.ToString()).Tables[0];
            // count(*) always yields one row, with 0 when nothing matched; the null check guards
            // only the table itself.
            if (dt == null || 0 == Convert.ToInt32(dt.Rows[0][0]))
            {
                return false;
            }
            else return true;
        }
        #endregion

        #region Report
        /// <summary>
        /// 考核月报表
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectMonthReport(NDBQuery_Model _NDBQuery_Model)
        {
            // The model must be an NDBQuery_ManualCheckMain, or the cast throws; only WorkID,
            // cYear and cMonth are used.
            NDBQuery_ManualCheckMain _hmodel = (NDBQuery_ManualCheckMain)_NDBQuery_Model;

            MySqlParameter[] parameters = {
                    new MySqlParameter("@WorkID", _hmodel.WorkID),
                    new MySqlParameter("@cYear", _hmodel.cYear),
                    new MySqlParameter("@cMonth", _hmodel.cMonth)
                    };

            StringBuilder strSql = new StringBuilder();
            // T has one row per header, grouped by WorkID, WorkName, cYear, cMonth, cScore and
            // cCheckman, and only for headers with a non-empty cScore. Addscore sums cSubScore21
            // of that header's detail rows, and Mulscore is 100 minus cScore plus that sum: cScore
            // 90 with details of 2 and 3 gives Addscore 5 and Mulscore 15. A header with no
            // details gets NULL for both, since SUM over nothing is NULL. The outer select
            // averages these per worker and month, skipping NULLs, and rounds to one decimal:
            // Mulscore 15 and 11 give 13.0.
            strSql.Append(string.Format(@"SELECT WorkID,WorkName,cYear, cMonth,CAST(AVG(Addscore) AS DECIMAL(18,1)) AS Addscore,CAST(AVG(Mulscore) AS DECIMAL(18,1)) AS Mulscore from (select m.WorkID,m.WorkName,m.cYear,m.cMonth,SUM(CAST(d.cSubScore21 AS DECIMAL(18,1))) AS Addscore,
(100- CAST(m.cScore AS DECIMAL(18,1))+SUM(CAST(d.cSubScore21 AS DECIMAL(18,1)))) AS Mulscore from {0} m
LEFT JOIN {1} d ON m.OnlyKey=d.cMainKey WHERE m.cScore IS NOT NULL AND m.cScore <> '' GROUP BY m.WorkID,m.WorkName,m.cYear,m.cMonth,m.cScore,m.cCheckman) T ", ConnectionString.TABManualCheckMain, ConnectionString.TABManualCheckDetail));

            // These filters apply to the derived table T, after the per-header sums are built. An
            // empty value means "no filter". cMonth is compared as a number, so "03" finds the "3"
            // that InsertMain stores.
            string strWhere = string.Empty;
            if (!string.IsNullOrEmpty(_hmodel.WorkID))
            {
                strWhere += " WorkID = @WorkID";
            }
            if (!string.IsNullOrEmpty(_hmodel.cYear))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cYear = @cYear";
            }
            if (!string.IsNullOrEmpty(_hmodel.cMonth))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " cMonth+0 = @cMonth";
            }
            if (strWhere.Length > 0)
                strSql.Append(" WHERE ").Append(strWhere);

            // Groups T by worker and month, so each output row averages across that worker's
            // headers for one month. With only a WorkID filter, the worker gets one row per year
            // and month.
            strSql.Append(" GROUP BY WorkID,WorkName,cYear,cMonth ");

            // Runs on its own connection, outside any caller transaction.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }
        /// <summary>
        /// 手工考核报表
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <returns></returns>
        public DataTable SelectManualReport(NDBQuery_Model _NDBQuery_Model)
        {
            // The model must be an NDBQuery_ManualCheckTask, or the cast throws.
            NDBQuery_ManualCheckTask _hmodel = (NDBQuery_ManualCheckTask)_NDBQuery_Model;

            // All six parameters are sent on every call. The Station, CheckManID and HandoutManID
            // conditions are always in the text, so those three are always used, and an empty
            // value there means no filter.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cTurn", _hmodel.cTurn),
                    new MySqlParameter("@cYear", _hmodel.cYear),
                    new MySqlParameter("@cMonth", _hmodel.cMonth),
                    new MySqlParameter("@Station", _hmodel.Station),
                    new MySqlParameter("@CheckManID", _hmodel.CheckManID),
                    new MySqlParameter("@HandoutManID", _hmodel.HandoutManID)
                    };

            // The batch drops any procedure with the generated name, creates it, calls it and
            // drops it again, so the procedure exists only while this command runs. It builds a
            // chain of temporary tables, and the report rows are the procedure's final SELECT.
            StringBuilder strSql = new StringBuilder();
            // The procedure's name is new for each call, so concurrent reports do not share it.
            string proc = Guid.NewGuid().ToString("N");
            // #TEMP_MANUALCHECK has one row per task whose status equals the literal that the
            // transactional UpdateCheckTaskStatus writes. Each row holds the worker, the score
            // from the checker's header for the same code, and the checker's PermitRange from the
            // employee table. A task with no header scores 0. The cast to DECIMAL with no scale
            // rounds the score to a whole number. A task passes the ID filter when it matches
            // either ID, and an empty ID makes its half true for every task, so only two non-empty
            // IDs narrow the result.
            strSql.Append(string.Format(@"
DROP PROCEDURE IF EXISTS proc_{3};
CREATE PROCEDURE proc_{3} ()
BEGIN

DECLARE workid VARCHAR(50);
DECLARE workname VARCHAR(50);
DECLARE companyscore DOUBLE DEFAULT 0;
DECLARE managescore DOUBLE DEFAULT 0;
DECLARE stationscore DOUBLE DEFAULT 0;

DECLARE	done INT DEFAULT FALSE;
DECLARE cr CURSOR FOR (SELECT * from `#TEMP_MANUALCHECK4`);
DECLARE	CONTINUE HANDLER FOR NOT FOUND SET done = TRUE;

DROP TEMPORARY TABLE IF EXISTS `#TEMP_MANUALCHECK`;
DROP TEMPORARY TABLE IF EXISTS `#TEMP_MANUALCHECK2`;
DROP TEMPORARY TABLE IF EXISTS `#TEMP_MANUALCHECK3`;
DROP TEMPORARY TABLE IF EXISTS `#TEMP_MANUALCHECK4`;
DROP TEMPORARY TABLE IF EXISTS `#TEMP_MANUALCHECK5`;
DROP TEMPORARY TABLE IF EXISTS `#TEMP_MANUALCHECK6`;

CREATE TEMPORARY TABLE `#TEMP_MANUALCHECK` ENGINE=MEMORY AS (select a.WorkID,a.WorkName,cast(IFNULL(c.cScore,0) as DECIMAL) as cscore,b.PermitRange  from `{0}` a 
left join `{1}` b on a.CheckManID=b.WorkID
left join `{2}` c on c.cCode=a.cCode and c.cCheckman=a.CheckManID
where a.status='已考核' and ((CheckManID=@CheckManID or @CheckManID='')  or (HandoutManID=@HandoutManID or @HandoutManID='')) ", ConnectionString.TABManualCheckTask, ConnectionString.TABEmployeeDetails, ConnectionString.TABManualCheckMain, proc));

            // An empty @Station means all stations. INSTR also accepts any row whose station name
            // stands whole between ';' in @Station, so a string such as "A;B;" selects both.
            strSql.Append(" and (a.Station = @Station or @Station='' OR INSTR(CONCAT(';',@Station,';'),CONCAT(';',a.Station,';'))>0 )");

            // These conditions land inside the still-open parenthesis of the first temporary
            // table's select, which the next AppendFormat closes. They therefore narrow
            // #TEMP_MANUALCHECK and every table copied from it. An empty cTurn, cYear or cMonth
            // leaves that column unfiltered.
            if (!string.IsNullOrEmpty(_hmodel.cTurn))
            {
                strSql.Append(" and a.cTurn = @cTurn");
            }
            if (!string.IsNullOrEmpty(_hmodel.cYear))
            {
                strSql.Append(" and a.cYear = @cYear");
            }
            if (!string.IsNullOrEmpty(_hmodel.cMonth))
            {
                strSql.Append(" and a.cMonth = @cMonth");
            }

            // Copies 2, 3 and 6 exist because MySQL cannot refer to the same temporary table more
            // than once in one query. The report needs four subqueries over the same data. In the
            // fourth table, PermitRange 2, 11 and 1 feed the companyscore, managescore and
            // stationscore columns as named. W is the driving table, so every worker with a
            // PermitRange 2, 11 or 1 score appears, and a missing level counts as 0. Checkers with
            // no employee record get a NULL PermitRange and fall into no column. GROUP BY names the alias, because inside the
            // procedure a bare WorkID would mean the local variable workid.
            strSql.AppendFormat(@"); 

CREATE TEMPORARY TABLE `#TEMP_MANUALCHECK2` ENGINE=MEMORY AS SELECT * FROM `#TEMP_MANUALCHECK`;
CREATE TEMPORARY TABLE `#TEMP_MANUALCHECK3` ENGINE=MEMORY AS SELECT * FROM `#TEMP_MANUALCHECK`;

CREATE TEMPORARY TABLE `#TEMP_MANUALCHECK6` ENGINE=MEMORY AS SELECT * FROM `#TEMP_MANUALCHECK`;

CREATE TEMPORARY TABLE `#TEMP_MANUALCHECK4` ENGINE=MEMORY AS (SELECT W.WorkID,W.WorkName,IFNULL(A.avgscore,0) as companyscore,
IFNULL(B.avgscore,0) as managescore,IFNULL(C.avgscore,0) as stationscore  from 
(select ww.WorkID,ww.WorkName from `#TEMP_MANUALCHECK6` ww
where PermitRange in (2,11,1) group by ww.WorkID,ww.WorkName) W
left join (select aa.WorkID,aa.WorkName,avg(aa.cScore) as avgscore from `#TEMP_MANUALCHECK` aa
where PermitRange=2 group by aa.WorkID,aa.WorkName) A on W.WorkID=A.WorkID
left join (select bb.WorkID,bb.WorkName,avg(bb.cScore) as avgscore from `#TEMP_MANUALCHECK2` bb
where PermitRange=11 group by bb.WorkID,bb.WorkName) B on W.WorkID=B.WorkID
left join (select cc.WorkID,cc.WorkName,avg(cc.cScore) as avgscore from `#TEMP_MANUALCHECK3` cc
where PermitRange=1 group by cc.WorkID,cc.WorkName) C on W.WorkID=C.WorkID); 

CREATE TEMPORARY TABLE `#TEMP_MANUALCHECK5`(
	WorkID VARCHAR(50),
	WorkName VARCHAR(50),
    companyscore INT DEFAULT 0,
    managescore INT DEFAULT 0,
    stationscore INT DEFAULT 0,
    avgscore INT DEFAULT 0
)ENGINE=MEMORY; 


OPEN cr;
	myLoop :LOOP
			FETCH cr INTO workid, workname,companyscore,managescore,stationscore;
			IF done THEN	LEAVE myLoop; END IF;
			SET @AVGScore=0;
			SET @n=0;
			IF companyscore>0   
					THEN
						SET @AVGScore = companyscore+@AVGScore;
						SET @n=@n+1;     
			END IF;
			IF managescore>0    
					THEN
						SET @AVGScore =managescore+@AVGScore;
						SET @n=@n+1;
			END IF;
			IF stationscore>0     
					THEN 
                        SET @AVGScore =stationscore+@AVGScore; 
                        SET @n=@n+1;
			END IF;

			IF @n>0 
				THEN  SET @AVGScore = @AVGScore/@n;
			END IF;

			INSERT INTO `#TEMP_MANUALCHECK5`(WorkID,WorkName,companyscore,managescore,stationscore,avgscore)
			VALUES(workid,workname,CEILING(companyscore),CEILING(managescore),CEILING(stationscore),CEILING(@AVGScore));
			
	END LOOP	myLoop;
CLOSE cr;

SELECT * FROM `#TEMP_MANUALCHECK5`;

END;
CALL proc_{0}();
DROP PROCEDURE IF EXISTS proc_{0};", proc);

            // The cursor walks #TEMP_MANUALCHECK4 one worker at a time. It averages only the level
            // scores above 0, then rounds each score and the average up to whole numbers in
            // #TEMP_MANUALCHECK5. Example: companyscore 80.5, managescore 0 and stationscore 91
            // give @n = 2 and 171.5 / 2 = 85.75, stored as 81, 0, 91 and 86. A worker whose three
            // scores are all 0 gets avgscore 0. Tables[0] holds those rows.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }
        #endregion

        #region ManualCheckTask
        /// <summary>
        /// The model must be an NDBQuery_ManualCheckTask, or the cast throws. The query runs on its
        /// own connection and returns the whole task row for each match.
        /// </summary>
        public DataTable SelectCheckTask(NDBQuery_Model _ManualTask)
        {
            NDBQuery_ManualCheckTask _hmodel = (NDBQuery_ManualCheckTask)_ManualTask;

            MySqlParameter[] parameters = {
                    new MySqlParameter("@OnlyKey", _hmodel.OnlyKey),
                    new MySqlParameter("@WorkID", _hmodel.WorkID),
                    new MySqlParameter("@WorkName", _hmodel.WorkName),
                    new MySqlParameter("@Station", _hmodel.Station),
                    new MySqlParameter("@cCode", _hmodel.cCode),
                    new MySqlParameter("@cYear", _hmodel.cYear),
                    new MySqlParameter("@cMonth", _hmodel.cMonth),
                    new MySqlParameter("@cTurn", _hmodel.cTurn),
                    new MySqlParameter("@CheckManID", _hmodel.CheckManID),
                    new MySqlParameter("@HandoutManID", _hmodel.HandoutManID),
                    new MySqlParameter("@Status", _hmodel.Status)
                    };

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format("select * from {0} ", ConnectionString.TABManualCheckTask));

            string strWhere = string.Empty;
            // Each non-empty string filter adds an equality joined with AND, as in SelectMain.
            if (!string.IsNullOrEmpty(_hmodel.WorkID))
            {
                strWhere += " WorkID = @WorkID";
            }
            if (!string.IsNullOrEmpty(_hmodel.WorkName))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  WorkName = @WorkName";
            }
            if (!string.IsNullOrEmpty(_hmodel.Station))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  Station = @Station";
            }
            if (!string.IsNullOrEmpty(_hmodel.cCode))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cCode = @cCode";
            }
            if (!string.IsNullOrEmpty(_hmodel.cYear))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cYear = @cYear";
            }
            if (!string.IsNullOrEmpty(_hmodel.cMonth))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cMonth = @cMonth";
            }
            if (!string.IsNullOrEmpty(_hmodel.cTurn))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cTurn = @cTurn";
            }
            if (strWhere.Length > 0)
                strWhere += " AND ";
            // The ID clause is always added, so the query always has a WHERE. A row passes when it
            // matches either ID, and an empty ID makes its half true for every row, so both IDs
            // must be non-empty to narrow the result.
            strWhere += " ((CheckManID=@CheckManID or @CheckManID='')  or (HandoutManID=@HandoutManID or @HandoutManID=''))";

            if (!string.IsNullOrEmpty(_hmodel.Status))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " Status = @Status";
            }
            // OnlyKey uses -1 to mean no filter; any other value is matched exactly.
            if (_hmodel.OnlyKey != -1)
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " OnlyKey = @OnlyKey";
            }
            if (strWhere.Length > 0)
                strSql.Append(" WHERE ").Append(strWhere);

            // Runs on its own connection, outside any caller transaction.
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// Replaces the task for this cCode and CheckManID on the caller's transaction. HandoutTime
        /// and CheckTime come from the model, not from the server clock.
        /// </summary>
        public bool InsertCheckTask(NDBRecord_Model _ManualTask, DbTransaction tran)
        {
            NDBRecord_ManualCheckTask _model = (NDBRecord_ManualCheckTask)_ManualTask;

            MySqlParameter[] parameters = {
                                              new MySqlParameter("@WorkID", _model.WorkID),
                                              new MySqlParameter("@WorkName", _model.WorkName),
                                              new MySqlParameter("@cTurn", _model.cTurn),
                                              new MySqlParameter("@Station", _model.Station),
                                              new MySqlParameter("@cCode", _model.cCode),
                                              new MySqlParameter("@cYear", _model.cYear),
                                              new MySqlParameter("@cMonth", _model.cMonth),
                                              new MySqlParameter("@CheckManID", _model.CheckManID),
                                              new MySqlParameter("@CheckMan", _model.CheckMan),
                                              new MySqlParameter("@HandoutManID", _model.HandoutManID),
                                              new MySqlParameter("@HandoutMan", _model.HandoutMan),
                                              new MySqlParameter("@HandoutTime", _model.HandoutTime),
                                              new MySqlParameter("@CheckTime", _model.CheckTime),
                                              new MySqlParameter("@Memo", _model.Memo),
                                              new MySqlParameter("@Status", _model.Status)
                                          };
            StringBuilder strSql = new StringBuilder();
            // The delete clears any existing task for the same code and checker before the insert,
            // so that pair keeps a single row. Other tasks with the same code but another checker
            // are left alone.
            strSql.Append(string.Format(@"
                                delete from {0} where cCode=@cCode and CheckManID=@CheckManID;
                                Insert into {0} (WorkID,WorkName,Station,cCode,cYear,cMonth,cTurn,CheckManID,CheckMan,HandoutManID,HandoutMan,HandoutTime,CheckTime,Memo,Status)
                                values(@WorkID,@WorkName,@Station,@cCode,@cYear,@cMonth,@cTurn,@CheckManID,@CheckMan,@HandoutManID,@HandoutMan,@HandoutTime,@CheckTime,@Memo,@Status);
                                ", ConnectionString.TABManualCheckTask));
            // The insert affects one row, so a batch that completes returns true.
            return SqlHelper.ExecuteNonQuery((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters) > 0;
        }


        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="_NDBQuery_Model"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model, DbTransaction tran)
        {
            // Marks the matching tasks as checked and stamps CheckTime with the server's NOW(), on
            // the caller's transaction. The status written is always the fixed literal that
            // SelectManualReport filters on. The model's Status is bound as a parameter but not
            // named in the text, so it has no effect here.
            NDBQuery_ManualCheckTask _model = (NDBQuery_ManualCheckTask)_NDBQuery_Model;

            MySqlParameter[] parameters = {
                                              new MySqlParameter("@OnlyKey", _model.OnlyKey),
                                              new MySqlParameter("@WorkID", _model.WorkID),
                                              new MySqlParameter("@WorkName", _model.WorkName),
                                              new MySqlParameter("@Station", _model.Station),
                                              new MySqlParameter("@cCode", _model.cCode),
                                              new MySqlParameter("@cYear", _model.cYear),
                                              new MySqlParameter("@cMonth", _model.cMonth),
                                              new MySqlParameter("@cTurn", _model.cTurn),
                                              new MySqlParameter("@CheckManID", _model.CheckManID),
                                              new MySqlParameter("@HandoutManID", _model.HandoutManID),
                                              new MySqlParameter("@Status", _model.Status)
                                          };

            StringBuilder strSql = new StringBuilder();
            strSql.Append(string.Format(@"update {0} set Status='已考核' ,CheckTime=NOW() ", ConnectionString.TABManualCheckTask));

            // Empty strings and OnlyKey -1 mean no filter; the rest are joined with AND. When
            // every filter is empty, no WHERE is added and every task row is updated.
            string strWhere = string.Empty;
            if (!string.IsNullOrEmpty(_model.WorkID))
            {
                strWhere += " WorkID = @WorkID";
            }
            if (!string.IsNullOrEmpty(_model.WorkName))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  WorkName = @WorkName";
            }
            if (!string.IsNullOrEmpty(_model.Station))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  Station = @Station";
            }
            if (!string.IsNullOrEmpty(_model.cCode))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cCode = @cCode";
            }
            if (!string.IsNullOrEmpty(_model.cYear))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cYear = @cYear";
            }
            if (!string.IsNullOrEmpty(_model.cMonth))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cMonth = @cMonth";
            }
            if (!string.IsNullOrEmpty(_model.cTurn))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += "  cTurn = @cTurn";
            }
            if (!string.IsNullOrEmpty(_model.CheckManID))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " CheckManID = @CheckManID";
            }
            if (!string.IsNullOrEmpty(_model.HandoutManID))
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " HandoutManID = @HandoutManID";
            }
            if (_model.OnlyKey != -1)
            {
                if (strWhere.Length > 0)
                    strWhere += " AND ";
                strWhere += " OnlyKey = @OnlyKey";
            }
            if (strWhere.Length > 0)
                strSql.Append(" WHERE ").Append(strWhere);

            // True when the server reports at least one affected row.
            return SqlHelper.ExecuteNonQuery((MySqlTransaction)tran, CommandType.Text, strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// Reads one row from a per-worker table named ConnectionString.check_prefix followed by
        /// workID, quoted by QuoteIdentifier so that a backtick in workID stays part of the name.
        /// key is an int formatted into the text. If no table has that name, the query fails on the
        /// server. Runs on its own connection.
        /// </summary>
        public DataTable SelectAssessDetail(string workID, int key)
        {
            string strSql = string.Format(@"select * from {0} where OnlyKey={1}", QuoteIdentifier(ConnectionString.check_prefix + workID), key);
            return SqlHelper.ExecuteDataset(ConnectionString.connectionString, CommandType.Text, strSql).Tables[0];

        }

        /// <summary>
        /// Sets Status to the model's Status value on a connection of its own, not inside a caller
        /// transaction, and leaves CheckTime unchanged. Its filters are the same as the
        /// transactional overload's; listing OnlyKey first changes only the order of the text.
        /// </summary>
        public bool UpdateCheckTaskStatus(NDBQuery_Model _NDBQuery_Model)
        {
            NDBQuery_ManualCheckTask _model = (NDBQuery_ManualCheckTask)_NDBQuery_Model;

            MySqlParameter[] parameters = {
                                              new MySqlParameter("@OnlyKey", _model.OnlyKey),
                                              new MySqlParameter("@WorkID", _model.WorkID),
                                              new MySqlParameter("@WorkName", _model.WorkName),
                                              new MySqlParameter("@Station", _model.Station),
                                              new MySqlParameter("@cCode", _model.cCode),
                                              new MySqlParameter("@cYear", _model.cYear),
                                              new MySqlParameter("@cMonth", _model.cMonth),
                                              new MySqlParameter("@cTurn", _model.cTurn),
                                              new MySqlParameter("@CheckManID", _model.CheckManID),
                                              new MySqlParameter("@HandoutManID", _model.HandoutManID),
                                              new MySqlParameter("@Status", _model.Status)
                                          };

            string strSql = string.Empty;
            strSql = string.Format(@"update {0} set Status=@Status", ConnectionString.TABManualCheckTask);

            // Each non-empty string field, and OnlyKey when it is not -1, adds one condition to
            // the list.
            List<string> whereSet = new List<string>();
            if (_model.OnlyKey != -1) whereSet.Add("OnlyKey = @OnlyKey");
            if (!string.IsNullOrEmpty(_model.WorkID)) whereSet.Add("WorkID = @WorkID");
            if (!string.IsNullOrEmpty(_model.WorkName)) whereSet.Add("WorkName = @WorkName");
            if (!string.IsNullOrEmpty(_model.Station)) whereSet.Add("Station = @Station");
            if (!string.IsNullOrEmpty(_model.cCode)) whereSet.Add("cCode = @cCode");
            if (!string.IsNullOrEmpty(_model.cYear)) whereSet.Add("cYear = @cYear");
            if (!string.IsNullOrEmpty(_model.cMonth)) whereSet.Add("cMonth = @cMonth");
            if (!string.IsNullOrEmpty(_model.cTurn)) whereSet.Add("cTurn = @cTurn");
            if (!string.IsNullOrEmpty(_model.CheckManID)) whereSet.Add("CheckManID = @CheckManID");
            if (!string.IsNullOrEmpty(_model.HandoutManID)) whereSet.Add("HandoutManID = @HandoutManID");

            string strWhere = "";
            // A single condition is used as it is; more are joined with " AND ". OnlyKey 7 with
            // cCode set gives "OnlyKey = @OnlyKey AND cCode = @cCode".
            if (whereSet.Count > 0)
            {
                if (whereSet.Count == 1)
                    strWhere = whereSet.First();
                else
                {
                    for (int i = 0; i < whereSet.Count; i++)
                    {
                        if (i == 0)
                            strWhere += whereSet[i];
                        else
                        {
                            strWhere += " AND " + whereSet[i];
                        }
                    }
                }
            }

            // With an empty list no WHERE is added, and the update sets Status on every task row.
            if (!string.IsNullOrEmpty(strWhere))
                strSql += " WHERE " + strWhere;
            whereSet.Clear();
            // True when the server reports at least one affected row.
            return SqlHelper.ExecuteNonQuery(ConnectionString.connectionString, CommandType.Text, strSql, parameters) > 0;
        }


        #endregion
    }
}
