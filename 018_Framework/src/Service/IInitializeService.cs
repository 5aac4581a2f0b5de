/*
 * Supplies a UserInfo for a user name. UserInfo carries the name, display name and function names,
 * and its properties are set only in its constructor.
 */
namespace Framework.Service
{
    public interface IInitializeService
    {
        UserInfo GetUserInfo(string username);
    }

    /// <summary>
    /// 用户名、显示名及其拥有的功能。
    /// </summary>
    public class UserInfo
    {
        public UserInfo(string username, string displayName, string[] functions)
        {
            Username = username;
            DisplayName = displayName;
            Functions = functions;
        }

        public string Username { get; private set; }
        public string DisplayName { get; private set; }
        public string[] Functions { get; private set; }
    }
}
