/*
 * Carries the five strings given when a session is registered: session id, user name, password,
 * client IP address and key. The constructor sets all of them and they are exposed only through
 * getters, so an instance cannot change after it is built.
 */
namespace Framework.Service
{
    /// <summary>
    /// 会话注册信息的类。
    /// </summary>
    public class SessionRegisterInfo
    {
        private string sessionID;
        private string username;
        private string password;
        private string ipAddress;
        private string encryptKey;

        /// <summary>
        /// <para>构建调度对象。</para>
        ///     <list type="number">
        ///         <item>会话标识</item>
        ///         <item>用户名</item>
        ///         <item>加密的口令</item>
        ///         <item>客户端IP地址</item>
        ///         <item>密钥（不是口令）</item>
        ///     </list>
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ipAddress"></param>
        /// <param name="encryptKey"></param>
        public SessionRegisterInfo(string sessionID, string username, string password, string ipAddress, string encryptKey)
        {
            // Arguments are stored as given, with no check for null or empty values and no
            // transformation of the password or key.
            this.sessionID = sessionID;
            this.username = username;
            this.password = password;
            this.ipAddress = ipAddress;
            this.encryptKey = encryptKey;
        }

        public string SessionID
        {
            get { return sessionID; }
        }

        public string Username
        {
            get { return username; }
        }

        public string Password
        {
            get { return password; }
        }

        public string IPAddress
        {
            get { return ipAddress; }
        }

        public string EncryptKey
        {
            get { return encryptKey; }
        }
    }
}
