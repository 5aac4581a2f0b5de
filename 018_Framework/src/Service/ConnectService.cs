/*
 * Stores and reads connection details in session state kept by the session service.
 * RegisterConnect writes the number, user number and user name under fixed keys of a session, and
 * GetConnect reads the same keys back into a ConnectInfo. GetConnects scans every session and
 * builds a text listing of those that match a number. The logger is created once in the
 * constructor and is used only when a session fails while being listed.
 */
using System;
using Framework.Service;

namespace Framework.Service
{
    /// <summary>
    /// 数据库连接接口的实现。
    /// <para>需要加到IoC容器。<br />
    /// 由于是应用于远程调用，需要实现一个无参的构造函数，需要有序列化的能力。
    /// </para>
    /// </summary>
    [Serializable]
    public class ConnectService : IConnectService
    {
        private ILogger logger;
        private ISessionService sessionService;

        /// <summary>
        /// Both dependencies are passed in; the logger is created with the path Framework/Connect.
        /// </summary>
        public ConnectService(ILoggerFactory log, ISessionService sessionService)
        {
            this.sessionService = sessionService;
            logger = log.CreateLogger<ConnectService>("Framework/Connect");
        }

        /// <summary>
        /// 获得会话对应的连接信息
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public ConnectInfo GetConnect(string sessionId)
        {
            // Reads the keys that RegisterConnect writes and turns each value into a string with
            // ToString.
            ISessionState sessionState = sessionService.GetSession(sessionId);
            return new ConnectInfo(sessionId, sessionState["DATABASE_NAME"].ToString(),
               sessionState["OPERATOR_NUMBER"].ToString(), sessionState["OPERATOR_NAME"].ToString());
        }
        /// <summary>
        /// 获得指定帐套的连接信息，帐套标识为空时返回所有连接。
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public string GetConnects(string number)
        {
            string objJSONFormat = "\"{0}\":\"{1}\",";
            string message = string.Empty;
            int index = 0;
            ISessionState[] sessionStates = sessionService.GetAllSessions();
            foreach (ISessionState sessionState in sessionStates)
            {
                try
                {
                    // A null or empty number matches every session; otherwise only sessions whose
                    // DATABASE_NAME equals number exactly, case-sensitively, are listed.
                    if (string.IsNullOrEmpty(number) || number == sessionState["DATABASE_NAME"].ToString())
                    {
                        string objTpl = string.Format(objJSONFormat, "sessionId", sessionState["Framework.SessionService.SessionID"]);
                        objTpl += string.Format(objJSONFormat, "number", sessionState["DATABASE_NAME"]);
                        objTpl += string.Format(objJSONFormat, "userNumber", sessionState["OPERATOR_NUMBER"]);
                        objTpl += string.Format(objJSONFormat, "userName", sessionState["OPERATOR_NAME"]);
                        objTpl += string.Format(objJSONFormat, "clientAddress", sessionState["Framework.SessionService.ClientAddress"]);
                        objTpl += string.Format(objJSONFormat, "loggingTime", sessionState["Framework.SessionService.LoggingTime"]);
                        // Each match becomes an entry named con0, con1 and so on, in the order
                        // GetAllSessions returns. index counts matches only, so skipped sessions
                        // leave no gaps, and two matches give {con0:{...},con1:{...},}.
                        message += string.Format("{0}:{1}", "con" + (index++).ToString(), "{" + objTpl + "},"); ;
                    }

                }
                catch (Exception ex)
                {
                    // A session that throws while being read is logged at debug level and left
                    // out, and the scan goes on with the rest.
                    logger.Debug(ex.ToString());
                }
            }
            return "{" + message + "}";
        }

        /// <summary>
        /// 获得所有连接信息。
        /// </summary>
        /// <returns></returns>
        public string GetConnects()
        {
            // Null takes the match-all branch of the overload.
            return GetConnects(null);
        }

        public void RegisterConnect(string sessionId, string number, string userNumber, string userName)
        {
            // Overwrites any values already stored under these keys for that session.
            ISessionState sessionState = sessionService.GetSession(sessionId);
            sessionState["DATABASE_NAME"] = number;
            sessionState["OPERATOR_NAME"] = userName;
            sessionState["OPERATOR_NUMBER"] = userNumber;
        }
    }

}
