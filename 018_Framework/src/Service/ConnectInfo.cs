/*
 * Holds the four strings that describe one session's connection: session id, number, user number
 * and user name. Values come from the four-argument constructor or the property setters, and
 * ToJSONObject writes them out as a text fragment.
 */
namespace Framework.Service
{
    /// <summary>
    /// 连接对象。通过IoC容器进行管理.
    /// </summary>
    public class ConnectInfo
    {
        private string sessionId;
        private string number;
        private string userName;
        private string userNumber;

        /// <summary>
        /// Leaves all four fields null; callers fill them through the setters.
        /// </summary>
        public ConnectInfo()
        {
        }

        /// <summary>
        /// 构造有参的连接对象
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="number"></param>
        /// <param name="userNumber"></param>
        /// <param name="userName"></param>
        public ConnectInfo(string sessionId, string number, string userNumber, string userName)
        {
            this.sessionId = sessionId;
            this.number = number;
            this.userNumber = userNumber;
            this.userName = userName;
        }


        /// <summary>
        /// 会话标识
        /// </summary>
        public string SessionId
        {
            get { return sessionId; }
            set { sessionId = value; }
        }

        /// <summary>
        /// 帐套标识
        /// </summary>
        public string Number
        {
            get { return number; }
            set { number = value; }
        }

        /// <summary>
        /// <para>用户标识</para>
        /// </summary>
        public string UserNumber
        {
            get { return userNumber; }
            set { userNumber = value; }
        }

        /// <summary>
        /// <para>用户姓名</para>
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// Builds quoted name-value pairs with no enclosing braces, each followed by a comma, so
        /// the caller has to wrap the result. For example sessionId "s1", number "01", userNumber
        /// "u7" and userName "admin" give
        /// "sessionId":"s1","number":"01","userNumber":"u7","userName":"admin", including the
        /// trailing comma. A null field appears as an empty value because string.Format renders
        /// null as empty.
        /// </summary>
        public string ToJSONObject()
        {
            string message = string.Empty;
            string objJSONFormat = "\"{0}\":\"{1}\",";
            message += string.Format(objJSONFormat, "sessionId", sessionId);
            message += string.Format(objJSONFormat, "number", number);
            message += string.Format(objJSONFormat, "userNumber", userNumber);
            message += string.Format(objJSONFormat, "userName", userName);
            return message;
        }
    }
}
