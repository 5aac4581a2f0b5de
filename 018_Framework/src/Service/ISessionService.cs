/*
 * Declares session access by id, for the caller and for all sessions; a session is a string-keyed
 * object bag that RemoveAll empties.
 */
namespace Framework.Service
{
    /// <summary>
    /// 会话服务：CurrentSession 为当前调用者的会话。
    /// </summary>
    public interface ISessionService
    {
        ISessionState CurrentSession { get; }
        ISessionState GetSession(string sessionId);
        ISessionState[] GetAllSessions();
    }

    public interface ISessionState
    {
        object this[string key] { get; set; }
        void RemoveAll();
    }
}
