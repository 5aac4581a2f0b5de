/*
 * Keeps users and roles, with the function names granted to each role, in one object database and
 * answers membership queries over them. Users and roles hold arrays pointing at each other, and
 * Role.AddUser and Role.RemoveUser update both sides, so operations that change a link save both
 * objects, inside a TransactionScope where several saves belong together. Every lookup by name
 * goes through db.Load with a predicate, and the private GetUserByName and GetRoleByName helpers
 * throw when nothing matches. The constructor seeds the built-in roles before the built-in users,
 * because creating a user with roles requires those roles to exist.
 */
using System;
using System.Transactions;
using System.Collections.Generic;
using System.Security.Cryptography;
using Framework;

namespace Framework.Service
{
    public class MembershipService : IMembershipService
    {
        /// <summary>
        /// Name passed to OpenDatabase in the constructor; every user and role this service saves
        /// or loads lives in that one database.
        /// </summary>
        private const string DatabaseName = "Membership";


        private ILogger logger;
        private IObjectDatabase db;

        /// <summary>
        /// 创建会员服务
        /// </summary>
        public MembershipService(ILoggerFactory log, IObjectDatabaseService dbService)
        {
            logger = log.CreateLogger<MembershipService>("/Framework");
            db = dbService.OpenDatabase(DatabaseName);

            // Roles are seeded first because CreateUser looks up each listed role and throws if
            // one is missing. Each item is created only when its name is absent, so constructing
            // the service again leaves stored data as it is.
            if (!ExistsRole("Users")) CreateRole("Users", "系统用户组");
            if (!ExistsRole("Administrators")) CreateRole("Administrators", "系统管理员组");

            if (!ExistsUser("User")) CreateUser("User", "User", "<default-user-password>", "admin@mail.example", new string[] { "Users" });
            // With four arguments and a string array last, this binds to the overload taking
            // roles, so this user is stored with an empty e-mail.
            if (!ExistsUser("Admin")) CreateUser("Admin", "Administrator", "admin", new string[] { "Administrators" });
        }

        #region 对用户的操作

        /// <summary>
        /// 创建一个新的用户
        /// </summary>
        /// <param name="username">用户名，该用户名不能与现有用户名重名</param>
        /// <param name="displayName">用户名称，可重复</param>
        /// <param name="password">密码，可重复</param>
        /// <param name="roles">所属角色，如果为 null 则该用户不属于任何角色</param>
        public void CreateUser(string username, string displayName, string password, string[] roles)
        {
            CreateUser(username, displayName, password, string.Empty, roles);
        }

        /// <summary>
        /// 创建一个新的用户
        /// </summary>
        /// <param name="username">用户名，该用户名不能与现有用户名重名</param>
        /// <param name="displayName">用户名称，可重复</param>
        /// <param name="password">密码，可重复</param>
        public void CreateUser(string username, string displayName, string password, string email)
        {
            // Null roles send the full overload down its branch that saves the user alone, without
            // a transaction.
            CreateUser(username, displayName, password, email, null);
        }

        /// <summary>
        /// 创建一个新的用户
        /// </summary>
        /// <param name="username">用户名，该用户名不能与现有用户名重名</param>
        /// <param name="displayName">用户名称，可重复</param>
        /// <param name="password">密码，可重复</param>
        public void CreateUser(string username, string displayName, string password)
        {
            CreateUser(username, displayName, password, string.Empty, null);
        }

        /// <summary>
        /// 创建一个新的用户
        /// </summary>
        /// <param name="username">用户名，该用户名不能与现有用户名重名</param>
        /// <param name="displayName">用户名称，可重复</param>
        /// <param name="password">密码，可重复</param>
        /// <param name="email">邮箱地址</param>
        /// <param name="roles">所属角色，如果为 null 则该用户不属于任何角色</param>
        public void CreateUser(string username, string displayName, string password, string email, string[] roles)
        {
            // A duplicate name throws ArgumentException before any object is built or saved.
            if (ExistsUser(username)) throw new ArgumentException("该用户已经存在");
            User user = new User(username, displayName, password, email);
            if (roles != null)
            {
                // The role saves and the user save are grouped so both sides of each link are
                // written together; if GetRoleByName throws for an unknown name, the scope is
                // disposed without Complete and the ambient transaction is not committed.
                using (TransactionScope scope = new TransactionScope())
                {
                    foreach (string item in roles)
                    {
                        Role role = GetRoleByName(item);
                        // AddUser also appends this role to user.Roles, so the user saved after
                        // the loop carries every listed role. A role name given twice is linked
                        // twice.
                        role.AddUser(user);
                        db.Save(role);
                    }

                    // Saved last so that its role array already holds every role added in the
                    // loop.
                    db.Save(user);
                    scope.Complete();
                }
            }
            else
            {
                db.Save(user);
            }
        }

        /// <summary>
        /// 获得用户显示名称
        /// </summary>
        public string GetUserDisplayName(string username)
        {
            // An unknown name throws from GetUserByName rather than returning null.
            User user = GetUserByName(username);
            return user.DisplayName;
        }

        /// <summary>
        /// 获得用户信息
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public string GetUserInfo(string username)
        {
            User user = GetUserByName(username);
            Nii.JSON.JSONArray roles = new Nii.JSON.JSONArray();
            // Roles are written in the order of the user's own role array.
            foreach (Role r in user.Roles)
            {
                roles.put(new Nii.JSON.JSONObject().put("name", r.Name).put("description", r.Description));
            }

            // Each role is an object of its own in "roles"; all values are quoted by JSONObject, so
            // that an e-mail or a role's name with '"' reads back.
            return new Nii.JSON.JSONObject().put("roles", roles).put("name", user.Name).put("display_name", user.DisplayName)
                .put("email", user.Email).put("locked", user.Locked.ToString()).ToString();
        }

        /// <summary>
        /// 根据用户名删除一个用户
        /// </summary>
        /// <param name="username">要删除的用户名</param>
        public void DeleteUser(string username)
        {
            // An unknown name makes this method do nothing, unlike the methods that go through
            // GetUserByName and throw.
            User[] user = db.Load<User>(match => (match.Name == username));
            if (user.Length > 0)
            {
                using (TransactionScope scope = new TransactionScope())
                {
                    // RemoveUser calls user.RemoveFromRole, which replaces the user's array with a
                    // new one; the foreach keeps walking the array it started with, so every role
                    // is still visited.
                    foreach (Role role in user[0].Roles)
                    {
                        role.RemoveUser(user[0]);
                        db.Save(role);
                    }
                    db.Delete(user[0]);
                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// 更改用户的邮箱
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="email">Email</param>
        public void ChangeEmail(string username, string email)
        {
            User user = GetUserByName(username);
            user.Email = email;
            db.Save(user);
        }

        /// <summary>
        /// 更改用户的密码
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="oldPassword">老密码</param>
        /// <param name="newPassword">新密码</param>
        public void ChangePassword(string username, string oldPassword, string newPassword)
        {
            // A wrong old password throws ArgumentException and changes nothing; the user is then
            // loaded again by name alone to apply the new one.
            if (!ValidateUser(username, oldPassword)) throw new ArgumentException("用户名或密码不正确");

            User[] user = db.Load<User>(match => (match.Name == username));
            if (user.Length > 0)
            {
                user[0].Password = newPassword;
                db.Save(user[0]);
            }
        }

        /// <summary>
        /// 重置用户的密码
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns>新密码</returns>
        public string ResetPassword(string username)
        {
            RandomNumberGenerator random = RandomNumberGenerator.Create();
            User[] user = db.Load<User>(match => (match.Name == username));
            if (user.Length > 0)
            {
                byte[] bytes = new byte[4];
                random.GetBytes(bytes);
                // Masking with int.MaxValue clears the sign bit, so the result is 0 to 2147483647
                // and the string has 1 to 10 digits; for bytes FF FF FF FF, ToInt32 gives -1 and
                // the mask gives 2147483647.
                string pwd = (BitConverter.ToInt32(bytes, 0) & int.MaxValue).ToString();
                user[0].Password = pwd;
                db.Save(user[0]);
                return pwd;
            }

            // Null signals that no user has this name; no password was changed.
            return null;
        }

        /// <summary>
        /// 验证用户名密码是否匹配
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <returns>验证成功返回 true 否则返回 false</returns>
        public bool ValidateUser(string username, string password)
        {
            // Both values are compared exactly; a wrong name or a wrong password both give false.
            // Only Name and Password are compared, the Locked flag is not read here.
            User[] user = db.Load<User>(match => (match.Name == username && match.Password == password));
            return user.Length > 0;
        }

        /// <summary>
        /// Returns the first match when several users share a name, and throws a plain Exception
        /// naming the user when none does.
        /// </summary>
        private User GetUserByName(string username)
        {
            User[] user = db.Load<User>(match => (match.Name == username));
            if (user.Length == 0) throw new Exception("不存在用户名为[" + username + "]的用户。");
            return user[0];
        }

        /// <summary>
        /// 锁定某用户
        /// </summary>
        /// <param name="username">要锁定的用户名</param>
        public void LockUser(string username)
        {
            User user = GetUserByName(username);
            user.Locked = true;
            db.Save(user);
        }

        /// <summary>
        /// 解锁
        /// </summary>
        /// <param name="username">用户名</param>
        public void UnlockUser(string username)
        {
            User user = GetUserByName(username);
            user.Locked = false;
            db.Save(user);
        }

        /// <summary>
        /// 返回某用户是否被锁定
        /// </summary>
        /// <param name="username">要检查的用户名</param>
        /// <returns></returns>
        public bool IsUserLocked(string username)
        {
            User user = GetUserByName(username);
            return user.Locked;
        }

        /// <summary>
        /// 返回某用户是否存在
        /// </summary>
        public bool ExistsUser(string username)
        {
            // The pattern object has only Name set; any item db.Load returns for it counts as the
            // user existing.
            User user = new User();
            user.Name = username;
            User[] items = db.Load(user);
            return items.Length != 0;
        }
        #endregion

        #region 对角色的操作
        /// <summary>
        /// Same contract as GetUserByName: first match wins, and no match throws an Exception
        /// naming the role.
        /// </summary>
        private Role GetRoleByName(string roleName)
        {
            Role[] role = db.Load<Role>(match =>
            {
                if (match.Name == roleName) return true;
                else return false;
            }
            );
            if (role.Length == 0) throw new Exception("无法找到名称为 [" + roleName + "] 的角色");
            return role[0];
        }

        /// <summary>
        /// The new role starts with empty user and function arrays.
        /// </summary>
        public void CreateRole(string roleName, string description)
        {
            if (ExistsRole(roleName)) throw new ArgumentException("该角色已经存在");
            Role role = new Role(roleName, description);
            db.Save(role);
        }

        /// <summary>
        /// users must not be null, since the loop runs over it directly, and every name in it must
        /// exist; otherwise GetUserByName throws before the role is saved.
        /// </summary>
        public void CreateRole(string roleName, string description, string[] users)
        {
            if (ExistsRole(roleName)) throw new ArgumentException("该角色 [" + roleName + "] 已经存在");
            Role role = new Role(roleName, description);
            foreach (string item in users)
            {
                role.AddUser(GetUserByName(item));
            }

            db.Save(role);
        }

        /// <summary>
        /// Each member drops the role from its own array and is saved, then the role is deleted,
        /// all in one scope. User.RemoveFromRole is called directly, so the role's user array is
        /// left as loaded and the foreach over it is not disturbed.
        /// </summary>
        public void DeleteRole(string roleName)
        {
            Role role = GetRoleByName(roleName);
            using (TransactionScope scope = new TransactionScope())
            {
                foreach (User user in role.Users)
                {
                    user.RemoveFromRole(role);
                    db.Save(user);
                }

                db.Delete(role);
                scope.Complete();
            }
        }

        /// <summary>
        /// 返回某角色是否存在
        /// </summary>
        public bool ExistsRole(string roleName)
        {
            // True as soon as any stored role has exactly this name; names are compared
            // case-sensitively by string equality.
            return db.Load<Role>(match =>
            {
                if (match.Name == roleName) return true;
                else return false;
            }
            ).Length > 0;
        }

        /// <summary>
        /// Names come back in the order db.Load returns the roles; with no roles stored the result
        /// is an empty array.
        /// </summary>
        public string[] GetAllRoles()
        {
            Role[] roles = db.Load<Role>();
            string[] result = new string[roles.Length];
            for (int i = 0; i < roles.Length; i++)
            {
                result[i] = roles[i].Name;
            }

            return result;
        }

        /// <summary>
        /// An unknown user throws from GetUserByName; a user with no roles gives an empty array.
        /// </summary>
        public string[] GetRolesForUser(string username)
        {
            User user = GetUserByName(username);
            string[] result = new string[user.Roles.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = user.Roles[i].Name;
            }

            return result;
        }

        public string GetRoleDescription(string roleName)
        {
            Role role = GetRoleByName(roleName);
            return role.Description;
        }

        /// <summary>
        /// Names follow the order of the role's user array; an unknown role throws.
        /// </summary>
        public string[] GetUsersInRole(string roleName)
        {
            Role role = GetRoleByName(roleName);
            string[] result = new string[role.Users.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = role.Users[i].Name;
            }

            return result;
        }

        /// <summary>
        /// A linear scan of the role's members by name; the role must exist, but an unknown user
        /// simply gives false.
        /// </summary>
        public bool IsUserInRole(string username, string roleName)
        {
            Role role = GetRoleByName(roleName);
            foreach (User user in role.Users)
            {
                if (user.Name == username) return true;
            }
            return false;
        }

        public void AddUsersToRole(string username, string roleName)
        {
            // Checked first because Role.AddUser appends without looking for duplicates and would
            // link the user twice.
            if (IsUserInRole(username, roleName)) throw new ArgumentException("用户 [" + username + "] 已经属于角色 [" + roleName + "]");
            User user = GetUserByName(username);
            Role role = GetRoleByName(roleName);
            // Both objects are changed in memory before the scope opens; the scope only groups the
            // two saves.
            role.AddUser(user);
            using (TransactionScope scope = new TransactionScope())
            {
                db.Save(role);
                db.Save(user);
                scope.Complete();
            }
        }

        public void RemoveUserFromRole(string username, string roleName)
        {
            User user = GetUserByName(username);
            Role role = GetRoleByName(roleName);
            // No membership check is made: for a user not in the role, List.Remove finds nothing
            // and both objects are saved unchanged.
            role.RemoveUser(user);
            using (TransactionScope scope = new TransactionScope())
            {
                db.Save(role);
                db.Save(user);
                scope.Complete();
            }
        }

        public void AddFunctionToRole(string functionName, string roleName)
        {
            // Role.AddFunction appends without checking, so duplicates are refused here; an
            // unknown role throws from GetRoleByName inside this check.
            if (HasFunctionByRole(functionName, roleName)) throw new ArgumentException("功能 [" + functionName + "] 已经属于角色 [" + roleName + "]");
            Role role = GetRoleByName(roleName);
            role.AddFunction(functionName);
            db.Save(role);
        }

        public void RemoveFunctionFromRole(string functionName, string roleName)
        {
            Role role = GetRoleByName(roleName);
            // Removing a name the role lacks leaves it unchanged; only the first occurrence of a
            // repeated name is removed.
            role.RemoveFunction(functionName);
            db.Save(role);
        }

        public string[] GetAllFunctionsFromRole(string roleName)
        {
            Role role = GetRoleByName(roleName);
            // Returns the role's own array rather than a new one.
            return role.Functions;
        }

        /// <summary>
        /// Merges the functions of all the user's roles, keeping first-seen order and dropping
        /// repeats: roles with [A, B] and [B, C] give [A, B, C]. A user with no roles gives an
        /// empty array.
        /// </summary>
        public string[] GetAllFunctionsFromUser(string username)
        {
            User user = GetUserByName(username);
            Role[] roles = user.Roles;
            List<string> list = new List<string>();
            foreach (Role role in roles)
            {
                foreach (string item in role.Functions)
                {
                    if (!list.Contains(item))
                    {
                        list.Add(item);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Loads the role through GetAllFunctionsFromRole, so an unknown role throws instead of
        /// returning false.
        /// </summary>
        public bool HasFunctionByRole(string functionName, string roleName)
        {
            foreach (string item in GetAllFunctionsFromRole(roleName))
            {
                if (item == functionName) return true;
            }
            return false;
        }

        /// <summary>
        /// Searches the merged list of all the user's roles, so a function counts if any one role
        /// grants it.
        /// </summary>
        public bool HasFunctionByUser(string functionName, string userName)
        {
            foreach (string item in GetAllFunctionsFromUser(userName))
            {
                if (item == functionName) return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Stored user record. Roles can only be changed through AddToRole and RemoveFromRole, and
        /// each builds a new array, so an array read earlier is never altered by them.
        /// </summary>
        private class User
        {
            private string name;
            private string displayName;
            private string password;
            private bool locked;
            private Role[] roles;
            private string email;

            /// <summary>
            /// Leaves the role array null; ExistsUser builds a User this way and sets only Name.
            /// </summary>
            public User() { }
            public User(string username, string displayName, string password, string email)
            {
                name = username;
                this.password = password;
                this.displayName = displayName;
                this.email = email;
                roles = new Role[0];
            }

            /// <summary>
            /// Appends without a duplicate check; Role.AddUser calls this to keep the user's side
            /// of the link in step.
            /// </summary>
            public void AddToRole(Role role)
            {
                List<Role> list = new List<Role>(roles);
                list.Add(role);
                roles = list.ToArray();
            }

            public void RemoveFromRole(Role role)
            {
                List<Role> list = new List<Role>(roles);
                // List.Remove uses default equality, and neither class overrides Equals, so only
                // the same Role instance is removed, and only its first occurrence.
                list.Remove(role);
                roles = list.ToArray();
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            public string DisplayName
            {
                get { return displayName; }
                set { displayName = value; }
            }
            public string Password
            {
                get { return password; }
                set { password = value; }
            }
            public string Email
            {
                get { return email; }
                set { email = value; }
            }
            public bool Locked
            {
                get { return locked; }
                set { locked = value; }
            }
            public Role[] Roles
            {
                get { return roles; }
            }
        }

        /// <summary>
        /// Stored role record holding its member users and the function names granted to it.
        /// </summary>
        private class Role
        {
            private string name;
            private string description;
            private User[] users;
            private string[] functions;
            private Role[] roles;

            public Role() { }
            public Role(string rolename, string description)
            {
                name = rolename;
                this.description = description;
                users = new User[0];
                functions = new string[0];
                roles = new Role[0];
            }
            /// <summary>
            /// Linear, case-sensitive search of the role's function names.
            /// </summary>
            public bool HasFunction(string functionName)
            {
                foreach (string name in functions)
                {
                    if (name == functionName) return true;
                }
                return false;
            }   
            
            /// <summary>
            /// Updates both sides of the link: the user is appended here, then this role is
            /// appended to the user's array.
            /// </summary>
            public void AddUser(User user)
            {
                List<User> list = new List<User>(users);
                list.Add(user);
                users = list.ToArray();

                user.AddToRole(this);
            }

            /// <summary>
            /// Removes by reference, as in User.RemoveFromRole, then drops this role from the
            /// user's side as well.
            /// </summary>
            public void RemoveUser(User user)
            {
                List<User> list = new List<User>(users);
                list.Remove(user);
                users = list.ToArray();

                user.RemoveFromRole(this);
            }

            /// <summary>
            /// Appends even when the name is already present; AddFunctionToRole checks first.
            /// </summary>
            public void AddFunction(string function)
            {
                List<string> list = new List<string>(functions);
                list.Add(function);
                functions= list.ToArray();
            }

            public void RemoveFunction(string function)
            {
                List<string> list = new List<string>(functions);
                list.Remove(function);
                functions = list.ToArray();
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            public string Description
            {
                get { return description; }
                set { description = value; }
            }
            public User[] Users
            {
                get { return users; }
            }
            public string[] Functions
            {
                get { return functions; }
            }
        }
    }
}
