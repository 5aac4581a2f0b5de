/*
 * Contract for managing users, roles and the functions granted to roles. It creates, deletes,
 * validates, locks and unlocks users and changes their email and password. It also groups users
 * into roles and grants or removes functions per role. Lookups return names as strings or string
 * arrays, and existence and membership checks return bool.
 */
namespace Framework.Service
{
    /// <summary>
    /// 会员服务：用户、角色及角色的功能。
    /// </summary>
    public interface IMembershipService
    {
        /// <summary>
        /// The four CreateUser overloads differ only in whether an email and a list of role names
        /// are given.
        /// </summary>
        void CreateUser(string username, string displayName, string password, string[] roles);
        void CreateUser(string username, string displayName, string password, string email);
        void CreateUser(string username, string displayName, string password);
        void CreateUser(string username, string displayName, string password, string email, string[] roles);
        string GetUserDisplayName(string username);
        string GetUserInfo(string username);
        void DeleteUser(string username);
        void ChangeEmail(string username, string email);
        void ChangePassword(string username, string oldPassword, string newPassword);
        string ResetPassword(string username);
        bool ValidateUser(string username, string password);
        void LockUser(string username);
        void UnlockUser(string username);
        bool IsUserLocked(string username);
        bool ExistsUser(string username);
        /// <summary>
        /// A role can be created empty or together with its first users.
        /// </summary>
        void CreateRole(string roleName, string description);
        void CreateRole(string roleName, string description, string[] users);
        void DeleteRole(string roleName);
        bool ExistsRole(string roleName);
        string[] GetAllRoles();
        string[] GetRolesForUser(string username);
        string GetRoleDescription(string roleName);
        string[] GetUsersInRole(string roleName);
        bool IsUserInRole(string username, string roleName);
        void AddUsersToRole(string username, string roleName);
        void RemoveUserFromRole(string username, string roleName);
        /// <summary>
        /// Functions are granted to roles, not to users; the user-level queries below take a user
        /// name instead of a role name.
        /// </summary>
        void AddFunctionToRole(string functionName, string roleName);
        void RemoveFunctionFromRole(string functionName, string roleName);
        string[] GetAllFunctionsFromRole(string roleName);
        string[] GetAllFunctionsFromUser(string username);
        bool HasFunctionByRole(string functionName, string roleName);
        bool HasFunctionByUser(string functionName, string userName);
    }
}
