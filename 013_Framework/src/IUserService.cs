/*
 * Declares the login check by user number and password, a login record with computer and IP,
 * logout, and changing or resetting a password, both of which return a string.
 */
using System.Data;

namespace Framework
{
    /// <summary>
    /// 用户登录与口令服务。
    /// </summary>
    public interface IUserService
    {
        DataSet Check(string number, string password);
        void Logging(string number, string computer, string ip);
        void Logout(string number);
        string ChangePassword(string number, string password, string newPassword);
        string ResetPassword(string number, string newPassword);
    }
}
