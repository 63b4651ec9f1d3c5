/*
 * Turns each DataTable row into a new T by matching column names to writable public properties of
 * T and converting each non-null cell to that property's type. Columns without a matching property
 * and DBNull cells leave the property at its default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace BIMS_DBA.Helper
{
    /// <summary>
    /// 按列名把DataTable的每一行填充为一个实体（同名可写属性）
    /// </summary>
    public class ModelHandler<T> where T : new()
    {
        public List<T> FillModel(DataTable dt)
        {
            List<T> list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T model = new T();
                foreach (DataColumn column in dt.Columns)
                {
                    // GetProperty matches the exact, case-sensitive column name.
                    PropertyInfo property = typeof(T).GetProperty(column.ColumnName);
                    if (property == null || !property.CanWrite || row[column] == DBNull.Value)
                    {
                        continue;
                    }
                    // For an int? property the target becomes int, because Convert.ChangeType
                    // cannot convert to a Nullable type.
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(model, Convert.ChangeType(row[column], type), null);
                }
                list.Add(model);
            }
            return list;
        }
    }
}
