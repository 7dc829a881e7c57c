using Newtonsoft.Json;

namespace Common
{
    /// <summary>
    /// 表
    /// </summary>
    public class ColumnMetaNew
    {
        /// <summary>
        /// 顺序
        /// </summary>
        [JsonProperty("idx")]
        public int Idx { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [JsonProperty("dbType")]
        public string DBType { get; set; }

        /// <summary>
        /// SQL类型
        /// </summary>
        [JsonProperty("sqlType")]
        public string SQLType { get; set; }

        /// <summary>
        /// 显示大小
        /// </summary>
        [JsonProperty("displaySize")]
        public int DisplaySize { get; set; }

        /// <summary>
        /// 精度
        /// </summary>
        [JsonProperty("precision")]
        public int Precision { get; set; }

        /// <summary>
        /// 规模
        /// </summary>
        [JsonProperty("scale")]
        public int Scale { get; set; }
    }
}
