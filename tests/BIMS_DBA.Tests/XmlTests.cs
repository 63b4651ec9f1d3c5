/*
 * Tests the ReadWriteXml helpers and the failed-SQL record file against real files in a fresh
 * temporary folder per test. Config tests go through the shared static ReadWriteXml.filepath,
 * while the XPath tests pass explicit paths. Tests that change a static filepath save it first and
 * restore it in finally, so code that runs later sees the old path. Because these statics are
 * shared, the assembly attribute in TestDb turns off parallel test runs.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BIMS_DBA.DAL;
using BIMS_DBA.Helper;
using BIMS_RuntimeObject;
using BIMS_RuntimeObject.XMLConfig;
using Xunit;

namespace BIMS_DBA.Tests
{
    public class XmlTests
    {
        /// <summary>
        /// Gives each test an empty folder under the temp path's bims_s_xml folder, so
        /// Dir("config") returns that folder's config subfolder. Leftovers from a former run are
        /// deleted recursively first, which the no-file checks below rely on.
        /// </summary>
        static string Dir(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "bims_s_xml", name);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ConfigNodesAreReadAndChangedThroughFilepath()
        {
            string dir = Dir("config");
            // Kept so finally can put the static path back; without it later tests would read and
            // write the temporary folder.
            string saved = ReadWriteXml.filepath;
            // The same form as the default: folder, backslash, file name.
            ReadWriteXml.filepath = dir + @"\EmployeeConfig.xml";
            try
            {
                // The folder was just emptied, so no config can exist before CreateConfig.
                Assert.False(ReadWriteXml.IsHasFile());
                Assert.True(ReadWriteXml.CreateConfig(ReadWriteXml.filepath));
                Assert.True(ReadWriteXml.IsHasFile());
                // A newly created config has a serverip node with no text, which reads as empty
                // rather than missing.
                Assert.Equal("", ReadWriteXml.ReadXml("Config/serverip"));

                Assert.True(ReadWriteXml.NotityXml("Config/serverip", "10.0.0.5"));
                Assert.True(ReadWriteXml.NotityXml("Config/downloadroot", "下载目录"));

                Assert.Equal("10.0.0.5", ReadWriteXml.ReadXml("Config/serverip"));
                Assert.Equal("下载目录", ReadWriteXml.ReadXml("Config/downloadroot"));
                // Compares raw bytes to show the Chinese text was written in GB2312. Both byte
                // arrays are joined as comma-separated decimals so Contains can find the sequence
                // inside the file.
                byte[] gb2312 = Encoding.GetEncoding("GB2312").GetBytes("下载目录");
                // Single also asserts the folder holds exactly one file, the config.
                byte[] file = File.ReadAllBytes(Directory.GetFiles(dir).Single());
                Assert.Contains(string.Join(",", gb2312), string.Join(",", file));

                // A missing node reads as empty and cannot be changed.
                Assert.Equal("", ReadWriteXml.ReadXml("Config/nothere"));
                Assert.False(ReadWriteXml.NotityXml("Config/nothere", "x"));
            }
            finally
            {
                ReadWriteXml.filepath = saved;
            }
        }

        [Fact]
        public void ConfigFilesAreCreatedAndChangedThroughAnExplicitPath()
        {
            string dir = Dir("explicit");
            string log = Path.Combine(dir, "VersionLog.xml"), prop = Path.Combine(dir, "Property.xml");

            Assert.True(ReadWriteXml.CreateXml(log));
            Assert.True(ReadWriteXml.CreatePropertyConfig(prop));
            // Adds Station with S1 under /Config, which the explicit-path NotityXml on the next
            // line then overwrites.
            Assert.True(ReadWriteXml.CreateOrUpdateXmlNodeByXPath(prop, "/Config", "Station", "S1"));
            Assert.True(ReadWriteXml.NotityXml("/Config/Station", "收费站", prop));
            // A missing file makes NotityXml return false rather than throw.
            Assert.False(ReadWriteXml.NotityXml("/Config/Station", "x", Path.Combine(dir, "missing.xml")));

            Assert.Equal("VersionLog", ReadWriteXml.GetXmlNodeByXpath(log, "/*").Name);
            Assert.Equal("收费站", ReadWriteXml.GetXmlNodeByXpath(prop, "/Config/Station").InnerText);
            // "/" selects the document node, whose first child is the XML declaration carrying the
            // encoding.
            Assert.Equal("GB2312", ((XmlDeclaration)ReadWriteXml.GetXmlNodeByXpath(prop, "/").FirstChild).Encoding);
        }

        [Fact]
        public void XpathHelpersBuildReadAndPruneADocument()
        {
            string path = Path.Combine(Dir("xpath"), "Cameras.xml");
            Assert.True(ReadWriteXml.CreateXmlDocument(path, "Config", "1.0", "GB2312", "yes"));
            // Each call appends a Camera whose inner XML is an IP child and whose id attribute is
            // given, giving cameras 1 and 2.
            Assert.True(ReadWriteXml.CreateXmlNodeByXPath(path, "/Config", null, null, "Camera", "<IP>10.0.0.1</IP>", "id", "1"));
            Assert.True(ReadWriteXml.CreateXmlNodeByXPath(path, "/Config", null, null, "Camera", "<IP>10.0.0.2</IP>", "id", "2"));
            // The attribute filter picks the second camera only.
            Assert.True(ReadWriteXml.CreateXmlNodeByXPath(path, "/Config/Camera", "id", "2", "Road", "3", null, null));
            // An existing child is updated whatever its case; a new one is added.
            Assert.True(ReadWriteXml.CreateOrUpdateXmlNodeByXPath(path, "/Config/Camera[@id='1']", "ip", "10.0.0.9"));
            Assert.True(ReadWriteXml.CreateOrUpdateXmlNodeByXPath(path, "/Config/Camera[@id='1']", "Name", "东门"));
            // A missing node is created under the path before "//"; an existing attribute is updated.
            Assert.True(ReadWriteXml.CreatePropertyAttribute(path, "/Config//Server", "Server", "Port", "8080"));
            // "port" matches the Port attribute created just above despite its case, so Port
            // becomes 9090 and no second attribute is added.
            Assert.True(ReadWriteXml.CreatePropertyAttribute(path, "/Config//Server", "Server", "port", "9090"));
            Assert.True(ReadWriteXml.CreatePropertyAttribute(path, "/Config//Server", "Server", "Host", "srv"));

            // Only the two cameras exist; the Server node added above is not a Camera.
            Assert.Equal(2, ReadWriteXml.GetXmlNodeListByXpath(path, "/Config/Camera").Count);
            Assert.Equal(new[] { "10.0.0.9", "东门" }, ReadWriteXml.GetXmlChildNodeListByXpath(path, "/Config/Camera[@id='1']").Cast<XmlNode>().Select(n => n.InnerText));
            // Camera 2 holds its original IP plus the Road child added by the attribute-filtered
            // call.
            Assert.Equal(new[] { "10.0.0.2", "3" }, ReadWriteXml.GetXmlChildNodeListByXpath(path, "/Config/Camera[@id='2']").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal("9090", ReadWriteXml.GetXmlAttribute(path, "/Config/Server", "Port").Value);
            Assert.Equal("srv", ReadWriteXml.GetXmlNodeByXpath(path, "/Config/Server").Attributes["Host"].Value);

            // "PORT" removes Port regardless of case, leaving Host as the only attribute.
            Assert.True(ReadWriteXml.DeleteXmlAttributeByXPath(path, "/Config/Server", "PORT"));
            Assert.Equal(new[] { "Host" }, ReadWriteXml.GetXmlNodeByXpath(path, "/Config/Server").Attributes.Cast<XmlAttribute>().Select(a => a.Name));
            Assert.True(ReadWriteXml.DeleteAllXmlAttributeByXPath(path, "/Config/Camera[@id='2']"));
            // With its attributes gone, camera 2 is found by position rather than by id, and the
            // missing id reads as null.
            Assert.Null(ReadWriteXml.GetXmlAttribute(path, "/Config/Camera[2]", "id"));
            Assert.True(ReadWriteXml.DeleteXmlNodeByXPath(path, "/Config/Camera[@id='1']"));
            Assert.Equal("10.0.0.23", ReadWriteXml.GetXmlNodeByXpath(path, "/Config/Camera").InnerText);
        }

        [Fact]
        public void XpathReadersGiveNullForAMissingFileOrNode()
        {
            // path gets a real config, so the missing-node cases run against an existing file.
            string dir = Dir("missing"), missing = Path.Combine(dir, "none.xml"), path = Path.Combine(dir, "c.xml");
            ReadWriteXml.CreateConfig(path);

            Assert.Null(ReadWriteXml.GetXmlNodeByXpath(missing, "/Config"));
            Assert.Null(ReadWriteXml.GetXmlNodeListByXpath(missing, "/Config"));
            Assert.Null(ReadWriteXml.GetXmlChildNodeListByXpath(missing, "/Config"));
            // A missing node under an existing file gives null, not an empty list.
            Assert.Null(ReadWriteXml.GetXmlChildNodeListByXpath(path, "/Config/none"));
            Assert.Null(ReadWriteXml.GetXmlAttribute(path, "/Config/none", "id"));
            // Unlike the readers, creating a node in a missing file throws.
            Assert.ThrowsAny<System.Exception>(() => ReadWriteXml.CreateXmlNodeByXPath(missing, "/Config", null, null, "a", "b", null, null));
        }

        [Fact]
        public void FailedStatementsLandInTheRecordFileWhichIsRecreatedWhenDamaged()
        {
            string saved = SQLFailedRecord.filepath;
            SQLFailedRecord.filepath = Path.Combine(Dir("failed"), "SQLFailedRecord.xml");
            // A cut-off document, so the first save finds the record file unreadable and has to
            // rebuild it.
            File.WriteAllText(SQLFailedRecord.filepath, "<SQLFailedRecord><Insert");
            // Records carry user and pwd from ConfigManager; setting them here fixes what the
            // comparison below expects.
            ConfigManager.SQLUser = TestDb.User;
            ConfigManager.SQLPassword = TestDb.Password;
            try
            {
                // The insert record keeps the guid passed in, while the modify call passes none
                // and still gets a non-empty guid.
                PublicDBHelp.saveResult2DT_Insert_Failed("10.0.0.1", "db1", "EmployeeDetails", "INSERT INTO EmployeeDetails VALUES (1)", "g1");
                PublicDBHelp.saveResult2DT_Modify_Failed("10.0.0.2", "db2", "DutyInfo", "UPDATE DutyInfo SET Desc='x'");

                var doc = new XmlDocument();
                doc.Load(SQLFailedRecord.filepath);
                // Only the two new records remain, in the order they were written, which shows the
                // damaged content was discarded.
                var records = doc.DocumentElement.ChildNodes.Cast<XmlElement>().ToList();
                Assert.Equal(new[] { "InsertRecord", "ModifyRecord" }, records.Select(r => r.Name));
                Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, records.Select(r => r.GetAttribute("ip")));
                Assert.Equal(new[] { "db1", "db2" }, records.Select(r => r.GetAttribute("db")));
                Assert.Equal(new[] { "EmployeeDetails", "DutyInfo" }, records.Select(r => r.GetAttribute("tab")));
                Assert.Equal(new[] { "INSERT INTO EmployeeDetails VALUES (1)", "UPDATE DutyInfo SET Desc='x'" }, records.Select(r => r.InnerText));
                Assert.All(records, r => Assert.Equal(TestDb.User + "/" + TestDb.Password, r.GetAttribute("user") + "/" + r.GetAttribute("pwd")));
                Assert.Equal("g1", records[0].GetAttribute("guid"));
                Assert.NotEqual("", records[1].GetAttribute("guid"));

                // When the file cannot be rebuilt either, the record is dropped without an error.
                SQLFailedRecord.filepath = Path.Combine(Path.GetTempPath(), "bims_s_xml", "nodir", "x.xml");
                // The nodir folder is not created here, so the file cannot be written.
                PublicDBHelp.saveResult2DT_Insert_Failed("10.0.0.1", "db1", "t", "sql");
                Assert.False(File.Exists(SQLFailedRecord.filepath));
            }
            finally
            {
                // Restores the default record path for any code that runs afterwards.
                SQLFailedRecord.filepath = saved;
            }
        }
    }
}
