//用户管理
using System;
using System.Web;

using Castle.Windsor;
using Castle.MonoRail.Framework;

using Framework.Service;
using Framework.CommunicationContext;
using Nii.JSON;


namespace IxmeTor.Web.Admin
    {
    [Filter(ExecuteEnum.BeforeAction, typeof(SecurityFilter))]
    [ControllerDetails("user", Area = "system")]
    public class UserController: SmartDispatcherController
    {
        public void index()
        {
            
        }
        public void ChangePassword()
        {
            // These reads sit outside the try, so a missing form field throws before any flash
            // message is set.
            string UserName = Request.Params.Get("name").ToString();
            string Oldpass = Request.Params.Get("pass").ToString();
            string newpass1=Request.Params.Get("newpass1").ToString();
            string newpass2=Request.Params.Get("newpass2").ToString();
            
            // Clearing the flash first keeps messages from an earlier request out of this
            // response.
            Flash.Clear();


            try
            {                              

                // The checks run in order: an empty new password, then a mismatch between the two
                // entries. Either one stops the method before the service is called.
                if (newpass1 == string.Empty) { throw new Exception("新密码不允许为空!"); }
                if (newpass1 != newpass2) { throw new Exception("两次输入的新密码不一致!"); }
                
                IWindsorContainer container = DefaultHttpApplication.Container;
                IMembershipService membershipService = container.Resolve<IMembershipService>();

                // The old password is passed too. A failure in the service, like the checks above,
                // lands in the catch, which shows its message.
                membershipService.ChangePassword(UserName, Oldpass, newpass1);

            }            
            catch (Exception err)
            {
                Flash.Add("errormsg", "密码修改失败.</BR>错误描述:"+err.Message);
                // Both outcomes render the same shared user page and differ only in whether
                // "errormsg" or "infomsg" is set.
                RenderSharedView(@"system\user\index");
                return;
            }
            Flash.Add("infomsg", "您的密码已被修改,请记住您的新密码.");
            RenderSharedView(@"system\user\index");
        }

        public void SaveUserInfo()
        {
            string UserName = Request.Params.Get("name").ToString();
            string Pass = Request.Params.Get("pass").ToString();

            string DName = Request.Params.Get("display_name").ToString();
            string Mail = Request.Params.Get("email").ToString();
            
            

            Flash.Clear();


            try
            {
                IWindsorContainer container = DefaultHttpApplication.Container;
                IMembershipService membershipService = container.Resolve<IMembershipService>();
                // The current password must validate before the email is changed.
                if (membershipService.ValidateUser(UserName, Pass) == false)
                {
                    throw new Exception("密码错误!");
                }
                membershipService.ChangeEmail(UserName,Mail);
                
                // The session copy of the user is reloaded so that later pages and EmailFilter see
                // the new address.
                Context.Session.Remove("userInfo");
                Context.Session.Add("userInfo", new PublicCls().GetUserInfo(UserName));

            }
            catch (Exception err)
            {
                Flash.Add("errormsg", "存盘失败.</BR>错误描述:" + err.Message);
                RenderSharedView(@"system\user\index");
                return;
            }
            Flash.Add("infomsg", "您的用户信息已被修改.");
            RenderSharedView(@"system\user\index");
        }
	}
}
