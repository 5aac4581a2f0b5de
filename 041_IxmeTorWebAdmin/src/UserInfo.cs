/*
 * Plain data holder with three settable strings and no validation or logic.
 */
namespace IxmeTor.Web.Admin
{
    /// <summary>
    /// 登录用户的信息（用户名、显示名、邮箱），存于会话 "userInfo"。
    /// </summary>
    public class UserInfo
    {
        public string Name { get; set; }
        public string Display_Name { get; set; }
        public string Email { get; set; }
    }
}
