/*
 * Picks the data-access classes at run time. CreateFactory reads ConfigManager.DBSqlType on every
 * call and returns a factory whose four methods build the employee, face-recognition, manual-check
 * and permission data objects, either for SQL Server or for MySQL. DBSqlType must be set before
 * the factory is created, because a factory made earlier keeps producing objects for the old
 * database type.
 */
using BIMS_DBA.Interface;
using BIMS_RuntimeObject;

namespace BIMS_DBA.DAL.Factory
{
    /// <summary>
    /// 数据层抽象工厂，按 ConfigManager.DBSqlType 选择数据库
    /// </summary>
    public abstract class AbstactFactory
    {
        /// <summary>
        /// 创建当前数据库类型的工厂
        /// </summary>
        public static AbstactFactory CreateFactory()
        {
            // Only the value 0 selects SQL Server; MYSQL and every other value fall through to the
            // MySQL factory.
            if (ConfigManager.DBSqlType == DBSqlType.SQLSERVER)
            {
                return new SqlServerFactory();
            }
            return new MySqlFactory();
        }

        /// <summary>
        /// Callers get the interface types only, so code above this layer stays the same whichever
        /// database is chosen.
        /// </summary>
        public abstract IEmployee CreateIEmployee();
        public abstract IFaceRecognition CreateIFaceRecognition();
        public abstract IManualCheck CreateIManualCheck();
        public abstract IPermission CreateIPermission();
    }

    /// <summary>
    /// SQL Server 数据层工厂
    /// </summary>
    public class SqlServerFactory : AbstactFactory
    {
        public override IEmployee CreateIEmployee() { return new SqlServer.EmployeeDAL(); }
        public override IFaceRecognition CreateIFaceRecognition() { return new SqlServer.FaceRecognitionDAL(); }
        public override IManualCheck CreateIManualCheck() { return new SqlServer.ManualCheckDAL(); }
        public override IPermission CreateIPermission() { return new SqlServer.PermissionDAL(); }
    }

    /// <summary>
    /// MySQL 数据层工厂
    /// </summary>
    public class MySqlFactory : AbstactFactory
    {
        public override IEmployee CreateIEmployee() { return new MySql.EmployeeDAL(); }
        public override IFaceRecognition CreateIFaceRecognition() { return new MySql.FaceRecognitionDAL(); }
        public override IManualCheck CreateIManualCheck() { return new MySql.ManualCheckDAL(); }
        public override IPermission CreateIPermission() { return new MySql.PermissionDAL(); }
    }
}
