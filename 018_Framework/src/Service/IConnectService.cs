/*
 * Contract for registering a session's connection and reading connections back by session, by
 * number, or all at once.
 */
namespace Framework.Service
{
    /// <summary>
    /// 会话与帐套连接的登记。
    /// </summary>
    public interface IConnectService
    {
        ConnectInfo GetConnect(string sessionId);
        string GetConnects(string number);
        string GetConnects();
        void RegisterConnect(string sessionId, string number, string userNumber, string userName);
    }
}
