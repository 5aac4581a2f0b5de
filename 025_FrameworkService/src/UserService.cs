/*
 * Authenticates users against the ds_authenticate dataset, records login state, and changes or
 * resets stored passwords. Every method looks the user up by number with quotes escaped, works on
 * the first matching row and saves through the same record set. Passwords are stored encrypted
 * with Stringencrypt and compared after decryption. Check reports failures on the returned table
 * instead of throwing. Logging and Logout throw AuthenticateException, and the password methods
 * return a message string that is empty on success.
 */
namespace Framework.Service{
    using System;
    using System.Data;
    using System.Security.Cryptography;
    using System.Data.SqlClient;
    using Framework.ActiveRecord;

    [Serializable]
    public class UserService : IUserService
    {
        private ILogger logger;
        private IRailsService railsService;
        /// <summary>
        /// Dataset name shared by every lookup in this class.
        /// </summary>
        private string mdlDataset = "ds_authenticate";

        public UserService(ILoggerFactory log, IRailsService railsService)
        {
            this.railsService = railsService;
            logger = log.CreateLogger<UserService>("UserService");
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region IService 成员
        
        /// <summary>
        /// On a failed check the user table is still returned, with the message stored under
        /// "error" in its ExtendedProperties, so callers must look there. If the dataset has no
        /// user table, user stays null, the exception is logged and null is returned.
        /// </summary>
        public DataSet Check(string number, string password)
        {
            DataTable user = null;
            try
            {
                ActiveRecordor activeRecordset = new ActiveRecordset(this.mdlDataset);
                user = activeRecordset.Find(string.Format("[number]='{0}'",EscapeSql(number))).Tables["user"];

                if (user == null || user.Rows.Count == 0)
                    throw new AuthenticateException("用户名或者密码不存在，请重新输入。");

                if ((bool)user.Rows[0]["locked"])
                    throw new AuthenticateException("该用户被锁定或者还没有启用，请联系系统管理员启用该用户。");

                // A null stored password counts as empty, so it matches only an empty input.
                string pwd = user.Rows[0]["password"] == DBNull.Value ? "" : Stringencrypt.DecryptString(user.Rows[0]["password"].ToString());
                if (password != pwd)
                    throw new AuthenticateException("用户名或者密码不正确，请重新输入。");
            }
            catch (Exception e)
            {
                if (user != null)
                {
                    user.ExtendedProperties.Add("error", e.Message);
                }
                else
                {
                    logger.Error("登录过程中发生未处理错误。", e);                    
                }
            }

            if (user != null)
            {
                return user.DataSet;
            }
            else {
                return null;
            }
        }

        public void Logging(string number,string computer,string ip)
        {
            ActiveRecordor activeRecordor = new ActiveRecordset(this.mdlDataset);
            DataTable dt2 = activeRecordor.Find(string.Format("[number]='{0}'",EscapeSql(number))).Tables[0];
            if (dt2 == null || dt2.Rows.Count == 0)
                throw new AuthenticateException("用户名不存在。");

            DataRow dr = dt2.Rows[0];
            // A user already marked as logged in raises ForceLogging with the new computer as
            // sender and the number as argument. Login then goes on and overwrites the stored
            // computer and ip.
            if (dr["logging"] != DBNull.Value && (bool)dr["logging"]) { 
                //这个用户已经登录
                if(this.ForceLogging!=null){
                    this.ForceLogging(computer, new CommonEventArgs<string>(number));
                }
            }

            dr["computer"] = computer;
            dr["ip"] = ip;
            // Only the date part is stored, in the current culture's short date format.
            dr["logging_on"] = DateTime.Now.ToShortDateString();
            dr["logging"] = true;
            activeRecordor.Save();
        }

        public void Logout(string number)
        {
            ActiveRecordor activeRecordor = new ActiveRecordset(this.mdlDataset);
            DataTable dt2 = activeRecordor.Find(string.Format("[number]='{0}'",EscapeSql(number))).Tables[0];
            if (dt2 == null || dt2.Rows.Count == 0)
                throw new AuthenticateException("用户名不存在。");

            DataRow dr = dt2.Rows[0];           
            dr["computer"] = "";
            dr["ip"] = "";
            dr["logging"] = false;
            activeRecordor.Save();
        }

        /// <summary>
        /// AuthenticateException messages go back to the caller as text. Other errors are logged
        /// and replaced by a generic message. Both lookup and save sit inside the try, so a failed
        /// save also ends up as the generic message.
        /// </summary>
        public string ChangePassword(string number,string password, string newPassword)
        {
            try
            {
                ActiveRecordor activeRecordor = new ActiveRecordset(this.mdlDataset);
                DataTable dt = activeRecordor.Find(string.Format("[number]='{0}'",EscapeSql(number))).Tables[0];
                if (dt == null || dt.Rows.Count == 0)
                    throw new AuthenticateException("用户名或者密码不存在，请重新输入。");

                string pwd = dt.Rows[0]["password"] == DBNull.Value ? "" : Stringencrypt.DecryptString(dt.Rows[0]["password"].ToString());

                if (password != pwd)
                    throw new AuthenticateException("用户名或者密码不正确，请重新输入。");
                    
                dt.Rows[0]["password"] = Stringencrypt.EncryptString(newPassword);
                activeRecordor.Save();
            }
            catch (AuthenticateException e)
            {
                return e.Message;
            }
            catch (Exception e)
            {
                logger.Error("改变密码的过程中发生未处理错误。", e);
                return "改变密码的过程中发生未处理错误，请查看系统日志。";
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets the password without checking the old one and follows the same return convention as
        /// ChangePassword.
        /// </summary>
        public string ResetPassword(string number,string newPassword)
        {
            try
            {
                ActiveRecordor activeRecordor = new ActiveRecordset(this.mdlDataset);
                DataTable dt = activeRecordor.Find(string.Format("[number]='{0}'",EscapeSql(number))).Tables[0];
                if (dt == null || dt.Rows.Count == 0)
                    throw new AuthenticateException("用户名或者密码不存在，请重新输入。");                    

                dt.Rows[0]["password"] = Stringencrypt.EncryptString(newPassword);
                activeRecordor.Save();
            }
            catch (AuthenticateException e)
            {
                return e.Message;
            }
            catch (Exception e)
            {
                logger.Error("重置密码的过程中发生未处理错误。", e);
                return "重置密码的过程中发生未处理错误，请查看系统日志。";
            }

            return string.Empty;
        }
        
        public event EventHandler<CommonEventArgs<string>> ForceLogging;
        #endregion
    }
}
