/*
 * Creates session states on demand under their ids and mirrors to a file, named by its id, every
 * session that carries DATABASE_NAME. GetSession hooks each new state's ValueChanged to Publish,
 * so every value change rewrites or deletes that file. GetAllSessions then merges the local
 * sessions with those read back from the files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Framework.CommunicationContext;

namespace Framework.Service
{
    /// <summary>
    /// 会话服务。客户端与服务在同一进程中，当前调用者只有一个，即本机会话。
    /// 登记了帐套连接（DATABASE_NAME）的会话写到服务器目录的 session/ 下，同一服务器目录的其他程序
    /// （Web 站点）由 GetAllSessions 读到；连接清除（RemoveAll）后文件删除。
    /// </summary>
    public class SessionService : ISessionService
    {
        private const int TIMEOUT = 30;
        /// <summary>
        /// Generated per instance, so each process's own session gets a distinct file name.
        /// </summary>
        private readonly string localSessionId = Guid.NewGuid().ToString();
        private readonly Dictionary<string, ISessionState> sessions = new Dictionary<string, ISessionState>();
        private readonly string folder = Path.Combine(DefaultHttpApplication.ServerPath, "session");

        public ISessionState CurrentSession
        {
            get { return GetSession(localSessionId); }
        }

        public ISessionState GetSession(string sessionId)
        {
            lock (sessions)
            {
                ISessionState session;
                // Unknown ids are created, not rejected; the lock keeps two threads from adding
                // the same id twice.
                if (!sessions.TryGetValue(sessionId, out session))
                {
                    Hashtable values = new Hashtable();
                    values["Framework.SessionService.SessionID"] = sessionId;
                    values["Framework.SessionService.ClientAddress"] = "localhost";
                    values["Framework.SessionService.LoggingTime"] = DateTime.Now;
                    SessionState state = new SessionState(TIMEOUT, values);
                    state.ValueChanged += delegate { Publish(sessionId, state); };
                    session = state;
                    sessions.Add(sessionId, session);
                }
                return session;
            }
        }

        public ISessionState[] GetAllSessions()
        {
            List<ISessionState> all;
            lock (sessions) all = sessions.Values.Where(s => s["DATABASE_NAME"] != null).ToList();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    string sessionId = Path.GetFileName(file);
                    // Ids already in memory are skipped so no session is listed twice. Names with
                    // a dot, such as Publish's temp files still being written, are skipped too.
                    lock (sessions) if (sessions.ContainsKey(sessionId) || sessionId.Contains(".")) continue;
                    try
                    {
                        using (FileStream stream = File.OpenRead(file))
                            all.Add((ISessionState)new BinaryFormatter().Deserialize(stream));
                    }
                    catch (Exception) { /* the other program has just ended the session */ }
                }
            }
            return all.ToArray();
        }

        private void Publish(string sessionId, ISessionState session)
        {
            string file = Path.Combine(folder, sessionId);
            // Once DATABASE_NAME is null the file is removed, so other programs stop seeing this
            // session.
            if (session["DATABASE_NAME"] == null)
            {
                if (File.Exists(file)) File.Delete(file);
                return;
            }
            Directory.CreateDirectory(folder);
            // Writing a temp file first keeps readers from opening a half-written session.
            string temp = file + "." + Guid.NewGuid().ToString("N");
            using (FileStream stream = File.Create(temp))
                new BinaryFormatter().Serialize(stream, session);
            // File.Move fails when the target exists, so an existing file is swapped in with
            // File.Replace instead.
            if (File.Exists(file)) File.Replace(temp, file, null); else File.Move(temp, file);
        }
    }
}
