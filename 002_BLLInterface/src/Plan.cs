using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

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
            string sql = "insert into Belrator_Plan(EmployeeID,EmployeeName,DepartmentID,DepartmentName,Theme,Time,Content,CustomerID,CustomerName,obligate,obligate1)"
                + " values(@EmployeeID,@EmployeeName,@DepartmentID,@DepartmentName,@Theme,@Time,@Content,@CustomerID,@CustomerName,@obligate,@obligate1)";
            SqlParameter[] parameters = {
                new SqlParameter("@EmployeeID", Mod.EmployeeID ?? ""),
                new SqlParameter("@EmployeeName", Mod.EmployeeName ?? ""),
                new SqlParameter("@DepartmentID", Mod.DepartmentID ?? ""),
                new SqlParameter("@DepartmentName", Mod.DepartmentName ?? ""),
                new SqlParameter("@Theme", Mod.Theme ?? ""),
                new SqlParameter("@Time", Mod.Time ?? ""),
                new SqlParameter("@Content", Mod.Content ?? ""),
                new SqlParameter("@CustomerID", Mod.CustomerID ?? ""),
                new SqlParameter("@CustomerName", Mod.CustomerName ?? ""),
                new SqlParameter("@obligate", Mod.obligate ?? ""),
                new SqlParameter("@obligate1", Mod.obligate1 ?? "") };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, parameters);
        }

        /// <summary>
        /// The plans matching strWhere, a condition the caller builds with its values already
        /// quoted, latest first.
        /// </summary>
        public List<Model.Plan> GetModelList(string DbName, string strWhere)
        {
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("select EmployeeID,EmployeeName,DepartmentID,DepartmentName,Theme,Time,Content,CustomerID,CustomerName,obligate,obligate1 from Belrator_Plan where " + strWhere + " order by Time desc").Tables[0];
            List<Model.Plan> list = new List<Model.Plan>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(new Model.Plan
                {
                    EmployeeID = dr["EmployeeID"].ToString(),
                    EmployeeName = dr["EmployeeName"].ToString(),
                    DepartmentID = dr["DepartmentID"].ToString(),
                    DepartmentName = dr["DepartmentName"].ToString(),
                    Theme = dr["Theme"].ToString(),
                    Time = dr["Time"].ToString(),
                    Content = dr["Content"].ToString(),
                    CustomerID = dr["CustomerID"].ToString(),
                    CustomerName = dr["CustomerName"].ToString(),
                    obligate = dr["obligate"].ToString(),
                    obligate1 = dr["obligate1"].ToString()
                });
            }
            return list;
        }
    }
}
