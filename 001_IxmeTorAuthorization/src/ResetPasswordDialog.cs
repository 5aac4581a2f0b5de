/*
 * Shows a form, loaded from an embedded layout resource, that sets a new password for one user
 * record. The constructor looks up the user by primary key and stores its number. It also shows
 * "number(name)" in the message label. OnOk checks that both password boxes match and then asks
 * the user service to reset the password for that number. On success, DialogResult is set to OK
 * and Password holds the new value. On any failure, DialogResult is set to None and the error goes
 * to the status bar.
 */
using System;
using IxmeTor.Authorization.Controls;
using Framework.Base.Gui.XmlForms;
using Framework.Base.Gui.XmlForms.Controls;
using Framework;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using System.Data;

namespace IxmeTor.Authorization
{
    /// <summary>
    /// 重置密码对话框
    /// </summary>
    class ResetPasswordDialog : XmlFormBase
    {
        //用户主键
        private int pkid;
        private string number;
        public ResetPasswordDialog(int pkid)
        {
            try
            {
                this.SetupFromXmlStream(this.GetType().Assembly.GetManifestResourceStream(@"IxmeTor.Authorization.Resources.ResetPassword.xfrm"));
                this.pkid = pkid;
                ActiveRecordset aclst = new ActiveRecordset("user");
                // Uses the first row of the first table. If the lookup or this read throws, the
                // error is only shown in a message box and number stays null.
                DataTable table = aclst.Find(pkid).Tables[0];
                number = table.Rows[0]["number"].ToString();
                xmlLoader.SetValue("labelMessage", "Text", string.Format("{0}({1})", table.Rows[0]["number"].ToString(), table.Rows[0]["name"].ToString()));
            }
            catch (Exception ex)
            {
                MessageBox.Show("重置密码发生错误，错误信息如下:" + ex.Message);
            }
        }
        string _password = string.Empty;
        internal string Password
        {
            get
            {
                return _password;
            }
        }
        protected void OnOk(Object sender, EventArgs e)
        {
            try
            {
                string pw = xmlLoader.GetValue("textBoxPassword", "Text").ToString();
                if (pw != xmlLoader.GetValue("textBoxPasswordComf", "Text").ToString())
                {
                    // A mismatch is thrown so that the shared catch below reports it on the status
                    // bar.
                    throw new Exception("${res:SystemManager.User.ChangePassword.InputError}");
                }
                else
                {
                    IUserService service = ServiceRepository.Instance.GetService<IUserService>();
                    string result = service.ResetPassword(this.number,pw);
                    // A non-empty result is treated as the service's error text.
                    if (!string.IsNullOrEmpty(result))
                    {
                        this.DialogResult = DialogResult.None;
                        Framework.Kernel.StatusBarService.SetMessage(result, Framework.Kernel.MessageType.Error);
                    }
                    else
                    {

                        this.DialogResult = DialogResult.OK;
                        Framework.Kernel.StatusBarService.SetMessage("${res:SystemManager.ChanagePassword.ChangePasswordSuccess}", Framework.Kernel.MessageType.Info);
                        // Password is set only after a successful reset, so it stays empty after a
                        // failed attempt.
                        _password = pw;
                    }
                }
            }
            catch (Exception ex)
            {
                this.DialogResult = DialogResult.None;
                Framework.Kernel.StatusBarService.SetMessage(ex.Message, Framework.Kernel.MessageType.Error);
            }
        }
    }  
}
