/*
 * Reads each JSON file named on the command line as a service result. On success it wraps the
 * table in a column-list extension and a DataTable extension, then prints a tab-separated header
 * and rows; otherwise it prints only the message.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Example
{
    /// <summary>
    /// 表格数据，按列定义生成DataTable
    /// </summary>
    public class TableExtension : DataTableMarkupExtension
    {
        /// <summary>
        /// 服务返回的表
        /// </summary>
        public JSONTableNew Table { get; set; }

        /// <summary>
        /// 生成DataTable，列名取自字段定义
        /// </summary>
        /// <returns>表格数据</returns>
        public override DataTable ProvideValue()
        {
            DataTable dataTable = new DataTable();
            foreach (ColumnMetaNew column in Table.Columns)
            {
                // Every column is typed object so any JSON value fits; a repeated column name
                // makes Add throw.
                dataTable.Columns.Add(column.Name, typeof(object));
            }
            foreach (object[] row in Table.Rows)
            {
                // Values fill columns by position: a shorter row leaves the remaining cells
                // DBNull, and a row longer than the column list makes Add throw.
                dataTable.Rows.Add(row);
            }
            return dataTable;
        }
    }

    /// <summary>
    /// 字段定义列表
    /// </summary>
    public class ColumnsExtension : CollectionMarkupExtension<ColumnMetaNew>
    {
        /// <summary>
        /// 服务返回的表
        /// </summary>
        public JSONTableNew Table { get; set; }

        /// <summary>
        /// 取得字段定义列表
        /// </summary>
        /// <returns>字段定义</returns>
        public override IList<ColumnMetaNew> ProvideValue()
        {
            return Table.Columns;
        }
    }

    /// <summary>
    /// 示例程序：读取服务返回的表并打印
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 入口
        /// </summary>
        /// <param name="args">服务返回的JSON文件</param>
        public static void Main(string[] args)
        {
            foreach (string file in args)
            {
                Result<JSONTableNew> result = JsonConvert.DeserializeObject<Result<JSONTableNew>>(File.ReadAllText(file));
                Console.WriteLine(file + ":");
                // Calling Equals on the literal keeps a missing status from throwing; the match is
                // exact and case-sensitive, so null or "Success" counts as failure.
                if (!"success".Equals(result.Status))
                {
                    Console.WriteLine(result.Message);
                    continue;
                }

                // 如同XAML一样调用ProvideValue(serviceProvider)
                IList<ColumnMetaNew> columns = (IList<ColumnMetaNew>)new ColumnsExtension { Table = result.Data }.ProvideValue(null);
                // Both extensions wrap the same result.Data, so the header and the rows describe
                // one table.
                DataTable dataTable = (DataTable)new TableExtension { Table = result.Data }.ProvideValue(null);
                Console.WriteLine(string.Join("\t", columns.Select(c => c.Name)));
                foreach (DataRow row in dataTable.Rows)
                {
                    // DBNull prints as an empty field; JSON integers arrive as long, so a row [1]
                    // prints 1.
                    Console.WriteLine(string.Join("\t", row.ItemArray));
                }
            }
        }
    }
}
