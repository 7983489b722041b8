using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility
{
    /// <summary>
    /// 数据访问类（SQL Server），每个帐套数据库一个实例，由 SQLDBManger.getDbHelper 创建
    /// </summary>
    public class DbHelperSQL
    {
        /// <summary>
        /// 数据库连接字符串（PubConstant.ConnectionString + "; database=" + 数据库名）
        /// </summary>
        public string connectionString;

        #region 执行SQL语句

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public int ExecuteSql(string SQLString)
        {
            // Null means no parameters are attached.
            return ExecuteSql(SQLString, null);
        }

        /// <summary>
        /// 执行带参数的SQL语句，返回影响的记录数
        /// </summary>
        public int ExecuteSql(string SQLString, SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(SQLString, connection))
            {
                if (cmdParms != null)
                {
                    // The caller's SqlParameter objects themselves are attached, not copies; a
                    // parameter can belong to only one command's collection at a time.
                    cmd.Parameters.AddRange(cmdParms);
                }
                connection.Open();
                int rows = cmd.ExecuteNonQuery();
                // Detaches the parameters so the caller can add them to another command; reached
                // only when the statement did not throw.
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// 执行一条带图像字段（@image）的SQL语句，返回影响的记录数
        /// </summary>
        public int Write(string strSQL, byte[] fs)
        {
            // The SQL text must refer to the value as @image.
            SqlParameter myParameter = new SqlParameter("@image", SqlDbType.Image);
            myParameter.Value = fs;
            return ExecuteSql(strSQL, new SqlParameter[] { myParameter });
        }

        /// <summary>
        /// 执行查询，返回第一行第一列（object）
        /// </summary>
        public object GetFirstCell(string SQLString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(SQLString, connection))
            {
                connection.Open();
                // Null when the query returns no row; DBNull when the first cell is NULL.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行查询，返回第一行指定列的文本；无记录时返回空字符串
        /// </summary>
        public string sqltoname(string SQLString, int column)
        {
            // Tables[0] is the "ds" table that Query fills; column is a zero-based index, and a
            // NULL cell also gives "".
            DataTable dt = Query(SQLString).Tables[0];
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            return dt.Rows[0][column].ToString();
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public DataSet Query(string SQLString)
        {
            // An empty array rather than null, because the overload below passes it straight to
            // AddRange.
            return Query(SQLString, new SqlParameter[0]);
        }

        /// <summary>
        /// 执行带参数的查询语句，返回DataSet
        /// </summary>
        public DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            DataSet ds = new DataSet();
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlDataAdapter command = new SqlDataAdapter(SQLString, connection))
            {
                // cmdParms must not be null; an explicit null reaches AddRange.
                command.SelectCommand.Parameters.AddRange(cmdParms);
                connection.Open();
                // The connection is already open, so Fill leaves it open until the using block
                // closes it.
                command.Fill(ds, "ds");
                command.SelectCommand.Parameters.Clear();
            }
            return ds;
        }

        /// <summary>
        /// 执行查询语句，结果填入 dt 并返回
        /// </summary>
        public DataTable sql_table(string SQLString, DataTable dt)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlDataAdapter command = new SqlDataAdapter(SQLString, connection))
            {
                connection.Open();
                // Rows are added to those dt already holds; pass a new table for a fresh result.
                command.Fill(dt);
            }
            return dt;
        }

        #endregion

        #region 存储过程

        /// <summary>
        /// 执行存储过程，执行完成返回 true
        /// </summary>
        public bool IsRunProcedure(string storedProcName, IDataParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(storedProcName, connection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // parameters must not be null; an empty array runs the procedure without
                // parameters.
                foreach (IDataParameter parameter in parameters)
                {
                    cmd.Parameters.Add(parameter);
                }
                connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                // Always true when reached; a SQL error propagates as an exception instead of
                // giving false.
                return true;
            }
        }

        /// <summary>
        /// 执行存储过程（字典的键为参数名，不带 @），执行完成返回 true
        /// </summary>
        public bool sql_table_runfz(string storedProcName, Dictionary<string, object> parameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand cmd = BuildProcCommand(storedProcName, connection, parameters))
            {
                connection.Open();
                // The command is built fresh on every call, so no parameter clearing is needed.
                cmd.ExecuteNonQuery();
                return true;
            }
        }

        /// <summary>
        /// Same as sql_table_runfz.
        /// </summary>
        public bool sql_table_runfzz(string storedProcName, Dictionary<string, object> parameters)
        {
            return sql_table_runfz(storedProcName, parameters);
        }

        public bool sql_table_runfzzbar(string storedProcName, Dictionary<string, object> parameters)
        {
            return sql_table_runfz(storedProcName, parameters);
        }

        /// <summary>
        /// Same as sql_table_runfz, with its result dropped.
        /// </summary>
        public void sql_table_run80U(string storedProcName, Dictionary<string, object> parameters)
        {
            sql_table_runfz(storedProcName, parameters);
        }

        /// <summary>
        /// 执行存储过程（字典的键为参数名，不带 @），结果集填入 dt 并返回
        /// </summary>
        public DataTable sql_table_erp(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        /// <summary>
        /// This and the following sql_table_* overloads up to sql_table_fzUpdate all run ProcTable
        /// with no output parameters, as sql_table_erp does.
        /// </summary>
        public DataTable sql_table_erpfz(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_erpfzNET(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_erpfzyaohuo(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fzye(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_cz(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fzban(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fznet(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fznet92(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fznet93(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fzpj(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fzpu(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fzBanUpdate(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fznetUpdate(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        public DataTable sql_table_fzUpdate(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters);
        }

        /// <summary>
        /// 新增往来单位（FzInsertB），上级编号 parid 作为参数 @Parid 传入
        /// </summary>
        public DataTable sql_table_fz(string storedProcName, DataTable dt, Dictionary<string, object> parameters, string parid)
        {
            // Copied so the caller's dictionary is left unchanged; the indexer replaces an
            // existing "Parid" entry rather than throwing as Add would.
            Dictionary<string, object> dic = new Dictionary<string, object>(parameters);
            dic["Parid"] = parid;
            return ProcTable(storedProcName, dt, dic);
        }

        /// <summary>
        /// 取单据编号：BillCode 为输出参数
        /// </summary>
        public DataTable sql_table_GetBillCode(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            // "BillCode" must also be a key of parameters: ProcTable looks that parameter up by
            // name and makes it input-output.
            return ProcTable(storedProcName, dt, parameters, "BillCode");
        }

        /// <summary>
        /// 取基本信息的 UpdateTag：UpdateTag 为输出参数
        /// </summary>
        public DataTable sql_table_updatebtype(string storedProcName, DataTable dt, Dictionary<string, object> parameters)
        {
            return ProcTable(storedProcName, dt, parameters, "UpdateTag");
        }

        /// <summary>
        /// 执行存储过程，结果集填入 dt；过程没有返回记录时，输出参数的值作为一行填入 dt
        /// </summary>
        private DataTable ProcTable(string storedProcName, DataTable dt, Dictionary<string, object> parameters, params string[] outputs)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand cmd = BuildProcCommand(storedProcName, connection, parameters))
            {
                foreach (string name in outputs)
                {
                    // The name must be among the parameters BuildProcCommand added; the indexer
                    // throws when it is missing.
                    SqlParameter p = cmd.Parameters["@" + name];
                    p.Direction = ParameterDirection.InputOutput;
                    // A fixed size so the returned text is not limited to the length of the value
                    // sent in; up to 4000 characters come back.
                    p.Size = 4000;
                }
                // The output values are read only after Fill has finished with every result set.
                connection.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                {
                    adapter.Fill(dt);
                }
                // Output values go into dt only when the procedure returned no row; when it
                // returned rows, dt holds the result set alone.
                if (outputs.Length > 0 && dt.Rows.Count == 0)
                {
                    foreach (string name in outputs)
                    {
                        // Fill may already have added the column from the result schema even with
                        // zero rows, and adding it twice would throw.
                        if (!dt.Columns.Contains(name))
                        {
                            dt.Columns.Add(name);
                        }
                    }
                    // One row: the output columns get the parameter values (DBNull stays DBNull);
                    // all other columns are left unset.
                    DataRow row = dt.NewRow();
                    foreach (string name in outputs)
                    {
                        row[name] = cmd.Parameters["@" + name].Value;
                    }
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }

        private static SqlCommand BuildProcCommand(string storedProcName, SqlConnection connection, Dictionary<string, object> parameters)
        {
            SqlCommand cmd = new SqlCommand(storedProcName, connection);
            cmd.CommandType = CommandType.StoredProcedure;
            // Keys are names without "@"; an empty dictionary calls the procedure with no
            // parameters. AddWithValue takes each SQL type from the value's .NET type.
            foreach (KeyValuePair<string, object> item in parameters)
            {
                // Null is sent as DBNull so the procedure receives SQL NULL rather than treating
                // the parameter as not supplied.
                cmd.Parameters.AddWithValue("@" + item.Key, item.Value ?? DBNull.Value);
            }
            return cmd;
        }

        #endregion
    }
}
