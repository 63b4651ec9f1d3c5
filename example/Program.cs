using System;
using BIMS_DBA.BLL;
using BIMS_DBA.DAL;
using BIMS_DBA.Model;
using BIMS_RuntimeObject;

namespace BIMS_DBA.Example
{
    /// <summary>
    /// A calling program: sets up a MySQL database, stores two face features and reads them back.
    /// Usage: Example SERVER USER PASSWORD [DATABASE]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Example SERVER USER PASSWORD [DATABASE]");
                return 2;
            }
            string server = args[0], user = args[1], password = args[2];
            string db = args.Length > 3 ? args[3] : "bims_example";

            ConfigManager.DBSqlType = DBSqlType.MYSQL;
            ConfigManager.SQLUser = user;
            ConfigManager.SQLPassword = password;

            // CreateDB refuses a database that exists; GetConnectionString then just connects.
            ConnectionString.CreateDB(server, user, password, db);
            if (ConnectionString.GetConnectionString(server, db, user, password) != 0)
            {
                Console.Error.WriteLine("cannot reach database " + db);
                return 1;
            }
            ConnectionString.CreateTable(db);

            string conn = ConnectionString.connectionString;
            Store(new NDBRecord_FaceInfo { EmployeeId = "E1001", EmployeeName = "Zhang San", FeatureData = new byte[128] }, conn);
            Store(new NDBRecord_FaceInfo { EmployeeId = "E1002", EmployeeName = "Li Si", FeatureData = new byte[256] }, conn);

            foreach (NDBRecord_FaceInfo face in FaceRecognitionBLL.GetAllFeature(conn))
            {
                Console.WriteLine("key {0}  employee {1}  feature {2} bytes", face.OnlyKey, face.EmployeeId, face.FeatureData.Length);
            }
            return 0;
        }

        /// <summary>
        /// Stores a feature unless the employee has one already, so that a second run adds nothing.
        /// </summary>
        static void Store(NDBRecord_FaceInfo face, string conn)
        {
            if (FaceRecognitionBLL.GetEmFeature(new NDBQuery_FaceInfo { EmployeeId = face.EmployeeId }, conn) == null)
            {
                FaceRecognitionBLL.InsertFaceInfo(face, conn);
            }
        }
    }
}
