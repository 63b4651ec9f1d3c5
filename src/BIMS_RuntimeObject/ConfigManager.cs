namespace BIMS_RuntimeObject
{
    /// <summary>
    /// 运行时配置：由调用程序在使用数据库之前设置
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// 数据库类型，取值见 DBSqlType（0 = SQL Server，1 = MySQL）
        /// </summary>
        public static ushort DBSqlType;

        /// <summary>
        /// SQL Server 版本（2012 或 2008），决定数据库文件的存放路径
        /// </summary>
        public static int SqlServerVersionFlag;

        /// <summary>
        /// 数据库用户名
        /// </summary>
        public static string SQLUser;

        /// <summary>
        /// 数据库密码
        /// </summary>
        public static string SQLPassword;
    }

    /// <summary>
    /// 数据库类型常量
    /// </summary>
    public static class DBSqlType
    {
        public const ushort SQLSERVER = 0;
        public const ushort MYSQL = 1;
    }

    /// <summary>
    /// 数据库类型枚举，与 DBSqlType 取值一致
    /// </summary>
    public enum SqlTypeEnum
    {
        SqlServer = 0,
        MySql = 1
    }
}
