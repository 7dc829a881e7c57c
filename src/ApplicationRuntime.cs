/*
 * Keeps process-wide values in one static dictionary, with Token as a string view of its "Token"
 * entry, so writes through either are seen by both.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 应用运行时
    /// </summary>
    public static class ApplicationRuntime
    {
        /// <summary>
        /// 全局变量
        /// </summary>
        public static Dictionary<string, dynamic> Environment { get; } = new Dictionary<string, dynamic>();

        /// <summary>
        /// Token，保存在全局变量中
        /// </summary>
        public static string Token
        {
            get
            {
                dynamic token;
                // A missing key leaves token null, so reading before any set returns null.
                Environment.TryGetValue("Token", out token);
                return token;
            }
            set
            {
                Environment["Token"] = value;
            }
        }
    }
}
