/*
 * Pairs a session id with the reflected method to be invoked for that session. Both values are set
 * once in the constructor and exposed read-only.
 */
using System.Reflection;

namespace Framework.Service
{
    /// <summary>
    /// 调度对象，保存会话标识与被调用的方法。
    /// </summary>
    public class InvokeInfo
    {
        private string sessionID;
        private MethodInfo method;

        /// <summary>
        /// <para>构建调度对象。</para>
        ///     <list type="number">
        ///         <item>会话标识</item>
        ///         <item>对象方法</item>
        ///     </list>
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="method"></param>
        public InvokeInfo(string sessionID, MethodInfo method)
        {
            // Neither argument is checked, so null values are stored as given.
            this.sessionID = sessionID;
            this.method = method;
        }

        public string SessionID
        {
            get {return sessionID; }
        }

        public MethodInfo Method
        {
            get { return method; }
        }
    }
}
