using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL.Interface
{
    /// <summary>
    /// Employees' daily reports (Belrator_Daily, one column per Model.Daily field).
    /// </summary>
    public class Daily
    {
        /// <summary>
        /// Adds one daily report; returns the rows written.
        /// </summary>
        public int Add(string DbName, Model.Daily Mod)
        {
            return DbQuery.Insert(DbName, "Belrator_Daily", Mod);
        }

        /// <summary>
        /// The daily reports matching strWhere, a condition the caller builds with its values
        /// already quoted, latest first.
        /// </summary>
        public List<Model.Daily> GetModelList(string DbName, string strWhere)
        {
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("select EmployeeID,EmployeeName,DepartmentID,DepartmentName,Theme,Time,PlanTime,Content,CustomerID,CustomerName,obligate,obligate1 from Belrator_Daily where " + strWhere + " order by Time desc").Tables[0];
            return DBUtility.SqlServerDAL.SqlHelper.ToList<Model.Daily>(dt).ToList();
        }
    }
}
