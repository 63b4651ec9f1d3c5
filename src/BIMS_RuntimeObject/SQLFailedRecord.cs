/*
 * Keeps a local XML log of SQL statements that failed, along with the server, user, password,
 * database and table they were meant for, so they can be run again later. RecreateXmlDoc writes a
 * new document that holds only a declaration and an empty SQLFailedRecord root. Each AddRecord
 * call loads that file, appends one InsertRecord or ModifyRecord element and saves the whole file
 * back. The file therefore has to exist, with a root element, before the first add. Both public
 * entry points return 0 on success and 1 when any exception is raised.
 */
using System;
using System.IO;
using System.Xml;

namespace BIMS_RuntimeObject.XMLConfig
{
    /// <summary>
    /// 执行失败的SQL语句记录（本地XML文件），供以后重新执行
    /// </summary>
    public class SQLFailedRecord
    {
        /// <summary>
        /// 记录文件路径
        /// </summary>
        public static string filepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SQLFailedRecord.xml");

        /// <summary>
        /// 失败记录的公共字段
        /// </summary>
        public class Record
        {
            public string ip_sql;
            public string user_sql;
            public string pwd_sql;
            public string name_db;
            public string name_tab;
            /// <summary>
            /// Each record gets a fresh GUID when it is constructed, and that GUID is written as
            /// the guid attribute, so separately built records carry different ids.
            /// </summary>
            public string record_guid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 插入失败记录
        /// </summary>
        public class InsertRecord : Record
        {
            public string param_insert;
        }

        /// <summary>
        /// 修改失败记录
        /// </summary>
        public class ModifyRecord : Record
        {
            public string param_modify;
        }

        /// <summary>
        /// 添加插入失败记录，成功返回0
        /// </summary>
        public static int AddRecord(InsertRecord r)
        {
            return AddRecord("InsertRecord", r, r.param_insert);
        }

        /// <summary>
        /// 添加修改失败记录，成功返回0
        /// </summary>
        public static int AddRecord(ModifyRecord r)
        {
            return AddRecord("ModifyRecord", r, r.param_modify);
        }

        /// <summary>
        /// The element name comes from kind, the connection fields become attributes and the SQL
        /// text becomes the element body; null fields are written as empty strings rather than
        /// omitted.
        /// </summary>
        static int AddRecord(string kind, Record r, string sql)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filepath);
                XmlElement node = doc.CreateElement(kind);
                node.SetAttribute("guid", r.record_guid ?? "");
                node.SetAttribute("ip", r.ip_sql ?? "");
                node.SetAttribute("user", r.user_sql ?? "");
                node.SetAttribute("pwd", r.pwd_sql ?? "");
                node.SetAttribute("db", r.name_db ?? "");
                node.SetAttribute("tab", r.name_tab ?? "");
                node.InnerText = sql ?? "";
                // Appends under the root element; when the loaded file has no root,
                // DocumentElement is null, and the resulting exception becomes a return value of
                // 1.
                doc.DocumentElement.AppendChild(node);
                doc.Save(filepath);
                return 0;
            }
            catch (Exception)
            {
                // Load, parse and save errors all end here, so a missing or locked file shows up
                // only as the code 1.
                return 1;
            }
        }

        /// <summary>
        /// 重新创建空的记录文件，成功返回0
        /// </summary>
        public static int RecreateXmlDoc()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                doc.AppendChild(doc.CreateElement("SQLFailedRecord"));
                doc.Save(filepath);
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }
    }
}
