using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace DBUtility.SqlServerDAL
{
    public static class SqlHelper
    {
        /// <summary>
        /// DataTable 的每一行转为一个 T，列名与属性名相同（不分大小写）的属性取该列的值
        /// </summary>
        public static IEnumerable<T> ToList<T>(DataTable data) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow row in data.Rows)
            {
                T item = new T();
                foreach (DataColumn column in data.Columns)
                {
                    PropertyInfo property = typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    // Columns with no matching writable public property, and DBNull values, are
                    // skipped. The property keeps its default.
                    if (property == null || !property.CanWrite || row[column] == DBNull.Value)
                    {
                        continue;
                    }
                    // Convert.ChangeType cannot target Nullable<T>, so int? converts to int first.
                    // A value that cannot convert throws and ends the whole list.
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(item, Convert.ChangeType(row[column], type), null);
                }
                list.Add(item);
            }
            return list;
        }
    }
}
