namespace DBUtility.PhoneInterface
{
    using DBUtility.DBManager;
    using System;
    using System.Data;
    using System.Text;

    public class DBBelrator_Sysdata
    {
        public DataSet GetCYList(string DbName, string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            // SysValues is aliased to SysValue, so readers of the returned table must use that
            // column name.
            builder.Append(" Select SysID,TypeClass,SysValues SysValue,ValueType, TypeName,FullName,TypeValues,Comment,xiwamaxtime " +
                " From Belrator_Sysdata    ");
            return SQLDBManger.getDbHelper(DbName).Query(builder.ToString());

        }
    }
}
