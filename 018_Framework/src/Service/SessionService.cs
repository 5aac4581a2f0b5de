using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Service
{
    /// <summary>
    /// 会话服务。客户端与服务在同一进程中，当前调用者只有一个，即本机会话。
    /// </summary>
    public class SessionService : ISessionService
    {
        private const int TIMEOUT = 30;
        private readonly string localSessionId = Guid.NewGuid().ToString();
        private readonly Dictionary<string, ISessionState> sessions = new Dictionary<string, ISessionState>();

        public ISessionState CurrentSession
        {
            get { return GetSession(localSessionId); }
        }

        public ISessionState GetSession(string sessionId)
        {
            lock (sessions)
            {
                ISessionState session;
                if (!sessions.TryGetValue(sessionId, out session))
                {
                    Hashtable values = new Hashtable();
                    values["Framework.SessionService.SessionID"] = sessionId;
                    values["Framework.SessionService.ClientAddress"] = "localhost";
                    values["Framework.SessionService.LoggingTime"] = DateTime.Now;
                    session = new SessionState(TIMEOUT, values);
                    sessions.Add(sessionId, session);
                }
                return session;
            }
        }

        public ISessionState[] GetAllSessions()
        {
            lock (sessions) return sessions.Values.ToArray();
        }
    }
}
