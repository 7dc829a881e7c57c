using Newtonsoft.Json;

namespace Common
{
    /// <summary>
    /// 定义JSON结构
    /// </summary>
    public class JSONTableNew
    {
        /// <summary>
        /// 字段定义
        /// </summary>
        [JsonProperty("columns")]
        public ColumnMetaNew[] Columns { get; set; }

        /// <summary>
        /// 记录
        /// </summary>
        [JsonProperty("rows")]
        public object[][] Rows { get; set; }
    }
}
