using System.Configuration;

namespace DBUtility
{
    /// <summary>
    /// 数据库连接字符串（服务器级，数据库名由调用处追加）
    /// </summary>
    public static class PubConstant
    {
        /// <summary>
        /// Web.config 中 connectionStrings 的 ConnectionString
        /// </summary>
        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString; }
        }
    }
}
