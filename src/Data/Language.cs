using System.Windows;

namespace Common.Data
{
    /// <summary>
    /// 语言资源
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// 取得资源中的文本
        /// </summary>
        /// <param name="key">资源键</param>
        /// <returns>文本</returns>
        public static string Get(string key)
        {
            return Application.Current.FindResource(key).ToString();
        }
    }
}
