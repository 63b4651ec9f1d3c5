/*
 * Builds a record of a failed SQL insert or update and passes it to SQLFailedRecord.AddRecord.
 * Each record holds the target server address, database, table and the failed statement, plus the
 * SQL user and password read from ConfigManager. A nonzero result from AddRecord leads to one call
 * to SQLFailedRecord.RecreateXmlDoc and, if that returns zero, one more AddRecord call. Both
 * methods follow this path and differ only in the record type and the field that holds the
 * statement.
 */
using BIMS_DBA.Model;
using BIMS_RuntimeObject.XMLConfig;

namespace BIMS_DBA.Helper
{
    public class PublicDBHelp
    {
        /// <summary>
        /// 保存插入失败记录
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="dbname">库名</param>
        /// <param name="tabname">表名</param>
        /// <param name="sqlcmdstr">Insert语句</param>
        public static void saveResult2DT_Insert_Failed(string ip,
            string dbname,
            string tabname, string sqlcmdstr, 
            string guid = "")
        {
            SQLFailedRecord.InsertRecord record = new SQLFailedRecord.InsertRecord();
            record.ip_sql = ip;
            record.user_sql = BIMS_RuntimeObject.ConfigManager.SQLUser;
            record.pwd_sql = BIMS_RuntimeObject.ConfigManager.SQLPassword;
            record.name_db = dbname;
            record.name_tab = tabname;
            record.param_insert = sqlcmdstr;
            // A null or empty guid leaves record_guid at the record's own default; only a
            // non-empty guid replaces it.
            if (string.IsNullOrEmpty(guid) != true)
            {
                record.record_guid = guid;
            }

            // Nonzero means the add failed; the second AddRecord call below is not checked, so the
            // method returns either way.
            if (0 != SQLFailedRecord.AddRecord(record))
            {
                if (0 != SQLFailedRecord.RecreateXmlDoc())
                {
                    // If RecreateXmlDoc also returns nonzero, the record is dropped and nothing is
                    // reported to the caller.
                    return ;
                }

                SQLFailedRecord.AddRecord(record);
            }
        }

        /// <summary>
        /// 修改失败表
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="dbname">库名</param>
        /// <param name="tabname">表名</param>
        /// <param name="sqlcmdstr">Update语句</param>
        public static void saveResult2DT_Modify_Failed(string ip,
            string dbname,
            string tabname, string sqlcmdstr,
            string guid = "")
        {
            SQLFailedRecord.ModifyRecord record = new SQLFailedRecord.ModifyRecord();
            record.ip_sql = ip;
            record.user_sql = BIMS_RuntimeObject.ConfigManager.SQLUser;
            record.pwd_sql = BIMS_RuntimeObject.ConfigManager.SQLPassword;
            record.name_db = dbname;
            record.name_tab = tabname;
            // The update statement goes into param_modify, where the insert variant uses
            // param_insert.
            record.param_modify = sqlcmdstr;
            if (string.IsNullOrEmpty(guid) != true)
            {
                record.record_guid = guid;
            }

            // Same single recreate-then-retry sequence as the insert variant.
            if (0 != SQLFailedRecord.AddRecord(record))
            {
                if (0 != SQLFailedRecord.RecreateXmlDoc())
                {
                    return;
                }

                SQLFailedRecord.AddRecord(record);
            }
        }

    }
}
