/*
 * Sends JSON POST requests to a server and turns the responses into Result objects. Query and
 * Post<T> both go through the private Post. Post first makes sure a token exists, calling GetToken
 * to log in with the account and password held in the application properties when none is found.
 * It then sends the body with that token in a TOKEN header. Each request builds a markdown-style
 * log entry with time, URL, timeout and payload, adds the response or its length and the elapsed
 * time, and writes it at debug level in a finally block. Failures inside the request show a
 * message box and yield null instead of throwing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Windows;

namespace Common
{
    /// <summary>
    /// 数据请求
    /// </summary>
    public class DataRequestNew
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger Logger { get; } = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务器路径
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="baseUrl">服务器路径</param>
        public DataRequestNew(string baseUrl)
        {
            // BaseUrl is prefixed to every relative url passed to Query and Post<T>; GetToken
            // reads its own server URL from the application resources instead.
            this.BaseUrl = baseUrl;
        }

        /// <summary>
        /// POST查询
        /// </summary>
        /// <typeparam name="R">返回数据类型</typeparam>
        /// <param name="url">URL</param>
        /// <param name="json">提交参数</param>
        /// <param name="timeout">超时设置</param>
        /// <returns>返回数据</returns>
        public Result<R> Query<R>(string url, string json, int timeout = 300000)
        {
            // printResponse is false, so the debug log records only the response length, not the
            // body.
            string result = Post(url, json, timeout, false);
            // Post returns null after a failed request, and an empty body is treated the same way,
            // so callers must check for a null Result.
            if(string.IsNullOrEmpty(result))
            {
                return null;
            }

            // Deserialization runs outside Post's try block, so malformed JSON throws to the
            // caller instead of being logged.
            return JsonConvert.DeserializeObject<Result<R>>(result);
        }

        /// <summary>
        /// 请求
        /// </summary>
        /// <param name="url">URL路径</param>
        /// <param name="json">提交字符串</param>
        /// <param name="timeout">超时设置，单位为毫秒</param>
        /// <param name="printResponse">是否打印输出内容</param>
        /// <returns>响应字符串</returns>
        private string Post(string url, string json, int timeout, bool printResponse)
        {
            // 判断Token是否取得，如果没有取得，则首先尝试取Token
            dynamic token;
            // A missing or empty "Token" entry in ApplicationRuntime.Environment triggers a login;
            // otherwise the value sent is read from ApplicationRuntime.Token.
            ApplicationRuntime.Environment.TryGetValue("Token", out token); // 尝试从全局变量中获取Token
            if (string.IsNullOrEmpty(token))
            {
                // GetToken returns null when login fails, which leaves this request without a
                // TOKEN header because of the null check below.
                string newToken = GetToken(true, 3000000);
                // Stores the new token in ApplicationRuntime.Token, the value the else branch
                // sends on later calls.
                ApplicationRuntime.Token = newToken;
                token = newToken;
            }
            else
            {
                token = ApplicationRuntime.Token;
            }

            DateTime requestTime = DateTime.Now;
            StringBuilder log = new StringBuilder();
            log.AppendLine();
            log.AppendLine("---");
            // The backslash escapes make ':' a literal colon instead of the culture's time
            // separator.
            log.AppendLine("**POST " + requestTime.ToString("yyyy\\-MM\\-dd\\ HH\\:mm\\:ss") + "** ");
            // Integer division logs the timeout in whole seconds, e.g. the default 300000 ms
            // appears as 300.
            log.AppendLine("提交内容（URL：" + url + "   超时设置：" + (timeout / 1000) + "秒）");
            log.AppendLine("```json");
            log.AppendLine(json);
            log.AppendLine("```");
            string body = string.Empty;
            // url is appended to BaseUrl by plain concatenation, so one of them must carry the
            // separating slash.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(BaseUrl + url);
            req.Accept = "application/json";
            req.ContentType = "application/json";
            req.Method = "POST";
            if (token != null)
            {
                // The token is URL-encoded as UTF-8 before going into the header, so characters
                // that are not header-safe are percent-escaped.
                req.Headers.Add("TOKEN", HttpUtility.UrlEncode(token, Encoding.GetEncoding("UTF-8")));
            }
            req.KeepAlive = true;
            // Timeout is in milliseconds and limits both GetRequestStream and GetResponse.
            req.Timeout = timeout;

            try
            {
                // With a null or empty json no body is written and ContentLength stays unset, so
                // the POST goes out without content.
                if (!string.IsNullOrEmpty(json))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(json);
                    // ContentLength must be the UTF-8 byte count, not the string length; a Chinese
                    // character usually takes three bytes.
                    req.ContentLength = bytes.Length;
                    using (Stream reqStream = req.GetRequestStream())
                    {
                        reqStream.Write(bytes, 0, bytes.Length);
                        reqStream.Close();
                    }
                }

                // GetResponse throws a WebException for non-success HTTP status codes, so server
                // errors end in the catch block rather than returning a body.
                WebResponse resp = req.GetResponse();
                Stream stream = resp.GetResponseStream();
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                if (printResponse)
                {
                    log.AppendLine("响应内容");
                    log.AppendLine("```");
                    log.AppendLine(body);
                    log.AppendLine("```");
                }
                else
                {
                    log.AppendLine("响应内容");
                    log.AppendLine("```");
                    log.AppendLine("字符串长度" + body.Length);
                    log.AppendLine("```");
                }

                return body;
            }
            catch (Exception e)
            {
                // The exception is both logged and shown to the user; the null return is what
                // callers receive.
                Logger.Error(e, "提示-请求异常");
                MessageBox.Show("提示-请求异常" + e.Message);
                return null;
            } finally
            {
                // Runs on success and on failure alike, so each request gets exactly one debug
                // entry with its elapsed time shown as minutes and seconds.
                TimeSpan span = DateTime.Now.Subtract(requestTime).Duration();
                log.AppendLine("总共耗时 " + span.ToString("mm'分'ss'秒'"));
                Logger.Debug(log);
            }
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="printResponse">打印响应</param>
        /// <param name="timeout">超时设置</param>
        /// <returns>Token</returns>
        public static string GetToken(bool printResponse, int timeout = 3000000)
        {
            // These lookups sit before the try block, so a missing resource or property throws out
            // of this method uncaught.
            string baseUrl = Application.Current.FindResource("ServiceControl.Url").ToString();
            string account = Application.Current.Properties["Account"].ToString();
            string password = Application.Current.Properties["Password"].ToString();

            DateTime requestTime = DateTime.Now;
            StringBuilder log = new StringBuilder();
            log.AppendLine();
            log.AppendLine("---");
            log.AppendLine("**POST " + requestTime.ToString("yyyy\\-MM\\-dd\\ HH\\:mm\\:ss") + "** ");
            log.AppendLine("提交内容（URL：" + baseUrl + "   超时设置：" + (timeout / 1000) + "秒）");
            log.AppendLine("```");
            // Only the account name is logged; the password is not written to this log entry.
            log.AppendLine(" 用户名" + account);
            log.AppendLine("```");
            string ret = string.Empty;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(baseUrl + "/AuthService/login");
            req.Accept = "application/json";
            req.ContentType = "application/x-www-form-urlencoded";
            req.Method = "POST";
            req.KeepAlive = true;
            req.Timeout = timeout;
            try
            {
                // 账号和密码放在请求体中提交，不出现在URL里
                byte[] bytes = Encoding.UTF8.GetBytes("account=" + Uri.EscapeDataString(account) + "&password=" + Uri.EscapeDataString(password));
                req.ContentLength = bytes.Length;
                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(bytes, 0, bytes.Length);
                }

                WebResponse resp = req.GetResponse();
                Stream stream = resp.GetResponseStream();
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    ret = reader.ReadToEnd();
                }

                if (printResponse)
                {
                    log.AppendLine("响应内容");
                    log.AppendLine("```");
                    log.AppendLine("字符串长度" + ret.Length);
                    log.AppendLine("```");
                }
                else
                {
                    log.AppendLine("响应内容");
                    log.AppendLine("```");
                    log.AppendLine("字符串长度" + ret.Length);
                    log.AppendLine("```");
                }

                Result<User> user = JsonConvert.DeserializeObject<Result<User>>(ret);
                // Only a "success" status yields a token; any other status returns null.
                if ("success".Equals(user.Status))
                {
                    return user.Data.Token;
                }

                return null;
            }
            catch (Exception e)
            {
                // Unlike Post, a login failure is shown but not sent to the error log; the finally
                // block still writes the debug entry.
                MessageBox.Show("提示-请求异常" + e.Message);
                return null;
            }
            finally
            {
                TimeSpan span = DateTime.Now.Subtract(requestTime).Duration();
                log.AppendLine("总共耗时 " + span.ToString("mm'分'ss'秒'"));
                Logger.Debug(log);
            }
        }

        /// <summary>
        /// POST查询
        /// </summary>
        /// <typeparam name="T">返回数据类型</typeparam>
        /// <param name="url">URL</param>
        /// <param name="json">提交参数</param>
        /// <param name="timeout">超时设置</param>
        /// <returns>返回数据</returns>
        public Result<T> Post<T>(string url, string json, int timeout = 300000)
        {
            string result = Post(url, json, timeout, false);
            // A null result becomes an empty string before parsing; the cast expects the response
            // to be a JSON object.
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result ?? "");
            if (jsonObj == null)
            {
                result = "";
            }

            // When the server's message equals the localized "Lang.TokenFailure" text, the cached
            // ApplicationRuntime.Token is cleared, and the response is still deserialized and
            // returned.
            if (jsonObj != null && Common.Data.Language.Get("Lang.TokenFailure").Equals(jsonObj["message"]?.ToString()))
            {
                ApplicationRuntime.Token = null;
            }
            if (result == null)
            {
                result = "";
            }
            
            // The whole response, including failure messages, becomes a Result<T>, so callers
            // inspect its status themselves.
            return JsonConvert.DeserializeObject<Result<T>>(result);
        }
    }
}
