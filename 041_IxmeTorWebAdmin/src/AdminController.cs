//系统登陆控制器
using System;
using Castle.Windsor;
using Castle.MonoRail.Framework;
using Framework.CommunicationContext;
using Framework.CommonLibrary;
using Framework.Service;

using System.Net.Mail;

namespace IxmeTor.Web.Admin
{
	/// <summary>
	/// Uses the login layout and has no SecurityFilter, because these actions must be reachable
	/// before anyone is logged in.
	/// </summary>
	[Layout("login")]
    public class AdminController : SmartDispatcherController
    {
       
        #region 系统登陆
        public void Index()
        {

        }
        //退出登陆
        public void Logout()
        {
            // Clearing the session also drops "userInfo", so SecurityFilter sends any later
            // request back to the login page.
            Context.Session.Clear();
            Response.Redirect("~/admin/index.rails",true);
        }
        //验证登陆用户名和密码
        public void Login(string username, string password)
        {
            // The session is cleared first, so no earlier user's data or error message carries
            // over into this attempt.
            Context.Session.Clear();
            
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                // The message is kept in session rather than the flash, so it is still present
                // after the redirect at the end.
                Session.Add("errmsg", "用户名或密码不允许为空,请重新输入.");
                   
            }
            else
            {
                IWindsorContainer container = DefaultHttpApplication.Container;
                IMembershipService membershipService = container.Resolve<IMembershipService>();
                if (membershipService.ValidateUser(username, password) == true)
                {
                    Context.Session.Remove("errmsg");
                    
                    // On success, the license status is reset to 0 and its date to empty. The user
                    // details are stored under "userInfo", the key SecurityFilter checks.
                    Context.Session["licenseStatus"] = 0;
                    Context.Session["licenseDate"] = "";

                    PublicCls Instance = new PublicCls();
                    UserInfo us = Instance.GetUserInfo(username);              

                    Context.Session["userInfo"] = us;

                    // This redirect does not end the response; the return keeps the failure
                    // message and the second redirect from running.
                    Context.Response.Redirect("~/home/index.rails");
                    return;
                }
                Session.Add("errmsg", "用户名或密码错误,请检查.");

            }
            Response.Redirect("~/admin/index.rails");

        }
        #endregion


        //找回密码
        public void MailPassword()
        {
            string sNewPass = String.Empty;
            try
            {
                // A missing userName parameter makes ToString throw here, which ends in the same
                // catch.
                string userName = Context.Request.Params["userName"].ToString();

                if (userName == string.Empty) { throw new Exception("用户名不允许为空!"); }

                IWindsorContainer container = DefaultHttpApplication.Container;
                IMembershipService membershipService = container.Resolve<IMembershipService>();

                PublicCls Instance = new PublicCls();
                UserInfo us = Instance.GetUserInfo(userName);                
                string sMail = us.Email;

                if (sMail == string.Empty) { throw new Exception("您没有设置邮箱,无法为您提供忘记密码服务."); }

                // Uses the SmtpHost app setting when present, otherwise a fixed fallback host.
                // Mail goes out on port 25.
                string sHost = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"] ?? "sfsrv.mailhost.example";

                // The password is reset before any mail is sent. A null result stops the flow with
                // an exception.
                sNewPass = membershipService.ResetPassword(userName);
                if (sNewPass == null) { throw new Exception("重置密码失败."); }
                                              
                
                SmtpClient smtp = new SmtpClient(sHost,25);
                
                MailMessage msg = new MailMessage("server@mailhost.example", sMail);
                msg.Subject = "这是一封包含密码的邮件,请在阅读完后删除.";
                msg.Body = "出于安全的考虑,您的密码已被系统自动修改为:"+ sNewPass + ",请用此密码登陆并修改您的密码.\n" +
                            "注意,如果你点击了多次发送密码,系统将会发送多封邮件给您,请以最后时间的一封为准.\n" +
                            "此邮件由系统自动发送,请不要回复!";
                smtp.Send(msg);
                
                RenderText("新密码已被发送到您的邮箱,您可能无法马上收阅,这取决于您的邮箱服务提供商.");


            }
            catch (Exception ex)
            {
                
                // Every failure, including an empty user name or a missing email, is answered with
                // the full exception text.
                RenderText(ex.ToString());
            }
            
        }

    }
}
