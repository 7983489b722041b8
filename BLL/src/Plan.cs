using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL.Interface
{
    /// <summary>
    /// Employees' work plans (Belrator_Plan, one column per Model.Plan field).
    /// </summary>
    public class Plan
    {
        /// <summary>
        /// Adds one plan; returns the rows written.
        /// </summary>
        public int Add(string DbName, Model.Plan Mod)
        {
            return DbQuery.Insert(DbName, "Belrator_Plan", Mod);
        }

        /// <summary>
        /// The plans matching strWhere, a condition the caller builds with its values already
        /// quoted, latest first.
        /// </summary>
        public List<Model.Plan> GetModelList(string DbName, string strWhere)
        {
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("select EmployeeID,EmployeeName,DepartmentID,DepartmentName,Theme,Time,Content,CustomerID,CustomerName,obligate,obligate1 from Belrator_Plan where " + strWhere + " order by Time desc").Tables[0];
            return DBUtility.SqlServerDAL.SqlHelper.ToList<Model.Plan>(dt).ToList();
        }
    }
}
